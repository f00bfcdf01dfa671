/*
 * Exposes an instrument, and whether a procedure of a given instrument type can be loaded.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHasInstrument
    {
        IInstrument Instrument { get; }

        bool CanLoadProcedure(InstrumentType instrumentType);
    }
}
