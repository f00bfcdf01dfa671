/*
 * Extends a steady-state flow point so that a dielectric sweep runs once the flow has settled.
 * DoPointAsync adds the sweep zone and runs the base steady-state point. It then starts the sweep
 * on the thread pool and polls flow data into its own DielectricFlowDataCollector. Polling stops
 * on step termination, error or abort, or when both the sweep and the averaging window are done.
 * StoreData saves the collected point to the step and, only when that succeeds, to the point-data
 * and real-time results.
 */
using System;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    internal sealed class DielectricFlowSteadyStateFlowPoint : SteadyStateFlowPoint
    {
        private readonly Action<int> _addDielectricSweepZone;
        private readonly DielectricFlowStepHelper _dielectricSweepHelper;
        private readonly ArInstrument _instrument;
        private readonly DielectricFlowDataCollector _dataCollector;
        private readonly IndividualFlowRequest _dataRequest;
        private readonly bool _doSavePointData;
        /// <summary>
        /// Per-point averaging time taken from the step, added to the current elapsed time to set
        /// when the point may end.
        /// </summary>
        private readonly Func<int, double> _getAverageTime;
        public DielectricFlowSteadyStateFlowPoint(FlowSweepHandler flowSweepHandler, FlowSweepStep step, DielectricFlowStepHelper dielectricFlowStepHelper, Action<int> addDielectricSweepZone) : base(flowSweepHandler, step)
        {
            _doSavePointData = step.DoSavePointData;
            _addDielectricSweepZone = addDielectricSweepZone;
            _instrument = step.Instrument;
            _dataRequest = new IndividualFlowRequest(step, CommsRequestFlags.External, _instrument);
            _getAverageTime = pointNumber => step.GetAverageTime(pointNumber);
            _dielectricSweepHelper = dielectricFlowStepHelper;
            _dataCollector = new DielectricFlowDataCollector(step);
        }

        public override ActualCommsError DoPoint(int pointNumber, double timeOfPoint, double timeOfLastPoint, StepTime stepTime)
        {
            // Blocks for the async result; the ConfigureAwait(false) below keeps the await from
            // needing a context that this blocking call may hold.
            return DoPointAsync(pointNumber, timeOfPoint, timeOfLastPoint, stepTime).GetAwaiter().GetResult();
        }
        public async Task<ActualCommsError> DoPointAsync(int pointNumber, double timeOfPoint, double timeOfLastPoint, StepTime stepTime)
        {
            // The sweep zone is added before the base point runs, so it exists even if that point
            // fails.
            _addDielectricSweepZone(pointNumber);

            ActualCommsError failReason = base.DoPoint(pointNumber, timeOfPoint, timeOfLastPoint, stepTime);
            if (Step.CheckContinue(failReason))
            {
                Task<ActualCommsError> dielectricSweepTask = Task.Run(() =>
                {
                    ActualCommsError errorResult = _dielectricSweepHelper.DoDielectricSweep(
                        Step.StepStartTime,
                        Step.GapValue.GapForConversion,
                        Step.GetResults(pointNumber + 1));
                    return errorResult;
                });

                DateTime stepStartTime = stepTime.StartTime; // save copy since stepTime is a reference
                SteppedFlowPoint.GetAverageTorque(_instrument, out failReason);
                // Elapsed seconds since the step's start plus the averaging time. For example, 30
                // s elapsed with a 10 s average time gives an end time of 40 s.
                double timeOfPointEnds = (DateTime.UtcNow - stepStartTime).TotalSeconds + _getAverageTime(pointNumber);
                if (Step.CheckContinue(failReason))
                {
                    FlowDataWrapper dataWrapper = new FlowRequestDataWrapper(_dataRequest);
                    // Cleared only after settling, so completion is judged on the averaging
                    // window's samples alone.
                    _dataCollector.ClearData();
                    bool doContinue;
                    do
                    {
                        failReason = _dataRequest.Request();
                        if (Step.CheckContinue(failReason))
                        {
                            _dataCollector.StoreData(dataWrapper, stepTime, timeOfPoint, timeOfLastPoint);
                            UpdatePointDataResults(dataWrapper);
                        }
                        var dataMatrix = _dataCollector.ResultsZone.Matrix;
                        // A termination condition met in the collected data stops polling even
                        // while the sweep is still running; the sweep is still awaited below.
                        doContinue = !Step.CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All, dataMatrix) &&
                                     Step.CheckContinue(failReason) &&
                                     (!dielectricSweepTask.IsCompleted ||
                                      !_dataCollector.GetIsPointComplete(dataWrapper, stepTime, timeOfPointEnds, timeOfLastPoint, pointNumber));
                    } while (doContinue);
                }
                // Taken even after a failed poll; the error it returns is reported only when no
                // earlier error occurred.
                ActualCommsError torqueFailReason;
                _dataCollector.AverageTorque = SteppedFlowPoint.GetAverageTorque(_instrument, out torqueFailReason);
                if (failReason.IsNoError)
                {
                    failReason = torqueFailReason;
                }
                // Awaited on every path after the task is started, so the sweep has ended before
                // the point returns.
                ActualCommsError dielectricFailReason = await dielectricSweepTask.ConfigureAwait(false); // wait for dielectric task to complete
                if (failReason.IsNoError)
                {
                    failReason = dielectricFailReason;
                }
            }

            return failReason;
        }

        public override string StoreData(int pointNumber)
        {
            string result = _dataCollector.StoreDataToStep(pointNumber);
            // A non-empty message means the point was not stored. Both the point-data and
            // real-time updates are then skipped, and the message is returned.
            if (result.Length == 0)
            {
                if (_doSavePointData)
                {
                    StorePointDataResults();
                }
                StorePointToRealTimeResults();
            }
            return result;
        }
    }
}
