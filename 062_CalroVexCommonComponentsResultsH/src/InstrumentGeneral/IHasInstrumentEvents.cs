/*
 * Holds instrument events as a settable ResultsMatrix, plus a flag for whether any are present.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHasInstrumentEvents
    {
        bool InstrumentEventsPresent { get; }
        ResultsMatrix InstrumentEvents { get; set; }
    }
}
