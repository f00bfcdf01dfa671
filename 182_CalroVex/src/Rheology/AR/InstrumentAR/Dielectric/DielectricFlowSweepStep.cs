/*
 * Runs a flow sweep that takes a dielectric sweep at each point. Each point gets its own results
 * zone, named from the controlled flow value at that point and given the step's start run time.
 * The point value is then sent, and the step waits out the equilibration delay before data is
 * collected. In steady state, the point callback only creates the zone. The dielectric helper is
 * started in SendInitialValues after the base values and is ended in PostPerformStep. The
 * zone-name function is built once, in the constructor that receives an instrument.
 */
using System;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    internal class DielectricFlowSweepStep : FlowSweepStep
    {
        /// <summary>
        /// Maps a zero-based point number to the results zone name for that point. It is assigned
        /// only in the constructor that takes an instrument.
        /// </summary>
        private Func<int, string> _getDielectricSweepDataZoneName;
        private readonly DielectricFlowStepHelper _stepHelper;

        public DielectricFlowSweepStep() : base() { }
        public DielectricFlowSweepStep(IProcedure stepToRun) : base(stepToRun) { }

        public DielectricFlowSweepStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            // The selected dielectric accessory must implement IDielectricBridgeControl, because
            // its Meter is handed to the helper. The cast throws if it does not.
            _stepHelper = new DielectricFlowStepHelper(this, ((IDielectricBridgeControl)instrumentToUse.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric)).Meter, instrumentToUse, false);
            _getDielectricSweepDataZoneName = GetDielectricSweepDataZoneNameFunc();
            CreateSweepHandler();
        }

        public override ProcedureType ProcedureType => ProcedureType.DielectricFrequencySweep;

        public override int RampType => (int)DielectricRampType.FrequencySweep;

        /// <summary>
        /// These four ids point the base sweep at the dielectric-specific termination and
        /// equilibrium scalars instead of the plain flow ones.
        /// </summary>
        protected override Guid TerminationVariablesId => ARScalarIds.ARProcedureDielectricFlowTerminationVariables;

        protected override Guid EquilibriumVariablesId => ARScalarIds.ARProcedureDielectricFlowEquilibriumVariables;

        protected override Guid TerminationVariableId => ARScalarIds.ARProcedureDielectricFlowTerminationVariable;

        protected override Guid EquilibriumVariableId => ARScalarIds.ARProcedureDielectricFlowEquilibriumVariable;

        protected override ActualCommsError SendInitialValues()
        {
            // Three stages run in a chain: base values, helper start, then the gap read. Each
            // stage runs only if CheckContinue accepts the error from the previous one, and the
            // last error obtained is returned.
            ActualCommsError error = base.SendInitialValues();
            if( CheckContinue(error) )
            {
                error = _stepHelper.OnStartStep();

                if( CheckContinue(error) )
                {
                    error = ReadAndStoreGap();
                }
            }
            return error;
        }

        protected override ActualCommsError CollectData()
        {
            // The step zone's start run time is read once, here. Each per-point zone created below
            // is stamped with the same value, so all points share the step's start time.
            double runTimeStart = ((SuperValue)((IHasScalars)ResultsZone).ScalarPool[ScalarIds.RunTimeAtStart]).GetDouble();

            FlowPoint point;
            // For a non-steady-state sweep, the collector depends on the averaging mode. Integer
            // rotation averaging also needs the sweep handler and a per-point average time.
            if( !IsSteadyState )
            {
                FlowPointDataCollector collector;
                if( !IsIntegerRotationAveraging )
                    collector = new DielectricFlowDataCollector(this);
                else
                    collector = new IntegerRotationAveragingDielectricFlowDataCollector( this, SweepHandler, (pointNumber) => GetAverageTime(pointNumber) );

                point = new DielectricFlowPoint(this, collector, _stepHelper, pointNumber =>
                {
                    // The new zone is the last one in the results file, so Count - 1 addresses it
                    // when its start run time is copied in on the next line.
                    AddResults(_getDielectricSweepDataZoneName.Invoke(pointNumber), ProcedureType, RampType, AddDefaultVariables.Yes, true, false);

                    ((SuperValue)((IHasScalars)((IResultsFileMain)ResultsFile)[((IResultsFileMain)ResultsFile).Count - 1]).ScalarPool[ScalarIds.RunTimeAtStart]).SetValue(runTimeStart);

                    // The point value is sent only after its zone exists. The equilibration wait
                    // runs only if that send was accepted.
                    var pointError = SweepHandler.SendPointValue(pointNumber);

                    if (CheckContinue(pointError))
                    {
                        pointError = EquilibrateTime(pointNumber);
                    }
                    return pointError;
                });
            }
            else
            {
                // The steady-state point gets the sweep handler itself, and its callback only
                // creates and stamps the zone without sending a value or waiting.
                point = new DielectricFlowSteadyStateFlowPoint(SweepHandler, this, _stepHelper, pointNumber =>
                {
                    AddResults(_getDielectricSweepDataZoneName.Invoke(pointNumber), ProcedureType, RampType, AddDefaultVariables.Yes, true, false);
                    ((SuperValue)((IHasScalars)((IResultsFileMain)ResultsFile)[((IResultsFileMain)ResultsFile).Count - 1]).ScalarPool[ScalarIds.RunTimeAtStart]).SetValue(runTimeStart);
                });
            }

            // Points are collected only if the point's initial values were sent without error.
            // Otherwise that error is returned and no data is collected.
            ActualCommsError error = point.SendInitialValues();

            if (error.IsNoError)
            {
                return CollectData(point);
            }
            else
            {
                return error;
            }
        }

        protected override void CreateResults()
        {
            // The step-level zone is added as a flow transient zone rather than as the sweep's own
            // procedure type. The per-point sweep zones are added later, during collection.
            AddResults(GetUniqueStepName(Name), ProcedureType.FlowTransient, 3, AddDefaultVariables.Yes, true, false);
        }

        protected override ActualCommsError PerformEndOfStep()
        {
            return PerformEndOfStepFromParameter();
        }

        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeDerivedParameters(procedure, instrument);

            // The meter and frequency scalars of the procedure's main bucket are set from the
            // accessory currently selected on the instrument, after the base has initialised its
            // derived parameters.
            ScalarBucket scalarBucket = ((IHasScalars)procedure).ScalarPool.MainBucket;

            DielectricFlowStepScalarHandler handler = new DielectricFlowStepScalarHandler(instrument.ProcedureScalarHandler);

            handler.AccessoriesDeviceChanged(scalarBucket);

        }

        protected override ActualCommsError PostPerformStep(ActualCommsError failReason)
        {
            // The helper is ended before the base post-step handling, whatever failReason is.
            _stepHelper.OnEndStep();
            return base.PostPerformStep(failReason);
        }

        private ActualCommsError EquilibrateTime( int pointNumber )
        {
            // The delay is multiplied by 1000 for WaitForTime, so 2.5 becomes 2500.
            double equilibrationTime = GetDelayBeforeMeasure( pointNumber );

            using (WaitTimeHandler waitTimeHandler = new WaitTimeHandler(equilibrationTime, Resources.Equilibrating, AllowUserOverride.Yes, Instrument)
            {
                ShowTimeToGo = false,
                StatusUpdateRequired = StatusDisplaySettingsUpdates.Merge
            })
            {
                // Equilibrium termination is excluded during this wait, and the user may override
                // it. The termination reason is wrapped as the returned error.
                WaitTerminationReason status = WaitForTime(waitTimeHandler, equilibrationTime * 1000, DateTime.UtcNow, StepTerminationTypes.AllExceptEquilibrium);
                return new ActualCommsError(status);
            }
        }

        private Func<int, string> GetDielectricSweepDataZoneNameFunc()
        {
            ControlledFlowVariable controlledVariable = this.Controlling;
            IVariablePreferences prefs = ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences;
            // A discrete sweep reads each point's value from a list scalar by index. Otherwise the
            // value is computed on a ramp between start and end.
            if (IsDiscreteSweep)
            {
                IVariableDisplay discreteValueVariable;
                Scalar scalar;
                switch (controlledVariable)
                {
                    case ControlledFlowVariable.Stress:
                        scalar = (Step as IHasScalars)
                            .ScalarPool[RheologyScalarIds.ProcedureDiscreteStresses];
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureDiscreteStresses);
                        break;
                    case ControlledFlowVariable.Torque:
                        scalar = (Step as IHasScalars)
                            .ScalarPool[RheologyScalarIds.ProcedureDiscreteTorques];
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureDiscreteTorques);
                        break;
                    case ControlledFlowVariable.Velocity:
                        scalar = (Step as IHasScalars)
                            .ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularVelocities];
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureDiscreteAngularVelocities);
                        break;
                    // Any controlled variable other than stress, torque or velocity falls back to
                    // the shear rate scalars.
                    default:
                        scalar = (Step as IHasScalars)
                            .ScalarPool[RheologyScalarIds.ProcedureDiscreteShearRates];
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureDiscreteShearRates);
                        break;
                }

                // The scalar and variable are looked up once and captured by the closure. Each
                // call converts the list value to display units and formats it with "G3" (three
                // significant figures, so 0.012345 gives "0.0123"), followed by the current units.
                return new Func<int, string>(pointNumber =>
                {
                    double discreteValueInDisplay = discreteValueVariable.ConvertToDisplay(
                        ((ValueList)scalar).GetDouble(pointNumber), prefs, null);
                    return String.Format(
                        Resources.DielectricSweepResultsZoneName,
                        discreteValueInDisplay.ToString("G3"),
                        discreteValueVariable.GetCurrentUnits(prefs, null)
                    );
                });
            }
            else
            {
                IVariableDisplay discreteValueVariable;
                double startValue;
                double endValue;
                // The full-decade point count is the total passed to the ramp calculation for
                // every point.
                int fullPointCount = GetActualPointCount(FullDecade.Yes);
                switch (controlledVariable)
                {
                    case ControlledFlowVariable.Stress:
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureStress);
                        startValue = this.GetParameter(
                            RheologyScalarIds.ProcedureStress);
                        endValue = this.GetParameter(
                            RheologyScalarIds.ProcedureEndStress);
                        break;
                    case ControlledFlowVariable.Torque:
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureTorque);
                        startValue = this.GetParameter(
                            RheologyScalarIds.ProcedureTorque);
                        endValue = this.GetParameter(
                            RheologyScalarIds.ProcedureEndTorque);
                        break;
                    case ControlledFlowVariable.Velocity:
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureAngularVelocity);
                        startValue = this.GetParameter(
                            RheologyScalarIds.ProcedureAngularVelocity);
                        endValue = this.GetParameter(
                            RheologyScalarIds.ProcedureEndAngularVelocity);
                        break;
                    default:
                        discreteValueVariable = VariablesManager.Instance.FindVariable(
                            RheologyScalarIds.ProcedureShearRate);
                        startValue = this.GetParameter(
                            RheologyScalarIds.ProcedureShearRate);
                        endValue = this.GetParameter(
                            RheologyScalarIds.ProcedureEndShearRate);
                        break;
                }

                // The value is computed from the captured start and end, the point index and the
                // full count, on a log ramp when IsLogRamp is set.
                return new Func<int, string>(pointNumber =>
                {
                    // allowReverseLogRamp is passed as true when the ramp value is worked out, and the
                    // label is built from that value.
                    double discreteValueInDisplay = discreteValueVariable.ConvertToDisplay(
                        BaseRamp.CalculateRampValue(
                            IsLogRamp,
                            startValue,
                            endValue,
                            pointNumber,
                            fullPointCount,
                            allowReverseLogRamp: true),
                        prefs, null
                    );
                    return String.Format(
                        Resources.DielectricSweepResultsZoneName,
                        discreteValueInDisplay.ToString("G3"),
                        discreteValueVariable.GetCurrentUnits(prefs, null)
                    );
                });
            }
        }
    }
}
