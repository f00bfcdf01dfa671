/*
 * Reports whether the instrument uses clamps.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentClamps
    {
        bool UsesClamps { get; }
    }
}
