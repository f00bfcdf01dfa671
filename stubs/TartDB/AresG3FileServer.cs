// Stand-in for the ARES G3's file download service (a device): the instrument answers on port 38000 over TLS (121's
// AresTlsClient and AresFileClient accept any certificate) one-line JSON requests for its files, each named by its
// ident (121's FileIdent: 0 and 1 are the two stream files): op 0 asks a file's size (answered as 8 bytes), op 1 reads
// read_size bytes from read_offset (what the file holds of them). An answer is its status (0, else the failure's
// negative code, as AresTlsClient's AresServerStatusCode), its payload's size, then the payload. It starts with the
// stand-in instrument (AresG3StandIn.Start) on the instrument's address, a loopback one (127.0.0.0/8; it serves no
// other), and serves the files the instrument writes; its certificate is the self-signed AresG3FileServer.pfx beside
// this file (embedded).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace CalroVex.Stubs.TartDB
{
    /// <summary>The G3's file download service at an address, serving the stand-in instrument's stream files.</summary>
    public sealed class AresG3FileServer
    {
        public const int Port = 38000;
        const int Success = 0, BadOpcode = -2, BadOffset = -3, FileNotFound = -5;

        static readonly Dictionary<string, AresG3FileServer> servers = new Dictionary<string, AresG3FileServer>();
        static readonly X509Certificate2 certificate = Certificate();
        readonly TcpListener listener;
        readonly string[] files;
        readonly List<TcpClient> clients = new List<TcpClient>();

        AresG3FileServer(IPAddress address, string[] files)
        {
            this.files = files;
            listener = new TcpListener(address, Port);
            // A new instrument at the address takes the port while the last one's connections wait out their close.
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        static X509Certificate2 Certificate()
        {
            using (var pfx = typeof(AresG3FileServer).Assembly.GetManifestResourceStream("CalroVex.Stubs.TartDB.AresG3FileServer.pfx"))
            using (var bytes = new MemoryStream())
            {
                pfx.CopyTo(bytes);
                return new X509Certificate2(bytes.ToArray(), "");
            }
        }

        /// <summary>Serves the files (by ident) at a loopback address.</summary>
        public static void Start(string address, string[] files)
        {
            if (!IPAddress.TryParse(address, out var ip) || ip.AddressFamily != AddressFamily.InterNetwork || ip.GetAddressBytes()[0] != 127)
                return;
            Stop(address);
            lock (servers)
                servers[address] = new AresG3FileServer(ip, files);
        }

        public static void Stop(string address)
        {
            AresG3FileServer server;
            lock (servers)
                if (!servers.TryGetValue(address, out server) || !servers.Remove(address))
                    return;
            server.listener.Stop();
            lock (server.clients)
                foreach (var client in server.clients)
                    client.Close();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // Stopped.
            }
        }

        // Answers the connection's requests until it closes; a request it cannot read ends the connection.
        void Serve(TcpClient client)
        {
            try
            {
                using (var tls = new SslStream(client.GetStream()))
                {
                    tls.AuthenticateAsServer(certificate);
                    var reader = new StreamReader(tls, new UTF8Encoding(false));
                    for (string line; (line = reader.ReadLine()) != null;)
                    {
                        var request = JObject.Parse(line);
                        Answer(tls, (int)request["op"], (int)request["stream_select"], (long?)request["read_offset"] ?? 0, (int?)request["read_size"] ?? 0);
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (clients) clients.Remove(client);
            client.Close();
        }

        void Answer(Stream stream, int op, int ident, long offset, int size)
        {
            string file = ident == 0 || ident == 1 ? files[ident] : null;
            long length = file != null && File.Exists(file) ? new FileInfo(file).Length : -1;
            int status = length < 0 ? FileNotFound : op != 0 && op != 1 ? BadOpcode : op == 1 && offset > length ? BadOffset : Success;
            byte[] payload = new byte[0];
            if (status == Success && op == 0)
                payload = BitConverter.GetBytes((ulong)length);
            else if (status == Success)
                using (var f = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    f.Position = offset;
                    payload = new byte[Math.Min(size, length - offset)];
                    Array.Resize(ref payload, f.Read(payload, 0, payload.Length));
                }
            byte[] answer = new byte[8 + payload.Length];
            BitConverter.GetBytes(status).CopyTo(answer, 0);
            BitConverter.GetBytes((uint)payload.Length).CopyTo(answer, 4);
            payload.CopyTo(answer, 8);
            stream.Write(answer, 0, answer.Length);
            stream.Flush();
        }
    }
}
