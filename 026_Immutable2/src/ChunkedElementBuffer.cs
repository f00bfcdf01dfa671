using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Immutable2
{
    /// <summary>
    /// A constant-time-complexity optimised buffer that stores elements in discrete fixed-size chunks.
    /// </summary>
    /// <remarks>This class is contrast with the <see cref="List{T}"/> class, which uses a highly optimised
    /// block chunk allocation algorithm that allocates and copies chunks of elements that grow as the
    /// number of elements in the list grows. This <see cref="ChunkedElementBuffer{TElement}"/> instead only
    /// ever allocates fixed-size chunks, and never copies existing chunks.
    /// It also provides methods to read and write to the backing buffer as <see cref="Memory{T}"/> and
    /// <see cref="Span{T}"/> objects.</remarks>
    /// <typeparam name="TElement">The element type of the chunked buffer.</typeparam>
    public sealed class ChunkedElementBuffer<TElement> : IEnumerable<ReadOnlyMemory<TElement>>
    {
        /// <summary>
        /// Counted in bytes by the parameterless constructor, which divides it by the element size.
        /// </summary>
        public const int DefaultChunkSize = 81920;
        
        /// <summary>
        /// Total elements across all allocated chunks. It is always a multiple of m_chunkSize.
        /// </summary>
        private int m_capacity;
        private int m_length;
        /// <summary>
        /// The current chunk index is at most m_chunks.Count, and equals it only when every
        /// allocated chunk is full.
        /// </summary>
        private int m_currentChunkIndex;
        private int m_currentChunkOffset;
        private readonly int m_chunkSize;
        /// <summary>
        /// Each entry is a TElement[] of exactly m_chunkSize elements. Reset keeps the chunks, so
        /// they are reused.
        /// </summary>
        private IImmutableList m_chunks;
        
        /// <summary>
        /// Initialises a new instance of the <see cref="ChunkedElementBuffer{TElement}"/> type.
        /// </summary>
        /// <param name="chunkSize">The size of each chunk in number of elements.</param>
        public ChunkedElementBuffer(int chunkSize)
        {
            m_chunkSize = chunkSize;
            m_chunks = ImmutableList.Empty;
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="ChunkedElementBuffer{TElement}"/> type
        /// using the default chunk size of <see cref="DefaultChunkSize"/> bytes,
        /// as divided by the size of the element type (rounded down).
        /// </summary>
        public ChunkedElementBuffer() : this(DefaultChunkSize / Unsafe.SizeOf<TElement>())
        {
        }

        /// <summary>
        /// Returns the current logical length of the backing buffer.
        /// If no elements have been written, zero is returned.
        /// </summary>
        public int Length => m_length;

        /// <summary>
        /// Gets the <see cref="Memory{TElement}"/> of the current chunk, which is the chunk
        /// that the next call to <see cref="AddElement"/> or <see cref="AddElementsFrom(System.ReadOnlySpan{TElement})"/>
        /// would write to.
        /// </summary>
        /// <remarks>
        /// Call this method before synchronously reading from a stream, and pass the returned
        /// <see cref="Memory{TElement}"/> to a stream read method.
        /// That stream read method will return the number of elements that were read from the stream.
        /// Provide that value to calls to <see cref="MarkCurrentChunkElementsUsed"/> in order to
        /// advance the use of the buffer.
        /// </remarks>
        /// <returns>A <see cref="Memory{TElement}"/> of the current chunk, which is always
        /// of the current configured chunk size in elements, less the number of elements that have already
        /// been used in the current chunk.</returns>
        public Memory<TElement> GetCurrentChunk()
        {
            // Allocates a chunk when the current one is full, so the returned memory is never
            // empty.
            AllocateChunksIfNecessary(1);
            return ((TElement[])m_chunks[m_currentChunkIndex]).AsMemory(m_currentChunkOffset);
        }
        
        /// <summary>
        /// Increases the current used length of the <see cref="ChunkedElementBuffer{TElement}"/>
        /// contents by the <paramref name="elementCount"/> value.
        /// </summary>
        /// <param name="elementCount">The number of elements by which to increase the current
        /// used length of the <see cref="ChunkedElementBuffer{TElement}"/>.</param>
        /// <exception cref="InvalidOperationException">Thrown if this method is called without
        /// ever calling or getting anything from the <see cref="GetCurrentChunk"/> method.</exception>
        /// <exception cref="ArgumentException">Thrown if the <paramref name="elementCount"/> argument was
        /// greater than the amount of available space in the current chunk.</exception>
        public void MarkCurrentChunkElementsUsed(int elementCount)
        {
            var currentChunkIndex = m_currentChunkIndex;
            // The current chunk index reaches the chunk count only when every allocated chunk is
            // full, or before anything is allocated.
            if (currentChunkIndex >= m_chunks.Count)
            {
                throw new InvalidOperationException($"Cannot mark current chunk elements used without first calling {nameof(GetCurrentChunk)}.");
            }

            var currentChunkOffset = m_currentChunkOffset;
            var remainingChunkSpace = m_chunkSize - currentChunkOffset;
            if (remainingChunkSpace < elementCount)
            {
                throw new ArgumentException($"Cannot be larger than the free space in the current chunk.", nameof(elementCount));
            }
            
            // Filling a chunk exactly moves on to the next index, which may not be allocated yet.
            // The next write allocates it.
            if (remainingChunkSpace - elementCount == 0) // There's no space left in this chunk.
            {
                ++currentChunkIndex;
                currentChunkOffset = 0;
            }
            else
            {
                currentChunkOffset += elementCount;
            }

            m_currentChunkIndex = currentChunkIndex;
            m_currentChunkOffset = currentChunkOffset;
            
            m_length += elementCount;
        }
        
        /// <summary>
        /// Adds another <typeparamref name="TElement"/> into the buffer.
        /// </summary>
        /// <param name="element">The element whose value should be added into the buffer.</param>
        public void AddElement(TElement element)
        {
            AllocateChunksIfNecessary(1);
            var currentChunkIndex = m_currentChunkIndex;
            var currentChunkOffset = m_currentChunkOffset;
            var chunkSize = m_chunkSize;
            ((TElement[])m_chunks[currentChunkIndex])[currentChunkOffset] = element;
            
            // Same advance rule as MarkCurrentChunkElementsUsed: a chunk filled by this element
            // moves writes to the next chunk.
            if (chunkSize - currentChunkOffset - 1 == 0) // There's no space left in this chunk.
            {
                ++currentChunkIndex;
                currentChunkOffset = 0;
            }
            else
            {
                ++currentChunkOffset;
            }

            m_currentChunkIndex = currentChunkIndex;
            m_currentChunkOffset = currentChunkOffset;

            ++m_length;
        }
        
        /// <summary>
        /// Adds another <typeparamref name="TElement"/> block from the given <see cref="ReadOnlySpan{TElement}"/>
        /// into the buffer.
        /// </summary>
        /// <param name="elements">The <see cref="ReadOnlySpan{TElement}"/> whose values should be added into the current chunk.</param>
        public void AddElementsFrom(ReadOnlySpan<TElement> elements)
        {
            var elementCount = elements.Length;
            // Allocates enough chunks up front for the whole span, so the copy loop never indexes
            // past the list. An empty span allocates nothing and changes nothing.
            AllocateChunksIfNecessary(elementCount);
            var currentChunkIndex = m_currentChunkIndex;
            var currentChunkOffset = m_currentChunkOffset;
            var chunks = m_chunks;
            var remainingElements = elementCount;
            
            var chunkSize = m_chunkSize;
            while (remainingElements > 0)
            {
                // Copy as much of the remaining elements into the current chunk as possible.
                var currentChunk = (TElement[])chunks[currentChunkIndex];
                var currentChunkFreeSpace = currentChunk.Length - currentChunkOffset;
                var elementsToAddToCurrentChunk = Math.Min(remainingElements, currentChunkFreeSpace);
                elements.Slice(0, elementsToAddToCurrentChunk).CopyTo(currentChunk.AsSpan(currentChunkOffset, elementsToAddToCurrentChunk));
                remainingElements -= elementsToAddToCurrentChunk;

                // Leftover elements mean this chunk was filled, so copying continues at the start
                // of the next chunk.
                if (remainingElements > 0) // There still stuff left
                {
                    // Advance one chunk up.
                    ++currentChunkIndex;
                    currentChunkOffset = 0;
                    elements = elements.Slice(elementsToAddToCurrentChunk);
                }
                // Whether the update to the current chunk completely filled it up. If so, advance one chunk up.
                else if (currentChunkOffset + elementsToAddToCurrentChunk == chunkSize)
                {
                    ++currentChunkIndex;
                    currentChunkOffset = 0;
                }
                else
                {
                    currentChunkOffset += elementsToAddToCurrentChunk;
                }
            }

            m_currentChunkIndex = currentChunkIndex;
            m_currentChunkOffset = currentChunkOffset;

            m_length += elementCount;
        }

        /// <summary>
        /// Adds another <typeparamref name="TElement"/> block from the given <see cref="ReadOnlyMemory{TElement}"/>
        /// into the buffer.
        /// </summary>
        /// <param name="elements">The <see cref="ReadOnlyMemory{TElement}"/> whose values should be added
        /// into the current chunk.</param>
        public void AddElementsFrom(ReadOnlyMemory<TElement> elements) 
            => AddElementsFrom(elements.Span);

        /// <inheritdoc />
        public IEnumerator<ReadOnlyMemory<TElement>> GetEnumerator()
        {
            // Yields one view per chunk, full-sized except the last. A length of 20 with chunk
            // size 8 gives 8, 8 and 4. Views share the chunk arrays.
            var chunks = m_chunks;
            var chunkSize = m_chunkSize;
            var chunkIndex = 0;
            var elementsRemaining = m_length;
            while (elementsRemaining > 0)
            {
                var chunk = (TElement[])chunks[chunkIndex++];
                var elementsUsed = Math.Min(elementsRemaining, chunkSize);
                yield return chunk.AsMemory(0, elementsUsed);
                
                elementsRemaining -= elementsUsed;
            }
        }

        /// <summary>
        /// Resets this <see cref="ChunkedElementBuffer{TElement}"/> so that further writes
        /// simply overwrite the previous contents from the very start of the buffer.
        /// </summary>
        public void Reset()
        {
            // Capacity and chunks are kept. Stale data stays in the arrays but lies beyond Length.
            m_length = 0;
            m_currentChunkIndex = 0;
            m_currentChunkOffset = 0;
        }

        /// <summary>
        /// Fills the contents of this <see cref="ChunkedElementBuffer{TElement}"/> into a
        /// new value buffer and then returns it.
        /// </summary>
        public TElement[] ToArray()
        {
            var buffer = new TElement[m_length];
            CopyTo(buffer.AsSpan());
            return buffer;
        }

        /// <summary>
        /// Copies the contents of this <see cref="ChunkedElementBuffer{TElement}"/> into the specified
        /// <see cref="Span{TElement}"/>.
        /// </summary>
        /// <param name="buffer">The <see cref="Span{TElement}"/> to copy the contents of this
        /// <see cref="ChunkedElementBuffer{TElement}"/> into.</param>
        /// <exception cref="ArgumentException">Thrown if the size of the specified <paramref name="buffer"/>
        /// is smaller than the logical length of the <see cref="ChunkedElementBuffer{TElement}"/>.</exception>
        public void CopyTo(Span<TElement> buffer)
        {
            var remainingElements = m_length;
            // A larger buffer is allowed. Only the first Length elements are written.
            if (buffer.Length < remainingElements)
            {
                throw new ArgumentException($"The provided buffer is too small.", nameof(buffer));
            }

            var chunks = m_chunks;
            var chunkSize = m_chunkSize;
            var chunkIndex = 0;
            while (remainingElements > 0)
            {
                var currentChunk = (TElement[])chunks[chunkIndex++];
                var elementsToCopy = Math.Min(remainingElements, chunkSize);
                currentChunk.AsSpan(0, elementsToCopy).CopyTo(buffer.Slice(0, elementsToCopy));

                buffer = buffer.Slice(elementsToCopy);
                remainingElements -= elementsToCopy;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        /// <summary>
        /// Allocates extra chunks if there's not enough free space in the current chunks to
        /// store the number of additional elements required.
        /// </summary>
        /// <param name="elementsRequired">The number of elements required.</param>
        private void AllocateChunksIfNecessary(int elementsRequired)
        {
            // Allocate more chunks if there's not enough free space for more elements.
            var currentFreeSpace = m_capacity - m_length;
            // Free space is measured from m_length, so this relies on every write advancing the
            // position and the length together.
            if (currentFreeSpace < elementsRequired) // Only slight chance of branch misprediction here.
            {
                // Allocate number of additional chunks required to store the elements.
                var requiredSpace = elementsRequired - currentFreeSpace;
                var chunkSize = m_chunkSize;
#pragma warning disable 8625
                // Rounds up: 20 extra elements with chunk size 8 need 2 full chunks plus 1 for the
                // remainder of 4, so 3 chunks.
                var additionalChunkCount = Math.DivRem(requiredSpace, chunkSize, out var remainder) + (remainder == 0 ? 0 : 1);
#pragma warning restore 8625
                // New chunks are appended to a transient copy and then published as a new
                // persistent list.
                var chunks = m_chunks.CreateTransientCollection();
                for (var i = 0; i < additionalChunkCount; i++)
                {
                    chunks = chunks.Add(new TElement[chunkSize]);
                }

                m_chunks = chunks.CreatePersistentCollection();
                m_capacity += additionalChunkCount * chunkSize;
            }
        }
    }
}
