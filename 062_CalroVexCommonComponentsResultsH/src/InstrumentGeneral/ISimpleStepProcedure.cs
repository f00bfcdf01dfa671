/*
 * Gives a simple-step procedure's scalars and instrument limits, and loads the procedure from a
 * file path.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ISimpleStepProcedure
    {
        ScalarPool ProcedureScalars { get; }
        ILimitsPool InstrumentLimits { get; }
        void LoadProcedureFile(string procFile);
    }
}
