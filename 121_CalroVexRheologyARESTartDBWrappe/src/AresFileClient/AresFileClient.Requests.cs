using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient
{
    public sealed partial class AresFileClient
    {
        /// <summary>
        /// Sends a request (one JSON line), reads the response header and then the payload into a
        /// new data array. found is false when the server reports a failure (e.g. file not found),
        /// when the request is cancelled or the connection breaks (the connection is then dropped,
        /// so the next request connects again).
        /// </summary>
        private (bool found, uint payloadSize) TryIssueRequest(object request, string description, ref byte[] data,
            CancellationToken cancellationToken)
        {
            var (interrupted, stream) = GetStream(cancellationToken);
            if (interrupted || stream == null)
                return (false, 0);
            try
            {
                byte[] bytes = SerializeRequest(request);
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
                if (!readExactly(stream, _headerBuffer, 0, HeaderBufferSize))
                {
                    Cleanup();
                    return (false, 0);
                }
                AresFileResponseHeader header = MemoryMarshal.Read<AresFileResponseHeader>(new ReadOnlySpan<byte>(_headerBuffer, 0, HeaderBufferSize));
                byte[] payload = new byte[header.PayloadSize];
                if (!readExactly(stream, payload, 0, payload.Length))
                {
                    Cleanup();
                    return (false, 0);
                }
                if (header.Status != 0)
                    return (false, 0);
                data = payload;
                return (true, header.PayloadSize);
            }
            catch (IOException)
            {
                Cleanup();
                return (false, 0);
            }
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
    }
}
