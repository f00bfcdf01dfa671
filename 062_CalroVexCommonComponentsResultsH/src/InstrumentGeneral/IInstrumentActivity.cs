/*
 * Reports real-time status text, temperature reading text, and whether a run can start.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentActivity
    {
        string RealTimeStatus { get; }
        bool CanStartRun { get; }

        string TempReading { get; }
    }
}
