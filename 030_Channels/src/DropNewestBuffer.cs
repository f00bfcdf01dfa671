using System;

namespace Channels
{
    /// <summary>
    /// A Buffer that, if it becomes filled, newly write values are not enqueued into the internal buffer.
    /// </summary>
    public struct DropNewestBuffer<T> : IChannelBuffer<T>
    {
        public DropNewestBuffer(int capacity)
        {
            m_canEnqueue = true;
            m_canDequeue = false;
            m_writePosition = 0;
            m_readPosition = 0;
            m_currentElementCount = 0;
            m_buffer = new T[capacity];
            m_lastIndex = capacity - 1;
        }

        /// <summary>
        /// Gets a value indicating whether <see cref="WriteAsync"/> can be successfully called without being blocked
        /// or returning <see cref="ChannelOperationResult.Failed"/>.
        /// </summary>
        public bool CanEnqueue => true;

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
        /// <summary>
        /// Uses the internal flag, unlike CanEnqueue, so callers can still see when incoming values
        /// are being dropped.
        /// </summary>
        public bool IsFull => !m_canEnqueue;

        public BufferFullBehavior FullBehavior => BufferFullBehavior.DropNewest;

        public T Peek() => m_buffer[m_readPosition];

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
            
            m_canDequeue = currentReadPosition != m_writePosition;
            m_canEnqueue = true;
            m_readPosition = currentReadPosition;
            --m_currentElementCount;
        }

        public void Enqueue(T value)
        {
            // When full, the value is discarded without touching the positions or the count.
            if (m_canEnqueue)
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
                // Equal positions after a write mean full; later writes are dropped until a
                // Dequeue clears the flag.
                m_canEnqueue = currentWritePosition != m_readPosition;
                m_writePosition = currentWritePosition;
                ++m_currentElementCount;
            }
        }

        private bool m_canEnqueue;
        private bool m_canDequeue;
        
        private int m_writePosition;
        private int m_readPosition;
        private volatile int m_currentElementCount;

        private readonly T[] m_buffer;
        private readonly int m_lastIndex;
    }
}
