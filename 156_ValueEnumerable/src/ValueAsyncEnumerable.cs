using System;
using System.Collections.Generic;
using System.Threading;

namespace ValueEnumerable;

/// <summary>
/// Represents a value stream that acts as an <see cref="IAsyncEnumerable{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public struct ValueAsyncEnumerable<T> : IAsyncEnumerable<T>
{
    /// <summary>
    /// False only for a default-constructed struct, which then enumerates nothing.
    /// </summary>
    private readonly bool m_initialized;
    private readonly T m_value;
    private readonly IAsyncEnumerable<T> m_values;

    /// <summary>
    /// Creates a single value enumerable.
    /// </summary>
    /// <param name="value">The value to enumerate.</param>
    public ValueAsyncEnumerable(T value)
    {
        m_initialized = true;
        m_value = value;
        m_values = null;
    }

    /// <summary>
    /// Creates a multi-value enumerable.
    /// </summary>
    /// <param name="values">The values to enumerate.</param>
    public ValueAsyncEnumerable(IAsyncEnumerable<T> values)
    {
        m_initialized = true;
        m_value = default;
        m_values = values;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> that can
    /// be used to cancel the asynchronous iteration.</param>
    public ValueAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken)
    {
        // A default instance returns a default enumerator whose MoveNextAsync completes with false
        // immediately.
        if (!m_initialized)
            return default;

        IAsyncEnumerable<T> values = m_values;

        // Single-value mode ignores the cancellation token, since no asynchronous work is done.
        if (values is null)
            return new ValueAsyncEnumerator<T>(m_value);

        // The token only reaches the wrapped sequence, and a new enumerator is created on each
        // call.
        return new ValueAsyncEnumerator<T>(values.GetAsyncEnumerator(cancellationToken));
    }

    #region [ Weakly-Typed Implementation ]

    // The specific return type of the GetAsyncEnumerator method signals to the compiler that
    // this type is compatible with the C# foreach statement on its own, meaning the compiler
    // can bind directly to the typed GetEnumerator method above, otherwise it can use implicit
    // boxing to indirectly map to the object based GetEnumerator method below.

    IAsyncEnumerator<T> IAsyncEnumerable<T>.GetAsyncEnumerator(CancellationToken cancellationToken) => GetAsyncEnumerator(cancellationToken);

    #endregion
}

/// <summary>
/// Represents a value stream that acts as an <see cref="IAsyncEnumerable{T}"/>.
/// </summary>
/// <typeparam name="TElement">The type of elements returned from this enumerator.</typeparam>
/// <typeparam name="TInput">The type of input that will be translated to element type.</typeparam>
public struct ValueAsyncEnumerable<TElement, TInput> : IAsyncEnumerable<TElement>
{
    private readonly TInput m_input;
    private readonly IAsyncEnumerable<TInput> m_inputs;
    private readonly Func<TInput, TElement> m_transformInput;

    /// <summary>
    /// Creates a single value enumerable.
    /// </summary>
    /// <param name="input">The input to transform.</param>
    /// <param name="transformInput">The function to transform input to output.</param>
    public ValueAsyncEnumerable(TInput input, Func<TInput, TElement> transformInput)
    {
        m_input = input;
        m_inputs = null;
        m_transformInput = transformInput;
    }

    /// <summary>
    /// Creates a multi-value enumerable.
    /// </summary>
    /// <param name="inputs">The inputs to transform.</param>
    /// <param name="transformInput">The function to transform input to output.</param>
    public ValueAsyncEnumerable(IAsyncEnumerable<TInput> inputs, Func<TInput, TElement> transformInput)
    {
        m_input = default;
        m_inputs = inputs;
        m_transformInput = transformInput;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> that can
    /// be used to cancel the asynchronous iteration.</param>
    public ValueAsyncEnumerator<TElement, TInput> GetAsyncEnumerator(CancellationToken cancellationToken)
    {
        // A null transform marks an uninitialized instance, so it enumerates nothing instead of
        // throwing on first read.
        if (m_transformInput is null)
            return default;

        IAsyncEnumerable<TInput> inputs = m_inputs;

        // A null inputs argument falls into single mode; the token is unused there.
        if (inputs is null)
            return new ValueAsyncEnumerator<TElement, TInput>(m_input, m_transformInput);

        // The transform is passed on uncalled; it is applied each time Current is read on the
        // returned enumerator.
        return new ValueAsyncEnumerator<TElement, TInput>(inputs.GetAsyncEnumerator(cancellationToken), m_transformInput);
    }

    #region [ Weakly-Typed Implementation ]

    // The specific return type of the GetAsyncEnumerator method signals to the compiler that
    // this type is compatible with the C# foreach statement on its own, meaning the compiler
    // can bind directly to the typed GetEnumerator method above, otherwise it can use implicit
    // boxing to indirectly map to the object based GetEnumerator method below.

    IAsyncEnumerator<TElement> IAsyncEnumerable<TElement>.GetAsyncEnumerator(CancellationToken cancellationToken) => GetAsyncEnumerator(cancellationToken);

    #endregion
}
