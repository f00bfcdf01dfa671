/*
 * Exposes simple-step mode, a default experiment name, and matching a results file to that mode.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ISimpleStepInstrument
    {
        bool IsSimpleStep { get; set; }
        string DefaultExperimentName { get; }
        void MatchSimpleStep(IResultsFile doc);
    }
}
