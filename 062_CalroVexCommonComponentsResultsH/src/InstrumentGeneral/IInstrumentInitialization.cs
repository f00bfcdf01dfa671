/*
 * Signals that initialization is complete and reports whether it has happened.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentInitialization
    {
        void OnInitializationComplete();

        bool InitializationComplete { get; }
    }
}
