/*
 * Reads a numbered data stream from the instrument over a TLS connection and serves it through
 * ITartDataStreamReader. Each request is an object serialized as newline-terminated JSON, and a
 * header buffer sized for the 8-byte status-and-payload-size reply header is handed to the request
 * helpers with it. GetStream opens the TCP connection and TLS session on first use and caches both
 * until Dispose or Cleanup clears them, so later requests share one session. Read and GetFileSize
 * both select the stream as the channel's integer value minus one.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CalroVex.Common.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    public sealed partial class AresTlsClient : ITartDataStreamReader, IDisposable
    {
        /// <summary>
        /// Channel this client reads; its integer value minus one becomes the stream_select sent to
        /// the server, so a channel whose value is 2 requests stream 1.
        /// </summary>
        private readonly DataChannel _streamId;
        private readonly string _ip;
        private readonly ushort _port;
        /// <summary>
        /// _client and _sslStream are set together only after a successful TLS handshake in
        /// GetStream and cleared together by Cleanup; a non-null _sslStream means the connection is
        /// reused.
        /// </summary>
        private TcpClient? _client;
        private SslStream? _sslStream;
        /// <summary>
        /// Allocated once per client with HeaderBufferSize bytes and passed to every request, so
        /// one buffer serves all response headers.
        /// </summary>
        private readonly byte[] _headerBuffer;

        /// <summary>
        /// Pack = 1 with a 4-byte int enum followed by a 4-byte uint gives 4 + 4 = 8 bytes.
        /// </summary>
        private static readonly int HeaderBufferSize = Marshal.SizeOf(typeof(AresResponseHeader));

        /// <summary>
        /// Status values carried in the response header; zero is success and each failure is a
        /// distinct negative code.
        /// </summary>
        public enum AresServerStatusCode : int
        {
            Success = 0,
            MalformedRequest = -1,
            BadOpcode = -2,
            BadOffset = -3,
            BadStreamId = -4,
            FileNotFound = -5,
        };

        /// <summary>
        /// Sequential layout with Pack = 1 keeps the struct matching the header byte for byte,
        /// Status first and then PayloadSize, with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct AresResponseHeader
        {
            public AresServerStatusCode Status;
            public uint PayloadSize;
        }

        /// <summary>
        /// Newtonsoft.Json writes public fields under their own names, so these field names are the
        /// JSON keys the server receives; op 1 marks a read.
        /// </summary>
        private sealed class ReadRequest
        {
            public readonly uint op;
            public readonly uint stream_select;
            public readonly int read_size;
            public readonly ulong read_offset;

            public ReadRequest(uint streamSelection, int readSize, ulong readOffset)
            {
                op = 1;
                stream_select = streamSelection;
                read_size = readSize;
                read_offset = readOffset;
            }
        }

        /// <summary>
        /// Opcode 0 request for the size of the selected stream; only op and stream_select are
        /// sent.
        /// </summary>
        private sealed class GetFileSizeRequest
        {
            public readonly uint op;
            public readonly uint stream_select;

            public GetFileSizeRequest(uint streamSelect)
            {
                op = 0;
                stream_select = streamSelect;
            }
        }

        public AresTlsClient(string ip, ushort instrumentFileDownloadPort, DataChannel streamId)
        {
            _streamId = streamId;
            _ip = ip;
            _port = instrumentFileDownloadPort;
            _headerBuffer = new byte[HeaderBufferSize];
        }

        /// <summary>
        /// Returns the stream's size in bytes, or 0 when the reply has no payload or anything
        /// throws. The reply's payload size only shows that data came back; the size itself is the
        /// first 8 payload bytes read as a ulong in machine byte order. A payload shorter than 8
        /// bytes yields an empty cast span, indexing it throws, and the catch turns that into 0.
        /// </summary>
        public ulong GetFileSize()
        {
            byte[]? data = null;
            var cts = new CancellationTokenSource();
            try
            {
                var (succeeded, fileSize) = QueryFileSize((uint)(int)_streamId - 1, ref data, cts.Token);
                if (fileSize != 0)
                {
                    ulong actualSize = MemoryMarshal.Cast<byte, ulong>(data)[0];
                    return actualSize;
                }
            }
            catch(Exception _)
            {
            }
            return 0;
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
     
            return true;
        }

        /// <summary>
        /// Returns (true, null) when cancellation is requested before or during the connect,
        /// otherwise the cached or newly authenticated stream; connect and handshake failures are
        /// rethrown after the client is disposed. The token is not consulted during the handshake.
        /// </summary>
        private (bool IsCanceled, Stream? Stream) GetStream(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return (true, null);
            }

            if (_sslStream != null)
            {
                return (false, _sslStream);
            }

            // IP connection - attempt a new connection
            var client = new TcpClient();
            try
            {
                // This TaskCompletionSource completes when the connection attempt is cancelled
                var tcs = new TaskCompletionSource<EmptyType>();
                // The registration completes tcs when cancellation is requested; leaving the using
                // block detaches the callback.
                using (cancellationToken.Register(() => tcs.TrySetResult(default)))
                {
                    var tasks = new Task[]
                    {
                        client.ConnectAsync(_ip, _port),
                        tcs.Task,
                    };

                    // Blocks until the connect finishes (index 0) or cancellation fires (index 1).
                    int firstTaskCompletedIndex = Task.WaitAny(tasks);
                    if (firstTaskCompletedIndex == 1)
                    {
                        // perform the cancellation logic, cancelled
                        client.Dispose();
                        return (true, null);
                    }

                    // If we haven't yet thrown an exception, that means the task has completed, forward the exception
                    var winningTask = tasks[0];
                    // A faulted connect is rethrown as its AggregateException and reaches the
                    // outer catch, which disposes the client.
                    if(winningTask.IsFaulted)
                    {
                        throw winningTask.Exception!;
                    }
                }

                // This is thrown if we fail during authentication (e.g., cert validation failure)
                // This is not thrown due to failures sending/reading data.
                var sslStream = new SslStream(client.GetStream(), false, ValidateServerCertificate, null);
                try
                {
                    // The IP string is passed as the TLS target host name.
                    sslStream.AuthenticateAsClient(_ip);
                }
                catch (AuthenticationException _)
                {
                    // e.g., certificate was revoked, expired, or CA list has changes
                    sslStream.Dispose();
                    client.Dispose();
                    throw;
                }
                catch(Exception _)
                {
                    sslStream.Dispose();
                    client.Dispose();
                    throw;
                }
                // Cached only after the handshake succeeds, so a failed attempt leaves both fields
                // null and the next call connects from scratch.
                _client = client;
                _sslStream = sslStream;
                return (false, sslStream);
            }
            catch (Exception _)
            {
                client.Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            Cleanup();
        }

        /// <summary>
        /// Nulling both fields makes the next GetStream open a fresh connection.
        /// </summary>
        private void Cleanup()
        {
            _sslStream?.Dispose();
            _sslStream = null;
            _client?.Dispose();
            _client = null;
        }

        /// <summary>
        /// Requests as many bytes as fit between bufferOffset and the end of buffer, starting at
        /// dataOffset in the stream; a 1024-byte buffer with bufferOffset 24 asks for 1000 bytes.
        /// The checked conversion throws OverflowException for a negative dataOffset.
        /// </summary>
        public (bool cancelled, int bytesRead) Read(long dataOffset, byte[] buffer, int bufferOffset, CancellationToken cancellationToken)
        {
            long remainingBufferSize = buffer.Length - bufferOffset;
            return TrySendRequestAndReceiveResponseData(
                new ReadRequest((uint)(int)_streamId - 1, checked((int)remainingBufferSize), checked((ulong)dataOffset)),
                _headerBuffer, buffer, bufferOffset, cancellationToken);
        }

        private static byte[] SerializeRequest(Object request)
        {
            // The trailing newline ends each JSON request; the text goes out as UTF-8.
            string json = JsonConvert.SerializeObject(request) + '\n';
            return Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// The empty string and the data reference go straight to TryIssueRequest; its ResponseSize
        /// becomes FileSize, which GetFileSize uses only to test whether any payload came back.
        /// </summary>
        private (bool IsCanceled, ulong FileSize) QueryFileSize(uint streamId, ref byte[]? data, CancellationToken cancellationToken)
        {
            var result = TryIssueRequest(new GetFileSizeRequest(streamId), "", ref data, cancellationToken); 
            return (result.IsCanceled, (ulong)result.ResponseSize);
        }
    }
}
