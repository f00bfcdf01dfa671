/*
 * Presents a synchronous IEnumerator as an IAsyncEnumerator whose calls all complete
 * synchronously, reporting cancellation as a cancelled ValueTask.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Being a struct, its copies share the wrapped enumerator, so advancing one copy advances all
    /// of them.
    /// </summary>
    public struct AsyncEnumeratorEnumeratorWrapper<T> : IAsyncEnumerator<T>
    {
        private readonly IEnumerator<T> m_enumerator;
        private readonly CancellationToken m_cancellationToken;

        public AsyncEnumeratorEnumeratorWrapper(IEnumerator<T> enumerator, CancellationToken cancellationToken)
        {
            if (cancellationToken.CanBeCanceled)
            {
                m_cancellationToken = cancellationToken;
            }
            else
            {
                m_cancellationToken = CancellationToken.None;
            }

            m_enumerator = enumerator;
        }

        public T Current => m_enumerator.Current;

        public ValueTask DisposeAsync()
        {
            // The null check lets a default-constructed wrapper be disposed without throwing.
            m_enumerator?.Dispose();
            return default;
        }

        public ValueTask<bool> MoveNextAsync()
        {
            var cancellationToken = m_cancellationToken;
            // Checked before every step, so cancellation stops enumeration before the next
            // synchronous MoveNext.
            if (cancellationToken.IsCancellationRequested)
            {
                return new ValueTask<bool>(Task.FromCanceled<bool>(cancellationToken));
            }

            return new ValueTask<bool>(m_enumerator.MoveNext());
        }
    }
}
