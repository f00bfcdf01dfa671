/*
 * Loads a procedure file named by a string.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IExperimentTabLoader
    {
        void LoadProcedureFile(string procFile);
    }
}
