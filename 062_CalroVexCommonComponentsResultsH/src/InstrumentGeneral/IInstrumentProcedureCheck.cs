/*
 * Checks a procedure, resets one to its pre-run state, and checks procedures when a file is
 * loaded.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentProcedureCheck
    {
        void CheckProcedure(IProcedure procedure);
        void ResetToPreRun(IProcedure procedure);
        void OnFileLoadedProcedureCheck(IResultsDoc document);
    }
}
