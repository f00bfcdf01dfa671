using System;
using System.Collections.Generic;

namespace ValueEnumerable;

/// <summary>
/// Represents a value stream that acts as an <see cref="IEnumerator{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public struct ValueEnumerator<T> : IEnumerator<T>
{
    // When single value, m_valueAvailable is used and m_value holds the single value
    private bool m_valueAvailable;

    // When multiple values, m_enumerator holds the underlying enumerator and m_value holds the
    // current value, when present
    private T m_value;
    /// <summary>
    /// Null means single-value mode, and every member branches on this field rather than on
    /// m_valueAvailable.
    /// </summary>
    private readonly IEnumerator<T> m_enumerator;

    /// <summary>
    /// Creates a single value enumerator.
    /// </summary>
    /// <param name="value">The value to enumerate.</param>
    public ValueEnumerator(T value)
    {
        m_valueAvailable = true;
        m_value = value;
        m_enumerator = null;
    }

    /// <summary>
    /// Creates a multi-value enumerator.
    /// </summary>
    /// <param name="values">The values to enumerate.</param>
    public ValueEnumerator(IEnumerator<T> values)
    {
        m_valueAvailable = false;
        m_value = default;
        m_enumerator = values;
    }

    /// <summary>
    /// Gets the current value.
    /// </summary>
    public T Current => m_value;

    /// <summary>
    /// Disposes the underlying enumerator, if any.
    /// </summary>
    public void Dispose() => m_enumerator?.Dispose();

    /// <summary>
    /// Moves to the next element, if any.
    /// </summary>
    /// <returns><c>true</c> if there was a next element; <c>false</c> otherwise.</returns>
    public bool MoveNext()
    {
        // Copied to a local so the readonly field is read once per call.
        IEnumerator<T> enumerator = m_enumerator;

        if (enumerator is null)
        {
            // Single value enumeration
            if (!m_valueAvailable)
                return false;

            // Clearing the flag makes the second call return false, so exactly one value is
            // produced; m_value already holds it, so Current is valid from the first MoveNext.
            m_valueAvailable = false;

            return true;
        }

        bool moved = enumerator.MoveNext();

        // Current is reset to default once the underlying sequence ends, so a stale element is not
        // returned after MoveNext gives false.
        m_value = moved ? enumerator.Current : default;

        return moved;
    }

    /// <summary>
    /// Resets the enumerator to its initial position.
    /// </summary>
    public void Reset()
    {
        IEnumerator<T> enumerator = m_enumerator;

        // Single mode rewinds by re-arming the flag; multi mode defers to the wrapped enumerator,
        // which may throw if it does not support Reset.
        if (enumerator is null)
            m_valueAvailable = true;
        else
            enumerator.Reset();
    }

    #region [ Weakly-Typed Implementation ]

    /// <summary>
    /// Reading this boxes m_value when T is a value type.
    /// </summary>
    object System.Collections.IEnumerator.Current => m_value;

    #endregion
}

/// <summary>
/// Represents a value stream that acts as an <see cref="IEnumerator{T}"/>.
/// </summary>
/// <typeparam name="TElement">The type of elements returned from this enumerator.</typeparam>
/// <typeparam name="TInput">The type of input that will be translated to element type.</typeparam>
public struct ValueEnumerator<TElement, TInput> : IEnumerator<TElement>
{
    // When single value, m_inputAvailable is used and m_input holds the single value
    // When multiple values, m_enumerator holds the underlying enumerator
    private bool m_inputAvailable;
    /// <summary>
    /// Unlike m_input, this is mutable because it caches the transformed result for Current.
    /// </summary>
    private TElement m_element;
    private readonly TInput m_input;
    private readonly IEnumerator<TInput> m_enumerator;
    private readonly Func<TInput, TElement> m_transformInput;

    /// <summary>
    /// Creates a single value enumerator.
    /// </summary>
    /// <param name="input">The input to transform.</param>
    /// <param name="transformInput">The function to transform input to output.</param>
    public ValueEnumerator(TInput input, Func<TInput, TElement> transformInput)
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
    public ValueEnumerator(IEnumerator<TInput> inputs, Func<TInput, TElement> transformInput)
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
    public TElement Current => m_element;

    /// <summary>
    /// Disposes the underlying enumerator, if any.
    /// </summary>
    public void Dispose() => m_enumerator?.Dispose();

    /// <summary>
    /// Moves to the next element, if any.
    /// </summary>
    /// <returns><c>true</c> if there was a next element; <c>false</c> otherwise.</returns>
    public bool MoveNext()
    {
        IEnumerator<TInput> enumerator = m_enumerator;

        if (enumerator is null)
        {
            // Single value enumeration
            if (!m_inputAvailable)
                return false;

            // The transform runs lazily on MoveNext, not in the constructor, and runs again after
            // each Reset.
            m_element = m_transformInput(m_input);
            m_inputAvailable = false;

            return true;
        }

        bool moved = enumerator.MoveNext();

        // The transform is applied once per element here, so reading Current repeatedly does not
        // re-run it.
        m_element = moved ? m_transformInput(enumerator.Current) : default;

        return moved;
    }

    /// <summary>
    /// Resets the enumerator to its initial position.
    /// </summary>
    public void Reset()
    {
        IEnumerator<TInput> enumerator = m_enumerator;

        // Rewinding single mode leaves m_element stale until the next MoveNext recomputes it.
        if (enumerator is null)
            m_inputAvailable = true;
        else
            enumerator.Reset();
    }

    #region [ Weakly-Typed Implementation ]

    object System.Collections.IEnumerator.Current => m_element;

    #endregion
}
