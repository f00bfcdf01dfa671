/*
 * Lets an instrument report whether it uses clamps.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentClamps
    {
        bool UsesClamps { get; }
    }
}
