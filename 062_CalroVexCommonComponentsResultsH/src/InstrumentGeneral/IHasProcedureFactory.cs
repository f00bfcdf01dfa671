/*
 * Exposes a procedure factory and the real-time parameters as read-only properties.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHasProcedureFactory
    {
        IProcedureFactory ProcedureFactory { get; }
        IRealTimeParameters RealTimeParameters { get; }
    }
}
