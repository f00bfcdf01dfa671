/*
 * Declares adding contracts limited to one element type, in a generic-method form and in a form
 * whose return type is fixed by the second type argument.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2;

public interface IAddStronglyTyped<TValue>
{
    TImplementation Add<TImplementation>(
        TValue value);

    TImplementation Add<TImplementation>(
        IEnumerable<TValue> values);

    TImplementation Add<TImplementation>(
        params TValue[] values);

    ValueTask<TImplementation> AddAsync<TImplementation>(
        IAsyncEnumerable<TValue> values,
        CancellationToken cancellationToken);
}


public interface IAddStronglyTyped<TValue, TImplementation> : IAddStronglyTyped<TValue>
    where TImplementation : IAddStronglyTyped<TValue>
{

    /// <summary>
    /// A call such as Add(value) without type arguments binds here, since the inherited
    /// Add&lt;TImplementation&gt; cannot infer its type argument.
    /// </summary>
    TImplementation Add(
        TValue value);

    new TImplementation Add(
        IEnumerable<TValue> values);

    new TImplementation Add(
        params TValue[] values);

    new ValueTask<TImplementation> AddAsync(
        IAsyncEnumerable<TValue> values,
        CancellationToken cancellationToken);
}
