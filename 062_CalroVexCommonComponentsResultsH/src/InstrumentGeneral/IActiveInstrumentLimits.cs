/*
 * Pairs connecting limits to an instrument with disconnecting them.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IActiveInstrumentLimits
    {
        void ConnectToInstrument();
        void DisconnectFromInstrument();
    }
}
