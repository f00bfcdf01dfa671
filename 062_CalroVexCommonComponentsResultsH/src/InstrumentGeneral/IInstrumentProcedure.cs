/*
 * Instrument callbacks for procedure creation and for geometry or accessory changes, plus the
 * procedure factory.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentProcedure
    {
        void ProcedureGeometryChanged(IProcedure procedure);
        IProcedureFactory ProcedureFactory { get; }
        void ProcedureCreated(IProcedure procedure);
        void ProcedureAccessoryChanged(IProcedure procedure);
    }
}
