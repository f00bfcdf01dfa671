namespace Channels
{
    /// <summary>
    /// Defines the methods that a buffer used by a channel must implement
    /// </summary>
    public interface IChannelBuffer<T>
    {
        /// <summary>
        /// Whether a new element can be added to the buffer
        /// </summary>
        bool CanEnqueue { get; }
        /// <summary>
        /// Adds an element to the buffer.
        /// </summary>
        /// <remarks>
        /// Precondition: CanEnqueue
        /// </remarks>
        void Enqueue(T value);

        /// <summary>
        /// Whether an element can be removed from the buffer.
        /// </summary>
        bool CanDequeue { get; }
        /// <summary>
        /// Gets the next element of the buffer.
        /// </summary>
        /// <remarks>
        /// Precondition: CanDequeue
        /// Postcondition: The element is not removed from the front of the buffer (calling Peek twice will return the same element both times)
        /// </remarks>
        T Peek();
        /// <summary>
        /// Removes the next element from the buffer (the same element returned by Peek)
        /// </summary>
        /// <remarks>
        /// Precondition: CanDequeue
        /// </remarks>
        void Dequeue();

        /// <summary>
        /// The maximum size of the buffer.
        /// </summary>
        int Size { get; }
        /// <summary>
        /// The current number of elements in the buffer.
        /// </summary>
        int CurrentElementCount { get; }
        /// <summary>
        /// Whether the buffer is full (i.e. no more elements can be enqueued)
        /// </summary>
        bool IsFull { get; }
        /// <summary>
        /// What Enqueue should do when the buffer is full.
        /// </summary>
        BufferFullBehavior FullBehavior { get; }
    }

    /// <summary>
    /// Extends the base IChannel interface with an method to check whether the channel's buffer is full.
    /// </summary>
    public interface IBufferedChannel<T> : IChannel<T>
    {
        /// <summary>
        /// Checks whether the channel's buffer is full.
        /// </summary>
        bool CheckIfIsFull();
    }
}
