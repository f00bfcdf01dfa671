/*
 * Extends IRealTimeProvider with an alternative-signal-list flag and a scalar list view plus its
 * helper.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IRealTimeProviderExtended : IRealTimeProvider
    {
        bool UseAlternativeSignalList { get; }
        object GetScalarListView(out IRealTimeScalars scalarHelper);
    }
}
