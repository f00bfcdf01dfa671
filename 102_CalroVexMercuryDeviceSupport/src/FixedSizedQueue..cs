/*
 * Keeps a concurrent FIFO queue at or under a fixed size by dropping its oldest items after each
 * add.
 */
using System.Collections.Concurrent;

namespace CalroVex.MercuryDeviceSupport
{
    public class FixedSizedQueue<T> : ConcurrentQueue<T>
    {
        public int Size { get; private set; }

        public FixedSizedQueue(int size)
        {
            Size = size;
        }

        /// <summary>
        /// This hides Enqueue rather than overriding it, so trimming happens only when the call
        /// goes through a FixedSizedQueue reference.
        /// </summary>
        public new void Enqueue(T obj)
        {
            base.Enqueue(obj);
            lock (this)
            {
                // With Size 3, adding a fourth item dequeues the first one.
                while (Count > Size)
                {
                    T o;
                    TryDequeue(out o);
                }
            }
        }
    }
}
