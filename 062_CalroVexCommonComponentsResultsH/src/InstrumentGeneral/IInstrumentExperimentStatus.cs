/*
 * Drives the experiment status display: clear it, show text only, or set its text, display items
 * and time left.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentExperimentStatus
    {
        void ClearExperimentStatusDisplay();
        void ShowExperimentStatusTextOnly(string text);

        string ExperimentStatusText { get; set; }
        StatusControlDisplayItems ExperimentStatusDisplay { get; set; }
        int ExperimentStatusTimeLeft { get; set; }
    }
}
