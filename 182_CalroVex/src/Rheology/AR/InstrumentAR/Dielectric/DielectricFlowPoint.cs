/*
 * Performs one flow point in parallel with one dielectric frequency sweep. DoPoint first calls the
 * step's per-point function, then starts the sweep on a thread-pool task writing to results index
 * pointNumber + 1. While the sweep runs, it keeps requesting flow data into the collector. It
 * stops polling once the sweep is done and the collector judges the point complete, or on an error
 * or abort. It then stores the average torque and waits for the sweep.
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
    /// <summary>
    /// Is a single point that prepares and performs a frequency/dielectric sweep
    /// </summary>
    internal sealed class DielectricFlowPoint : FlowPoint
    {
        private readonly DielectricFlowStepHelper _dielectricSweepHelper;
        private readonly FlowPointDataCollector _dataCollector;
        private readonly IndividualFlowRequest _dataRequest;
        /// <summary>
        /// Called at the start of each point with the point number, before the sweep begins.
        /// </summary>
        private readonly Func<int, ActualCommsError> _prepForPoint;
        private readonly ArInstrument _instrument;
        public DielectricFlowPoint(FlowStep step, FlowPointDataCollector dataCollector, DielectricFlowStepHelper dielectricFlowSweepHelper, Func<int, ActualCommsError> SetPointFunction) : base(step)
        {
            _instrument = step.Instrument;
            _dielectricSweepHelper = dielectricFlowSweepHelper;
            _dataCollector = dataCollector;
            // External requests are sent through the step's instrument; the same request object is
            // reused for every poll.
            _dataRequest = new IndividualFlowRequest(step, CommsRequestFlags.External, _instrument);
            _prepForPoint = SetPointFunction;
            _instrument = step.Instrument;
        }

        public override void AllPointsCompleted()
        {
            return;
        }

        public override ActualCommsError SendInitialValues()
        {
            return _dataRequest.SendInitialValues();
        }

        public override ActualCommsError DoPoint(int pointNumber, double timeOfPoint, double timeOfLastPoint, StepTime stepTime)
        {
            // Clears the previous point's samples so completion is judged on this point's data
            // only.
            _dataCollector.ClearData();
            ActualCommsError failReason = _prepForPoint(pointNumber);
            // The sweep runs on the thread pool so flow data can be polled on this thread at the
            // same time.
            Task<ActualCommsError> dielectricSweepTask = Task.Run(() =>
            {
                ActualCommsError errorResult = _dielectricSweepHelper.DoDielectricSweep(
                Step.StepStartTime,
                Step.GapValue.GapForConversion,
                Step.GetResults(pointNumber + 1));
                return errorResult;
            });
            ActualCommsError requestFail;
            if (Step.CheckContinue(failReason))
            {

                // wait to average torque until after capture has started
                SteppedFlowPoint.GetAverageTorque(_instrument, out failReason);

                if (Step.CheckContinue(failReason))
                {
                    // we don't know/can't predict which type of data is being captured hence the inferred type
                    FlowDataWrapper dataWrapper = new FlowRequestDataWrapper(_dataRequest);
                    bool doContinue;
                    do
                    {
                        failReason = _dataRequest.Request();
                        if (Step.CheckContinue(failReason))
                        {
                            _dataCollector.StoreData(dataWrapper, stepTime, timeOfPoint, timeOfLastPoint);
                        }

                        // Both conditions must hold to stop: the sweep task has finished and the
                        // collector reports enough data. An error or abort ends the loop at once.
                        doContinue = Step.CheckContinue(failReason) &&
                                     (!dielectricSweepTask.IsCompleted ||
                                      !_dataCollector.GetIsPointComplete(dataWrapper, stepTime, timeOfPoint, timeOfLastPoint, pointNumber));
                    } while (doContinue);
                }
            }
            if (Step.CheckContinue(failReason) && _dataCollector is DielectricFlowDataCollector dielectricDataCollector)
            {
                // Average torque is only given to the collector when no error or abort occurred. A
                // failure here replaces failReason.
                double avgTorque = SteppedFlowPoint.GetAverageTorque(_instrument, out failReason);
                if (Step.CheckContinue(failReason)) { dielectricDataCollector.AverageTorque = avgTorque; }
            }
            // Blocking on Result ensures the sweep has finished before the method returns, even
            // after an earlier failure.
            ActualCommsError dielectricFailReason = dielectricSweepTask.Result; // wait for dielectric task to complete
            // An earlier flow or torque error takes priority; the sweep's error is reported only
            // when nothing else failed.
            if (failReason.IsNoError)
            {
                failReason = dielectricFailReason;
            }
            return failReason;
        }

        public override bool IsStepComplete(StepTime stepTime)
        {
            // Never ends the step itself; the owning step's duration loop decides when to stop.
            return false;
        }

        public override string StoreData(int pointNumber)
        {
            return _dataCollector.StoreDataToStep(pointNumber);
        }
    }
}
