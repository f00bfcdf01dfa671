/*
 * Measures one point of a timed flow sweep. Nothing is sent per point: DoPoint waits until the
 * point's time and then reads one ramp data record whose fields follow the step's data settings
 * and its diagnostic signals. The step is complete once its time has run out.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;

class TimedFlowPoint : FlowPoint
{
    public DataConfigureSettings DataFlags { get; private set; }

    GtRampRequest DataRequest { get; set; }

    public TimedFlowPoint(FlowStep step, DataConfigureSettings dataFlags = DataConfigureSettings.PtAll)
        : base(step)
    {
        // The flags start from the step's data configuration, and each diagnostic signal selected
        // on the step adds its own temperature field.
        this.DataFlags = step.GetDataConfigurationSettings(dataFlags);

        if ((step.DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
        {
            this.DataFlags |= DataConfigureSettings.GTUppHeatSinkTemperature;
        }

        if ((step.DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
        {
            this.DataFlags |= DataConfigureSettings.GTLppHeatSinkTemperature;
        }

        if ((step.DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 0)
        {
            this.DataFlags |= DataConfigureSettings.GTCirculatorSetTemperature;
        }

        if ((step.DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 0)
        {
            this.DataFlags |= DataConfigureSettings.GTCirculatorTemperature;
        }

        // StandardValuesCount counts only the flags passed in, so the diagnostic fields added
        // above are not among the standard values.
        this.DataRequest = new GtRampRequest(CommsRequestFlags.ForceReadTransEnd, this.Step.Instrument)
        {
            StandardValuesCount = ProcedureStep.CountConfigurationValues(dataFlags),
            DataFlags = this.DataFlags,
        };
    }

    protected TimedFlowPoint()
    {
    }

    public override ActualCommsError DoPoint(int pointNumber, double timeOfPoint, double timeOfLastPoint, StepTime stepTime)
    {
        ActualCommsError failReason;

        WaitTerminationReason reason = this.Step.WaitForNextPoint(timeOfPoint);

        // The wait ends with TimeExpired when the point's time has come.
        if (reason == WaitTerminationReason.TimeExpired)
        {
            // No need to send anything for Timed Sweep other then to get the data.
            failReason = this.DataRequest.Request();
        }
        else
        {
            // A wait that ended for any other reason (an abort, a step termination) is turned into a comms
            // error, so no data is requested.
            failReason = new ActualCommsError(reason);
        }

        return failReason;
    }

    public override string StoreData(int pointNumber)
    {
        // Stores the single reading taken by the last DoPoint.
        return this.Step.StoreData(new FlowRequestDataWrapper(this.DataRequest));
    }

    public override void AllPointsCompleted()
    {
    }

    public override bool IsStepComplete(StepTime stepTime)
    {
        // Zero time left counts as complete.
        return stepTime.TimeLeft <= 0;
    }
}
}
