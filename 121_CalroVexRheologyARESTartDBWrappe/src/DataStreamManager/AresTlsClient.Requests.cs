using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    public sealed partial class AresTlsClient
    {
        /// <summary>
        /// Sends a request (one JSON line) and reads the response header; on success the payload
        /// is read into buffer from bufferOffset (no more than fits; the rest is read and dropped).
        /// A failed request or a broken connection reads nothing and drops the connection, so the
        /// next request connects again.
        /// </summary>
        private (bool IsCanceled, int BytesRead) TrySendRequestAndReceiveResponseData(object request, byte[] headerBuffer,
            byte[] buffer, int bufferOffset, CancellationToken cancellationToken)
        {
            var (isCanceled, stream) = GetStream(cancellationToken);
            if (isCanceled || stream == null)
                return (true, 0);
            try
            {
                AresResponseHeader header;
                if (!sendAndReadHeader(stream, request, headerBuffer, out header))
                    return (false, 0);
                int payload = checked((int)header.PayloadSize);
                int size = Math.Min(payload, buffer.Length - bufferOffset);
                if (!readExactly(stream, buffer, bufferOffset, size) || !skip(stream, payload - size))
                {
                    Cleanup();
                    return (false, 0);
                }
                return (false, size);
            }
            catch (IOException)
            {
                Cleanup();
                return (false, 0);
            }
        }

        /// <summary>
        /// Sends a request and reads the whole response payload into a new data array; returns the
        /// payload size (0 for a failed request or a broken connection).
        /// </summary>
        private (bool IsCanceled, long ResponseSize) TryIssueRequest(object request, string description, ref byte[] data,
            CancellationToken cancellationToken)
        {
            var (isCanceled, stream) = GetStream(cancellationToken);
            if (isCanceled || stream == null)
                return (true, 0);
            try
            {
                AresResponseHeader header;
                if (!sendAndReadHeader(stream, request, _headerBuffer, out header))
                    return (false, 0);
                byte[] payload = new byte[header.PayloadSize];
                if (!readExactly(stream, payload, 0, payload.Length))
                {
                    Cleanup();
                    return (false, 0);
                }
                data = payload;
                return (false, payload.Length);
            }
            catch (IOException)
            {
                Cleanup();
                return (false, 0);
            }
        }

        // Writes the request and reads the header; false (connection dropped when broken) unless the
        // server reports success. A failed request's payload is read and dropped.
        private bool sendAndReadHeader(Stream stream, object request, byte[] headerBuffer, out AresResponseHeader header)
        {
            header = default(AresResponseHeader);
            byte[] bytes = SerializeRequest(request);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
            if (!readExactly(stream, headerBuffer, 0, HeaderBufferSize))
            {
                Cleanup();
                return false;
            }
            header = MemoryMarshal.Read<AresResponseHeader>(new ReadOnlySpan<byte>(headerBuffer, 0, HeaderBufferSize));
            if (header.Status != AresServerStatusCode.Success)
            {
                if (!skip(stream, checked((int)header.PayloadSize)))
                    Cleanup();
                return false;
            }
            return true;
        }

        private static bool readExactly(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                if (n <= 0)
                    return false;
                offset += n;
                count -= n;
            }
            return true;
        }

        private static bool skip(Stream stream, int count)
        {
            byte[] scratch = new byte[Math.Min(Math.Max(count, 1), 65536)];
            while (count > 0)
            {
                int n = stream.Read(scratch, 0, Math.Min(count, scratch.Length));
                if (n <= 0)
                    return false;
                count -= n;
            }
            return true;
        }
    }
}
