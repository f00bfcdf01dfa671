namespace CalroVex.EventObserver
{
    /// <summary>
    /// A source of notifications that one listener can register with.
    /// </summary>
    public interface IEventPublisher
    {
        /// <summary>
        /// Registers the listener that gets the notifications.
        /// </summary>
        /// <param name="listener">The event listener.</param>
        void RegisterListener(IEventListener listener);

        /// <summary>
        /// Passes the arguments to the registered listener.
        /// </summary>
        /// <param name="args">The notification arguments.</param>
        void NotifyListeners(PublisherEventArgs args);
    }
}
