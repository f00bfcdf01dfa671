/*
 * Measures one point of a stepped flow sweep. It sends the point's value, waits the point's delay
 * before measuring (the user may override it) and reads the average torque. It then keeps
 * requesting readings into a collector until the collector says the point is complete, comms fail
 * or the step ends. A second average torque read afterwards is kept on the collector, and
 * StoreData hands the point to that collector.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentARComms;

class SteppedFlowPoint : FlowPoint
{
    SteppedPointDataCollector DataStore { get; set; }

    IndividualFlowRequest DataRequest { get; set; }

    FlowSweepHandler SweepHandler { get; set; }

    FlowSweepStep LocalStep { get; set; }

    public SteppedFlowPoint(FlowSweepHandler sweepHandler, FlowSweepStep step)
        : base(step)
    {
        CheckParameter.ForNull(sweepHandler);

        this.SweepHandler = sweepHandler;

        // The collector holds the current point's readings and is cleared before each collection
        // starts.
        this.DataStore = new SteppedPointDataCollector(step, this.SweepHandler);

        this.DataRequest = new IndividualFlowRequest(step, CommsRequestFlags.ForceReadTransEnd, step.Instrument);

        this.LocalStep = step;
    }

    protected SteppedFlowPoint()
    {
    }

    public override ActualCommsError DoPoint(int pointNumber, double timeOfPoint, double timeOfLastPoint, StepTime stepTime)
    {
        CheckParameter.ForMinimum(this.Step.PointCount, 1);

        ActualCommsError failReason = this.SweepHandler.SendPointValue(pointNumber);
        ArInstrument instrument = this.Step.Instrument;

        if (this.Step.CheckContinue(failReason))
        {
            // The delay is in the seconds that GetDelayBeforeMeasure returns and is multiplied by
            // 1000 for WaitForTime. Equilibrium is excluded from the termination types checked
            // during the wait.
            using (WaitTimeHandler delayMeasure = new WaitTimeHandler(this.LocalStep.GetDelayBeforeMeasure(pointNumber), Properties.Resources.Equilibrating, AllowUserOverride.Yes, this.Step.Instrument))
            {
                delayMeasure.ShowTimeToGo = false;
                delayMeasure.StatusUpdateRequired = StatusDisplaySettingsUpdates.Merge;
                this.Step.WaitForTime(delayMeasure, this.LocalStep.GetDelayBeforeMeasure(pointNumber) * 1000, DateTime.UtcNow, StepTerminationTypes.AllExceptEquilibrium);
            }

            if (this.Step.CheckContinue(failReason))
            {
                GetAverageTorque(instrument, out failReason);

                if (this.Step.CheckContinue(failReason))
                {
                    this.Step.StatusText1 = Properties.Resources.CollectingData;

                    FlowRequestDataWrapper dataWrapper = new FlowRequestDataWrapper(this.DataRequest);
                    this.DataStore.ClearData();

                    bool loop;
                    do
                    {
                        // Each pass stores one reading with the step and point times. Every
                        // termination type, equilibrium included, is then tested against the
                        // collector's matrix, and a step end stops the collection.
                        failReason = this.DataRequest.Request();

                        if (this.Step.CheckContinue(failReason))
                        {
                            this.DataStore.StoreData(dataWrapper, stepTime, timeOfPoint, timeOfLastPoint);

                            if (this.Step.CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All, ((IResultsZoneMain)this.DataStore.ResultsZone).Matrix))
                            {
                                break;
                            }
                        }
                        // The collector decides when the point has enough data, using the reading,
                        // the times and the point number.
                        loop = !this.DataStore.GetIsPointComplete(dataWrapper, stepTime, timeOfPoint, timeOfLastPoint, pointNumber) && this.Step.CheckContinue(failReason);
                    } while (loop);
                }

                if (this.Step.CheckContinue(failReason))
                {
                    // The torque is recorded on the collector only if this read succeeded.
                    double averageTorque = GetAverageTorque(instrument, out failReason);

                    if (this.Step.CheckContinue(failReason))
                    {
                        this.DataStore.AverageTorque = averageTorque;
                    }
                }
            }
        }
        return failReason;
    }

    public override string StoreData(int pointNumber)
    {
        return this.DataStore.StoreDataToStep(pointNumber);
    }

    public override void AllPointsCompleted()
    {
    }

    public override bool IsStepComplete(StepTime stepTime)
    {
        // The end of the step is not decided by this point type.
        return false;
    }

    public override ActualCommsError SendInitialValues()
    {
        return DataRequest.SendInitialValues();
    }

    /// <summary>
    /// Asks the instrument for the "AVTQ" value and returns its double value even when the request
    /// fails. Callers must check failReason before using the result.
    /// </summary>
    public static double GetAverageTorque(ArInstrument instrument, out ActualCommsError failReason)
    {

        CommsValueRequest request = new CommsValueRequest("AVTQ", CommsRequestFlags.ForceReadTransEnd, instrument);
        failReason = request.Request();
        return request.DoubleValue;
    }
}
}
