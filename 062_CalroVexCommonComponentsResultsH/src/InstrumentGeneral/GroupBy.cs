/*
 * Lists grouping keys numbered 0 to 7 by declaration order, so inserting one shifts every later
 * value.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum GroupBy
    {
        Name,
        OperatorName,
        InstrumentType,
        InstrumentSerialNumber,
        ProcedureType,
        DataTable,
        File,
        Users,
    }
}
