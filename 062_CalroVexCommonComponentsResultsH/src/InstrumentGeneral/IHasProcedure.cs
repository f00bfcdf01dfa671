/*
 * Exposes a procedure as a read-only property.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHasProcedure
    {
        IProcedure Procedure { get; }
    }
}
