/*
 * Lets an implementer supply its own results-manager default settings.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ISupportCustomResultManagerDefaults
    {
        IResultsManagerDefaultSettings GetDefaultResultsManagerSettings();
    }
}
