/*
 * Turns a set of delegates into an IAsyncEnumerator. The constructor runs the factory at once with
 * the given token. MoveNextAsync, Current and DisposeAsync each forward to one returned delegate,
 * and MoveNextAsync always passes that same stored token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    public sealed class AsyncEnumerator<T> : IAsyncEnumerator<T>
    {
        private readonly CancellationToken m_cancellationToken;
        private readonly Func<CancellationToken, ValueTask<bool>> m_moveNextAsync;
        private readonly Func<T> m_getCurrent;
        private readonly Func<ValueTask> m_disposeAsync;
        
        public AsyncEnumerator(Func<CancellationToken, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<T> GetCurrent, Func<ValueTask> DisposeAsync)> createAsyncEnumeratorFunctions, CancellationToken cancellationToken = default) 
        {
            m_cancellationToken = cancellationToken;
            (m_moveNextAsync, m_getCurrent, m_disposeAsync) = createAsyncEnumeratorFunctions(cancellationToken);
        }

        /// <summary>
        /// Calls the delegate on every read, so the result is whatever the closures last stored.
        /// </summary>
        public T Current => m_getCurrent();

        public ValueTask DisposeAsync() => m_disposeAsync();

        public ValueTask<bool> MoveNextAsync() => m_moveNextAsync(m_cancellationToken);
    }
}
