/*
 * Holds a single call that posts deferred notifications.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentNotifications
    {
        void PostDeferredNotifications();
    }
}
