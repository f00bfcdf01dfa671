/*
 * Turns a byte stream into decoded character chunks. Create wraps the stream in a StreamReader
 * that uses the given encoding with byte-order-mark detection off, and the enumerator pulls chunks
 * from that reader into one reused char array. Each MoveNextAsync overwrites that array, so a
 * Current value must be used or copied before the next call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
#pragma warning disable CA1303

namespace Streams {
    public static class CharacterDecodingFunctions {
        /// <summary>
        /// If building the reader or the enumerator throws, the caller has nothing to dispose, so
        /// the stream is disposed here unless leaveOpen is set, and the exception is rethrown
        /// unchanged.
        /// </summary>
        public static IAsyncEnumerator<ReadOnlyMemory<char>> Create(System.Text.Encoding encoding, Stream wrapped, int bufferSize, bool leaveOpen, CancellationToken cancellationToken) {
            try {
                StreamReader? sr = new StreamReader(wrapped, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: bufferSize, leaveOpen: leaveOpen);
                return new ReadOnlyMemoryCharacterDecodingEnumerator(sr, bufferSize, cancellationToken);
            }
            catch {
                if (!leaveOpen) {
                    wrapped.Dispose();
                }
                throw;
            }
        }
    }

    internal sealed class ReadOnlyMemoryCharacterDecodingEnumerator : IAsyncEnumerator<ReadOnlyMemory<char>> {
        private readonly StreamReader m_streamReader;
        private readonly char[] m_buffer;
        private readonly CancellationToken m_cancellationToken;
        private ReadOnlyMemory<char> m_current;
        public ReadOnlyMemoryCharacterDecodingEnumerator(StreamReader wrapped, int bufferSize, CancellationToken cancellationToken) {
            m_streamReader = wrapped;
            // The char buffer has at least four slots even when bufferSize is smaller; for
            // example, bufferSize 1 gives a 4-char buffer, while the reader itself still gets the
            // raw bufferSize.
            m_buffer = new char[Math.Max(4, bufferSize)];
            m_cancellationToken = cancellationToken;
        }
        public ReadOnlyMemory<char> Current => m_current;

        /// <summary>
        /// Disposing the reader also disposes the wrapped stream unless leaveOpen was passed to it
        /// in Create.
        /// </summary>
        public ValueTask DisposeAsync() {
            m_streamReader.Dispose();
            return new ValueTask();
        }

        public async ValueTask<bool> MoveNextAsync() {
            // ReadBlockAsync keeps reading until the buffer is full or the data ends, so it
            // returns fewer chars only on the last chunk, and zero means the end.
            int amount = await ReadStreamReaderAsync(m_streamReader, m_buffer, m_buffer.Length, m_cancellationToken).ConfigureAwait(false);
            if (amount == 0) {
                return false; // DONE
            }
            // Current is a view into the shared buffer, not a copy; with a 4-char buffer and 10
            // chars left, calls yield 4, 4, 2 and then false.
            m_current = m_buffer.AsMemory(0, amount);
            return true;
        }

        private static async ValueTask<int> ReadStreamReaderAsync(StreamReader stream, char[] buffer, int length, CancellationToken ct) {
            // NOTE: ReadBlockAsync takes no token here, so the token is checked before each read
            ct.ThrowIfCancellationRequested();
            return await stream.ReadBlockAsync(buffer, 0, length).ConfigureAwait(false);
        }
    }
}
