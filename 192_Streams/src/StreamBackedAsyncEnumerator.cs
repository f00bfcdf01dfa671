/*
 * Exposes a stream as an async sequence of byte chunks read into one reused array of bufferSize
 * bytes. Each MoveNextAsync overwrites that array, so Current must be used before the next call.
 * Both dispose methods close the stream only when leaveOpen is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
#pragma warning disable CA1815 // Equals, != and == implementations - not required, no

namespace Streams {
    public sealed class StreamBackedAsyncEnumerator : IAsyncEnumerator<ReadOnlyMemory<byte>>, IDisposable {
        private ReadOnlyMemory<byte> m_current;
        private readonly byte[] m_buffer;
        private readonly CancellationToken m_cancellationToken;
        private readonly Stream m_stream;
        private readonly bool m_leaveOpen;
        public StreamBackedAsyncEnumerator(Stream stream, int bufferSize, bool leaveOpen, CancellationToken cancellationToken) {
            m_buffer = new byte[bufferSize];
            m_stream = stream;
            m_cancellationToken = cancellationToken;
            m_leaveOpen = leaveOpen;
        }

        public ReadOnlyMemory<byte> Current => m_current;

        public async ValueTask<bool> MoveNextAsync() {
            byte[] buffer = m_buffer;
            // ReadAsync may return fewer bytes than the buffer holds before the end, so chunk
            // sizes vary and only zero marks the end.
            int amount = await m_stream.ReadAsync(buffer, 0, buffer.Length, m_cancellationToken).ConfigureAwait(false);
            if (amount == 0) {
                // Current is cleared at the end so that it no longer points into the buffer.
                m_current = default;
                return false;
            }
            m_current = buffer.AsMemory(0, amount);
            return true;
        }

        public ValueTask DisposeAsync() {
            if (m_leaveOpen) {
                return default;
            }
            m_stream.Dispose();
            return default;
        }

        public void Dispose() {
            // This blocks on the asynchronous path, and because DisposeAsync finishes
            // synchronously the wait returns at once.
            DisposeAsync().AsTask().Wait();
        }
    }
}
