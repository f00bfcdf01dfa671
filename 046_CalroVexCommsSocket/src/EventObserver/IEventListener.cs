namespace CalroVex.EventObserver
{
    /// <summary>
    /// Receives the notifications of an <see cref="IEventPublisher"/>.
    /// </summary>
    public interface IEventListener
    {
        /// <summary>
        /// Called by the publisher for each notification.
        /// </summary>
        /// <param name="publisher">The publisher that sent it.</param>
        /// <param name="args">The notification arguments.</param>
        void OnNotification(IEventPublisher publisher, PublisherEventArgs args);
    }
}
