/*
 * Runs a creep step on the instrument, holding a constant torque or a stress that is turned into
 * torque using the measured gap, and records the response. InitializeParameters adds the scalars
 * the step needs. At run time, SendInitialValues, InitializeParametersForRun and
 * StartDataCollection prepare the instrument, choose a data reader and then either brake or apply
 * the torque. A step counts as recovery when its controlled value is zero; the controlled value is
 * torque or stress, chosen by the controlled-variable scalar. CreateResults and StoreData then
 * fill the recovery torque, gap and displacement scalars. Fast sampling switches to block reading
 * and changes which accessory data is allowed.
 */
using System;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    internal class CreepStep : CreepStepBase
    {
        /// <summary>
        /// Same list id that InitializeParameters passes to AddStepTerminationScalars, so repeat
        /// handling and termination scalars use one list.
        /// </summary>
        protected override Guid StepRepeatVariableListId { get { return ARScalarIds.ARProcedureCreepRepeatScalars; } }

        public CreepStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
        }

        public CreepStep()
            : base()
        {
        }

        public CreepStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        public override int RampType
        {
            get { return (int)InstrumentAR.ArStepType.Creep; }
        }

        /// <summary>
        /// Only the scalar for the active control mode is checked. For example, under stress
        /// control with stress 0 and torque 5, this is true.
        /// </summary>
        public bool IsRecoveryStep
        {
            get
            {
                double value;
                if (ControllingTorque)
                {
                    value = GetParameter(RheologyScalarIds.ProcedureTorque);
                }
                else
                {
                    value = GetParameter(RheologyScalarIds.ProcedureStress);
                }

                return DoubleRange.IsValueZero(value);
            }
        }

        public override Guid[] RealTimeVariables
        {
            get { return CreepRealTimeVariables; }
        }

        public override Guid[] CurrentPointRealTimeVariables
        {
            get { return CreepCurrentPointRealTimeVariables; }
        }

        /// <summary>
        /// The stored int is cast to CreepVariable. Any value other than Torque, Creep included,
        /// means stress control.
        /// </summary>
        protected bool ControllingTorque
        {
            get
            {
                CreepVariable controlledStressVariable = (CreepVariable)GetIntParameter(ARScalarIds.ARProcedureControlledStressVariable);
                return (controlledStressVariable == CreepVariable.Torque);
            }
        }


        public override bool AllowStepRepeat
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Unlike IsRecoveryStep, this checks only the value given and ignores the control mode.
        /// </summary>
        public static bool GetIsRecoveryStep(double torqueValue)
        {
            return DoubleRange.IsValueZero(torqueValue);
        }

        /// <summary>
        /// Base scalars go first. The controlled-variable, torque and stress scalars must exist
        /// before the creep handler is told of a torque change. Derived termination scalars are
        /// initialised last, after that handler has run.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeParameters(procedure, instrument);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureControlledStressVariable);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTorque);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureStress);

            AddSteadyStateScalars(procedure);
            AddFastSamplingScalars(procedure);
            AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureCreepRepeatScalars);
            CreepStepScalarHandler paramScalarHandler = new CreepStepScalarHandler(instrument.ProcedureScalarHandler);
            paramScalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureTorque, 0);

            InitializeDerivedStepTerminationScalars(procedure, instrument);
        }

        /// <summary>
        /// Dielectric data is refused under fast sampling. Electro- and magneto-rheology data is
        /// always accepted, and other accessories defer to the base rule.
        /// </summary>
        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            if (accessoryType == ArAccessoryType.Dielectric)
            {
                return !this.FastSampling;
            }
            else if (accessoryType == ArAccessoryType.ElectroRheology ||
                accessoryType == ArAccessoryType.MagnetoRheology)
            {
                return true;
            }
            else
            {
                return base.AllowsAccessoryData(accessoryType);
            }
        }

        /// <summary>
        /// The reader is picked here, at run time, so a FastSampling change after setup still takes
        /// effect.
        /// </summary>
        protected override ActualCommsError InitializeParametersForRun()
        {
            ActualCommsError error = base.InitializeParametersForRun();

            if (this.FastSampling)
            {
                DataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);
            }
            else
            {
                DataReader = new LocalCreepDataReader(this);
            }

            return error;
        }

        protected override void CreateResults()
        {
            // A peel three-point-stick geometry gets peel results with static coordinates and
            // returns early. It skips the recovery scalars and the calculated variables added at
            // the end.
            if (ResultsFile != null && ResultsFile.Geometry != null && ResultsFile.Geometry.Type == GeometryType.Peel3PointStick)
            {
                AddResults(GetUniqueStepName(this.Name), ProcedureType.PeelInstrument, 11,
                    global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.StaticCoordinates,
                     true, false);
                return;
            }

            AddResults(GetUniqueStepName(this.Name), global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.StressStrain, true);

            // A recovery zone takes the final torque of the zone just before it. Count - 2 skips
            // the zone that AddResults just added, which is why Count must exceed 1.
            if (IsRecoveryStep)
            {
                if (Results.Zone.File.Count > 1)
                {
                    IResultsZone previousZone = Results.Zone.File[Results.Zone.File.Count - 2];
                    // Only a preceding zone whose ramp type is creep or creep-mode creep supplies
                    // a recovery torque.
                    if (previousZone.ProcedureType == ProcedureType.Oscillation &&
                            (previousZone.RampType == (int)ArStepType.Creep || previousZone.RampType == (int)ArStepType.CreepModeCreep))
                    {
                        int index = previousZone.Matrix.PointCount - 1;
                        // A preceding zone with no points gives index -1, and then no recovery
                        // scalars are set.
                        if (index >= 0)
                        {
                            LastResults.Zone.ScalarPool.MainBucket[ScalarIds.RecoveryTorque].SetNumericValue(previousZone.Matrix.GetDouble(VariableConstants.Torque, index));
                            // Gap and displacement stay NaN until StoreData fills them from the
                            // first point of this zone.
                            LastResults.Zone.ScalarPool.MainBucket[ScalarIds.RecoveryGap].SetValue(double.NaN);                            
                            LastResults.Zone.ScalarPool.MainBucket[ScalarIds.RecoveryDisplacement].SetValue(double.NaN);
                        }
                    }
                }
            }

            this.Results.Zone.Matrix.AddAvailableCalculatedVariables();        
        }

        protected override void StoreData(PtData record, ResultsMatrix results)
        {
            base.StoreData(record, results);
            // PointCount is 1 only right after base.StoreData has stored the first point, so this
            // runs once per recovery zone.
            if (results.PointCount == 1 && IsRecoveryStep)
            {
                results.Zone.ScalarPool.MainBucket[ScalarIds.RecoveryDisplacement].SetNumericValue(
                    results.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].GetFloat());
                results.Zone.ScalarPool.MainBucket[ScalarIds.RecoveryGap].SetNumericValue(results.GetDouble(VariableConstants.Gap, 0));
            }
        }

        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError error = ActualCommsError.NoError;
            // Zero torque is sent before a temperature wait with an entered value, or before a
            // positive soak time, so no creep torque acts during the wait.
            if ((TemperatureHandler.DoInheritTemperature == TemperatureInherit.EnterValue && DoWaitForTemperature) || (this.SoakTime > 0))
            {
                error = Instrument.MotorControlInternal.SetTorque(RheologyConstants.ZeroTorque, CommsRequestFlags.Mandatory);
            }

            // Each later stage runs only if CheckContinue accepts the error from the stage before
            // it.
            if (CheckContinue(error))
            {
                error = base.SendInitialValues();
            }

            if (CheckContinue(error))
            {
                if (FastSampling)
                {
                    error = SendInitialValuesFastSampling();
                }
            }

            if (CheckContinue(error))
            {
                error = SendLocalDataReaderInitialValues();
            }

            return error;
        }

        /// <summary>
        /// Fast sampling needs three steps in order: configure the data, send the sample command,
        /// then read and store the gap.
        /// </summary>
        protected ActualCommsError SendInitialValuesFastSampling()
        {
            ActualCommsError error = SendDataConfigure(DataConfigureSettings.PtAll);
            if (CheckContinue(error))
            {
                error = SendSampleCommand();
            }
            if (CheckContinue(error))
            {
                error = ReadAndStoreGap();
            }
            return error;
        }

        protected override ActualCommsError StartDataCollection()
        {
            // A braked recovery step sends only the braking request and returns its result. No
            // applied value is computed and no torque is set.
            if (IsRecoveryStep && GetBoolParameter(ARScalarIds.ARProcedureCreepBraking))
            {
                return Instrument.SendCommsRequest("CREEPBRAKE", CommsRequestFlags.Mandatory);
            }
            else
            {
                double appliedValue;
                // Under stress control this reads the gap from the instrument, so it can fail
                // before any motor command is sent.
                ActualCommsError error = GetAppliedValue(out appliedValue);
                if (CheckContinue(error))
                {
                    error = BeforeMotorCommandSent();
                    if (CheckContinue(error))
                    {
                        error = Instrument.MotorControlInternal.SetTorque(appliedValue, CommsRequestFlags.Mandatory);
                        // OnMotorCommandSent receives the set-torque error, and its result becomes
                        // the step's result.
                        error = OnMotorCommandSent(error);
                    }
                }
                return error;
            }
        }

        /// <summary>
        /// The torque is recomputed for each point from that record's gap. Under stress control it
        /// follows gap changes during the step; under torque control it is the fixed set torque.
        /// </summary>
        protected override void StoreTorqueValue(PtData record, ResultsMatrix results, int pointIndex)
        {
            double value = GetAppliedValue(record.GetValue(PtDataConstants.Gap));
            StoreTorqueValue(value, results, pointIndex);
        }

        protected override SteadyState CreateSteadyStateHandler()
        {
             return new CreepSteadyState(this.PercentTolerance, ConsecutiveWithinTolerance, Results, IsRecoveryStep);
        }

        protected override void DisplayMeans()
        {
            //no need to show anything
        }

        /// <summary>
        /// This overload reads the gap live. If the read fails, appliedValue stays NaN and the
        /// comms error is returned.
        /// </summary>
        private ActualCommsError GetAppliedValue(out double appliedValue)
        {
            ActualCommsError error = ActualCommsError.NoError;
            appliedValue = double.NaN;
            if (ControllingTorque)
            {
                appliedValue = GetParameter(RheologyScalarIds.ProcedureTorque);
            }
            else
            {
                double stress = GetParameter(RheologyScalarIds.ProcedureStress);
                var gapReply = ReadGap();
                error = gapReply.CommsError;
                if (error.IsNoError)
                {
                    appliedValue = Instrument.StressToTorque(stress, gapReply.Value);
                }
            }
            return error;
        }

        /// <summary>
        /// This overload needs no comms: it converts stress using the gap taken from a stored
        /// record.
        /// </summary>
        private double GetAppliedValue(double gap)
        {
            double appliedValue;
            if (ControllingTorque)
            {
                appliedValue = GetParameter(RheologyScalarIds.ProcedureTorque);
            }
            else
            {
                var gapValue = new GapValue(gap);
                double stress = GetParameter(RheologyScalarIds.ProcedureStress);
                appliedValue = Instrument.StressToTorque(stress, gapValue);
            }
            return appliedValue;
        }

        /// <summary>
        /// A disabled step skips all checks and returns null. Each later check runs only while the
        /// earlier ones returned null or empty.
        /// </summary>
        public override string CheckParameters()
        {
            string errorMessage = null;

            if (!this.IsStepDisabled)
            {
                errorMessage = base.CheckParameters();
                if (String.IsNullOrEmpty(errorMessage))
                {
                    if (Instrument != null)
                    {
                        errorMessage = CheckControlledVariableParameters();

                        if (String.IsNullOrEmpty(errorMessage))
                        {
                            TribologyGeometry oGeometry = Instrument.CurrentGeometry as TribologyGeometry;
                            if (oGeometry != null)
                            {
                                // Tribology geometry rejects the Creep controlled variable, which
                                // this class treats as stress control.
                                CreepVariable controlledStressVariable = (CreepVariable)GetIntParameter(ARScalarIds.ARProcedureControlledStressVariable);
                                if (controlledStressVariable == CreepVariable.Creep)
                                {
                                    errorMessage = Resources.ControlledStressNotAllowedWithTribology;
                                }
                            }
                        }
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// If the applied value can't be read, for example when a gap read fails, this returns an
        /// empty string. CheckParameters counts that as no error and goes on to the tribology
        /// check.
        /// </summary>
        private string CheckControlledVariableParameters()
        {
            double appliedValue;
            ActualCommsError error = GetAppliedValue(out appliedValue);
            if (error.IsNoError == false)
            {
                return string.Empty;
            }
            else
            {
                // The applied value is checked as torque or as stress, matching the control mode,
                // and the problem is reported against the matching scalar.
                var result = StepParameterChecker.CheckTorqueValue(appliedValue, ControllingTorque ? TorqueIndex.Torque : TorqueIndex.Stress,
                    RheologyScalarIds.ProcedureTorque, RheologyScalarIds.ProcedureStress,this);

                return StepParameterChecker.GetFullErrorMessage(result, this);
            }
        }

        /// <summary>
        /// Displacement is zeroed only on the first repeat, and only when the last step of the same
        /// type is missing or is neither creep nor creep-mode creep. For example, after a creep
        /// step this returns false.
        /// </summary>
        protected override bool GetDoZeroDisplacement()
        {
            bool makeGapLarger = false;
            if (IsFirstRepeat)
            {
                using (ProcedureStep lastStep = Instrument.GetLastStepOfSameType(Step))
                {
                    makeGapLarger = (lastStep == null || (lastStep.RampType != (int)InstrumentAR.ArStepType.Creep && lastStep.RampType != (int)InstrumentAR.ArStepType.CreepModeCreep));
                }
            }
            return makeGapLarger;
        }

        /// <summary>
        /// Variables shown live while the step runs. The current-point list is empty, so nothing is
        /// added there.
        /// </summary>
        private static readonly Guid[] CreepRealTimeVariables = new Guid[] { VariableConstants.ZoneTimeSeconds, VariableConstants.Temperature, VariableConstants.Torque,
                                                VariableConstants.NormalForce, VariableConstants.TransientViscosity, VariableConstants.ShearRate, VariableConstants.ShearStress };
        private static readonly Guid[] CreepCurrentPointRealTimeVariables = new Guid[] { };
    }
}
