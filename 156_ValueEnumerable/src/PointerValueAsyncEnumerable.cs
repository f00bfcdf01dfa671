using System.Collections.Generic;
using System.Threading;

namespace ValueEnumerable;

/// <summary>
/// Represents a pointer to an unsafe value stream that acts as an <see cref="IAsyncEnumerable{T}"/>.
/// </summary>
/// <typeparam name="T"></typeparam>
public unsafe struct PointerValueAsyncEnumerable<T> : IAsyncEnumerable<T> where T : unmanaged
{
    /// <summary>
    /// Raw pointer stored as is; the memory must stay pinned across every await of an enumeration.
    /// </summary>
    private readonly T* m_pointer;
    private readonly int m_elementCount;

    /// <summary>
    /// Creates an enumerable from an unsafe value stream.
    /// </summary>
    /// <param name="pointer">A pointer to the first element in the stream.</param>
    /// <param name="elementCount">The number of elements in the stream.</param>
    public PointerValueAsyncEnumerable(T* pointer, int elementCount)
    {
        // No copy is made; elements are read from this address only when MoveNextAsync is called.
        m_pointer = pointer;
        m_elementCount = elementCount;
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <param name="cancellationToken">A <see cref="CancellationToken"/> that can
    /// be used to cancel the asynchronous iteration.</param>
    public PointerValueAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken) => new PointerValueAsyncEnumerator<T>(m_pointer, m_elementCount);

    #region [ Weakly-Typed Implementation ]

    // The specific return type of the GetAsyncEnumerator method signals to the compiler that
    // this type is compatible with the C# foreach statement on its own, meaning the compiler
    // can bind directly to the typed GetEnumerator method above, otherwise it can use implicit
    // boxing to indirectly map to the object based GetEnumerator method below.

    IAsyncEnumerator<T> IAsyncEnumerable<T>.GetAsyncEnumerator(CancellationToken cancellationToken) => GetAsyncEnumerator(cancellationToken);

    #endregion
}
