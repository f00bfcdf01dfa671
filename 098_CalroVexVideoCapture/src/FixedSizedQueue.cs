/*
 * Keeps a bounded history. Enqueue adds to a concurrent queue and then, unless Limit is -1, drops
 * items from the head until no more than Limit remain. Dump returns a snapshot array.
 */
using System.Collections.Concurrent;

namespace CalroVex.VideoCapture
{
        public class FixedSizedQueue<T>
        {
                private readonly object _lockObject = new object();
                private readonly ConcurrentQueue<T> q = new ConcurrentQueue<T>();

                public int Limit { get; set; }

                public void Enqueue(T obj)
                {
                        q.Enqueue(obj);
                        if (Limit == -1) return;
                        // The lock serialises trimming, but the add itself happens outside it, so
                        // a Dump can briefly see Limit + 1 items.
                        lock (_lockObject)
                        {
                                T overflow;
                                while (q.Count > Limit && q.TryDequeue(out overflow)) ;
                        }
                }

                public T[] Dump()
                {
                        return q.ToArray();
                }
        }
}
