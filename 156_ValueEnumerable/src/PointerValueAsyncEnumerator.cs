using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValueEnumerable;

/// <summary>
/// Represents a pointer to an unsafe value stream that acts as an <see cref="IAsyncEnumerator{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public unsafe struct PointerValueAsyncEnumerator<T> : IAsyncEnumerator<T> where T : unmanaged
{
    /// <summary>
    /// Holds a copy of the last element read, kept after the move completes.
    /// </summary>
    private T m_current;
    private T* m_pointer;
    private int m_remainingElements;

    /// <summary>
    /// Creates an enumerator from an unsafe value stream.
    /// </summary>
    /// <param name="pointer">A pointer to the first element in the stream.</param>
    /// <param name="elementCount">The number of elements in the stream.</param>
    public PointerValueAsyncEnumerator(T* pointer, int elementCount)
    {
        // No bounds are checked; the caller keeps the buffer valid until enumeration ends.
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
    /// <returns>A task that represents the asynchronous operation.</returns>
    public ValueTask DisposeAsync() => default;

    /// <summary>
    /// Moves to the next element, if any.
    /// </summary>
    /// <returns>True if there was a next element; false otherwise.</returns>
    public ValueTask<bool> MoveNextAsync()
    {
        int remainingElements = m_remainingElements;

        // A negative count never reaches zero and would read past the buffer.
        if (remainingElements == 0)
            return new ValueTask<bool>(false);

        T* pointer = m_pointer;

        // Everything runs synchronously; the returned ValueTask is always already completed and
        // allocates nothing.
        m_current = *pointer;
        m_remainingElements = remainingElements - 1;
        m_pointer = pointer + 1;


        return new ValueTask<bool>(true);
    }

    // Note that IAsyncEnumerator<T> does not define a Reset method
}
