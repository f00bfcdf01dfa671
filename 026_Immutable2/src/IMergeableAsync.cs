/*
 * Async form of merging whose results arrive as ValueTask. MergeWithAsync's callback receives a
 * key, two TValue values and a CancellationToken, and returns its TValue through a ValueTask. As
 * with the synchronous pair, the first interface picks key and value types per call, while the
 * second fixes them on the interface.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    public interface IMergeableAsync<TImplementation, TToBeMerged>
    {
        ValueTask<TImplementation> MergeAsync(TToBeMerged toBeMerged, CancellationToken cancellationToken);
        ValueTask<TImplementation> MergeWithAsync<TKey, TValue>(TToBeMerged toBeMerged,
            Func<TKey, TValue, TValue, CancellationToken, ValueTask<TValue>> mergeValuesForKeyAsync, CancellationToken cancellationToken);
    }

    public interface IMergeableAsync<TKey, TValue, TImplementation, TToBeMerged>
    {
        ValueTask<TImplementation> MergeAsync(TToBeMerged toBeMerged, CancellationToken cancellationToken);
        ValueTask<TImplementation> MergeWithAsync(TToBeMerged toBeMerged,
            Func<TKey, TValue, TValue, CancellationToken, ValueTask<TValue>> mergeValuesForKeyAsync, CancellationToken cancellationToken);
    }
}
