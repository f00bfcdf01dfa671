/*
 * Read-only record of a procedure: its type, form id, names and a validity flag.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IProcRecord
    {
        ProcedureType ProcType { get; }
        int FormID { get; }
        string ProcName { get; }
        string SubName { get; }
        string TestName { get; }
        bool Valid { get; }
    }
}
