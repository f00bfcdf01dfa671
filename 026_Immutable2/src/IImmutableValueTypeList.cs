using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Persistent indexed list of unboxed value-type elements: every change returns a new list and
    /// leaves this one as it was. Keys are the indexes.
    /// </summary>
    public interface IImmutableValueTypeList<T> : ICounted, IEnumerable<T>, IEquatable<IImmutableValueTypeList<T>>, IReversible<T>,
        IAssociative<IImmutableValueTypeList<T>>, IAssociative,
        IAdd<IImmutableValueTypeList<T>>, IAdd, IAddStronglyTyped<T, IImmutableValueTypeList<T>>, IAddStronglyTyped<T>,
        ILookup, ILookupValue, ILookupValueStronglyTyped<T>, IIndexLookup, IIndexLookupStronglyTyped<T>,
        IIndexAddative<IImmutableValueTypeList<T>>, IIndexAddative,
        IIndexAddativeStronglyTyped<T, IImmutableValueTypeList<T>>, IIndexAddativeStronglyTyped<T>,
        ISliceable<IImmutableValueTypeList<T>>, ISliceable,
        IEditableCollection<ITransientValueTypeList<T>>, IEditableCollection
        where T : struct
    {
        /// <summary>
        /// The element at the index, typed; hides the object indexer of IIndexLookup.
        /// </summary>
        new T this[int index] { get; }

        /// <summary>
        /// Folds over the elements in order; wasAbortTriggered true from the transform stops the
        /// fold early.
        /// </summary>
        (bool wasAbortTriggered, TResult) Reduce<TResult>(TResult initialValue,
            Func<TResult, T, (bool, TResult)> transform);

        ValueTask<(bool wasAbortTriggered, TResult)> ReduceAsync<TResult>(TResult initialValue,
            Func<TResult, T, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync,
            CancellationToken cancellationToken);

        /// <summary>
        /// As Reduce, with every element cast to TValue.
        /// </summary>
        (bool wasAbortTriggered, TResult) Reduce<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, (bool, TResult)> transform);

        ValueTask<(bool wasAbortTriggered, TResult)> ReduceAsync<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, CancellationToken, ValueTask<(bool wasAbortTriggered, TResult)>> transformAsync,
            CancellationToken cancellationToken);
    }
}
