/*
 * Asks the implementer to raise the event identified by eventId with eventArgs.
 */
namespace CalroVex.PublicInterfaces.Utils.Interfaces
{
    public interface IRequestRaiseEvent<TE, T>
    {
        void RequestRaiseEvent(TE eventId, T eventArgs);

    }
}
