using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Typed persistent indexed list: every change returns a new list and leaves this one as it was.
    /// Keys are the indexes.
    /// </summary>
    public interface IImmutableList<TValue> : ICounted, IEnumerable<TValue>, IEquatable<IImmutableList<TValue>>, IReversible<TValue>,
        IImmutableListContainer, IImmutableCollectionContainer,
        IAssociative<int, TValue, IImmutableList<TValue>>, IAssociative<int, TValue>,
        IAddStronglyTyped<TValue, IImmutableList<TValue>>, IAddStronglyTyped<TValue>,
        ILookup<int>, ILookupValueStronglyTyped<int, TValue>, IIndexLookupStronglyTyped<TValue>,
        IIndexAddativeStronglyTyped<TValue, IImmutableList<TValue>>, IIndexAddativeStronglyTyped<TValue>,
        ISliceable<IImmutableList<TValue>>, ISliceable,
        IEditableCollection<ITransientList<TValue>>, IEditableCollection
    {
        /// <summary>
        /// Folds over the elements in order; Terminated true from the transform stops the fold early.
        /// </summary>
        (bool Terminated, TResult Result) Reduce<TResult>(TResult initialValue,
            Func<TResult, TValue, (bool Terminated, TResult Result)> transform);

        ValueTask<(bool Terminated, TResult Result)> ReduceAsync<TResult>(TResult initialValue,
            Func<TResult, TValue, CancellationToken, ValueTask<(bool Terminated, TResult Result)>> transformAsync,
            CancellationToken cancellationToken);
    }
}
