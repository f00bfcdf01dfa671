/*
 * Exposes an Options object as a read-only property.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHasOptions
    {
        Options Options { get; }
    }
}
