using System.Collections.Generic;

namespace ValueEnumerable;

/// <summary>
/// Represents a pointer to an unsafe value stream that acts as an <see cref="IEnumerator{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public unsafe struct PointerValueEnumerator<T> : IEnumerator<T> where T : unmanaged
{
    /// <summary>
    /// The element is copied out at each move, so Current keeps its value even if the buffer
    /// changes afterwards.
    /// </summary>
    private T m_current;
    private T* m_pointer;
    private int m_remainingElements;

    /// <summary>
    /// Creates an enumerator from an unsafe value stream.
    /// </summary>
    /// <param name="pointer">A pointer to the first element in the stream.</param>
    /// <param name="elementCount">The number of elements in the stream.</param>
    public PointerValueEnumerator(T* pointer, int elementCount)
    {
        // Nothing validates the pointer or count; the caller must keep the memory pinned and valid
        // for elementCount elements.
        m_current = default;
        m_pointer = pointer;
        m_remainingElements = elementCount;
    }

    /// <summary>
    /// Gets the current value.
    /// </summary>
    public T Current => m_current;

    /// <summary>
    /// Releases all resources used by the enumerator.
    /// </summary>
    public void Dispose()
    {
    }

    /// <summary>
    /// Moves to the next element, if any.
    /// </summary>
    /// <returns>True if there was a next element; false otherwise.</returns>
    public bool MoveNext()
    {
        int remainingElements = m_remainingElements;

        // Only exact zero stops iteration, so a negative count keeps reading past the buffer.
        if (remainingElements == 0)
            return false;

        T* pointer = m_pointer;

        // The element is read before the pointer advances; Current holds a copy of the element
        // just read.
        m_current = *pointer;
        m_remainingElements = remainingElements - 1;
        m_pointer = pointer + 1;

        return true;
    }

    /// <summary>
    /// Resetting the enumerator is <b>NOT SUPPORTED</b>.
    /// </summary>
    /// <exception cref="System.NotSupportedException">Operation is not supported.</exception>
    public void Reset() => throw new System.NotSupportedException();

    #region [ Weakly-Typed Implementation ]

    /// <summary>
    /// Reading this boxes the copied element.
    /// </summary>
    object System.Collections.IEnumerator.Current => m_current;

    #endregion
}
