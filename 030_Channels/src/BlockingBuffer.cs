namespace Channels
{
    /// <summary>
    /// A circular buffer that does not silently overwrite old values if new values are enqueued while the buffer is full.
    /// It instead replicates the way that unbuffered channels work for blocking the writing operation until the buffer is
    /// partially emptied.
    /// </summary>
    public struct BlockingBuffer<T> : IChannelBuffer<T>
    {
        public BlockingBuffer(int capacity)
        {
            m_canEnqueue = true;
            m_canDequeue = false;
            m_writePosition = 0;
            m_readPosition = 0;
            m_currentElementCount = 0;
            // With capacity 3 the last index is 2, so positions cycle 0, 1, 2, 0; capacity must be
            // positive, which Channel.CreateBuffered checks.
            m_lastIndex = capacity - 1;
            m_buffer = new T[capacity];            
        }
        
        /// <summary>
        /// Gets a value indicating whether <see cref="WriteAsync"/> can be successfully called without being blocked
        /// or returning <see cref="ChannelOperationResult.Failed"/>.
        /// </summary>
        public bool CanEnqueue => m_canEnqueue;

        /// <summary>
        /// Gets a value indicating whether <see cref="ReadAsync"/> can be successfully called without being blocked
        /// or returning <see cref="ChannelOperationResult.Failed"/>.
        /// </summary>
        public bool CanDequeue => m_canDequeue;

        /// <summary>
        /// Gets the size of the buffer - i.e. the number of values which can be stored in it.
        /// </summary>
        public int Size => m_buffer.Length;

        /// <summary>
        /// Gets the current number of elements in the buffer.
        /// </summary>
        public int CurrentElementCount => m_currentElementCount;

        public bool IsFull => !m_canEnqueue;

        public BufferFullBehavior FullBehavior => BufferFullBehavior.Block;

        /// <summary>
        /// Only meaningful while CanDequeue is true; on an empty buffer it returns the cleared
        /// default slot.
        /// </summary>
        public T Peek() => m_buffer[m_readPosition];

        /// <summary>
        /// Callers must check CanDequeue first; dequeuing an empty buffer would drive the count
        /// negative and move the read position past the write position.
        /// </summary>
        public void Dequeue()
        {
            int currentReadPosition = m_readPosition;

            // Clear the slot so the buffer does not keep the dequeued value alive
            m_buffer[currentReadPosition] = default(T)!;

            if (currentReadPosition == m_lastIndex)
            {
                currentReadPosition = 0;
            }
            else
            {
                ++currentReadPosition;
            }
            
            // Equal positions after a read mean the buffer is empty, because the flags rather than
            // the positions distinguish empty from full.
            m_canDequeue = currentReadPosition != m_writePosition;
            m_canEnqueue = true;
            m_readPosition = currentReadPosition;
            --m_currentElementCount;
        }

        /// <summary>
        /// Callers must check CanEnqueue first; writing into a full buffer would overwrite the
        /// oldest unread value.
        /// </summary>
        public void Enqueue(T value)
        {
            int currentWritePosition = m_writePosition;
            m_buffer[currentWritePosition] = value;
            if (currentWritePosition == m_lastIndex)
            {
                currentWritePosition = 0;
            }
            else
            {
                ++currentWritePosition;
            }
            m_canDequeue = true;
            // Equal positions after a write mean the buffer is full; with capacity 1 every enqueue
            // makes it full.
            m_canEnqueue = currentWritePosition != m_readPosition;
            m_writePosition = currentWritePosition;
            ++m_currentElementCount;
        }

        private bool m_canEnqueue;
        private bool m_canDequeue;
        
        private int m_writePosition;
        private int m_readPosition;
        /// <summary>
        /// Volatile so CurrentElementCount can be read outside the channel lock, while every write
        /// happens under it.
        /// </summary>
        private volatile int m_currentElementCount;
        
        private readonly int m_lastIndex;
        private readonly T[] m_buffer;
    }
}
