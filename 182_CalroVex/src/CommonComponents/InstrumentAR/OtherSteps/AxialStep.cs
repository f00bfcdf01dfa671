/*
 * Runs an axial test step: it reads its settings from the procedure's scalar pool, brings older
 * procedures up to date, registers the scalars it needs, and at run time drives the gap.
 * InitializeParametersForRun decides the control path. For Force or Stress it creates an IsoForce
 * handler. Otherwise IsoForceHandler stays null, and SendControlledValue sends a GAPSPEED command
 * whose speed and distance come from the scalars or from the measured gap. StartDataCollection
 * sends the controlled value first, then starts the time display and records the start time, and
 * only then sends the preset velocity or torque. OnEndCollectData uses the same null check on
 * IsoForceHandler to choose how the step ends.
 */
using System;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    /// <summary>
    /// Builds an IsoForce handler and passes this instance to it, so the force, stress, gap-limit
    /// and tolerance values below are what that handler sees for this step.
    /// </summary>
    internal class AxialStep : CreepStep, IIsoForce
    {
        #region Scalars
        /// <summary>
        /// True for every control mode except LinearRate; under LinearRate it is true only when the
        /// duration-or-distance scalar is 0. Example: LinearRate with that scalar at 1 gives false,
        /// so GetActualDuration derives time as Distance / GapSpeed.
        /// </summary>
        private bool DurationSpecified
        {
            get { return ((ControlledVariable != AxisStepControlledVariable.LinearRate) 
                || (GetIntParameter(ARScalarIds.ARProcedureDurationOrDistance) == 0)); }
        }
        /// <summary>
        /// A motor direction scalar of 0 counts as tension; any other value makes
        /// SendControlledValue negate the gap speed.
        /// </summary>
        private bool TensionSpecified
        {
            get { return (GetIntParameter(RheologyScalarIds.ProcedureMotorDirection) == 0); }
        }
        private double Distance
        {
            get { return GetParameter(ARScalarIds.ARProcedureDistance); }
        }
        private double GapSpeed
        {
            get { return GetParameter(ARScalarIds.ARProcedureGapSpeed); }
        }
        private double AngularVelocity
        {
            get { return GetParameter(RheologyScalarIds.ProcedureAngularVelocity); }
        }
        private double Torque
        {
            get { return GetParameter(RheologyScalarIds.ProcedureTorque); }
        }
        /// <summary>
        /// Read as an int from the scalar pool and cast to the enum; virtual so a derived step can
        /// supply its own mode.
        /// </summary>
        protected virtual AxisStepControlledVariable ControlledVariable
        {
            get { return (AxisStepControlledVariable)(GetIntParameter(ARScalarIds.ArProcedureAxialControlledVariable)); }
        }
        private AxisStepPresetVariable PresetVariable
        {
            get { return (AxisStepPresetVariable)(GetIntParameter(ARScalarIds.ArProcedureAxialPresetVariable)); }
        }
        /// <summary>
        /// Stays null unless InitializeParametersForRun saw Force or Stress; SendControlledValue
        /// and OnEndCollectData branch on whether it is null.
        /// </summary>
        protected IsoForce IsoForceHandler { get; set; }
        /// <summary>
        /// The same id is passed to AddStepTerminationScalars as the repeat scalar list, so repeats
        /// use that list.
        /// </summary>
        protected override Guid StepRepeatVariableListId { get { return ARScalarIds.ARProcedureAxialRepeatScalars; } }
        /// <summary>
        /// Multiplied by the measured instrument gap in GetGapSpeedFromStrainRate to give a gap
        /// speed.
        /// </summary>
        private double StrainRate { get { return GetParameter(ARScalarIds.ArProcedureStrainRate); } }
        #endregion
        #region Constructors
        /// <summary>
        /// Checks that the procedure's type and ramp type equal this class's ProcedureType and
        /// RampType overrides before the step is used with an instrument.
        /// </summary>
        public AxialStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)this.ProcedureType);
            CheckParameter.ForEquality(stepToRun.RampType, this.RampType);
        }


        public AxialStep()
        {
        }

        /// <summary>
        /// Unlike the instrument constructor, this one runs no type or ramp checks.
        /// </summary>
        public AxialStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }


        #endregion
        #region AlgorithmStep Overrides
        #region Properties IAlgorithm, IAlgorithmStep
        /// <summary>
        /// Progress is counted in points: NumberOfPoints is the end of the bar and PointsDoneCount
        /// is the current position.
        /// </summary>
        public override int ProgressBarMax
        {
            get { return this.NumberOfPoints; }
        }
        /// <summary>
        /// False here; when a derived step returns true, OnEndCollectData skips
        /// IsoForceHandler.PerformEndOfStep and leaves the force in place.
        /// </summary>
        public virtual bool KeepAxialForce { get { return false; } }
        public override int ProgressBarPosition
        {
            get { return this.PointsDoneCount; }
        }
        #endregion
        #region IController Members

        /// <summary>
        /// Read as a Guid from a scalar that InitializeParameters registers through
        /// AddStepTerminationScalars.
        /// </summary>
        public override Guid StepTerminationBoundsCheckVariableId
        {
            get { return GetGuidParameter(ARScalarIds.ARProcedureAxialTerminationVariable); }
        }

        /// <summary>
        /// Same pattern as the bounds-check id, but for the equilibrium variable.
        /// </summary>
        public override Guid StepTerminationEquilibriumVariableId
        {
            get { return GetGuidParameter(ARScalarIds.ARProcedureAxialEquilibriumVariable); }
        }

        #endregion
        #region IStep Members

        /// <summary>
        /// The constructor that takes an instrument compares the incoming procedure's type with
        /// this value.
        /// </summary>
        public override ProcedureType ProcedureType
        {
            get
            {
                return ProcedureType.rhMCDynamicSpectroscopyExt;
            }
        }

        public override int RampType
        {
            get
            {
                return (int)RheologicalRampType.rhRepetitiveSequence;
            }
        }

        /// <summary>
        /// Follows GetActualDuration, so a step defined by distance with zero gap speed reports NaN
        /// here.
        /// </summary>
        public override double MaxTime
        {
            get { return this.GetActualDuration(); }
        }

        public override bool AllowStepRepeat
        {
            get
            {
                return true;
            }
        }

        #endregion
        #region AlgorithmStep Members
        #region Properties
        /// <summary>
        /// Motor direction - tension or compression
        /// </summary>
        public TensionOrCompression MotorDirection
        {
            // Casts the same scalar that TensionSpecified compares with 0.
            get
            {
                return (TensionOrCompression)this.GetIntParameter(RheologyScalarIds.ProcedureMotorDirection);
            }
        }

        #endregion
        #endregion
        #endregion
        #region Axial Step Members

        /// <summary>
        /// Controlled variable for this step.  Force or stress
        /// </summary>
        public IsoForceVariable ForceControlledVariable
        {
            // Only Stress maps to AxialStress; LinearRate, StrainRate, Force and any other value
            // map to AxialForce.
            get
            {
                switch (this.ControlledVariable)
                {
                    case AxisStepControlledVariable.Stress:
                        return IsoForceVariable.AxialStress;
                    default:
                        return IsoForceVariable.AxialForce;
                }

            }
        }
        /// <summary>
        /// CheckContents resets this scalar to 0.0 in procedures that lack the controlled-variable
        /// scalar.
        /// </summary>
        public double AxialForce
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureConstantForce);
            }
        }
        /// <summary>
        /// Reset to 0.0 together with the force by CheckContents for procedures that lack the
        /// controlled variable.
        /// </summary>
        public double AxialStress
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureConstantStress);
            }
        }
        /// <summary>
        /// Upward limit; CheckContents copies its value into the downward limit when that scalar is
        /// absent.
        /// </summary>
        public double MaxGapChangeUp
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureMaxGapChng);
            }
        }
        /// <summary>
        /// Separate scalar for the downward limit. In older procedures it starts equal to
        /// MaxGapChangeUp.
        /// </summary>
        public double MaxGapChangeDown
        {
            get
            {
                return GetParameter(ARScalarIds.ARProcedureGapChangeLimitDown);
            }
        }
        /// <summary>
        /// Reads the auto-tension sensitivity scalar, which CheckContents defaults to 0.100 when it
        /// is missing.
        /// </summary>
        public double Tolerance
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureAutoTensionSensitivity);
            }
        }
        /// <summary>
        /// Returns NaN for a zero gap speed instead of dividing. Example: distance 2.0 at speed 0.5
        /// gives 4.0.
        /// </summary>
        public static double DurationFromDistance(double distance, double gapSpeed)
        {
            return DoubleRange.IsValueZero(gapSpeed) ? double.NaN : distance / gapSpeed;
        }
        /// <summary>
        /// Inverse of DurationFromDistance. Example: duration 4.0 at speed 0.5 gives 2.0; zero
        /// speed gives NaN.
        /// </summary>
        public static double DistanceFromDuration(double duration, double gapSpeed)
        {
            return DoubleRange.IsValueZero(gapSpeed) ? double.NaN : duration * gapSpeed;
        }

        /// <summary>
        /// fullDecades is ignored; the point count comes from sampling over the actual duration.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return this.GetActualPointCountSampling(this.GetActualDuration());
        }

        /// <summary>
        /// Uses the Duration scalar when it is the specified quantity; otherwise it derives the
        /// duration from Distance and GapSpeed.
        /// </summary>
        public override double GetActualDuration()
        {
            return this.DurationSpecified ? this.Duration : DurationFromDistance(Distance, GapSpeed);
        }
        /// <summary>
        /// Takes the speed as an argument because under StrainRate the speed comes from the
        /// measured gap, not from the GapSpeed scalar.
        /// </summary>
        public double GetActualDistance(double gapSpeed)
        {
            return this.DurationSpecified ? DistanceFromDuration(Duration, gapSpeed) : Distance;
        }
        #endregion
        #region Protected Members
        /// <summary>
        /// All changes are made inside one Transaction on the step, and the base checks run first.
        /// Each missing scalar is added with a default, so an older procedure loads as a
        /// linear-rate, velocity-preset step.
        /// </summary>
        internal override void CheckContents(IProcedure step, ArInstrument instrument, 
            IGeometry geometry)
        {
            using (Transaction.On(step))
            {
                base.CheckContents(step, instrument, geometry);
                // Handle old procedures
                if (!step.ScalarPool.MainBucket.Contains(ARScalarIds.ArProcedureAxialControlledVariable))
                {
                    // Procedures without a controlled variable become LinearRate, with force,
                    // stress and strain rate all set to zero.
                    step.ScalarPool[ARScalarIds.ArProcedureAxialControlledVariable].SetValue((int)AxisStepControlledVariable.LinearRate);
                    step.ScalarPool[RheologyScalarIds.ProcedureConstantForce].SetValue(0.0);
                    step.ScalarPool[RheologyScalarIds.ProcedureConstantStress].SetValue(0.0);
                    step.ScalarPool[ARScalarIds.ArProcedureStrainRate].SetValue(0.0);
                }
                if (!step.ScalarPool.MainBucket.Contains(ARScalarIds.ArProcedureAxialPresetVariable))
                {
                    // Procedures without a preset variable use the Velocity preset with zero
                    // torque.
                    step.ScalarPool[ARScalarIds.ArProcedureAxialPresetVariable].SetValue((int)AxisStepPresetVariable.Velocity);
                    step.ScalarPool[RheologyScalarIds.ProcedureTorque].SetValue(0.0);
                }
                if (!step.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureAutoTensionSensitivity))
                {
                    step.ScalarPool[RheologyScalarIds.ProcedureAutoTensionSensitivity].SetValue(0.100);
                }
                if (!step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureGapChangeLimitDown))
                {
                    // Copies the upward gap-change limit so that an older procedure gets the same
                    // limit in both directions.
                    Scalar s = step.ScalarPool[RheologyScalarIds.ProcedureMaxGapChng];
                    step.ScalarPool[ARScalarIds.ARProcedureGapChangeLimitDown].SetValue(s.GetNumericValue());
                }
                // Runs after the defaults above, so a controlled variable that was just set to
                // LinearRate is read here too; only Stress is ever changed.
                if (step.ScalarPool.MainBucket.Contains(ARScalarIds.ArProcedureAxialControlledVariable) &&
                    step.ScalarPool.MainBucket.Contains(ARScalarIds.ARProcedureCanControlAxialStress))
                {
                    AxisStepControlledVariable controlledVariable =
                        (AxisStepControlledVariable)step.ScalarPool[ARScalarIds.ArProcedureAxialControlledVariable].GetInt();
                    bool canControlStress = step.ScalarPool[ARScalarIds.ARProcedureCanControlAxialStress].GetBool();
                    if((controlledVariable == AxisStepControlledVariable.Stress)
                        && !canControlStress)
                    { 
                        // Stress cannot be controlled, change to Force.  Force is zero, which results in same behavior.
                        step.ScalarPool[ARScalarIds.ArProcedureAxialControlledVariable].SetValue((int)AxisStepControlledVariable.Force);
                    }
                }
            }
        }

        /// <summary>
        /// Registers every scalar the step reads: temperature, timing, gap, preset, sampling,
        /// limits and termination lists. IsoForce adds its own scalars in between.
        /// InitializeDerivedParameters runs last, once all the scalars it refers to exist.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            CommonStep.ProcedureStep.AddStandardTemperatureScalars(procedure);
            CommonStep.ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTotalTime);
            CommonStep.ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureMotorDirection);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureGapSpeed);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureDurationOrDistance);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureDistance);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedureStrainRate);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedureAxialPresetVariable);
            CommonStep.ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureAngularVelocity);
            CommonStep.ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTorque);
            IsoForce.InitializeParameters(procedure, instrument);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedureAxialControlledVariable);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureFastSampling);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureInitialTimeBetweenSamples);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureAdjustSampleTime);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureNumberOfPointsBeforeChange);
            CommonStep.ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureGapChangeLimitDown);
            CommonStep.ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensionSensitivity);
            CommonStep.ProcedureStep.AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureAxialTerminationVariables,
                ARScalarIds.ARProcedureAxialTerminationVariable,
                ARScalarIds.ARProcedureAxialEquilibriumVariables,
                ARScalarIds.ARProcedureAxialEquilibriumVariable,
                ARScalarIds.ARProcedureAxialRepeatScalars,
                ARScalarIds.ARProcedureRepeatScalarId);

            this.InitializeDerivedParameters(procedure, instrument);
        }

        /// <summary>
        /// Replays change notifications for distance and for the termination and equilibrium lists
        /// through AxialStepScalarHandler, so the values that handler derives from them are set
        /// when the procedure is initialised.
        /// </summary>
        protected void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            AxialStepScalarHandler axialHandler = new AxialStepScalarHandler(instrument.ProcedureScalarHandler);
            axialHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                ARScalarIds.ARProcedureDistance, 0);
            axialHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                    ARScalarIds.ARProcedureAxialTerminationVariables, 0);
            axialHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket,
                    ARScalarIds.ARProcedureAxialEquilibriumVariables, 0);
        }



        protected override ActualCommsError InitializeParametersForRun()
        {
            // A base failure is returned unchanged, and nothing below runs.
            ActualCommsError failReason = base.InitializeParametersForRun();
            if (!failReason.IsNoError)
            {
                return failReason;
            }
            this.TerminateOnMaxTime = true;
            this.UpdateStepTerminationType();
            // Only Force and Stress get an IsoForce handler; LinearRate and StrainRate leave it
            // null and use the gap-speed command instead.
            if (this.ControlledVariable == AxisStepControlledVariable.Force
                || this.ControlledVariable == AxisStepControlledVariable.Stress)
            {
                this.IsoForceHandler = new IsoForce(this, this.Instrument);
            }
            return ActualCommsError.NoError;
        }
        /// <summary>
        /// Sends the initial temperature first. Then it configures the data read for each point, or
        /// sets up fast sampling, and finally the local data reader. Each stage runs only if
        /// CheckContinue accepts the previous result.
        /// </summary>
        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError failReason = this.SendInitialTemperature();
            if (CheckContinue(failReason))
            {
                if (!FastSampling)
                {
                    // Starts from PtAll and ORs in one flag per diagnostic signal that is
                    // selected. Example: heat-sink upper plus circulator temperature gives PtAll |
                    // GTUppHeatSinkTemperature | GTCirculatorTemperature.
                    DataConfigureSettings dataToReadForEachPoint = DataConfigureSettings.PtAll;

                    // Add diagnostic scalars
                    if ((this.DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 
                    DiagnosticSignals.None)
                    {
                        dataToReadForEachPoint |= DataConfigureSettings.GTUppHeatSinkTemperature;
                    }
                    if ((this.DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 
                        DiagnosticSignals.None)
                    {
                        dataToReadForEachPoint |= DataConfigureSettings.GTLppHeatSinkTemperature;
                    }
                    if ((this.DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 
                        DiagnosticSignals.None)
                    {
                        dataToReadForEachPoint |= DataConfigureSettings.GTCirculatorSetTemperature;
                    }
                    if ((this.DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 
                        DiagnosticSignals.None)
                    {
                        dataToReadForEachPoint |= DataConfigureSettings.GTCirculatorTemperature;
                    }

                    failReason = this.SendDataConfigure(dataToReadForEachPoint);
                }
                else
                {
                    failReason = this.SendInitialValuesFastSampling();
                }   
                if (CheckContinue(failReason))
                {
                    failReason = SendLocalDataReaderInitialValues();
                }
            }
            return failReason;
        }
        protected override ActualCommsError StartDataCollection()
        {
            // The start time is stored only after the controlled value was sent without a stopping
            // error, and the preset value follows after that.
            ActualCommsError failReason = SendControlledValue();
            if (CheckContinue(failReason))
            {
                this.InitializeTimeLeftDisplay();
                this.StoreStartTime();
                failReason = SendPresetValue();
            }
            return failReason;
        }


        /// <summary>
        /// Sends the gap speed and distance to gap control
        /// </summary>
        /// <returns>ActualCommsError.NoError or error code</returns>
        public static ActualCommsError SendGapSpeedCommand(double gapSpeed, 
            double distance, 
            ProcedureStep step)
        {
            // pack the params into a command string.
            StringBuilder parameters = new StringBuilder("GAPSPEED");
            // Builds "GAPSPEED" followed by the speed and the distance, each multiplied by 1.0E6
            // before formatting; a speed of 0.0001 is sent as 100. A negative speed is passed
            // through as it is.
            parameters.Append(" ");
            CommsRequest.AppendValueForComms(gapSpeed * 1.0E6, ' ', parameters);
            CommsRequest.AppendValueForComms(distance * 1.0E6, parameters);
            // BeforeMotorCommandSent must succeed before sending, and OnMotorCommandSent receives
            // the send result and returns the final error.
            ActualCommsError failReason = step.BeforeMotorCommandSent();
            if (step.CheckContinue(failReason))
            {
                failReason = step.Instrument.SendCommsRequest(parameters.ToString(), CommsRequestFlags.SingleCommand);
                failReason = step.OnMotorCommandSent(failReason);
            }
            return failReason;
        }
        protected override ActualCommsError OnEndCollectData()
        {
            // Without an IsoForce handler the gap motion is ended with GAPABORT; with one, the
            // handler ends the step unless KeepAxialForce is true.
            if(this.IsoForceHandler == null)
            {
                return this.Instrument.SendCommsRequest("GAPABORT", CommsRequestFlags.NoFlags);
            }
            return this.KeepAxialForce ? ActualCommsError.NoError : this.IsoForceHandler.PerformEndOfStep();
        }

        public override string CheckParameters()
        {
            // Returns null when the axial option is enabled; otherwise it returns a message naming
            // the axial key and the instrument serial number.
            return this.Instrument.AxialTestEnabled ? null : String.Format(Resources.KeyedOptionNotInstalledForInstrument,
                Resources.AxialTestKey, this.Instrument.SerialNumber);
        }

        /// <summary>
        /// Store the torque in the results array.
        /// </summary>
        /// <param name="record">Data point to be stored from.</param>
        /// <param name="results">Results array to be stored to.</param>
        /// <param name="pointIndex">Point index to use to store the data.</param>
        protected override void StoreTorqueValue(PtData record, ResultsMatrix results, int pointIndex)
        {
            // Reads the torque from position 2 of the point record and passes it to the overload
            // that writes it into the results.
            double torqueValue = record.GetValue(2);
            StoreTorqueValue(torqueValue, results, pointIndex);
        }
        protected ActualCommsError SendControlledValue()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            // With a handler, the iso value is sent and then put through OnMotorCommandSent, just
            // as the gap path does inside SendGapSpeedCommand.
            if (this.IsoForceHandler != null)
            {
                failReason = this.IsoForceHandler.SendIsoValue();
                failReason = this.OnMotorCommandSent(failReason);
            }
            else
            {
                double gapSpeed;
                double distance = 0.0;
                // Under StrainRate, the speed comes from the measured gap and the distance is then
                // range-checked. If either step fails, failReason stops the send below. In the
                // other mode the GapSpeed scalar is used as it is, with no range check.
                if (this.ControlledVariable == AxisStepControlledVariable.StrainRate)
                {
                    gapSpeed = this.GetGapSpeedFromStrainRate(out failReason);
                    if (failReason.IsNoError)
                    {
                        distance = this.GetActualDistance(gapSpeed);
                        failReason = this.CheckValueInRange(distance, ARScalarIds.ARProcedureDistance, 35244, Resources.DistanceOutOfRange);
                    }
                } 
                else
                {
                    gapSpeed = this.GapSpeed;
                    distance = this.GetActualDistance(gapSpeed);
                }
 
                if (CheckContinue(failReason))
                {
                    // Compression is sent as a negative speed, so 0.001 becomes -0.001; the
                    // distance is sent unsigned.
                    if (!this.TensionSpecified)
                    {
                        gapSpeed = -gapSpeed;
                    }
                    failReason = SendGapSpeedCommand(gapSpeed, distance, this);
                }
            }
            return failReason;
        }
        /// <summary>
        /// Reads the gap once and multiplies it by the strain rate. Example: strain rate 0.01 with
        /// a gap of 0.001 gives 0.00001. A comms error or an invalid gap returns 0 with an error.
        /// An out-of-range speed is still returned, together with the range error.
        /// </summary>
        private double GetGapSpeedFromStrainRate(out ActualCommsError failReason)
        {
            double gapSpeed = 0.0;
            double strainRate = this.StrainRate;
            CommsReply<GapValue> reply = this.Instrument.GapControlBackground.ReadGap(CommsRequestFlags.SingleCommand);
            failReason = reply.CommsError;
            if (CheckContinue(failReason))
            {
                if (reply.Value.IsGapValid)
                {
                    gapSpeed = strainRate * reply.Value.InstrumentGap;
                    failReason = this.CheckValueInRange(gapSpeed, ARScalarIds.ARProcedureGapSpeed, 35243, Resources.GapSpeedOutOfRange);
                }
                else
                {
                    failReason = new ActualCommsError(35245, Resources.GapSpeedInvalidGap, string.Empty);
                }
            }
            return gapSpeed;
        }

        /// <summary>
        /// Sends an error message if a value is outside the range.
        /// </summary>
        /// <param name="value">Value to be checked.</param>
        /// <param name="scalarId">Scalar Id, used to determine the range to use.</param>
        /// <param name="notificationNumber">Notification number to display if the value is outside the range.</param>
        /// <param name="errorMessage">Error message to display if the value is outside the range.</param>
        /// <returns>ActualCommsError.NoError if the value is in range, or the specified error if it is not.</returns>
        private ActualCommsError CheckValueInRange(double value, Guid scalarId, ushort notificationNumber, string errorMessage)
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            Scalar evaluatedScalar = this.GetScalar(scalarId);
            if (evaluatedScalar != null)
            {
                if (evaluatedScalar.HasRange)
                {
                    double minLimit;
                    this.Instrument.Limits.GetLimit(evaluatedScalar.RangeId, LimitCheck.LoError, out minLimit);
                    double maxLimit;
                    this.Instrument.Limits.GetLimit(evaluatedScalar.RangeId, LimitCheck.HiError, out maxLimit);
                    if (DoubleRange.ValueLessThan(value, minLimit) || 
                        DoubleRange.ValueGreaterThan(value, maxLimit))
                    {
                        CalroVex.CommonComponents.Variables.IVariablePreferences variableTools = 
                            ApplicationSupport.ApplicationHelper.VariablePreferences;
                        CalroVex.CommonComponents.Variables.IVariableDisplay variableDisplay =
                            ApplicationSupport.ApplicationHelper.VariablesHandler.GetVariable(evaluatedScalar.VariableId);
                        string valueFormatted = variableDisplay.Format(value,
                            variableTools, null, false, 0, false);
                        string minFormatted = variableDisplay.Format(minLimit,
                            variableTools, null, false, 0, false);
                        string maxFormatted = variableDisplay.Format(maxLimit,
                            variableTools, null, false, 0, false);
                        string units = variableDisplay.GetCurrentUnits(variableTools, null); 
                        failReason = new ActualCommsError(notificationNumber,
                            string.Format(errorMessage, valueFormatted, 
                            minFormatted, maxFormatted, units),
                            string.Empty);
                    }
                }
            }
            return failReason;
        }

        /// <summary>
        /// The Velocity preset sets the motor's angular velocity; every other preset value sets the
        /// torque instead.
        /// </summary>
        protected ActualCommsError SendPresetValue()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            if (this.PresetVariable == AxisStepPresetVariable.Velocity)
            {
                if (CheckContinue(failReason))
                {
                    failReason = this.Instrument.MotorControlInternal.SetVelocity(AngularVelocity, CommsRequestFlags.SingleCommand);
                }
            } 
            else
            {
                failReason = this.Instrument.MotorControlInternal.SetTorque(Torque, CommsRequestFlags.SingleCommand);
            }
            return failReason;
        }
        #endregion
    }
}
