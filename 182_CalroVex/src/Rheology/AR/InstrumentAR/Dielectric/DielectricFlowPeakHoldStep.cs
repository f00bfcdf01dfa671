/*
 * Runs a flow step that holds one flow value for a fixed duration and runs a dielectric frequency
 * sweep at each point. The rate and stress overrides set the end value equal to the start value,
 * so the ramp holds one value. CollectData loops until Duration elapses, an error or abort occurs,
 * or a termination condition is met. Each pass asks a DielectricFlowPoint to add a per-point
 * results zone, run a sweep and poll flow data; the zone is then renamed with its start time. The
 * shared DielectricFlowStepHelper configures the meter in SendInitialValues and releases it in
 * PostPerformStep.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    /// <summary>
    /// Holds a constant flow value while dielectric frequency sweeps are performed
    /// </summary>
    internal class DielectricFlowPeakHoldStep : FlowStep
    {
        public override ProcedureType ProcedureType => ProcedureType.Flow_DielectricSpectroscopy;

        public override int RampType => 0;

        public override int RampMode => 0;

        protected override Guid TerminationVariablesId => ARScalarIds.ARProcedureDielectricFlowTerminationVariables;

        protected override Guid EquilibriumVariablesId =>
            ARScalarIds.ARProcedureDielectricFlowEquilibriumVariables;

        protected override Guid TerminationVariableId => ARScalarIds.ARProcedureDielectricFlowTerminationVariable;

        protected override Guid EquilibriumVariableId =>
            ARScalarIds.ARProcedureDielectricFlowEquilibriumVariable;

        /// <summary>
        /// Built only by the constructor that is given an instrument. It reads the meter from the
        /// selected dielectric accessory, and passes false so the sweep voltage is switched on and
        /// off around each sweep.
        /// </summary>
        private readonly DielectricFlowStepHelper _stepHelper;

        public DielectricFlowPeakHoldStep()
        {
        }

        public DielectricFlowPeakHoldStep(IProcedure stepToRun) : base(stepToRun)
        { }

        public DielectricFlowPeakHoldStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            _stepHelper = new DielectricFlowStepHelper(
                this,
                ((Accessories.Dielectric.IDielectricBridgeControl)instrumentToUse.Accessories.GetSelectedAccessory(
                    ArAccessoryType.Dielectric)).Meter, instrumentToUse, false);
        }

        protected override ActualCommsError InitializeRateStartAndEndValues()
        {
            ActualCommsError failReason = base.InitializeRateStartAndEndValues();
            // Setting the end value to the start value makes the ramp a constant hold.
            ActualEndValue = ActualStartValue;
            return failReason;
        }

        protected override ActualCommsError InitializeStressStartAndEndValues()
        {
            ActualCommsError failReason = base.InitializeStressStartAndEndValues();
            ActualEndValue = ActualStartValue;
            return failReason;
        }

        /// <summary>
        /// The step's length is its configured duration, not a value derived from a ramp rate.
        /// </summary>
        public override double MaxTime => Duration;

        public override int GetActualPointCount(FullDecade fullDecades)
        {
            // No point count is fixed in advance; the number of points depends on how many sweeps
            // fit in Duration.
            return 0;
        }

        protected override void CreateResults()
        {
            AddResults(GetUniqueStepName(Name), ProcedureType.DataSet, 7);
        }
        protected override ActualCommsError CollectData()
        {
            // Read once, so every per-point zone gets the same run start time as the step's
            // results zone.
            double runTimeStart = ((IHasScalars)ResultsZone).ScalarPool[ScalarIds.RunTimeAtStart].GetDouble();

            // The lambda runs at the start of each DoPoint. It adds a zone named from the point
            // number and copies in the start time, so the sweep written to results index
            // pointNumber + 1 has a zone to go into.
            FlowPoint flowPoint = new DielectricFlowPoint(this, new DielectricFlowDataCollector(this), _stepHelper, (pointNumber) =>
            {
                AddResults(String.Format(CommonComponents.InstrumentAR.Properties.Resources.DielectricFrequencySweepPerPointZoneName, pointNumber), ProcedureType.Flow_DielectricSpectroscopy, 0);
                ResultsFile[ResultsFile.Count - 1].ScalarPool[ScalarIds.RunTimeAtStart].SetValue(runTimeStart); // save the proper start time for this zone
                return ActualCommsError.NoError;
            });

            int pointNumber = 0;
            StepTime stepTime = new StepTime(Duration, DateTime.UtcNow);
            double timeOfLastPoint = 0;
            ActualCommsError failReason = flowPoint.SendInitialValues();
            int resultsRowIndex = 0;
            var peakHoldResults = Results;
            double dielectricStartTime;
            // Elapsed time is measured from StepStartTime, while point times below are measured
            // from stepTime's own start.
            while (CheckContinue(failReason) && (DateTime.UtcNow - StepStartTime).TotalSeconds < Duration)
            {
                // The requested point time is the last point's time plus one sample interval.
                failReason = flowPoint.DoPoint(pointNumber, timeOfLastPoint + ArSecondsPerSample, timeOfLastPoint, stepTime);
                if (CheckContinue(failReason))
                {
                    timeOfLastPoint = (DateTime.UtcNow - stepTime.StartTime).TotalSeconds;
                    flowPoint.StoreData(pointNumber);
                    // Only successful points advance resultsRowIndex, while pointNumber advances
                    // on every pass. Row n of the held results therefore gives the start time of
                    // the nth stored point.
                    dielectricStartTime = peakHoldResults.GetDouble(VariableConstants.ZoneTimeSeconds, resultsRowIndex++);
                    ((IResultsZoneMain)LastResultsZone).Name = String.Format(CommonComponents.InstrumentAR.Properties.Resources.DielectricFrequencySweepPerPointZoneName, (dielectricStartTime.ToString("0.##") + " s"));

                    if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
                    {
                        break;
                    }
                }
                pointNumber++;
            }
            flowPoint.AllPointsCompleted();
            return failReason;
        }
        protected override void InitializeDerivedParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeDerivedParameters(procedure, instrument);
            ScalarBucket mainBucket = ((IHasScalars)procedure).ScalarPool.MainBucket;
            DielectricFlowStepScalarHandler dielectricFlowStepScalarHandler =
                new DielectricFlowStepScalarHandler(instrument.ProcedureScalarHandler);
            dielectricFlowStepScalarHandler.AccessoriesDeviceChanged(mainBucket);
        }

        protected override ActualCommsError SendInitialValues()
        {
            // Set before the base call so the base initialisation uses this data configuration.
            DataConfiguration = DataConfigureSettings.PtAll;
            ActualCommsError failReason = base.SendInitialValues();
            if (CheckContinue(failReason))
            {
                // The gap is read before the meter starts, because every sweep records
                // GapForConversion in its rows.
                failReason = ReadAndStoreGap();
            }
            if (CheckContinue(failReason))
            {
                failReason = _stepHelper.OnStartStep();
            }
            return failReason;
        }

        protected override ActualCommsError StartRamp()
        {
            return ControlledVariable.StartRamp();
        }

        protected override ActualCommsError PerformEndOfStep()
        {
            return PerformEndOfStepFromParameter();
        }

        protected override ActualCommsError PostPerformStep(ActualCommsError failReason)
        {
            // Meter control ends before the base post-step work, whatever failReason holds.
            _stepHelper.OnEndStep();
            return base.PostPerformStep(failReason);
        }
        public override string CheckDoStorePoint(double velocity, double torque, IntermediateData isIntermediateData,
            out bool isPointValid)
        {
            // Every flow point is accepted with an empty message, so no flow point is rejected
            // here.
            isPointValid = true;
            return "";
        }
    }
}
