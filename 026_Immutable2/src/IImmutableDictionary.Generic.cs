using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Typed persistent map: every change returns a new dictionary and leaves this one as it was.
    /// </summary>
    public interface IImmutableDictionary<TKey, TValue> : ICounted, IEnumerable<AssociativeEntry<TKey, TValue>>,
        IImmutableDictionaryContainer, IImmutableCollectionContainer,
        IAssociative<TKey, TValue, IImmutableDictionary<TKey, TValue>>, IAssociative<TKey, TValue>,
        IDisassociativeStronglyTyped<TKey, IImmutableDictionary<TKey, TValue>>, IDisassociativeStronglyTyped<TKey>,
        ILookup<TKey>, ILookupValueStronglyTyped<TKey, TValue>,
        IEditableCollection<ITransientDictionary<TKey, TValue>>, IEditableCollection,
        IMergeable<TKey, TValue, IImmutableDictionary<TKey, TValue>, IImmutableDictionary<TKey, TValue>>,
        IMergeable<TKey, TValue, IImmutableDictionary<TKey, TValue>, IEnumerable<AssociativeEntry<TKey, TValue>>>,
        IMergeableAsync<TKey, TValue, IImmutableDictionary<TKey, TValue>, IAsyncEnumerable<AssociativeEntry<TKey, TValue>>>
    {
        /// <summary>
        /// Folds over the entries; isReduced true from the transform stops the fold early.
        /// </summary>
        (bool isReduced, TResult result) Reduce<TResult>(TResult initialValue,
            Func<TResult, AssociativeEntry<TKey, TValue>, (bool isReduced, TResult result)> transform);

        ValueTask<(bool isReduced, TResult result)> ReduceAsync<TResult>(TResult initialValue,
            Func<TResult, AssociativeEntry<TKey, TValue>, CancellationToken, ValueTask<(bool isReduced, TResult result)>> transformAsync,
            CancellationToken cancellationToken);
    }
}
