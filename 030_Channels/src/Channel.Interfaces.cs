using System.Threading;
using System.Threading.Tasks;

namespace Channels
{
    /// <summary>
    /// Indicates the result of a channel operation
    /// </summary>
    public enum ChannelOperationResult
    {
        /// <summary>
        /// Indicates the operation succeeded
        /// </summary>
        Succeeded = 0,
        /// <summary>
        /// Indicates the operation failed because the channel is unable to complete it synchronously.
        /// </summary>
        Failed,
        /// <summary>
        /// Indicates the operation failed because the channel was closed.
        /// </summary>
        ChannelClosed
    }

    /// <summary>
    /// Indicates what to do when an element is added to a channel buffer which is already full.
    /// </summary>
    public enum BufferFullBehavior
    {
        /// <summary>
        /// Indicates that the operation that adds elements to the channel should block until the channel has room to buffer the new element.
        /// </summary>
        Block = 0,
        /// <summary>
        /// Indicates that the element added last should be dropped when the buffer is full.
        /// </summary>
        DropNewest,
        /// <summary>
        /// Indicates that the element added first should be dropped when the buffer is full.
        /// </summary>
        DropOldest
    }

    /// <summary>
    /// Defines synchronous and asynchronous channel APIs which can be used to send and receive values.
    /// </summary>
    public interface IChannel<T> : IChannelState
    {
        /// <summary>
        /// Synchronously attempts to send a value over the channel, but succeeds only if it can be completed synchronously.
        /// </summary>
        /// <param name="value">The value to write over the channel.</param>
        /// <returns>Succeeded if the write was successful, Failed if the operation could not be completed synchronously, or ChannelClosed if the channel has been closed.</returns>
        ChannelOperationResult TryWrite(T value);

        /// <summary>
        /// Synchronously sends a value over the channel.
        /// </summary>
        /// <param name="value">The value to write over the channel.</param>
        /// <returns>Succeeded if the write was successful, or ChannelClosed if the channel has been closed.</returns>
        ChannelOperationResult Write(T value);

        /// <summary>
        /// Asynchronously sends a value over the channel.
        /// </summary>
        /// <returns>Succeeded if the write was successful, or ChannelClosed if the channel has been closed.</returns>
        ValueTask<ChannelOperationResult> WriteAsync(T value, CancellationToken cancellationToken);

        /// <summary>
        /// Synchronously attempts to read a value from the channel, but succeeds only if it can be completed synchronously.
        /// </summary>
        /// <returns>A (ChannelOperationResult.Succeeded, value) tuple if the read was successful, a (ChannelOperationResult.Failed, default) tuple if the operation could not be completed synchronously, or a (ChannelOperationResult.ChannelClosed, default) tuple if the channel has been closed.</returns>
        (ChannelOperationResult Result, T Value) TryRead();

        /// <summary>
        /// Synchronously reads a value from the channel.
        /// </summary>
        /// <returns>A (ChannelOperationResult.Succeeded, value) tuple if the read was successful, or a (ChannelOperationResult.ChannelClosed, default) tuple if the channel has been closed.</returns>
        (ChannelOperationResult Result, T Value) Read();

        /// <summary>
        /// Asynchronously reads a value from the channel.
        /// </summary>
        /// <returns>A task which resolves to a (ChannelOperationResult.Succeeded, value) tuple if the read was successful, or a (ChannelOperationResult.ChannelClosed, default) tuple if the channel has been closed.</returns>
        ValueTask<(ChannelOperationResult Result, T Value)> ReadAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Closes the channel, which completes all outstanding waiting senders/receivers, causes further synchronous operations to fail with ChannelClosed, and causes asynchronous operations to resolve to ChannelClosed.
        /// </summary>
        void Close();
    }

    /// <summary>
    /// Defines common methods used to query the state of a channel (e.g. the buffer size, current element count, etc).
    /// </summary>
    public interface IChannelState
    {
        /// <summary>
        /// The maximum size of the channel's buffer.
        /// </summary>
        int BufferSize { get; }
        /// <summary>
        /// The current number of elements in the channel's buffer.
        /// </summary>
        int CurrentElementCount { get; }
        /// <summary>
        /// What the channel does when an element is added to the channel's buffer which is already full.
        /// </summary>
        BufferFullBehavior FullBehavior { get; }
    }

    /// <summary>
    /// Lets subscriber channels receive values for one topic or for all topics; the flag says
    /// whether a subscriber is closed together with the published channel.
    /// </summary>
    public interface IChannelSubscriptionProvider<TTopic, TSubscribedValue>
    {
        void AddAllTopicsSubscription(IChannel<TSubscribedValue> subscriber, bool closeWhenPublishedChannelIsClosed);
        void RemoveAllTopicsSubscription(IChannel<TSubscribedValue> subscriber);
        void AddSubscription(TTopic topic, IChannel<TSubscribedValue> subscriber, bool closeWhenPublishedChannelIsClosed);
        void RemoveSubscription(TTopic topic, IChannel<TSubscribedValue> subscriber);
    }
}
