using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Typed persistent set: every change returns a new set and leaves this one as it was.
    /// </summary>
    public interface IImmutableSet<TKey> : ICounted, IEnumerable<TKey>, IEquatable<IImmutableSet<TKey>>,
        IImmutableSetContainer, IImmutableCollectionContainer,
        IAddStronglyTyped<TKey, IImmutableSet<TKey>>, IAddStronglyTyped<TKey>,
        IRemoveStronglyTyped<TKey, IImmutableSet<TKey>>, IRemoveStronglyTyped<TKey>, ILookup<TKey>,
        IEditableCollection<ITransientSet<TKey>>, IEditableCollection
    {
        /// <summary>
        /// Folds over the elements; shouldStop true from the transform stops the fold early.
        /// </summary>
        (bool stopped, TResult value) Reduce<TResult>(TResult initialValue,
            Func<TResult, TKey, (bool shouldStop, TResult newValue)> transform);

        ValueTask<(bool stopped, TResult value)> ReduceAsync<TResult>(TResult initialValue,
            Func<TResult, TKey, CancellationToken, ValueTask<(bool shouldStop, TResult newValue)>> transformAsync,
            CancellationToken cancellationToken);
    }
}
