using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValueEnumerable;

/// <summary>
/// Represents a value stream that acts as an <see cref="IAsyncEnumerator{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public struct ValueAsyncEnumerator<T> : IAsyncEnumerator<T>
{
    // When single value, m_valueAvailable is used and m_value holds the single value
    // When multiple values, m_enumerator holds the underlying enumerator
    private bool m_valueAvailable;
    /// <summary>
    /// Readonly because Current reads straight from the source in multi mode, so no per-element
    /// copy is cached.
    /// </summary>
    private readonly T m_value;
    private readonly IAsyncEnumerator<T> m_enumerator;

    /// <summary>
    /// Creates a single value enumerator.
    /// </summary>
    /// <param name="value">The value to enumerate.</param>
    public ValueAsyncEnumerator(T value)
    {
        m_valueAvailable = true;
        m_value = value;
        m_enumerator = null;
    }

    /// <summary>
    /// Creates a multi-value enumerator.
    /// </summary>
    /// <param name="values">The values to enumerate.</param>
    public ValueAsyncEnumerator(IAsyncEnumerator<T> values)
    {
        m_valueAvailable = false;
        m_value = default;
        m_enumerator = values;
    }

    /// <summary>
    /// Gets the current value.
    /// </summary>
    public T Current => m_enumerator is null ? m_value : m_enumerator.Current;

    /// <summary>
    /// Disposes the underlying enumerator, if any.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public ValueTask DisposeAsync() => m_enumerator?.DisposeAsync() ?? default;

    /// <summary>
    /// Moves to the next element asynchronously, if any.
    /// </summary>
    /// <returns>True if there was a next element; false otherwise.</returns>
    public ValueTask<bool> MoveNextAsync()
    {
        IAsyncEnumerator<T> enumerator = m_enumerator;

        if (enumerator is null)
        {
            // Single value enumeration
            if (!m_valueAvailable)
                return new ValueTask<bool>(false);

            // Single mode completes synchronously with no allocation, since the ValueTask wraps a
            // plain bool.
            m_valueAvailable = false;

            return new ValueTask<bool>(true);
        }

        // The wrapped task is returned directly without awaiting, so no async state machine is
        // built here.
        return enumerator.MoveNextAsync();
    }
}

/// <summary>
/// Represents a value stream that acts as an <see cref="IAsyncEnumerator{T}"/>.
/// </summary>
/// <typeparam name="TElement">The type of elements returned from this enumerator.</typeparam>
/// <typeparam name="TInput">The type of input that will be translated to element type.</typeparam>
public struct ValueAsyncEnumerator<TElement, TInput> : IAsyncEnumerator<TElement>
{
    // When single value, m_inputAvailable is used and m_input holds the single value
    // When multiple values, m_enumerator holds the underlying enumerator
    private bool m_inputAvailable;
    /// <summary>
    /// Only single mode uses this cache; multi mode transforms in Current.
    /// </summary>
    private TElement m_element;
    private readonly TInput m_input;
    private readonly IAsyncEnumerator<TInput> m_enumerator;
    private readonly Func<TInput, TElement> m_transformInput;

    /// <summary>
    /// Creates a single value enumerator.
    /// </summary>
    /// <param name="input">The input to transform.</param>
    /// <param name="transformInput">The function to transform input to output.</param>
    public ValueAsyncEnumerator(TInput input, Func<TInput, TElement> transformInput)
    {
        m_inputAvailable = true;
        m_element = default;
        m_input = input;
        m_enumerator = null;
        m_transformInput = transformInput;
    }

    /// <summary>
    /// Creates a multi-value enumerator.
    /// </summary>
    /// <param name="inputs">The inputs to transform.</param>
    /// <param name="transformInput">The function to transform input to output.</param>
    public ValueAsyncEnumerator(IAsyncEnumerator<TInput> inputs, Func<TInput, TElement> transformInput)
    {
        m_inputAvailable = false;
        m_element = default;
        m_input = default;
        m_enumerator = inputs;
        m_transformInput = transformInput;
    }

    /// <summary>
    /// Gets the current value.
    /// </summary>
    public TElement Current
    {
        get
        {
            IAsyncEnumerator<TInput> enumerator = m_enumerator;

            if (enumerator is null)
                return m_element;

            // The transform runs on every read of Current in multi mode, so a transform with side
            // effects or cost runs each time Current is read.
            return m_transformInput(enumerator.Current);
        }
    }

    /// <summary>
    /// Disposes the underlying enumerator, if any.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation.</returns>
    public ValueTask DisposeAsync() => m_enumerator?.DisposeAsync() ?? default;

    /// <summary>
    /// Moves to the next element asynchronously, if any.
    /// </summary>
    /// <returns>True if there was a next element; false otherwise.</returns>
    public ValueTask<bool> MoveNextAsync()
    {
        IAsyncEnumerator<TInput> enumerator = m_enumerator;

        if (enumerator is null)
        {
            // Single value enumeration
            if (!m_inputAvailable)
                return new ValueTask<bool>(false);

            // The transform runs when moving, and at most once, because the flag is cleared right
            // after.
            m_element = m_transformInput(m_input);
            m_inputAvailable = false;

            return new ValueTask<bool>(true);
        }

        // Returned without awaiting, so unlike the synchronous variant, nothing is transformed at
        // move time in multi mode.
        return enumerator.MoveNextAsync();
    }
}
