using System;
using System.Diagnostics.CodeAnalysis;

namespace Channels
{
    /// <summary>
    /// A Buffer that, if it becomes filled, newly written values silently overwrite older oldest values
    /// </summary>
    public struct DropOldestBuffer<T> : IChannelBuffer<T>
    {
        public DropOldestBuffer(int capacity)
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
        /// True while the next write would evict the oldest unread value.
        /// </summary>
        public bool IsFull => !m_canEnqueue;

        public BufferFullBehavior FullBehavior => BufferFullBehavior.DropOldest;

        public T Peek() => m_buffer[m_readPosition];

        public void Dequeue()
        {
            int currentReadPosition = m_readPosition;
            
            // Clear the slot so the buffer does not keep the dequeued value alive
            m_buffer[currentReadPosition] = default(T)!;

            AdvanceReadPosition(ref currentReadPosition);
            
            m_canDequeue = currentReadPosition != m_writePosition;
            m_canEnqueue = true;
            m_readPosition = currentReadPosition;
            --m_currentElementCount;
        }

        /// <summary>
        /// With capacity 3 holding A, B, C, enqueuing D drops A, leaves B, C, D, and the count
        /// stays 3.
        /// </summary>
        public void Enqueue(T value)
        {
            int currentReadPosition = m_readPosition;
            int currentElementCount = m_currentElementCount;
            
            if (!m_canEnqueue)
            {
                // When full the read and write positions are equal, so the read position moves one
                // slot ahead before the write overwrites the oldest value.
                AdvanceReadPosition(ref currentReadPosition);
                m_readPosition = currentReadPosition;
                --currentElementCount;
            }
            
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
            // Compared with the local read position, which was advanced above, so a write into a
            // full buffer leaves it full.
            m_canEnqueue = currentWritePosition != currentReadPosition;
            m_writePosition = currentWritePosition;
            // The count is set from the local copy, so an eviction and its write together leave it
            // unchanged.
            m_currentElementCount = currentElementCount + 1;
        }

        private void AdvanceReadPosition(ref int readPosition)
        {
            if (readPosition == m_lastIndex)
            {
                readPosition = 0;
            }
            else
            {
                readPosition += 1;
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
