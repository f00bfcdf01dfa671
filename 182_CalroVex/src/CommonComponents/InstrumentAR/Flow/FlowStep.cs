/*
 * Runs one flow (steady shear) step on the rheometer and turns its readings into stored result
 * points. InitializeParametersForRun works out the start and end values from the controlled
 * variable, converting stress or shear rate to torque or velocity through the measured gap, and
 * sets the point counts. PerformStep then zeroes displacement if asked, starts the ramp, and hands
 * control to the derived CollectData, which drives a FlowPoint through each point. Each reading
 * passes through StoreData, where CheckDoStorePoint decides whether the point is kept, dropped or
 * kept but marked invalid. Afterwards the ramp is aborted and the motor is left in its end-of-step
 * state.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Derived classes must supply StartRamp and CollectData; most other steps are virtual hooks
    /// with flow defaults. The controlled-variable helper and the temperature ramp are created only
    /// by the two-argument constructor.
    /// </summary>
    internal abstract class FlowStep : ProcedureStep, ITemperatureControlStep
    {
        /// <summary>
        /// Names the scalar list of variables a flow step can be repeated over.
        /// </summary>
        protected override Guid StepRepeatVariableListId
        {
            get { return ARScalarIds.ARProcedureFlowRepeatScalars; }
        }

        #region Constructor
        /// <summary>
        /// Runs after the base constructor has bound the procedure and instrument, because
        /// CreateControlledVariable reads the Controlling parameter through them. The parameterless
        /// and single-argument constructors leave ControlledVariable and TemperatureRamp null, so
        /// SendInitialValues then sends nothing and GetMaxTemperature returns NaN.
        /// </summary>
        protected FlowStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            CreateControlledVariable();
            TemperatureRamp = new SingleTemperature(this);
        }

        protected FlowStep()
        {
        }

        protected FlowStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }
        #endregion Constructor

        //--------------------------------------------------------------------------------
        // FlowRealTimeVariables
        //--------------------------------------------------------------------------------
        private static readonly Guid[] LocalFlowRealTimeVariables = new Guid[]
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Temperature,
            VariableConstants.Torque,
            VariableConstants.NormalForce,
            VariableConstants.Viscosity,
            VariableConstants.ShearRate
        };


        /// <summary>
        /// Real-time variables shown for every flow step, in this order: zone time, temperature,
        /// torque, normal force, viscosity and shear rate. The getter hands back the one static
        /// array rather than a copy.
        /// </summary>
        public static Guid[] FlowRealTimeVariables
        {
            get { return LocalFlowRealTimeVariables; }
        }
        #region Properties

        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.Flow; }
        }
        //--------------------------------------------------------------------------------
        // PointCount
        //--------------------------------------------------------------------------------
        private int _pointCount;
        /// <summary>
        /// Setting the count also writes NumberOfPoints, so the two always hold the same value; it
        /// is set from GetActualPointCount in InitializeParametersForRun.
        /// </summary>
        public int PointCount
        {
            get { return _pointCount; }
            protected set
            {
                _pointCount = value;
                NumberOfPoints = value;
            }
        }

        /// <summary>
        /// Built as a SingleTemperature by the two-argument constructor and cleared in Dispose; it
        /// supplies the initial, required and maximum temperatures.
        /// </summary>
        public TemperatureRampBase TemperatureRamp { get; protected set; }

        /// <summary>
        /// Stored as an int scalar on the procedure and cast to and from the enum, so any value
        /// written here is read back unchanged.
        /// </summary>
        public ControlledFlowVariable Controlling
        {
            get { return (ControlledFlowVariable)GetIntParameter(ARScalarIds.ARProcedureFlowControlledVariable); }
            set { SetIntParameter(ARScalarIds.ARProcedureFlowControlledVariable, (int)value); }
        }

        /// <summary>
        /// True for Torque and Stress control and false otherwise (velocity or shear rate). This
        /// choice decides which helper CreateControlledVariable builds, which start and end values
        /// are converted, and whether the torque-minimum and velocity-tolerance checks run.
        /// </summary>
        public bool ControllingStress
        {
            get
            {
                ControlledFlowVariable control = Controlling;
                return control == ControlledFlowVariable.Torque || control == ControlledFlowVariable.Stress;
            }
        }

        public virtual int RampMode
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureRampMode); }
        }

        /// <summary>
        /// A ramp mode of 1 marks a logarithmic ramp; InitializeParametersForRun then applies
        /// FixLogRampValues so neither end is zero.
        /// </summary>
        public virtual bool IsLogRamp
        {
            get { return RampMode == 1; }
        }

        /// <summary>
        /// The start value in the units the user entered, either torque, stress, angular velocity
        /// or shear rate. ActualStartValue holds the same point converted to torque or velocity.
        /// </summary>
        public Double StartValueEnteredUnits { get; protected set; }
        protected int MotorMode
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureMotorMode); }
        }
        public Double ActualStartValue { get; protected set; }
        public Double ActualEndValue { get; protected set; }

        /// <summary>
        /// Point count taken with FullDecade.Yes, set alongside PointCount before the run.
        /// </summary>
        protected int FullPointCount { get; set; }

        public override bool AllowStepRepeat
        {
            get { return true; }
        }

        public override Guid[] RealTimeVariables
        {
            get { return FlowRealTimeVariables; }
        }

        public double Torque
        {
            get { return GetParameter(RheologyScalarIds.ProcedureTorque); }
            set { SetParameter(RheologyScalarIds.ProcedureTorque, value); }
        }

        public bool IgnoreVelocityTooLow { get; set; }
        public bool DataCollectionStarted { get; set; }

        /// <summary>
        /// Both termination ids are read through the virtual TerminationVariableId and
        /// EquilibriumVariableId properties, so a derived step that overrides those ids changes
        /// what these return.
        /// </summary>
        public override Guid StepTerminationBoundsCheckVariableId
        {
            get { return GetGuidParameter(TerminationVariableId); }
        }

        public override Guid StepTerminationEquilibriumVariableId
        {
            get { return GetGuidParameter(EquilibriumVariableId); }
        }

        protected override bool PerformStepWillResumeBackground
        {
            get { return true; }
        }
        protected virtual Boolean AllowLastPointText
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Read from the flow options each time, so a change to the option takes effect at the next
        /// PerformStep.
        /// </summary>
        protected bool DoZeroDisplacement
        {
            get { return Instrument.ExperimentOptionsInternal.FlowOptions.ZeroStrainAtStartofStep; }
        }

        #endregion Properties

        //--------------------------------------------------------------------------------
        // CheckParametersLogRamp
        /// <summary>
        /// determines if the specified start and end values are valid for a log ramp.  (Log Ramps have alot of restrictions).
        /// </summary>
        //--------------------------------------------------------------------------------
        public static string CheckParametersLogRamp(double startValue, double endValue)
        {
            // An empty string means the pair is valid. Zero at either end is reported before signs
            // are compared, so start 0 and end -5 gives the zero message. Start 1 and end -10
            // gives the signs message, and start 0.1 and end 100 returns empty.
            string result = string.Empty;
            if (DoubleRange.IsValueZero(startValue) ||
                DoubleRange.IsValueZero(endValue))
            {
                result = Properties.Resources.ZeroNotAllowedLogRamp;
            }
            else
            {
                if ((startValue < 0 && endValue > 0) ||
                    (startValue > 0 && endValue < 0))
                {
                    result = Properties.Resources.LogRampSignsDiffer;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Ramp types for which a ParallelPlates flow step stores tribology results; see
        /// CreateResults.
        /// </summary>
        public static bool IsTribologyAllowedRampType(int rampType)
        {
            // Five ramp types qualify. CreateResults adds a sixth check on top of this: RampTime
            // passes here but is the one listed type that gets WorkReturned.No.
            return rampType == (int)InstrumentFlowRampType.RampLinear ||
                   rampType == (int)InstrumentFlowRampType.RampTime ||
                   rampType == (int)InstrumentFlowRampType.RampLogarithmic ||
                   rampType == (int)InstrumentFlowRampType.RampLinearPassthrough ||
                   rampType == (int)InstrumentFlowRampType.PerturbationTime;
        }

        //--------------------------------------------------------------------------------
        // InitializeParameters
        /// <summary>
        /// Set-up procedure scalars.
        /// </summary>
        //--------------------------------------------------------------------------------
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Adds the image scalars and the termination, equilibrium and repeat scalars before
            // InitializeDerivedParameters. That method notifies the scalar handler about the
            // termination and equilibrium lists, so it must run after they exist.
            AddScalar(procedure, RheologyScalarIds.ProcedureSaveImage, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureImageTime, null);
            AddStepTerminationScalars(procedure,
                                      TerminationVariablesId, TerminationVariableId,
                                      EquilibriumVariablesId, EquilibriumVariableId,
                                      StepRepeatVariableListId, ARScalarIds.ARProcedureRepeatScalarId);
            InitializeDerivedParameters(procedure, instrument);
        }

        protected virtual Guid TerminationVariablesId
        {
            get => ARScalarIds.ARProcedureFlowTerminationVariables;
        }

        protected virtual Guid EquilibriumVariablesId
        {
            get => ARScalarIds.ARProcedureFlowEquilibriumVariables;
        }

        protected virtual Guid TerminationVariableId
        {
            get => ARScalarIds.ARProcedureFlowTerminationVariable;
        }

        protected virtual Guid EquilibriumVariableId
        {
            get => ARScalarIds.ARProcedureFlowEquilibriumVariable;
        }

        //--------------------------------------------------------------------------------
        // SendSettingsToInstrument
        /// <summary>
        /// Sends the settings (velocity or torque) to the instrument
        /// </summary>
        //--------------------------------------------------------------------------------
        public virtual ActualCommsError SendSettingsToInstrument(int pointNumber)
        {
            // The base sends nothing and reports success; derived steps that set velocity or
            // torque per point override it.
            return ActualCommsError.NoError;
        }

        //--------------------------------------------------------------------------------
        // WaitForNextPoint
        /// <summary>
        /// Wait For The Next point:
        /// - is not end of step
        /// - has not reached end of point time.
        /// </summary>
        /// <returns>
        /// WaitTerminationReason if it was not terminated normally
        /// </returns>
        //--------------------------------------------------------------------------------
        public WaitTerminationReason WaitForNextPoint(double timeOfPoint)
        {
            // Only waits when the step has points. The time is scaled by 1000, from seconds to
            // milliseconds, and measured from StepStartTime; equilibrium termination is excluded
            // from this wait. With no points the method reports UserAborted without waiting.
            if (PointCount > 0)
            {
                return WaitForNextPoint(timeOfPoint * 1000, StepStartTime, StepTerminationTypes.AllExceptEquilibrium);
            }

            return WaitTerminationReason.UserAborted;
        }

        //--------------------------------------------------------------------------------
        // GetTimeOfPoint
        /// <summary>
        /// Returns the time at which this point should finish. This only works for time-based procedures.
        /// </summary>
        //--------------------------------------------------------------------------------
        public virtual double GetTimeOfPoint(int pointNumber, double timeOfLastPoint)
        {
            // Splits the actual duration evenly and returns the end time of the given point. With
            // 10 points over 60 s, point 0 ends at 6 s and point 9 at 60 s. timeOfLastPoint is not
            // used here but is there for overrides, and the result is 0 when there are no points.
            return PointCount > 0 ? (((pointNumber + 1.0) / PointCount) * GetActualDuration()) : 0;
        }

        //--------------------------------------------------------------------------------
        // SendMotorMode
        /// <summary>
        /// Send the motor mode.
        /// </summary>
        //--------------------------------------------------------------------------------
        public ActualCommsError SendMotorMode()
        {
            return Instrument.SendMotorMode(MotorMode);
        }

        //--------------------------------------------------------------------------------
        // GetActualDuration
        /// <summary>
        /// For now we will just return Duration, but this should be overridden for steps that end on a step termination variable.
        /// </summary>
        //--------------------------------------------------------------------------------
        public virtual double GetActualDuration()
        {
            return Duration;
        }

        //--------------------------------------------------------------------------------
        // StoreData
        /// <summary>
        /// Wraps the FlowValue passed in, but keeps all corrections done in the wrapper to the original FlowValue
        /// Then stores the data go the Results object
        /// </summary>
        //--------------------------------------------------------------------------------
        public string StoreData(FlowDataWrapper flowData)
        {
            // The wrapper is always written to the step's own Results as final data
            // (IntermediateData.No), inside a transaction on that matrix.
            using (Transaction.On(Results))
            {
                return StoreData(flowData, Results, IntermediateData.No);
            }
        }

        //--------------------------------------------------------------------------------
        // StoreData
        /// <summary>
        /// Stores wrapped values to the given matrix (not necessarily the step results one).
        /// </summary>
        //--------------------------------------------------------------------------------
        public string StoreData(FlowDataWrapper flowData, ResultsMatrix resultsMatrix, IntermediateData isIntermediateData)
        {
            // The velocity is adjusted by any accessories before it is validated, so both the
            // keep-or-drop decision and the stored value use the adjusted figure. Torque is
            // checked and stored as it arrives.
            double velocity = flowData.Velocity;
            double torque = flowData.Torque;
            if (Accessories != null)
            {
                velocity = Accessories.AdjustValueToStore(velocity, VariableConstants.Velocity);
            }

            bool isPointValid;
            string storeResult = CheckDoStorePoint(velocity, torque, isIntermediateData, out isPointValid);
            // A non-empty message means the point is dropped entirely. An empty message with
            // isPointValid false still stores the point, then marks it invalid further down.
            if (storeResult.Length == 0)
            {
                // The new point's index is the count before AddPoint. For example, with 5 points
                // already stored, the new point is index 5.
                int pointNumber = resultsMatrix.PointCount;
                resultsMatrix.AddPoint();

                SetValueInResults(resultsMatrix, VariableConstants.ZoneTimeSeconds, pointNumber, flowData.Time);
                // Where a value gets a flag, the check result rides alongside it so out-of-limit
                // values are stored with that flag rather than dropped.
                SetValueInResults(resultsMatrix, VariableConstants.Temperature, pointNumber,
                                  flowData.Temperature, CheckTemperatureResultValue(flowData.Temperature));
                SetValueInResults(resultsMatrix, ARVariableConstants.UppHeatSinkTemperature, pointNumber,
                                  flowData.UppHeatSinkTemperature);
                SetValueInResults(resultsMatrix, ARVariableConstants.LppHeatSinkTemperature, pointNumber,
                                  flowData.LppHeatSinkTemperature);
                SetValueInResults(resultsMatrix, ARVariableConstants.CirculatorSetTemperature, pointNumber,
                                  flowData.CirculatorSetTemperature);
                SetValueInResults(resultsMatrix, ARVariableConstants.CirculatorTemperature, pointNumber,
                                  flowData.CirculatorTemperature);

                SetValueInResults(resultsMatrix, VariableConstants.Displacement, pointNumber, flowData.Displacement);
                SetValueInResults(resultsMatrix, VariableConstants.Torque, pointNumber, torque, CheckTorqueResultValue(torque));
                SetValueInResults(resultsMatrix, VariableConstants.Velocity, pointNumber, velocity, CheckVelocityResultValue(velocity));
                SetValueInResults(resultsMatrix, VariableConstants.Gap, pointNumber, flowData.Gap);
                SetValueInResults(resultsMatrix, VariableConstants.NormalForce, pointNumber, flowData.NormalForce,
                                  TestValueLimits.CheckNormalForceResultValue(flowData.NormalForce, Instrument.ExperimentOptionsInternal.AllStepsOptions));
                SetValueInResults(resultsMatrix, ARVariableConstants.PointTermination, pointNumber, (int)flowData.PointTerminationReason);

                if (!isPointValid)
                {
                    resultsMatrix.SetPointInvalid(pointNumber);
                }

                if (Accessories != null)
                {
                    // Accessories get the same point index and times. The last argument tells them
                    // whether this is final data.
                    Accessories.StoreValuesIfRequired(resultsMatrix, pointNumber, flowData.Time, StepStartTime, RunTrail, flowData, isIntermediateData == IntermediateData.No);
                }
                
                // Images are only stored for final points, never for intermediate data written to
                // another matrix.
                if (isIntermediateData == IntermediateData.No)
                {
                    StoreImageIfRequired(pointNumber, resultsMatrix);
                }

                ((IResultsZoneMain)resultsMatrix.Zone).BackupPoint(pointNumber);
            }
            else
            {
                // Dropped points are only traced here; the message is also returned so the caller
                // can show it.
                System.Diagnostics.Trace.WriteLine("Fail store " + storeResult);
            }
            return storeResult;
        }

        //--------------------------------------------------------------------------------
        // CheckDoStorePoint
        /// <summary>
        /// determines if we should be storing the point. (for example we only store points if the velocity is above the threshold - otherwise the
        /// motor not really moving)
        /// </summary>
        //--------------------------------------------------------------------------------
        public virtual string CheckDoStorePoint(double velocity, double torque, IntermediateData isIntermediateData, out bool isPointValid)
        {
            // The rules are checked in order, and the first to fire sets the message. First,
            // negative velocity with positive torque is discarded unless negative shear-rate data
            // is collected. Next comes a velocity at or below the minimum. Last, when not
            // controlling stress, comes the torque minimum.
            string result = String.Empty;
            isPointValid = true;

            if (!Instrument.ExperimentOptionsInternal.FlowOptions.CollectNegativeShearRateData && (velocity < 0 && torque > 0))
            {
                result = Properties.Resources.FlowDiscardNegativeVelocity;
            }
            else
            {
                double velocityToCheck = Math.Abs(velocity);
                // The comparison is at or below the minimum, so a velocity exactly equal to the
                // minimum counts as too low here, while CheckMinimumVelocity only flags values
                // strictly below it.
                if (velocityToCheck <= GetMinimumVelocity())
                {
                    // Take a minimum of 0.001 and a velocity of 0.0005. With CollectAllPoints off,
                    // the point is rejected with the too-low message; with it on, there is no
                    // message but the point is still stored as invalid. A velocity of exactly 0
                    // gets the invalid-point message instead.
                    if (!IgnoreVelocityTooLow)
                    {
                        bool allPointsAreOkay = Instrument.ExperimentOptionsInternal.FlowOptions.CollectAllPoints;
                        if (allPointsAreOkay == false)
                        {
                            result = velocityToCheck > 0 ? Properties.Resources.FlowAngularVelocityTooLow : Properties.Resources.FlowInvalidFlowPoint;
                        }
                        isPointValid = false;
                    }
                }

                // The torque minimum only applies under rate control and only if the velocity
                // check passed. Under stress control the torque is the set value, so it is not
                // tested.
                if (isPointValid)
                {
                    if (!ControllingStress)
                    {
                        result = CheckMinimumValueIfRequired(torque, RheologyLimitID.Torque, Properties.Resources.FlowTorqueValueTooLow, out isPointValid);
                    }
                }
            }

            // The last-point text is only updated for final data. It is shown with the reason when
            // the point is invalid, and cleared when the point is valid.
            if (isIntermediateData == IntermediateData.No)
            {
                if (AllowLastPointText && Instrument.RealTimeParameters is IArRealTimeParameters iArRealTimeParameters)
                {
                    iArRealTimeParameters.SetShowLastPointText(!isPointValid, isPointValid ? String.Empty : result);
                }
            }

            return result;
        }

        //--------------------------------------------------------------------------------
        // AllowsAccessoryData
        //--------------------------------------------------------------------------------
        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            return true;
        }

        //--------------------------------------------------------------------------------
        // GetStepRepeatInitialValue
        /// <summary>
        /// Gets the step repeat initial value.
        /// Flow is always temperature
        /// </summary>
        //--------------------------------------------------------------------------------
        public override double GetStepRepeatInitialValue()
        {
            // Repeat start values come from the temperature ramp for every flow step.
            return GetStepRepeatInitialValue(TemperatureRamp);
        }
        #region Protected
        #region Initialization
        protected virtual void AddTemperatureScalars(IProcedure procedure)
        {
            AddStandardTemperatureScalars(procedure);
        }

        protected virtual void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Reports each listed scalar as changed with index 0 so the handler can set up its
            // dependent scalars from the current values.
            FlowStepScalarHandler scalarHandler = new FlowStepScalarHandler(instrument.ProcedureScalarHandler);

            scalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                                                 RheologyScalarIds.ProcedureAngularVelocity, 0);
            scalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                                                 RheologyScalarIds.ProcedureTorque, 0);

            scalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,TerminationVariablesId, 0);
            scalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, EquilibriumVariablesId, 0);
        }

        //--------------------------------------------------------------------------------
        // InitializeParametersForRun
        /// <summary>
        /// Used to workout actual start and end values used by the step.  This is done to allow
        /// flow to select other variables to name - such as stress instead of torque.  Stress is
        /// converted into torque and controlled_torque torque is used to run the test - this is easier
        /// than stress for running the test
        /// </summary>
        //--------------------------------------------------------------------------------
        protected override ActualCommsError InitializeParametersForRun()
        {
            // Converted start and end values must exist before the log-ramp fix and the point
            // counts, which use them. A failed gap read still lets the counts be worked out, and
            // the error is returned at the end.
            ActualCommsError initError = ControllingStress ? InitializeStressStartAndEndValues() : InitializeRateStartAndEndValues();
            if (IsLogRamp)
            {
                FixLogRampValues();
            }

            using (Transaction.On(Step))
            {
                // Both counts are set inside one transaction on the step; the PointCount setter
                // also updates NumberOfPoints.
                PointCount = GetActualPointCount(FullDecade.No);
                FullPointCount = GetActualPointCount(FullDecade.Yes);
            }

            // Runs last so the termination type reflects the final point counts and values.
            UpdateStepTerminationType();
            return initError;
        }
        #endregion Initialization

        #region values
        protected virtual void FixLogRampValues()
        {
            double startValueToUse;
            double endValueToUse;
            // Signed values are used here (useAbsoluteValues false), so the result replaces the
            // actual values in place.
            FixLogRampValues(ActualStartValue, ActualEndValue, out startValueToUse, out endValueToUse, false);
            ActualStartValue = startValueToUse;
            ActualEndValue = endValueToUse;
        }

        //--------------------------------------------------------------------------------
        // FixLogRampValues
        /// <summary>
        /// Makes sure that the given start and end values are not zero.   If so then they will be changed to the minimum
        /// for the relevant variable (torque or velocity).
        /// </summary>
        //--------------------------------------------------------------------------------
        protected void FixLogRampValues(double startValue, double endValue,
                                        out double startValueToUse, out double endValueToUse, bool useAbsoluteValues)
        {
            // Any value below 1e-35 is replaced by the instrument range minimum for torque (under
            // stress control) or angular velocity. When useAbsoluteValues is false, this includes
            // every negative value, so a start of -10 becomes range.Min. When it is true, the
            // values and the range are made positive first, so -10 stays as 10.
            startValueToUse = useAbsoluteValues ? Math.Abs(startValue) : startValue;
            endValueToUse = useAbsoluteValues ? Math.Abs(endValue) : endValue;
            if (startValueToUse < 1e-35 || endValueToUse < 1e-35)
            {
                Guid scalarId = ControllingStress ? RheologyScalarIds.ProcedureTorque : RheologyScalarIds.ProcedureAngularVelocity;
                ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
                bool valueIsWithinTolerance;
                DoubleRange range = Instrument.Limits.GetRange(definition.RangeId, out valueIsWithinTolerance);
                // Taking absolute values of the range's limits keeps the replacement value
                // positive in that mode.
                if (useAbsoluteValues) //torque always done like this but Shear rate independently computed
                {
                    range = new DoubleRange(Math.Abs(range.Min), Math.Abs(range.Max));
                }

                if (startValueToUse < 1e-35)
                {
                    startValueToUse = range.Min;
                }
                if (endValueToUse < 1e-35)
                {
                    endValueToUse = range.Min;
                }
            }
        }

        //--------------------------------------------------------------------------------
        // InitializeStressStartAndEndValues
        /// <summary>
        /// converts start & end values from stress to torques if necessary (if we are controlling stress)
        /// </summary>
        //--------------------------------------------------------------------------------
        protected virtual ActualCommsError InitializeStressStartAndEndValues()
        {
            ActualCommsError result = ActualCommsError.NoError;
            // Torque needs no conversion. Stress needs the current gap, so it costs a comms round
            // trip.
            if (Controlling == ControlledFlowVariable.Torque)
            {
                ActualStartValue = Torque;
                ActualEndValue = GetParameter(RheologyScalarIds.ProcedureEndTorque);
                StartValueEnteredUnits = Torque;
            }
            else
            {
                double stress;
                double endStress;
                // Both stresses are read inside one transaction on the step.
                using (Transaction.On(Step))
                {
                    stress = GetParameter(RheologyScalarIds.ProcedureStress);
                    endStress = GetParameter(RheologyScalarIds.ProcedureEndStress);
                }

                CommsReply<GapValue> gapValue = ReadGap();
                result = gapValue.CommsError;

                // If the gap read fails, the actual values and the entered-units value keep their
                // earlier contents and only the error is returned.
                if (CheckContinue(result))
                {
                        StartValueEnteredUnits = stress;
                        // The entered stress is kept as StartValueEnteredUnits, while the actual
                        // values become torques that the run uses.
                        ActualStartValue = Instrument.StressToTorque(stress, gapValue.Value);
                        ActualEndValue = Instrument.StressToTorque(endStress, gapValue.Value);
                }
            }

            return result;
        }

        //--------------------------------------------------------------------------------
        // InitializeRateStartAndEndValues
        /// <summary>
        /// converts start & end values from shear rates to velocities if necessary (if we are controlling shear rate)
        /// </summary>
        //--------------------------------------------------------------------------------
        protected virtual ActualCommsError InitializeRateStartAndEndValues()
        {
            ActualCommsError result = ActualCommsError.NoError;
            // Angular velocity is used directly. Shear rate, like stress, is converted through the
            // measured gap.
            if (Controlling == ControlledFlowVariable.Velocity)
            {
                using (Transaction.On(Step))
                {
                    ActualStartValue = GetParameter(RheologyScalarIds.ProcedureAngularVelocity);
                    ActualEndValue = GetParameter(RheologyScalarIds.ProcedureEndAngularVelocity);
                    StartValueEnteredUnits = ActualStartValue;
                }
            }
            else
            {
                double shearRate;
                double endShearRate;
                using (Transaction.On(Step))
                {
                    shearRate = GetParameter(RheologyScalarIds.ProcedureShearRate);
                    endShearRate = GetParameter(RheologyScalarIds.ProcedureEndShearRate);
                }
                CommsReply<GapValue> gapValue = ReadGap();
                result = gapValue.CommsError;
                // On a gap-read failure nothing is assigned and the comms error is passed back.
                if (CheckContinue(result))
                {
                        ActualStartValue = Instrument.ShearRateToVelocity(shearRate, gapValue.Value);
                        ActualEndValue = Instrument.ShearRateToVelocity(endShearRate, gapValue.Value);
                        StartValueEnteredUnits = shearRate;

                }
            }
            return result;
        }
        #endregion values

        protected override ActualCommsError SendInitialValues()
        {
            // The order is temperature first, then inertia correction, then the controlled
            // variable. Each send only happens while the previous result lets the step continue.
            if (TemperatureRamp != null)
            {
                ActualCommsError result = TemperatureRamp.SendInitialTemperature();
                
                if (CheckContinue(result))
                {
                    result = SendInertiaCorrection();
                }

                if (CheckContinue(result))
                {
                    result = SendControlledVariable();
                }

                return result;
            }
            
            return ActualCommsError.NoError;
        }

        protected ActualCommsError SendInertiaCorrection()
        {
            return Instrument.SendInertiaOptions(CommsRequestFlags.WaitAndCheck);
        }
        
        protected virtual ActualCommsError SendControlledVariable()
        {
            // A null helper (from the shorter constructors) counts as success.
            return ControlledVariable != null ? ControlledVariable.SendInitialValues() : ActualCommsError.NoError;
        }
        //--------------------------------------------------------------------------------
        // PerformStep
        /// <summary>
        /// Performs the step - this has must background suspension and abort check code BUT the actual
        /// performing of the step which is an overridable method is PerformStepInternal.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected override ActualCommsError PerformStep()
        {
            // Background work is suspended around the motor start and around the shutdown. It is
            // resumed before data collection, which runs with background work active.
            ActualCommsError commsError = ActualCommsError.NoError;
            try
            {
                SuspendBackground();
                
                //Zero out the displacement just before sending the first point to the motor if ZeroStrainAtStartofStep is selected
                if (CheckContinue(commsError) && DoZeroDisplacement)
                {
                    // Displacement is zeroed before the ramp starts so strain is measured from the
                    // step's first point.
                    commsError = ZeroDisplacement();
                }

                if (CheckContinue(commsError))
                {
                    commsError = StartRamp();
                }

                ResumeBackground();
                if (CheckContinue(commsError))
                {
                    // The start time is stored after the ramp has started and background work has
                    // resumed, just before collection, so point times begin here.
                    StoreStartTime();
                    commsError = CollectData();

                    // Runs only when the ramp started, so the termination reason is recorded in
                    // every zone only for steps that collected data.
                    CopyTerminationReasonToAllZones(DetermineTerminationReason(commsError));
                }
            }
            finally
            {
                // Runs even if collection throws. The inner finally makes sure background work
                // resumes even if aborting the ramp or ending the step throws.
                SuspendBackground();
                try
                {
                    // Both shutdown calls are made whatever earlier error occurred; their results
                    // go to UpdateFailReason along with commsError.
                    ActualCommsError.UpdateFailReason(AbortRamp(), commsError);
                    ActualCommsError.UpdateFailReason(PerformEndOfStep(), commsError);
                }
                finally
                {
                    ResumeBackground();
                }
            }

            return commsError;
        }

        protected virtual ActualCommsError PerformEndOfStep()
        {
            // The default leaves the motor at zero torque. Derived steps can use
            // PerformEndOfStepFromParameter instead.
            return Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.WaitAndCheck);
        }

        protected ActualCommsError PerformEndOfStepFromParameter()
        {
            ActualCommsError result = ActualCommsError.NoError;
            int endOfStep = GetIntParameter(ARScalarIds.ArProcedureFlowEndOfStep);
            // Rotate leaves the motor at zero velocity and Idle sends nothing. Any other stored
            // value, unknown ones included, sets zero torque.
            switch (endOfStep)
            {
                case (int)EndOfStepType.Rotate:
                    result = Instrument.MotorControlInternal.SetVelocity(0, CommsRequestFlags.WaitAndCheck);
                    break;
                case (int)EndOfStepType.Idle:
                    break;
                default:
                    result = Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.WaitAndCheck);
                    break;
            }

            return result;
        }

        protected abstract ActualCommsError CollectData();

        protected ActualCommsError CollectData(FlowPoint flowPoint)
        {
            // The loop stops at the first of these: all points done, FlowPoint reporting the step
            // complete, an abort request, a comms error, or a step termination seen after a stored
            // point. AllPointsCompleted is called after the loop in each of these cases, but not
            // if an exception escapes.
            ActualCommsError commsError = ActualCommsError.NoError;
            double timeOfLastPoint = 0;
            // The step clock starts here rather than at StoreStartTime, so the point times and
            // measured elapsed times below are relative to this moment.
            StepTime stepTime = new StepTime(GetActualDuration(), DateTime.UtcNow);
            PointsDoneCount = 0;
            InitializeStatusDisplay();
            for (int pointNumber = 0; (pointNumber < PointCount) && !flowPoint.IsStepComplete(stepTime); pointNumber++)
            {
                if (RequireAbortStep)
                {
                    break;
                }
                double timeOfPoint = GetTimeOfPoint(pointNumber, timeOfLastPoint);

                commsError = flowPoint.DoPoint(pointNumber, timeOfPoint, timeOfLastPoint, stepTime);

                if (CheckContinue(commsError))
                {
                    string storeResult = flowPoint.StoreData(pointNumber);
                    // After a point, the measured elapsed seconds replace the scheduled time. The
                    // next point therefore gets the true time of this one as timeOfLastPoint.
                    timeOfPoint = (DateTime.UtcNow - stepTime.StartTime).TotalSeconds;

                    if (storeResult.Length == 0)
                    {
                        // Termination is only checked against the matrix after a point was
                        // actually stored.
                        if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
                        {
                            break;
                        }
                    }
                    else
                    {
                        // A rejected point shows its reason but still counts as done and does not
                        // end the step.
                        if (Instrument.RealTimeParameters is IArRealTimeParameters iArRealTimeParameters)
                        {
                            iArRealTimeParameters.SetShowLastPointText(true, storeResult);
                        }
                    }

                    PointsDoneCount++;
                }
                else
                {
                    // A comms error ends collection, and its error is the value returned.
                    break;
                }
                timeOfLastPoint = timeOfPoint;
            }

            flowPoint.AllPointsCompleted();
            return commsError;
        }

        #region UiStuff
        protected override void CreateResults()
        {
            // A ParallelPlates flow step with a tribology ramp type stores tribology shear-rate
            // results. All other steps use the standard results.
            if ((ResultsFile != null) &&
                (ResultsFile.Geometry != null) &&
                (ResultsFile.Geometry.Type == GeometryType.ParallelPlates) &&
                (ProcedureType == ProcedureType.Flow) &&
                IsTribologyAllowedRampType(RampType))
            {
                AddResults(GetUniqueStepName(Name),
                           ProcedureType.TribologyShearRate,
                           (RampType == (int)InstrumentFlowRampType.RampLinear ||
                            RampType == (int)InstrumentFlowRampType.RampLogarithmic ||
                            RampType == (int)InstrumentFlowRampType.RampLinearPassthrough ||
                            RampType == (int)InstrumentFlowRampType.PerturbationTime)
                              ? WorkReturned.Yes
                              : WorkReturned.No,
                           CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.None,
                           true,
                           false);
            }
            else
            {
                base.CreateResults();
            }
        }

        public override string CheckParameters()
        {
            // Disabled steps return null without any checks. Otherwise the base checks run first
            // and stop on the first error. A tribology geometry then rules out torque or stress
            // control before the controlled-variable ranges are checked.
            string errorToReturn = null;
            if (!IsStepDisabled)
            {
                errorToReturn = base.CheckParameters();
                if (String.IsNullOrEmpty(errorToReturn))
                {
                    // With no instrument only the base checks apply.
                    if (Instrument != null)
                    {
                        if (Instrument.CurrentGeometry is TribologyGeometry)
                        {
                            if (Controlling == ControlledFlowVariable.Torque ||
                                Controlling == ControlledFlowVariable.Stress)
                            {
                                errorToReturn =
                                    Properties.Resources.ControlledStressAndRateNotAllowedWithTribologyGeometry;
                            }
                        }

                        if (String.IsNullOrEmpty(errorToReturn))
                        {
                            errorToReturn = CheckControlledVariableParameters();
                        }
                    }
                }
            }

            return errorToReturn;
        }

        public override void CheckParametersWarning(ref List<string> paramWarnings)
        {
            if (!IsStepDisabled)
            {
                // A warning is added only once, even if several steps produce the same text.
                string warning = GetTriobologyGeometryVelocityWarning();
                if (warning != String.Empty && !paramWarnings.Contains(warning))
                {
                    paramWarnings.Add(warning);
                }
            }
        }

        protected virtual string GetTriobologyGeometryVelocityWarning()
        {
            string warning = String.Empty;
            // Only velocity control on a tribology geometry is checked, using the start angular
            // velocity scalar against a threshold of 50.
            TribologyGeometry triGeom = Instrument?.CurrentGeometry as TribologyGeometry;

            if (triGeom != null && Controlling == ControlledFlowVariable.Velocity)
            {
                var velocity = Scalars[RheologyScalarIds.ProcedureAngularVelocity].GetDouble();
                if (velocity > 50)
                {
                    warning = Properties.Resources.TriobologyGeometryVelocityWarning;
                }
            }

            return warning;
        }

        //--------------------------------------------------------------------------------
        // CheckControlledVariableParameters
        /// <summary>
        /// Checks either the rate or stress controlled variable - depends if we are controlling stress or not.
        /// </summary>
        //--------------------------------------------------------------------------------
        private string CheckControlledVariableParameters()
        {
            // The stress or rate check result is passed to GetFullErrorMessage together with this
            // step.
            return StepParameterChecker.GetFullErrorMessage(ControllingStress ? CheckControlledStressParameters() : CheckControlledRateParameters(), this);
        }

        protected virtual string CheckControlledStressParameters()
        {
            // Under stress control, the torque and stress scalars are checked together. The index
            // tells the checker which of the two was entered.
            return StepParameterChecker.CheckTorqueValue(GetControlledTorqueIndex(),
                                                         RheologyScalarIds.ProcedureTorque,
                                                         RheologyScalarIds.ProcedureStress,
                                                         this);
        }
        
        protected virtual string CheckControlledRateParameters()
        {
            return StepParameterChecker.CheckVelocityValue(GetControlledVelocityIndex(),
                                                           RheologyScalarIds.ProcedureAngularVelocity,
                                                           RheologyScalarIds.ProcedureShearRate,
                                                           this);
        }

        /// <summary>
        /// Torque maps to First and stress to Second; the velocity index below follows the same
        /// pattern.
        /// </summary>
        protected TorqueIndex GetControlledTorqueIndex()
        {
            return (Controlling == ControlledFlowVariable.Torque) ? TorqueIndex.First : TorqueIndex.Second;
        }

        protected VelocityIndex GetControlledVelocityIndex()
        {
            return (Controlling == ControlledFlowVariable.Velocity) ? VelocityIndex.First : VelocityIndex.Second;
        }
        #endregion UiStuff

        #region Abstract Methods
        //--------------------------------------------------------------------------------
        // StartRamp
        /// <summary>
        /// Needs to send the start message to start the instrument running for this step.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected abstract ActualCommsError StartRamp();
        #endregion Abstract Methods

        protected virtual ActualCommsError AbortRamp()
        {
            // Called from PerformStep's finally block, so it is sent even when the ramp never
            // started or collection failed.
            return Instrument.SendCommsRequest("RAMPABORT", 0);
        }

        protected virtual void InitializeStatusDisplay()
        {
        }

        //--------------------------------------------------------------------------------
        // GetMinimumVelocity
        /// <summary>
        /// For flow this is the flow options minimum velocity.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected virtual double GetMinimumVelocity()
        {
            // This minimum is used by CheckDoStorePoint (at or below) and CheckMinimumVelocity
            // (strictly below).
            return Instrument.ExperimentOptionsInternal.FlowOptions.MinimumVelocity;
        }

        protected virtual double GetRequiredVelocity()
        {
            double requiredVelocity;
            // The set velocity is read back from the motor. It is only used for the tolerance
            // check under rate control.
            Instrument.MotorControlInternal.ReadSetVelocity(out requiredVelocity);
            return requiredVelocity;
        }


        protected virtual ResultsValueStoredFlags CheckVelocityResultValue(double velocity)
        {
            // Flags from three checks are ORed together: below the minimum, at or above the
            // velocity limit, and (under rate control only) outside the percent tolerance of the
            // set velocity. All use the absolute velocity.
            double absVelocity = Math.Abs(velocity);
            ResultsValueStoredFlags resultsValueStoredFlags = CheckMinimumVelocity(absVelocity);
            resultsValueStoredFlags |= TestValueLimits.CheckValueGreaterThanOrEqual(absVelocity,
                                                                                    Instrument.ExperimentOptionsInternal.FlowOptions.VelocityLimit,
                                                                                    ResultsValueStoredFlags.GreaterThanLimit);
            if(!ControllingStress)
            {
                resultsValueStoredFlags |= CheckVelocityDifference(absVelocity, (Math.Abs(GetRequiredVelocity())));
            }

            return resultsValueStoredFlags;
        }

        protected ResultsValueStoredFlags CheckVelocityDifference(double velocity, double requiredVelocity)
        {
            ResultsValueStoredFlags flags = 0;
            // The percent comparison is skipped unless the set velocity is above 1e-30, which
            // avoids a comparison against a set velocity of zero.
            if (DoubleRange.ValueGreaterThan(requiredVelocity, 1e-30))
            {
                double tolerance = Instrument.ExperimentOptionsInternal.FlowOptions.VelocityTolerance;
                flags |= TestValueLimits.CheckValuePercentDifference(velocity, requiredVelocity, tolerance,
                                                                     ResultsValueStoredFlags.OutsideOfRange);
            }

            return flags;
        }

        protected virtual ResultsValueStoredFlags CheckMinimumVelocity(double velocity)
        {
            ResultsValueStoredFlags flags = 0;
            // Flags only arise when CollectAllPoints is on. Otherwise CheckDoStorePoint has
            // already dropped such points, so nothing is flagged.
            if (Math.Abs(velocity) < GetMinimumVelocity())
            {
                if (Instrument.ExperimentOptionsInternal.FlowOptions.CollectAllPoints)
                {
                    flags |= ResultsValueStoredFlags.GreaterThanLimit;
                }
            }
            return flags;
        }

        protected virtual ResultsValueStoredFlags CheckTorqueResultValue(double torque)
        {
            // The absolute torque is flagged when it is at or above the flow options torque limit.
            ResultsValueStoredFlags resultsValueStoredFlags = TestValueLimits.CheckValueGreaterThanOrEqual(Math.Abs(torque),
                                         Instrument.ExperimentOptionsInternal.FlowOptions.TorqueLimit, ResultsValueStoredFlags.GreaterThanLimit);
            return resultsValueStoredFlags;
        }

        protected override CommsReply<Double> GetRequiredTemperature()
        {
            return TemperatureRamp.GetRequiredTemperature();
        }

        public override double GetMaxTemperature()
        {
            // NaN stands for no temperature ramp, which is what the shorter constructors leave.
            return TemperatureRamp != null ? TemperatureRamp.GetMaxTemperature() : double.NaN;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The references are cleared before base disposal, and TemperatureRamp and
                // ControlledVariable are not otherwise disposed here.
                TemperatureRamp = null;
                ControlledVariable = null;
            }
            base.Dispose(disposing);
        }
        #endregion Protected
        #region Private Methods


        /// <summary>
        /// Returns the values as entered, in their own units (torque, stress, angular velocity or
        /// shear rate), with no gap conversion. This differs from ActualStartValue and
        /// ActualEndValue, which are converted.
        /// </summary>
        protected void GetStartAndEndValue(out double startValue, out double endValue)
        {
            if (ControllingStress)
            {
                if (Controlling == ControlledFlowVariable.Torque)
                {
                    startValue = GetParameter(RheologyScalarIds.ProcedureTorque);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndTorque);
                }
                else
                {
                    startValue = GetParameter(RheologyScalarIds.ProcedureStress);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndStress);
                }
            }
            else
            {
                if (Controlling == ControlledFlowVariable.Velocity)
                {
                    startValue = GetParameter(RheologyScalarIds.ProcedureAngularVelocity);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndAngularVelocity);
                }
                else
                {
                    startValue = GetParameter(RheologyScalarIds.ProcedureShearRate);
                    endValue = GetParameter(RheologyScalarIds.ProcedureEndShearRate);
                }
            }
        }
        #region Initiation
        private void CreateControlledVariable()
        {
            // The helper is chosen once, from the control mode at construction. Within this class
            // only Dispose changes it afterwards.
            if (ControllingStress)
            {
                ControlledVariable = new FlowStressControlledVariable(this);
            }
            else
            {
                ControlledVariable = new FlowRateControlledVariable(this);
            }
        }
        #region Inheritance
        //--------------------------------------------------------------------------------
        // InheritFromLastStepOrRepeat
        /// <summary>
        /// Inherit info from the last step of the same type, or "repeat" list, should that be more appropriate.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected virtual void InheritFromLastStepOrRepeat()
        {
            // Later repeats inherit from this step's own earlier zone. The first repeat looks back
            // to the last step of the same type instead.
            if (!IsFirstRepeat)
            {
                InheritFromZone(StepId);
            }
            else
            {
                InheritFromLastStep();
            }
        }

        //--------------------------------------------------------------------------------
        // InheritFromLastStep
        /// <summary>
        /// Inherit info from the last step of the same type.
        /// </summary>
        //--------------------------------------------------------------------------------
        private void InheritFromLastStep()
        {
            // The previous step is disposed when done. Values are inherited only when it used a
            // linear or linear-passthrough ramp and had the same stress-or-rate control as this
            // step.
            using (var lastStep = Instrument.GetLastStepOfSameType(Step))
            {
                FlowStep flowStep = lastStep as FlowStep;
                if (flowStep != null)
                {
                    if ((flowStep.RampType == (int)InstrumentFlowRampType.RampLinear ||
                         flowStep.RampType == (int)InstrumentFlowRampType.RampLinearPassthrough) &&
                        flowStep.ControllingStress == ControllingStress)
                    {
                        InheritFromZone(flowStep.StepId);
                    }
                }
            }
        }

        //--------------------------------------------------------------------------------
        // InheritFromZone
        /// <summary>
        /// Pull inherited variables from previous step in the given zone.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected void InheritFromZone(Guid stepId)
        {
            // Nothing is inherited if no zone exists for the id or if the earlier step ended with
            // a comms error; GetInheritedValues does the actual copying in derived steps.
            var ec = ((IResultsFileEx)ResultsFile).GetZoneFromProcedureId(stepId);
            if (ec != null)
            {
                //we don't want to inherit if the prior step errored.
                StepTerminationReason terminationReason = (StepTerminationReason)ec.ScalarPool[ARScalarIds.StepTermination].GetInt();
                if (terminationReason != StepTerminationReason.CommsError)
                {
                    GetInheritedValues(ec);
                }
            }
        }
       
        //--------------------------------------------------------------------------------
        // GetInheritedValues
        /// <summary>
        /// Gets the derived-class-specific inherited values.
        /// </summary>
        //--------------------------------------------------------------------------------
        protected virtual void GetInheritedValues(IResultsZone zone)
        {
        }

        public virtual bool IsTemperatureRampStep
        {
            get { return false; }
        }

        public TemperatureInherit TemperatureInherit
        {
            get
            {
                // Temperature-ramp steps read the inherit setting from an instrument-specific
                // scalar, and other steps from the general rheology scalar.
                return IsTemperatureRampStep ? (TemperatureInherit)GetIntParameter(ARScalarIds.ARProcedureInheritTemperature) :
                    (TemperatureInherit)GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature);
            }
        }
   
        #endregion Inheritance
        #endregion Initiation
        #endregion Private Methods
        #region implied towards abstract class
        /// <summary>
        /// Set by CreateControlledVariable, used by SendControlledVariable to send initial values,
        /// and cleared in Dispose.
        /// </summary>
        protected FlowControlledVariable ControlledVariable { get; set; }
        #endregion implied
    }
}
