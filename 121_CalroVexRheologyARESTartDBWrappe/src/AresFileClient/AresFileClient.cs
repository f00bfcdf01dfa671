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

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient
{
    public sealed partial class AresFileClient
    {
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
        
        private sealed class ReadRequest
        {
            public readonly uint op;
            public readonly uint stream_select;
            public readonly ulong read_offset;
            public readonly uint read_size;

            public ReadRequest(uint streamSelect, ulong readOffset, uint readSize)
            {
                op = 1;
                stream_select = streamSelect;
                read_offset = readOffset;
                read_size = readSize;
            }
        }
        
        private readonly string _ip;
        private readonly ushort _port;
        private TcpClient _client;
        private SslStream _sslStream;
        private readonly byte[] _headerBuffer;
        private static readonly int HeaderBufferSize = Marshal.SizeOf<AresFileResponseHeader>();

        public AresFileClient(string ip, ushort port)
        {
            _ip = ip;
            _port = port;
            _headerBuffer = new byte[HeaderBufferSize];
        }

        public void Dispose()
        {
            Cleanup();
        }

        private void Cleanup()
        {
            _sslStream?.Dispose();
            _sslStream = null;
            _client?.Dispose();
            _client = null;
        }
        
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            return true;
        }

        ///  <returns> true if *interrupted* else false </returns>
        private (bool interrupted, Stream stream) GetStream(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested) { return (true, null); }
            if (_sslStream != null) { return (false, _sslStream); }

            var client = new TcpClient();
            try
            {
                var host = _ip;
                var tcs = new TaskCompletionSource<EmptyType>();
                var tasks = new[] { client.ConnectAsync(host, _port), tcs.Task };
                int res;
                using (cancellationToken.Register(() => tcs.TrySetResult(default))) { res = Task.WaitAny(tasks); }
                if (res == 1) // the second token (tcs) says "cancelled"
                {
                    client.Dispose();
                    return (true, null);
                }
                var firstTasks = tasks[0];
                // throw exception "eagerly", even in the case where the cancellation request was received as well
                if (firstTasks.IsFaulted) { throw firstTasks.Exception; }

                var sslStream = new SslStream(client.GetStream(), false, ValidateServerCertificate, null);
                try
                {
                    sslStream.AuthenticateAsClient(host);
                }
                catch (AuthenticationException)
                {
                    sslStream.Dispose();
                    throw;
                }
                catch
                {
                    sslStream.Dispose();
                    client.Dispose();
                    throw;
                }
                _client = client;
                _sslStream = sslStream;
                return (false, sslStream);
            }
            catch
            {
                client.Dispose();
                throw;
            }
        }
                
        /// <summary>
        /// Requests the size of the given stream <para/>
        /// Returns whether the stream was found and the reported length
        /// </summary> 
        public (bool found, ulong length) QueryFileSize(uint streamId, ref byte[] data, CancellationToken cancellationToken)
        {
            var res = TryIssueRequest(new GetFileSizeRequest(streamId),"", ref data, cancellationToken);
            return (res.found, res.payloadSize);
        }
        
        public (bool found, uint payloadSize) DownloadFileSegment(uint streamId, uint readOffset, uint readSize, ref byte[] data,
            CancellationToken cancellationToken)
        {
            return TryIssueRequest(new ReadRequest(streamId, readOffset, readSize),"", ref data, cancellationToken);
        }

        private static byte[] SerializeRequest(object request)
        {
            return Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(request) + "\n");
        }

        /// <summary>
        /// On the calling side - this structure is prepended to the file buffer.
        /// On the remote side - it is appended so that the caller must only read the header to obtain the specified size <para/>
        /// If on the remote side the file is not found - the status code of response is set to not found and the header is delivered with size zero,
        /// allowing the caller to only read the header and determine no file was found as opposed to a dangling master waiting for data.
        ///  </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)] // Pack=1 to remove alignment padding
        private struct AresFileResponseHeader
        {
            // Feature code only sets up to the max length - this structure size is 64 bits - so the client should read only in increments of this size to avoid
            // a mismatched header structure
            public int Status;
            public uint PayloadSize; // remember "micro" is only 256 MB
        }
    }
}
