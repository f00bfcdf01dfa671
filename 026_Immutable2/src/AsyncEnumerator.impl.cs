/*
 * Wraps an enumerator-delegate factory as an IAsyncEnumerable. Each GetAsyncEnumerator call runs
 * the factory again through a new AsyncEnumerator, so every enumeration gets fresh closure state
 * and starts the source over.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    public sealed class AsyncEnumerable<T> : IAsyncEnumerable<T>
    {
        private readonly Func<CancellationToken, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<T> GetCurrent, Func<ValueTask> DisposeAsync)> m_createAsyncEnumeratorFunctions;

        public AsyncEnumerable(Func<CancellationToken, (Func<CancellationToken, ValueTask<bool>> MoveNextAsync, Func<T> GetCurrent, Func<ValueTask> DisposeAsync)> createAsyncEnumeratorFunctions)
        {
            m_createAsyncEnumeratorFunctions = createAsyncEnumeratorFunctions;
        }

        public IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken = default)
            => new AsyncEnumerator<T>(m_createAsyncEnumeratorFunctions, cancellationToken);
    }
}
