/*
 * Holds the motor at a constant velocity or torque while dielectric sweeps repeat on a background
 * task. StartDataCollection sends the motor set point and then starts a loop that calls
 * DoDielectricSweep until the event is set. OnEndCollectData sets that event and waits for the
 * loop's result. Two results zones are added, one for the flow transient and one for the frequency
 * sweeps. The sweeps write into the matrix of the last zone in the file when collection starts.
 * Controlled-variable values up to 1 select velocity control, the motor mode command and stress
 * relaxation steady state, and higher values select torque control and creep steady state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    internal class DielectricFlowTransientStep : CreepStepBase
    {
        /// <summary>
        /// Shared by every instance as the real-time variable list.
        /// </summary>
        static readonly Guid[] CreepRealTimeVariables = new Guid[]
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Temperature,
            VariableConstants.Torque,
            VariableConstants.NormalForce,
            VariableConstants.TransientViscosity,
            VariableConstants.ShearRate,
            VariableConstants.ShearStress
        };

        private readonly DielectricFlowStepHelper _dielectricSweepHelper;
        private readonly ControlledFlowVariable _controlledFlowVariable;
        /// <summary>
        /// Stops the background sweep loop when set, and is reset at the start of each collection.
        /// </summary>
        private readonly ManualResetEventSlim _flowDataCollectionCompleted;
        /// <summary>
        /// Stays null until the motor command in StartDataCollection has been accepted.
        /// </summary>
        private Task<ActualCommsError> _collectDielectricDataTask;
        private readonly int _motorMode;

        public override ProcedureType ProcedureType => ProcedureType.DielectricFrequencySweep;

        public override int RampType => 2;

        public override Guid[] RealTimeVariables => CreepRealTimeVariables;

        public override Guid StepTerminationEquilibriumVariableId
        {
            get
            {
                var variableId = GetGuidParameter(ARScalarIds.ARProcedureDielectricFlowEquilibriumVariable);
                //Do not allow steady viscosity since steady viscosity is actual steady-state viscosity
                if (variableId == VariableConstants.Viscosity)
                {
                    variableId = VariableConstants.TransientViscosity;
                }
                return variableId;
            }
        }

        public override Guid StepTerminationBoundsCheckVariableId
        {
            get
            {
                var variableId = GetGuidParameter(ARScalarIds.ARProcedureDielectricFlowTerminationVariable);
                //Do not allow steady viscosity since steady viscosity is actual steady-state viscosity
                if (variableId == VariableConstants.Viscosity)
                {
                    variableId = VariableConstants.TransientViscosity;
                }
                return variableId;
            }
        }

        public DielectricFlowTransientStep() : base() { }
        public DielectricFlowTransientStep(IProcedure stepToRun) : base(stepToRun)
        {
            _controlledFlowVariable = (ControlledFlowVariable)GetIntParameter(ARScalarIds.ARProcedureFlowControlledVariable);
            _motorMode = GetIntParameter(ARScalarIds.ARProcedureMotorMode);
        }
        public DielectricFlowTransientStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            _controlledFlowVariable = (ControlledFlowVariable)GetIntParameter(ARScalarIds.ARProcedureFlowControlledVariable);
            _motorMode = GetIntParameter(ARScalarIds.ARProcedureMotorMode);
            // The selected dielectric accessory must implement IDielectricBridgeControl, because
            // its meter is given to the helper.
            _dielectricSweepHelper = new DielectricFlowStepHelper(this, ((IDielectricBridgeControl)Instrument.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric)).Meter, Instrument, false);


            // Starts unsignalled so the sweep loop can run.
            _flowDataCollectionCompleted = new ManualResetEventSlim(false);
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeParameters(procedure, instrument);
            // Adds the dielectric termination, equilibrium and repeat scalars to the procedure
            // after the base parameters.
            ProcedureStep.AddStepTerminationScalars(procedure,
                ARScalarIds.ARProcedureDielectricFlowTerminationVariables,
                ARScalarIds.ARProcedureDielectricFlowTerminationVariable,
                ARScalarIds.ARProcedureDielectricFlowEquilibriumVariables,
                ARScalarIds.ARProcedureDielectricFlowEquilibriumVariable,
                StepRepeatVariableListId,
                ARScalarIds.ARProcedureRepeatScalarId);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null-conditional is needed because the constructors without an instrument
                // leave the event null.
                _flowDataCollectionCompleted?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            ActualCommsError error = base.InitializeParametersForRun();

            //Overriding the data reader set in base.InitializeParametersForRun() for a fast sampling. Fast sampling configuration
            //will be set in SendInitialValues().
            if (FastSampling)
            {
                DataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);
            }
            else
            {
                // Without fast sampling, the local creep reader replaces the base reader.
                DataReader = new LocalCreepDataReader(this);
            }

            return error;
        }

        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError error = base.SendInitialValues();

            // The motor mode is sent only on the velocity path.
            if (CheckContinue(error) && (int)_controlledFlowVariable <= 1)
            {
                error = Instrument.SendMotorMode(_motorMode);
            }

            if(CheckContinue(error))
            {
                error = ReadAndStoreGap();

                // Fast sampling is configured with PtAll, the same setting given to
                // PtBlockDataReader, and only then is the sample command sent.
                if (CheckContinue(error) && FastSampling)
                {
                    error = SendDataConfigure(DataConfigureSettings.PtAll);

                    if (CheckContinue(error))
                    {
                        error = SendSampleCommand();
                    }
                }

                if (CheckContinue(error))
                {
                    // The dielectric helper starts last, and only if every earlier command
                    // succeeded.
                    error = _dielectricSweepHelper.OnStartStep();
                }
            }

            return error;
        }

        protected override ActualCommsError StartDataCollection()
        {
            // The reset stops a Set left from an earlier collection from ending the new loop at
            // once.
            _flowDataCollectionCompleted.Reset();

            // The gap is captured once and used both for the set point conversion and for every
            // sweep in the loop.
            double gap = GapValue.GapForConversion;
            var dielectricResultsMatrix = ((IResultsZoneMain)((IResultsFileMain)ResultsFile)[((IResultsFileMain)ResultsFile).Count - 1]).Matrix;
            ActualCommsError error = BeforeMotorCommandSent();
            // The start time is stored even if BeforeMotorCommandSent failed, and that error is
            // checked only afterwards.
            StoreStartTime();

            if (CheckContinue(error))
            {
                // The set point result is passed to OnMotorCommandSent, whose return replaces it.
                error = (int)_controlledFlowVariable <= 1 ?
                        Instrument.MotorControlInternal.SetVelocity(GetControlledVelocity(gap), CommsRequestFlags.Quick) :
                        Instrument.MotorControlInternal.SetTorque(GetControlledTorque(gap), CommsRequestFlags.Quick);

                error = OnMotorCommandSent(error);
            }

            if (CheckContinue(error))
            {
                // Wait(0) is a non-blocking check. The loop ends once the event is set or a sweep
                // returns an error that CheckContinue rejects, and the last sweep error becomes
                // the task result.
                _collectDielectricDataTask = Task.Run(() =>
                {
                   ActualCommsError sweepError = ActualCommsError.NoError;
                   while (!_flowDataCollectionCompleted.Wait(0) && CheckContinue(sweepError))
                   {
                        sweepError = _dielectricSweepHelper.DoDielectricSweep(StepStartTime, gap, dielectricResultsMatrix);
                   }
                   return sweepError;
                });
            }

            return error;

        }

        protected override ActualCommsError OnEndCollectData()
        {
            // The event is set before Result is read, so the loop exits after its current sweep.
            // Without it, Result would block while sweeps succeed.
            _flowDataCollectionCompleted.Set();

            if (_collectDielectricDataTask != null)
            {
                // Result blocks until the running sweep finishes.
                return _collectDielectricDataTask.Result;
            }

            return ActualCommsError.NoError;
        }

        protected override void CreateResults()
        {
            // Dielectric frequency sweep coupled with constant stress/shear rate
            AddResults(GetUniqueStepName(Name), ProcedureType.FlowTransient, (int)FlowTransientType.StressGrowthRelaxation,
                AddDefaultVariables.Yes, allowAdditionalVariables: true, suppressActiveViewSwitch: true);

            // Dielectric frequency sweeps
            AddResults(Resources.DielectricFrequencySweepsZoneName, ProcedureType, RampType,
                AddDefaultVariables.Yes, allowAdditionalVariables: true, suppressActiveViewSwitch: true);
        }

        protected override ActualCommsError PostPerformStep(ActualCommsError failReason)
        {
            _dielectricSweepHelper.OnEndStep();
            return base.PostPerformStep(failReason);
        }

        protected override SteadyState CreateSteadyStateHandler()
        {
            // Velocity control uses stress relaxation steady state, and torque control uses creep
            // steady state.
            return ((int)_controlledFlowVariable <= 1) ? (SteadyState)new StressRelaxationSteadyState(this.PercentTolerance, this.ConsecutiveWithinTolerance, this.Results) :
                new CreepSteadyState(this.PercentTolerance, this.ConsecutiveWithinTolerance, this.Results, false);
        }

        protected override void DisplayMeans() { }

        protected override void StoreTorqueValue(PtData record, ResultsMatrix results, int pointIndex)
        {
            // Takes the torque from value index 2 of the record.
            StoreTorqueValue(record.GetValue(2), results, pointIndex);
        }

        private double GetControlledVelocity(double gap)
        {
            // Velocity is used as given, and any other value on this path is taken as a shear rate
            // and converted to velocity using the gap.
            if (_controlledFlowVariable == ControlledFlowVariable.Velocity)
            {
                return GetParameter(RheologyScalarIds.ProcedureAngularVelocity);
            } else
            {
                return Instrument.ShearRateToVelocity(GetParameter(RheologyScalarIds.ProcedureShearRate), new GapValue(gap));
            }
        }

        private double GetControlledTorque(double gap)
        {
            // Torque is used as given, and any other value on this path is taken as a stress and
            // converted to torque using the gap.
            if (_controlledFlowVariable == ControlledFlowVariable.Torque)
            {
                return GetParameter(RheologyScalarIds.ProcedureTorque);
            } else
            {
                return Instrument.StressToTorque(GetParameter(RheologyScalarIds.ProcedureStress), new GapValue(gap));
            }
        }
    }
}
