// Stand-in for the HTTP service of an LS1 instrument (a device), which 141's Ls1HttpClient follows
// (122's Ls1InstrumentFactory makes it from the instrument's address and port). It holds tests
// that run one after another: each records a header (the channels Disp and Load, the mover Axial,
// its sine waveform, the scan info) and then, as its time passes, one scan of a sine cycle a tenth
// of a second (a count stamp, a time stamp and the points), in the instrument's block format. GET / answers the active
// test (the first one held) as JSON, GET /tests/{ID} answers a byte range of what the test has
// recorded so far (206 with "bytes from-to/*" while it runs, "/length" once it has ended; 416 when
// nothing new is there), and DELETE /tests/{ID} removes an ended test (202), refuses a running one
// (409); an unknown id answers 404.
// Start it with CalroVex.Start.exe CalroVex.Stubs.Ls1InstrumentStandIn [port [address [tests]]].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace CalroVex.Stubs
{
    public sealed class Ls1InstrumentStandIn : IDisposable
    {
        public const int InstrumentId = 1;
        private const int PointsPerScan = 20;
        private const double ScanSeconds = 0.1;
        private const double TickSeconds = 0.001;

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Test> tests = new List<Test>();

        public sealed class Test
        {
            public Guid Id { get; internal set; }
            public DateTime Start { get; internal set; }
            public int Scans { get; internal set; }
            public double Amplitude { get; internal set; }
            public double Stiffness { get; internal set; }
            internal byte[] Header;
            internal byte[][] ScanBlocks;
            internal bool Deleted;

            public DateTime End => Start.AddSeconds(Scans * ScanSeconds);

            internal int ScansRecorded(DateTime now) => Math.Min(Scans, Math.Max(0, (int)((now - Start).TotalSeconds / ScanSeconds)));

            internal byte[] Recorded(DateTime now)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(Header, 0, Header.Length);
                    foreach (byte[] scan in ScanBlocks.Take(ScansRecorded(now)))
                        stream.Write(scan, 0, scan.Length);
                    return stream.ToArray();
                }
            }
        }

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8066;
            string address = args.Length > 1 ? args[1] : "127.0.0.1";
            int count = args.Length > 2 ? int.Parse(args[2], CultureInfo.InvariantCulture) : 2;
            using (Ls1InstrumentStandIn instrument = new Ls1InstrumentStandIn(address, port))
            {
                for (int i = 0; i < count; i++)
                    instrument.AddTest(50, 0.1 * (i + 1), 2000);
                Console.WriteLine("LS1 instrument stand-in on {0}, tests {1}", instrument.Url,
                    string.Join(", ", instrument.Tests.Select(t => t.Id.ToString().ToUpperInvariant())));
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public Ls1InstrumentStandIn(string address, int port)
        {
            Url = string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/", address, port);
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "LS1 instrument stand-in" }.Start();
        }

        public string Url { get; }

        public IList<Test> Tests
        {
            get { lock (tests) return tests.Where(t => !t.Deleted).ToList(); }
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Adds a test of the given number of scans (cycles) with the displacement amplitude (mm) and
        /// the specimen's stiffness (N/mm); it starts when the test before it ends.
        /// </summary>
        public Test AddTest(int scans, double amplitude, double stiffness)
        {
            lock (tests)
            {
                DateTime start = tests.Where(t => !t.Deleted).Select(t => t.End).DefaultIfEmpty(DateTime.UtcNow).Max();
                Test test = new Test
                {
                    Id = Guid.NewGuid(), Start = start > DateTime.UtcNow ? start : DateTime.UtcNow,
                    Scans = scans, Amplitude = amplitude, Stiffness = stiffness
                };
                test.Header = HeaderBlocks(test);
                test.ScanBlocks = Enumerable.Range(0, scans).Select(s => ScanBlocks(test, s)).ToArray();
                tests.Add(test);
                return test;
            }
        }

        // Disp is held in micrometres (0.001 mm a count), Load in tenths of a newton.
        private static readonly (string Name, string Unit, double Factor)[] Channels = { ("Disp", "mm", 0.001), ("Load", "N", 0.1) };

        private static byte[] HeaderBlocks(Test test)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(stream))
            {
                Block(w, 2, b =>
                {
                    b.Write(Encoding.ASCII.GetBytes("LS1 stand-in cyclic test\0"));
                    b.Write(test.Start.Date.ToOADate());
                    b.Write(DateTime.FromOADate(0).Add(test.Start.TimeOfDay).ToOADate());
                    b.Write(TickSeconds);
                    b.Write(0L);
                    b.Write((short)Channels.Length);
                    b.Write((short)1);
                    foreach (var channel in Channels)
                        b.Write(Encoding.ASCII.GetBytes(channel.Name + "\0" + channel.Unit + "\0"));
                    b.Write(Encoding.ASCII.GetBytes("Axial\0"));
                    b.Write((short)0);
                });
                Block(w, 20, b => b.Write((short)1));
                // The waveform: a sine of the mover Axial controlling Disp (channel 1) between the
                // amplitude and its negative, a cycle a scan, as many cycles as scans.
                Block(w, 72, b =>
                {
                    b.Write(3);
                    b.Write(8);
                    b.Write(1);
                    b.Write(1);
                    b.Write(1);
                    b.Write(0);
                    b.Write(test.Amplitude);
                    b.Write(-test.Amplitude);
                    b.Write(1 / ScanSeconds);
                    b.Write(test.Scans);
                    b.Write(1 / ScanSeconds);
                    b.Write(1 / ScanSeconds);
                    b.Write(0.0);
                });
                Block(w, 8, b =>
                {
                    b.Write(Channels.Length);
                    b.Write(ScanSeconds);
                    b.Write(PointsPerScan);
                    for (int i = 0; i < Channels.Length; i++)
                    {
                        b.Write(i + 1);
                        b.Write(Channels[i].Factor);
                        b.Write(3);
                        b.Write(8);
                    }
                });
                Block(w, 25, b => b.Write((ulong)0));
                w.Flush();
                byte[] header = stream.ToArray();
                // The estimated file size: the header and every scan.
                BitConverter.GetBytes((ulong)(header.Length + test.Scans * ScanBlocks(test, 0).Length)).CopyTo(header, header.Length - 8);
                return header;
            }
        }

        private static byte[] ScanBlocks(Test test, int scan)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter w = new BinaryWriter(stream))
            {
                Block(w, 14, b => { b.Write((short)1); b.Write((uint)(scan + 1)); });
                Block(w, 13, b => b.Write((long)Math.Round(scan * ScanSeconds / TickSeconds)));
                Block(w, 7, b =>
                {
                    for (int p = 0; p < PointsPerScan; p++)
                    {
                        double disp = test.Amplitude * Math.Sin(2 * Math.PI * p / PointsPerScan);
                        b.Write((int)Math.Round(disp / Channels[0].Factor));
                        b.Write((int)Math.Round(disp * test.Stiffness / Channels[1].Factor));
                    }
                });
                w.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// A block: its type and its data length (16 bits each), then its data.
        /// </summary>
        private static void Block(BinaryWriter writer, short type, Action<BinaryWriter> write)
        {
            using (MemoryStream data = new MemoryStream())
            using (BinaryWriter b = new BinaryWriter(data))
            {
                write(b);
                b.Flush();
                writer.Write(type);
                writer.Write((ushort)data.Length);
                writer.Write(data.ToArray());
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context.Request, context.Response); }
                catch (Exception e) { context.Response.StatusCode = 500; Console.Error.WriteLine(e); }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            DateTime now = DateTime.UtcNow;
            string path = request.Url.AbsolutePath;
            if (path == "/" && request.HttpMethod == "GET")
            {
                Test active = Tests.FirstOrDefault();
                Write(response, 200, "application/json", Encoding.UTF8.GetBytes(string.Format(CultureInfo.InvariantCulture,
                    "{{\"Instrument\":{0},\"ActiveTest\":\"{1}\"}}", InstrumentId, active?.Id ?? Guid.Empty)));
                return;
            }
            Test test = path.StartsWith("/tests/", StringComparison.Ordinal) && Guid.TryParse(path.Substring(7), out Guid id)
                ? Tests.FirstOrDefault(t => t.Id == id) : null;
            if (test == null)
            {
                Write(response, 404, "text/plain", new byte[0]);
                return;
            }
            bool ended = test.ScansRecorded(now) == test.Scans;
            if (request.HttpMethod == "DELETE")
            {
                lock (tests)
                    test.Deleted = ended;
                Write(response, ended ? 202 : 409, "text/plain", new byte[0]);
                return;
            }
            byte[] recorded = test.Recorded(now);
            string total = ended ? recorded.Length.ToString(CultureInfo.InvariantCulture) : "*";
            string[] range = (request.Headers["Range"] ?? "bytes=0-").Substring("bytes=".Length).Split('-');
            long from = long.Parse(range[0], CultureInfo.InvariantCulture);
            long to = Math.Min(range[1].Length > 0 ? long.Parse(range[1], CultureInfo.InvariantCulture) : long.MaxValue, recorded.Length - 1);
            if (from > to)
            {
                response.Headers.Add("Content-Range", "bytes */" + total);
                Write(response, 416, "text/plain", new byte[0]);
                return;
            }
            response.Headers.Add("Content-Range", string.Format(CultureInfo.InvariantCulture, "bytes {0}-{1}/{2}", from, to, total));
            Write(response, 206, "application/octet-stream", recorded.Skip((int)from).Take((int)(to - from + 1)).ToArray());
        }

        private static void Write(HttpListenerResponse response, int status, string type, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
