using System.Collections;
using System.Collections.Generic;

namespace ValueEnumerable;

/// <summary>
/// Represents a pointer to an unsafe value stream that acts as an <see cref="IEnumerable{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public unsafe struct PointerValueEnumerable<T> : IEnumerable<T> where T : unmanaged
{
    /// <summary>
    /// Only the pointer and count are stored, so the buffer must outlive every enumeration of this
    /// struct.
    /// </summary>
    private readonly T* m_pointer;
    private readonly int m_elementCount;

    /// <summary>
    /// Creates an enumerable from an unsafe value stream.
    /// </summary>
    /// <param name="pointer">A pointer to the first element in the stream.</param>
    /// <param name="elementCount">The number of elements in the stream.</param>
    public PointerValueEnumerable(T* pointer, int elementCount)
    {
        // Each GetEnumerator starts again from this pointer, so the enumerable can be walked many
        // times even though the enumerator cannot Reset.
        m_pointer = pointer;
        m_elementCount = elementCount;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    public PointerValueEnumerator<T> GetEnumerator() => new PointerValueEnumerator<T>(m_pointer, m_elementCount);

    #region [ Weakly-Typed Implementation ]

    // The specific return type of the GetEnumerator method signals to the compiler that this
    // type is compatible with the C# foreach statement on its own, meaning the compiler can
    // bind directly to the typed GetEnumerator method above, otherwise it can use implicit
    // boxing to indirectly map to the object based GetEnumerator method below.

    IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Enumerating through either interface boxes the enumerator, and its MoveNext still reads raw
    /// memory.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion
}
