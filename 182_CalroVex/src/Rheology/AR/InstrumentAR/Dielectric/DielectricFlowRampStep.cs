/*
 * Runs a flow ramp while dielectric frequency sweeps repeat back to back until the ramp's data
 * collection ends. CollectData starts the base ramp collection on a thread-pool task. This thread
 * then runs full sweeps into one shared results zone, all using the gap read before the loop. A
 * DielectricFlowStepHelper configures the meter in SendInitialValues after the gap is read, and
 * releases it in PostPerformStep.
 */
using System;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    internal class DielectricFlowRampStep : FlowRampStep
    {
        protected override bool DoInheritDuration => false;

        protected override bool DoInheritValue => false;
        public override ProcedureType ProcedureType => ProcedureType.Flow_DielectricSpectroscopy;
        public override int RampType => 3;
        protected override Guid TerminationVariablesId => ARScalarIds.ARProcedureDielectricFlowTerminationVariables;

        protected override Guid EquilibriumVariablesId =>
            ARScalarIds.ARProcedureDielectricFlowEquilibriumVariables;

        protected override Guid TerminationVariableId => ARScalarIds.ARProcedureDielectricFlowTerminationVariable;

        protected override Guid EquilibriumVariableId => ARScalarIds.ARProcedureDielectricFlowEquilibriumVariable;

        /// <summary>
        /// Built only by the constructor given an instrument; false means voltage is applied only
        /// for the length of each sweep.
        /// </summary>
        private readonly DielectricFlowStepHelper _dielectricSweepHelper;

        public DielectricFlowRampStep()
        {
        }

        public DielectricFlowRampStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        public DielectricFlowRampStep(IProcedure stepToRun, ArInstrument instrumentToUse) : base(stepToRun, instrumentToUse)
        {
            _dielectricSweepHelper = new DielectricFlowStepHelper(
                this,
                ((Accessories.Dielectric.IDielectricBridgeControl)instrumentToUse.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric)).Meter,
                instrumentToUse,
                false);
        }

        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError failReason = base.SendInitialValues();
            if (CheckContinue(failReason))
            {
                // Read after the base initial values and before the meter starts, so the sweeps
                // below have a gap to record.
                failReason = ReadAndStoreGap();
                if (CheckContinue(failReason))
                {
                    failReason = _dielectricSweepHelper.OnStartStep();
                }
            }
            return failReason;
        }

        protected override ActualCommsError CollectData() // runs another thread through whole function, since datasetmanager can stop and be reused
        {
            // Captured before collection starts, so every sweep appends rows to the zone last in
            // ResultsFile at that moment.
            ResultsMatrix zoneResults = ResultsFile[ResultsFile.Count - 1].Matrix;

            ActualCommsError failReason = ActualCommsError.NoError;
            // Read once, so each sweep row in this step records the same gap.
            double gapForConversion = GapValue.GapForConversion;
            StoreStartTime();
            var dataCollectionThread = Task.Run(() =>
            {
                ActualCommsError errorResult = base.CollectData();
                return errorResult;
            });
            // Completion is checked only between sweeps, so a sweep in progress always finishes.
            // The step can therefore outlast the ramp's data collection by up to one sweep.
            while (!dataCollectionThread.IsCompleted && CheckContinue(failReason))
            {
                failReason = _dielectricSweepHelper.DoDielectricSweep(StepStartTime, gapForConversion, zoneResults);
            }
            ActualCommsError datasetStepFailReason = dataCollectionThread.Result; // wait for data collection task to complete
            // A sweep error or abort takes priority; the ramp's own error is reported only when
            // the sweeps had none.
            if (failReason.IsNoError)
            {
                failReason = datasetStepFailReason;
            }

            return failReason;
        }

        protected override void CreateResults()
        {
            // A data-set zone for the ramp data, then one zone that collects every sweep of the
            // step.
            AddResults(GetUniqueStepName(Name), ProcedureType.DataSet, 1);
            AddResults(CommonComponents.InstrumentAR.Properties.Resources.DielectricFrequencySweepsZoneName, ProcedureType, RampType);
        }

        protected override ActualCommsError PostPerformStep(ActualCommsError failReason)
        {
            // Meter control is ended before the base post-step work, regardless of failReason.
            _dielectricSweepHelper.OnEndStep();
            return base.PostPerformStep(failReason);
        }
    }
}
