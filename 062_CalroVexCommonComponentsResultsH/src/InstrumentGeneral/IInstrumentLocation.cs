/*
 * Exposes the instrument's location as a string.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentLocation
    {
        string Location { get; }
    }
}
