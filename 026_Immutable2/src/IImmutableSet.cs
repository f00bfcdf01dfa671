using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2
{
    /// <summary>
    /// Persistent set of objects: every change returns a new set and leaves this one as it was.
    /// </summary>
    public interface IImmutableSet : ICounted, IEnumerable<object>, IEquatable<IImmutableSet>,
        IAdd<IImmutableSet>, IAdd, IRemove<IImmutableSet>, IRemove, ILookup,
        IEditableCollection<ITransientSet>, IEditableCollection
    {
        /// <summary>
        /// Folds over the elements; stop true from the transform stops the fold early.
        /// </summary>
        (bool stop, TResult value) Reduce<TResult>(TResult initialValue,
            Func<TResult, object, (bool stop, TResult value)> transform);

        ValueTask<(bool stop, TResult value)> ReduceAsync<TResult>(TResult initialValue,
            Func<TResult, object, CancellationToken, ValueTask<(bool stop, TResult value)>> transformAsync,
            CancellationToken cancellationToken);

        /// <summary>
        /// As Reduce, with every element cast to TValue.
        /// </summary>
        (bool stop, TResult value) Reduce<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, (bool stop, TResult value)> transform);

        ValueTask<(bool stop, TResult value)> ReduceAsync<TResult, TValue>(TResult initialValue,
            Func<TResult, TValue, CancellationToken, ValueTask<(bool stop, TResult value)>> transformAsync,
            CancellationToken cancellationToken);
    }
}
