using System;
using System.Collections;
using System.Collections.Generic;

namespace ValueEnumerable;

/// <summary>
/// Represents a value stream that acts as an <see cref="IEnumerable{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public struct ValueEnumerable<T> : IEnumerable<T>
{
    /// <summary>
    /// A default-constructed struct has this false, which is how GetEnumerator tells it apart from
    /// a single default(T) value.
    /// </summary>
    private readonly bool m_initialized;
    private readonly T m_value;
    private readonly IEnumerable<T> m_values;

    /// <summary>
    /// Creates a single value enumerable.
    /// </summary>
    /// <param name="value">The value to enumerate.</param>
    public ValueEnumerable(T value)
    {
        m_initialized = true;
        m_value = value;
        m_values = null;
    }

    /// <summary>
    /// Creates a multi-value enumerable.
    /// </summary>
    /// <param name="values">The values to enumerate.</param>
    public ValueEnumerable(IEnumerable<T> values)
    {
        m_initialized = true;
        m_value = default;
        m_values = values;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    public ValueEnumerator<T> GetEnumerator()
    {
        // Default instances enumerate nothing: a default ValueEnumerator has a null enumerator and
        // a false flag, so its MoveNext returns false at once.
        if (!m_initialized)
            return default;

        IEnumerable<T> values = m_values;

        // Null marks single-value mode; passing a null sequence to the multi-value constructor
        // therefore yields one default(T) element.
        if (values is null)
            return new ValueEnumerator<T>(m_value);

        // Each call asks the wrapped sequence for a fresh enumerator, so the struct can be
        // enumerated more than once.
        return new ValueEnumerator<T>(values.GetEnumerator());
    }

    #region [ Weakly-Typed Implementation ]

    // The specific return type of the GetEnumerator method signals to the compiler that this
    // type is compatible with the C# foreach statement on its own, meaning the compiler can
    // bind directly to the typed GetEnumerator method above, otherwise it can use implicit
    // boxing to indirectly map to the object based GetEnumerator method below.

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Going through either interface boxes the returned struct enumerator.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion
}

/// <summary>
/// Represents a value stream that acts as an <see cref="IEnumerable{T}"/>.
/// </summary>
/// <typeparam name="TElement">The type of elements returned from this enumerator.</typeparam>
/// <typeparam name="TInput">The type of input that will be translated to element type.</typeparam>
public struct ValueEnumerable<TElement, TInput> : IEnumerable<TElement>
{
    private readonly TInput m_input;
    private readonly IEnumerable<TInput> m_inputs;
    private readonly Func<TInput, TElement> m_transformInput;

    /// <summary>
    /// Creates a single value enumerable.
    /// </summary>
    /// <param name="input">The input to transform.</param>
    /// <param name="transformInput">The function to transform input to output.</param>
    public ValueEnumerable(TInput input, Func<TInput, TElement> transformInput)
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
    public ValueEnumerable(IEnumerable<TInput> inputs, Func<TInput, TElement> transformInput)
    {
        m_input = default;
        m_inputs = inputs;
        m_transformInput = transformInput;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    public ValueEnumerator<TElement, TInput> GetEnumerator()
    {
        // A null transform is the uninitialized marker here, so an instance built with a null
        // transform enumerates nothing instead of throwing.
        if (m_transformInput is null)
            return default;

        IEnumerable<TInput> inputs = m_inputs;

        // A null inputs argument falls into single mode and yields the transformed
        // default(TInput).
        if (inputs is null)
            return new ValueEnumerator<TElement, TInput>(m_input, m_transformInput);

        return new ValueEnumerator<TElement, TInput>(inputs.GetEnumerator(), m_transformInput);
    }

    #region [ Weakly-Typed Implementation ]

    IEnumerator<TElement> IEnumerable<TElement>.GetEnumerator() => GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion
}
