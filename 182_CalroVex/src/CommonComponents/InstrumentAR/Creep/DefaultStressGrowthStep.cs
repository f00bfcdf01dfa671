/*
 * Defines a stress growth step: the motor turns at a constant angular velocity, either given
 * directly or converted from a shear rate using the gap read from the instrument, and torque-based
 * results are stored. The scalar handler keeps the velocity and shear-rate scalars in step,
 * choosing the source from the controlled-rate scalar, except at creation, where velocity is
 * always the source. A run chooses a block reader when fast sampling is on and a point-by-point
 * reader otherwise. It then sends motor mode, data configuration, the sample command, the gap and
 * accessory values in that order, each only when CheckContinue allows. Starting data collection
 * sets the motor velocity. Checks reject shear-rate control with a tribology geometry and warn
 * when its velocity exceeds 50.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Scalar handler keeping the angular velocity and shear rate scalars consistent for stress
    /// growth steps.
    /// </summary>
    internal class StressGrowthStepScalarHandler : StepScalarHandler
    {
        #region constructors
        public StressGrowthStepScalarHandler(ArProcedureScalarHandler handler) : base(handler)
        {
        }

        protected StressGrowthStepScalarHandler()

        { }
        #endregion

        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// At creation velocity is always the source, whatever the controlled-rate scalar says.
        /// </summary>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            UpdateVelocityOrShearRateFrom(VelocityIndex.Velocity, scalarBucket);
            base.ProcedureCreated(scalarBucket);
        }
        /// <summary>
        /// Any velocity or shear-rate edit recomputes the pair from the variable the
        /// controlled-rate scalar selects.
        /// </summary>
        protected override void ProcedureVelocityValueChanged(Guid scalarId, 
            GuidPair definition, int indexInDefinition, ScalarBucket scalarBucket)
        {
            UpdateControlledVariable(scalarBucket);
        }

        /// <summary>
        /// Velocity makes velocity the source; any other value, including one outside the enum,
        /// makes shear rate the source.
        /// </summary>
        private void UpdateControlledVariable(ScalarBucket scalarBucket)
        {
            StressGrowthVariable variable = 
                (StressGrowthVariable)((SuperValue)scalarBucket[ARScalarIds.ARProcedureControlledRateVariable]).GetInt();
            if (variable == StressGrowthVariable.Velocity)
            {
                UpdateVelocityOrShearRateFrom(VelocityIndex.Velocity, scalarBucket);
            }
            else
            {
                UpdateVelocityOrShearRateFrom(VelocityIndex.Rate, scalarBucket);
            }
        }

        private void UpdateVelocityOrShearRateFrom(VelocityIndex scalarIndex, ScalarBucket scalarBucket)
        {
            VelocityValueChanged(scalarIndex, ArProcedureScalarHandler.AngularVelocityScalars, scalarBucket);
        }
    }

    /// <summary>
    /// Stress growth step built on the creep base: constant-velocity drive with optional fast
    /// (block) sampling.
    /// </summary>
    internal class StressGrowthStep : CreepStepBase
    {
        protected override Guid StepRepeatVariableListId
        {
            get { return ARScalarIds.ARProcedureStressGrowthRepeatScalars; }
        }

        #region constructors
        public StressGrowthStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
        }

        public StressGrowthStep()
        {

        }

        public StressGrowthStep(IProcedure stepToRun) : base(stepToRun)
        {

        }

        #endregion

        #region Overrides
        public override int RampType
        {
            get { return 3; }
        }

        public override Guid[] RealTimeVariables
        {
            get
            {
                return StressGrowthRealTimeVariables;
            }
        }

        /// <summary>
        /// Read from the procedure on every access and sent to the instrument in SendInitialValues.
        /// </summary>
        protected int MotorMode => GetIntParameter(ARScalarIds.ARProcedureMotorMode);

        public override bool AllowStepRepeat
        {
            get { return true; }
        }

        /// <summary>
        /// Adds the scalars first, then sends the new handler a change to angular velocity at index
        /// 0 on the main bucket, so the velocity/shear-rate pair is reconciled once the scalars
        /// exist. The derived termination scalars are set up after that.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            #region scalars

            base.InitializeParameters(procedure, instrument);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureControlledRateVariable);

            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureAngularVelocity);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureShearRate);

            AddSteadyStateScalars(procedure);
            AddFastSamplingScalars(procedure);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureMotorMode);
            AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureStressGrowthRepeatScalars);

            StressGrowthStepScalarHandler scalarHandler = new StressGrowthStepScalarHandler(instrument.ProcedureScalarHandler);
            scalarHandler.ProcedureScalarChanged(((IHasScalars)procedure).ScalarPool.MainBucket, 
                RheologyScalarIds.ProcedureAngularVelocity, 0);

            InitializeDerivedStepTerminationScalars(procedure, instrument);

            #endregion
        }

        /// <summary>
        /// Dielectric accessory data is only allowed when fast sampling is off. Other accessories
        /// follow the base rule.
        /// </summary>
        public override bool AllowsAccessoryData(Accessories.ArAccessoryType accessoryType)
        {
            if (accessoryType == global::CalroVex.CommonComponents.InstrumentAR.Accessories.ArAccessoryType.Dielectric)
            {
                return !FastSampling;
            }
            else
                return base.AllowsAccessoryData(accessoryType);
        }

        /// <summary>
        /// Initialize parameters used for the step execution.
        /// </summary>
        /// <returns>ActualCommsError</returns>
        protected override ActualCommsError InitializeParametersForRun()
        {
            // The reader is assigned even if the base initialisation returned an error; that error
            // is what this method returns.
            ActualCommsError error = base.InitializeParametersForRun();

            if (FastSampling)
            {
                DataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);
            }
            else
            {
                DataReader = new LocalCreepDataReader(this);
            }
            return error;
        }

        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError error = base.SendInitialValues();

            // Each command is sent only if CheckContinue accepts the previous result, so the first
            // failure skips everything after it.
            if (CheckContinue(error))
            {
                error = Instrument.SendMotorMode(MotorMode);

                if (CheckContinue(error))
                {
                    error = SendDataConfigure(DataConfigureSettings.PtAll);
                }

                if (CheckContinue(error))
                {
                    error = SendSampleCommand();
                }

                if (CheckContinue(error))
                {
                    error = ReadAndStoreGap();
                }

                if (CheckContinue(error))
                {
                    error = SendLocalDataReaderInitialValues();
                }
            }
            return error;
        }

        /// <summary>
        /// Computes the velocity, runs the pre-motor hook, sets the velocity, then passes that
        /// command's result through OnMotorCommandSent, whose result is returned.
        /// </summary>
        protected override ActualCommsError StartDataCollection()
        {
            double velocity;
            // With shear-rate control this reads the gap from the instrument; a gap error stops
            // the motor command from being sent.
            ActualCommsError error = GetAppliedValue(out velocity);

            if (error.IsNoError)
            {
                error = BeforeMotorCommandSent();

                if (CheckContinue(error))
                {


                    error = Instrument.MotorControlInternal.SetVelocity(velocity,
                        CommsRequestFlags.NoScreenUpdate);
                    error = OnMotorCommandSent(error);
                }
            }
            return error;
        }

        /// <summary>
        /// Stores the data that has been read.
        /// </summary>        
        protected override void StoreData(PtData record, ResultsMatrix results)
        {

            double torqueValue = record.GetValue(2);

            bool torqueOkay;
            CheckMinimumValueIfRequired(torqueValue, RheologyLimitID.Torque, "TorqueValueTooLow", out torqueOkay);

            if (torqueOkay)
            {
                base.StoreData(record, results);
            }
        }

        protected override void StoreTorqueValue(PtData record, ResultsMatrix results, int pointIndex)
        {
            double torqueValue = record.GetValue(2);

            StoreTorqueValue(torqueValue, results, pointIndex);
        }

        /// <summary>
        /// Creates the SteadyState class.
        /// </summary>
        /// <returns></returns>
        protected override SteadyState CreateSteadyStateHandler()
        {
            // Steady state is judged with the stress-relaxation detector using the step's percent
            // tolerance and consecutive-points settings.
            return new StressRelaxationSteadyState(PercentTolerance, ConsecutiveWithinTolerance, Results);
        }

        /// <summary>
        /// Intentionally empty, overriding the base display of means.
        /// </summary>
        protected override void DisplayMeans()
        {
            //don't do anything as we don't have an axial force
        }

        /// <summary>
        /// Velocity control returns the angular velocity scalar directly. Shear-rate control reads
        /// the gap and converts through the instrument. If the gap read fails, the value stays NaN
        /// and the comms error is returned.
        /// </summary>
        private ActualCommsError GetAppliedValue(out double appliedValue)
        {
            ActualCommsError error = ActualCommsError.NoError;

            appliedValue = double.NaN;
            StressGrowthVariable controlledRateVariable =
                (StressGrowthVariable)GetIntParameter(ARScalarIds.ARProcedureControlledRateVariable);

            if (controlledRateVariable == StressGrowthVariable.Velocity)
            {
                appliedValue = GetParameter(RheologyScalarIds.ProcedureAngularVelocity);
            }
            else
            {
                double shearRate = GetParameter(RheologyScalarIds.ProcedureShearRate);
                CommsReply<GapValue> gap = ReadGap();
                error = gap.CommsError;

                if (error.IsNoError)
                {
                    appliedValue = Instrument.ShearRateToVelocity(shearRate, gap.Value);
                }
            }

            return error;
        }

        protected override void CreateResults()
        {
            // A torsion-matrix geometry gets its own results type. A missing results file or
            // geometry falls back to the base results.
            if ((ResultsFile != null) && (((IHasGeometry)ResultsFile).Geometry != null)
                && (((IHasGeometry)ResultsFile).Geometry.Type == GeometryType.TorsionMatrix))
            {
                AddResults(GetUniqueStepName(Name), ProcedureType.ArStressTorsionMatrix,
                    11,
                    AddDefaultVariables.Override, true);
            }
            else
            {
                base.CreateResults();
            }
        }

        /// <summary>
        /// Verifies that the parameters for this step are correct.
        /// </summary>
        /// <returns>Error message. Empty string if all are correct.</returns>
        public override string CheckParameters()
        {
            string result = null;

            if (!IsStepDisabled)
            {
                result = base.CheckParameters();
                if (String.IsNullOrEmpty(result))
                {
                    if (Instrument != null)
                    {
                        result = CheckControlledVariableParameters();
                        if (String.IsNullOrEmpty(result))
                        {
                            if (Instrument.CurrentGeometry is TribologyGeometry)
                            {
                                //if using controlled rate make sure it wasn't shear rate
                                var controlledRateVariable =
                                    (StressGrowthVariable)GetIntParameter(ARScalarIds.ARProcedureControlledRateVariable);

                                if (controlledRateVariable == StressGrowthVariable.ShearRate)
                                {
                                    result = Resources.ControlledRateNotAllowedWithTribologyGeometry;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The warning applies only to a tribology geometry under velocity control above 50;
        /// otherwise the result is empty.
        /// </summary>
        private string GetTriobologyGeometryVelocityWarning()
        {
            if (Instrument != null && Instrument.CurrentGeometry is TribologyGeometry)
            {
                var controlledRateVariable =
                    (StressGrowthVariable)GetIntParameter(ARScalarIds.ARProcedureControlledRateVariable);

                if (controlledRateVariable == StressGrowthVariable.Velocity
                    && GetParameter(RheologyScalarIds.ProcedureAngularVelocity) > 50.0)
                    return Resources.TriobologyGeometryVelocityWarning;
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds the tribology velocity warning once; disabled steps add nothing.
        /// </summary>
        public override void CheckParametersWarning(ref System.Collections.Generic.List<string> paramWarnings)
        {
            if (!IsStepDisabled)
            {
                string warningString = GetTriobologyGeometryVelocityWarning();
                if (warningString != string.Empty && !paramWarnings.Contains(warningString)) // warning message should only be added if it doesn't exist
                {
                    paramWarnings.Add(warningString);
                }
            }
        }

        /// <summary>
        /// If the applied value cannot be obtained, for example because the gap read failed, no
        /// velocity error is reported here.
        /// </summary>
        private string CheckControlledVariableParameters()
        {
            double velocity;
            string errorMessage;

            if (GetAppliedValue(out velocity).IsNoError)
            {
                StressGrowthVariable controlledVariable =
                    (StressGrowthVariable)GetIntParameter(ARScalarIds.ARProcedureControlledRateVariable);

                errorMessage = StepParameterChecker.CheckVelocityValue(
                    velocity, (controlledVariable == StressGrowthVariable.Velocity) ? VelocityIndex.Velocity : VelocityIndex.Rate,
                    RheologyScalarIds.ProcedureAngularVelocity, RheologyScalarIds.ProcedureShearRate, this);

                return StepParameterChecker.GetFullErrorMessage(errorMessage, this);
            }

            return string.Empty;
        }
        #endregion

        #region public static fields

        /// <summary>
        /// The variables shown in real time during a stress growth run, returned by
        /// RealTimeVariables.
        /// </summary>
        public static Guid[] StressGrowthRealTimeVariables = new Guid[] {VariableConstants.ZoneTimeSeconds, VariableConstants.Temperature,
            VariableConstants.Torque, VariableConstants.NormalForce, VariableConstants.TransientViscosity,
            VariableConstants.ShearRate, VariableConstants.ShearStress};
        #endregion
    }
}
