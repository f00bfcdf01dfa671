// Stand-in for a thermal instrument's XML-RPC server (a device), which the DMC components program
// (179) and the XML-RPC library (001) talk to. It serves plain, unencrypted XML-RPC over HTTP on
// 127.0.0.1 only: the system calls the client makes (login with the instrument's serial number,
// method list, definitions and descriptions, timeouts, keep-alive, strings, file listing, saving,
// transfer and removal in a folder of its own) and a few instrument methods that compute their
// result from their arguments. A client that gives a callback port at login is sent the
// notifications it subscribed to ("Cell.Temperature", "serverTime") every two seconds.
// As a Discovery instrument (serial number and type given at its start) it also serves its software
// version, the source of its data types, its status and real-time blocks, an experiment queue that
// takes a sequence as XML (its first procedure the one selected), and Start, Stop and Resume: a run
// steps through the queue's test segments (ramps and isothermals, one run minute every
// SecondsPerMinute seconds), its temperature computed from them, through the procedure states Idle, Test and Complete, Idle again a run minute later
// (Incomplete when stopped early), each change told to a "Log" subscriber as a LogResult note.
// Start it with CalroVex.Start.exe CalroVex.Stubs.ThermalInstrumentStandIn [port [folder [serial [type]]]].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace CalroVex.Stubs
{
    /// <summary>
    /// Handles one HTTP request at a time on a background thread: the XML-RPC call is parsed into
    /// plain .NET values (int, double, bool, byte[], Hashtable, object[] or string) and looked up
    /// by name in the methods table. The result is written back as an XML-RPC value, and a thrown
    /// exception becomes a fault with code -1. The run state (queue, profile, status and run
    /// timers) is changed under a lock on the methods table, and timers move a run on to Complete
    /// and then Idle. Client paths are resolved inside the instrument's folder before any file is
    /// listed, read, written or removed.
    /// </summary>
    public sealed class ThermalInstrumentStandIn : IDisposable
    {
        private delegate object Method(object[] args);

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Method> methods = new Dictionary<string, Method>();
        private readonly Dictionary<string, string[]> definitions = new Dictionary<string, string[]>();
        private readonly Dictionary<string, string> descriptions = new Dictionary<string, string>();
        private readonly Dictionary<string, string> strings = new Dictionary<string, string> { { "System.Resource.VersionBuildNo", "1.0.0" } };
        private readonly string folder;
        private string instrumentName = "Stand-in DSC";
        private double cellSetPoint = 25.0;
        private int timeoutSeconds = 100;
        private string callbackUrl;
        private string[] notifications = new string[0];
        private Timer notifier;
        private readonly string type;
        private string queueXml = "";
        private string procedureStatus = "Common.Procedure.State.Idle";
        private string currentProcedureId = "";
        private double statusUpdates = 1;
        private List<double[]> profile = new List<double[]>();
        private double runMinutes;
        private DateTime runStarted;
        private Timer runner;
        private int userMode = 2;
        private static readonly string[] UserModes = { "Common.UserMode.Level.Director", "Common.UserMode.Level.Technician", "Common.UserMode.Level.Operator" };

        public int Port { get; private set; }
        public string SerialNumber { get; private set; }
        public string Folder { get { return folder; } }
        public double SecondsPerMinute { get; set; } = 1.0;

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8080;
            string folder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "thermal-instrument");
            using (ThermalInstrumentStandIn instrument = new ThermalInstrumentStandIn(port, folder, args.Length > 2 ? args[2] : "DSC1-0001", args.Length > 3 ? args[3] : "DSC"))
            {
                Console.WriteLine("Thermal instrument stand-in {0} {1} on http://127.0.0.1:{2}/system.fileXfer, files in {3}", instrument.type, instrument.SerialNumber, instrument.Port, folder);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public ThermalInstrumentStandIn(int port, string folder, string serialNumber = "DSC1-0001", string type = "DSC")
        {
            this.folder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
            Directory.CreateDirectory(this.folder);
            Port = port;
            SerialNumber = serialNumber;
            this.type = type;
            // The instrument's offline procedure template (a new procedure, its test empty), which the
            // client copies from the instrument's share (its folder) for its offline design.
            Directory.CreateDirectory(Path.Combine(this.folder, "Procedures"));
            foreach (string level in new[] { "Normal", "Administrator" })
                File.WriteAllText(Path.Combine(this.folder, "Procedures", type + "_OfflineProcedureTemplate_" + level + ".xml"),
                    "<?xml version=\"1.0\"?>\r\n<Procedure type=\"Procedure\"><Test type=\"Method\"><Segments /></Test></Procedure>");

            Add("system.login", Login);
            Add("system.logout", a => { Notify(null, null); return true; });
            Add("system.methodList", a => definitions.Keys.Where(n => n.StartsWith("Instrument.")).ToArray());
            Add("system.methodDefs", a => Definition((string)a[0]));
            Add("system.methodInfo", a => { Definition((string)a[0]); return descriptions[(string)a[0]]; });
            Add("system.setTimeout", a => timeoutSeconds = (int)a[0]);
            Add("system.getTimeout", a => timeoutSeconds);
            Add("system.keepAlive", a => timeoutSeconds * 10);
            Add("system.getString", a => strings.TryGetValue((string)a[0], out string s) ? s : (string)a[0]);
            Add("system.commands.ls", a => List((string)a[0]));
            Add("system.commands.rm", a => { File.Delete(LocalPath((string)a[0])); return true; });
            Add("system.saveFile", a => Save(LocalPath((string)a[0]), (byte[])a[1], (bool)a[2], (int)a[3]));
            Add("system.fileXfer", a => Read(LocalPath((string)a[0]), (int)a[1], (int)a[2]));
            Add("Instrument.Preferences.InstrumentName", a =>
            {
                if (Convert.ToInt32(a[0], CultureInfo.InvariantCulture) == 1)
                    instrumentName = (string)((IDictionary)a[1])["value"];
                return new Hashtable { { "value", instrumentName } };
            });
            Add("Instrument.Cell.SetPoint", a => (cellSetPoint = (double)a[0]) + 273.15,
                "double", "double celsius", "Sets the cell temperature set point in degrees Celsius and returns it in kelvin.");
            Add("Instrument.Cell.Temperature", a => cellSetPoint,
                "double", "Returns the cell temperature in degrees Celsius.");
            Add("Instrument.Heater.Power", a => (double)a[0] * (double)a[0] / (double)a[1],
                "double", "double volts", "double ohms", "Returns the heater power in watts for the voltage across a heater of the given resistance.");
            Add("Instrument.Preferences.UserMode", a =>
            {
                if (Convert.ToInt32(a[0], CultureInfo.InvariantCulture) == 1)
                    userMode = Convert.ToInt32(((object[])((IDictionary)a[1])["selections"])[0], CultureInfo.InvariantCulture);
                return new Hashtable { { "items", UserModes }, { "selections", new[] { userMode } } };
            });
            Add("Instrument.SoftwareVersionNumber", a => new Hashtable { { "value", strings["System.Resource.VersionBuildNo"] } });
            Add("system.getDataTypeSourceParsed", a => DataTypeSource());
            Add("Instrument.StatusBlock.Values", a => StatusBlock());
            Add("Instrument.RealTimeBlock.Signals", a => "<RealTimeBlock><SignalList>" + string.Concat(Signals.Select(n =>
                "<RealTimeSignal id=\"" + n + "\"><Data><value>0</value></Data></RealTimeSignal>")) + "</SignalList></RealTimeBlock>");
            Add("Instrument.RealTimeBlock.Values", a => RealTimeValues());
            Add("Instrument.Sequences.List", a => new[] { "ExperimentQueue" });
            Add("Instrument.Sequences.Select", a => "ExperimentQueue");
            Add("Instrument.Sequences.InsertFromXml", a => Queue((string)a[1]));
            Add("Instrument.Sequences.ExperimentQueue.xml", a => queueXml);
            Add("Instrument.Sequences.ExperimentQueue.Procedures.List", a => Procedures().Select(p => p.GetAttribute("id")).ToArray());
            Add("Instrument.Sequences.ExperimentQueue.Procedures.Select", a => Procedures().Select(p => p.GetAttribute("id")).FirstOrDefault() ?? "");
            Add("Instrument.Sequences.ExperimentQueue.Start", a => Start());
            Add("Instrument.Cmd.Start", a => Start());
            Add("Instrument.Cmd.Resume", a => Start());
            Add("Instrument.Cmd.Stop", a => Stop());

            listener.Prefixes.Add(string.Format(CultureInfo.InvariantCulture, "http://127.0.0.1:{0}/", port));
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "Thermal instrument stand-in" }.Start();
        }

        public void Dispose()
        {
            Notify(null, null);
            lock (methods)
                if (runner != null)
                    runner.Dispose();
            listener.Close();
        }

        private static readonly string[] Signals = { "Signal.Common.ClockTime", "Signal.Common.LastStatusUpdateTime", "Signal.Common.Temperature", "Signal.Common.RunTime" };

        /// <summary>
        /// The source of the instrument's data types, which the client compiles when it is newer than its own.
        /// </summary>
        private static string DataTypeSource()
        {
            using (Stream stream = typeof(ThermalInstrumentStandIn).Assembly.GetManifestResourceStream("CalroVex.Stubs.ClassesFromInstrument.cs"))
            using (StreamReader reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        private string StatusBlock()
        {
            lock (methods)
                return "<StatusBlock><StatusParameters><CurrentSequenceId><value>ExperimentQueue</value></CurrentSequenceId><CurrentProcedureId><value>"
                    + currentProcedureId + "</value></CurrentProcedureId><ProcedureStatus><value>" + procedureStatus
                    + "</value></ProcedureStatus></StatusParameters></StatusBlock>";
        }

        private double[] RealTimeValues()
        {
            lock (methods)
            {
                double minutes = procedureStatus == "Common.Procedure.State.Test" ? Math.Min(profile.Sum(p => p[0]), (DateTime.Now - runStarted).TotalSeconds / SecondsPerMinute) : runMinutes;
                return new[] { (DateTime.Now - DateTime.Today).TotalSeconds, statusUpdates, Temperature(minutes), minutes };
            }
        }

        /// <summary>
        /// The cell temperature after the given run minutes: each profile step is (minutes, from, to).
        /// </summary>
        private double Temperature(double minutes)
        {
            double temperature = cellSetPoint;
            foreach (double[] step in profile)
            {
                double part = step[0] <= 0 ? 1 : Math.Min(1, Math.Max(0, minutes / step[0]));
                if (minutes >= 0)
                    temperature = step[1] + (step[2] - step[1]) * part;
                minutes -= step[0];
            }
            return temperature;
        }

        private List<XmlElement> Procedures()
        {
            if (string.IsNullOrEmpty(queueXml))
                return new List<XmlElement>();
            XmlDocument queue = new XmlDocument { XmlResolver = null };
            queue.LoadXml(queueXml);
            return queue.SelectNodes("//Procedures/Procedure").Cast<XmlElement>().ToList();
        }

        /// <summary>
        /// The given sequence becomes the experiment queue; its procedures' ids are returned. Each procedure is
        /// served as XML, and its method as it runs is its test.
        /// </summary>
        private string[] Queue(string sequenceXml)
        {
            lock (methods)
            {
                queueXml = sequenceXml.TrimStart('\ufeff');
                foreach (XmlElement procedure in Procedures())
                {
                    string xml = procedure.OuterXml, run = "<Method>" + procedure["Test"]?.InnerXml + "</Method>";
                    Add("Instrument.Sequences.ExperimentQueue.Procedures." + procedure.GetAttribute("id") + ".xml", a => xml);
                    Add("Instrument.Sequences.ExperimentQueue.Procedures." + procedure.GetAttribute("id") + ".Run.xml", a => run);
                }
                return Procedures().Select(p => p.GetAttribute("id")).ToArray();
            }
        }

        /// <summary>
        /// Starts (or resumes) a run of the queue: its test segments give the temperature profile and the run time.
        /// </summary>
        private bool Start()
        {
            lock (methods)
            {
                List<XmlElement> procedures = Procedures();
                if (procedures.Count == 0 || procedureStatus == "Common.Procedure.State.Test")
                    return false;
                if (procedureStatus != "Common.Procedure.State.Incomplete")
                {
                    profile = new List<double[]>();
                    double temperature = cellSetPoint;
                    foreach (XmlElement segment in procedures.SelectMany(p => p.SelectNodes("Test/Segments/Segment").Cast<XmlElement>()))
                    {
                        string name = (segment.SelectSingleNode("FormatString")?.InnerText ?? "").Split('|')[0].Trim();
                        double[] values = segment.SelectNodes("Arguments/*").Cast<XmlNode>()
                            .Select(v => double.TryParse(v.SelectSingleNode("value")?.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
                        if (name == "Ramp" && values.Length > 1 && values[0] > 0)
                            profile.Add(new[] { Math.Abs(values[1] - temperature) / values[0], temperature, temperature = values[1] });
                        else if (name == "Isothermal" && values.Length > 0)
                            profile.Add(new[] { values[0], temperature, temperature });
                        else if (name == "Equilibrate" && values.Length > 0)
                            profile.Add(new[] { 0, temperature, temperature = values[0] });
                    }
                    runMinutes = 0;
                }
                runStarted = DateTime.Now.AddSeconds(-runMinutes * SecondsPerMinute);
                double left = profile.Sum(p => p[0]) - runMinutes;
                currentProcedureId = procedures[0].GetAttribute("id");
                SetStatus("Common.Procedure.State.Test", "Procedure started");
                runner = new Timer(s => Finish(), null, (int)Math.Max(0, left * SecondsPerMinute * 1000), Timeout.Infinite);
                return true;
            }
        }

        private void Finish()
        {
            lock (methods)
                if (procedureStatus == "Common.Procedure.State.Test")
                {
                    runMinutes = profile.Sum(p => p[0]);
                    SetStatus("Common.Procedure.State.Complete", "Procedure complete");
                    // After a run minute's post-run pause the instrument is idle again, ready for the next run.
                    runner = new Timer(s => { lock (methods) if (procedureStatus == "Common.Procedure.State.Complete") SetStatus("Common.Procedure.State.Idle", "Instrument idle"); },
                        null, (int)(SecondsPerMinute * 1000), Timeout.Infinite);
                }
        }

        private bool Stop()
        {
            lock (methods)
            {
                if (procedureStatus != "Common.Procedure.State.Test")
                    return false;
                runner.Dispose();
                runMinutes = (DateTime.Now - runStarted).TotalSeconds / SecondsPerMinute;
                SetStatus("Common.Procedure.State.Incomplete", "Procedure stopped");
                return true;
            }
        }

        /// <summary>
        /// A new procedure state: the status update time advances and a "Log" subscriber is told.
        /// </summary>
        private void SetStatus(string status, string message)
        {
            procedureStatus = status;
            statusUpdates++;
            string url = callbackUrl;
            if (url == null || !notifications.Contains(XmlRpcLog))
                return;
            string log = "<LogResult><messageNumber>" + (int)statusUpdates + "</messageNumber><formattedString>" + message
                + "</formattedString><severity>information</severity></LogResult>";
            object[] args = { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), XmlRpcLog, type, "LogResult", log.Length, log };
            ThreadPool.QueueUserWorkItem(o => Send(url, "callback.xmlNotification", args));
        }

        private const string XmlRpcLog = "Log";

        private void Add(string name, Method method, params string[] definition)
        {
            methods[name] = method;
            if (definition.Length == 0)
                return;
            definitions[name] = definition.Take(definition.Length - 1).ToArray();
            descriptions[name] = definition[definition.Length - 1];
        }

        private string[] Definition(string name)
        {
            if (!definitions.ContainsKey(name))
                throw new ArgumentException("unknown method name " + name);
            return definitions[name];
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string response;
                try
                {
                    XmlDocument call = new XmlDocument();
                    call.Load(context.Request.InputStream);
                    string name = call.SelectSingleNode("methodCall/methodName").InnerText;
                    XmlNode pars = call.SelectSingleNode("methodCall/params");
                    object[] args = pars == null ? new object[0] : pars.ChildNodes.Cast<XmlNode>()
                        .Select(p => p.Name == "param" ? FromXml(p.SelectSingleNode("value")) : null).ToArray();
                    if (!methods.ContainsKey(name))
                        throw new ArgumentException("unknown method name " + name);
                    response = "<params><param>" + ToXml(methods[name](args)) + "</param></params>";
                }
                catch (Exception e)
                {
                    Exception inner = e.InnerException ?? e;
                    response = "<fault>" + ToXml(new Hashtable { { "faultCode", -1 }, { "faultString", inner.Message } }) + "</fault>";
                }
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><methodResponse>" + response + "</methodResponse>");
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private object Login(object[] args)
        {
            IDictionary login = (IDictionary)args[0];
            int callbackPort = (int)login["callbackPort"];
            Notify(callbackPort > 0 ? string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/ThermalInstCallback.rmt", login["callbackIP"], callbackPort) : null,
                ((object[])login["notifications"] ?? new object[0]).Cast<string>().ToArray());
            return new Hashtable
            {
                { "sessionID", Guid.NewGuid().ToString() }, { "master", login["master"] }, { "sessionTimeout", timeoutSeconds },
                { "ID", 1 }, { "type", type }, { "name", instrumentName }, { "location", "127.0.0.1" }, { "serialNo", SerialNumber },
                { "accessoryBits", 0 }, { "locale", "en-US" }, { "callbackEnabled", callbackPort > 0 }
            };
        }

        private void Notify(string url, string[] names)
        {
            if (notifier != null)
                notifier.Dispose();
            notifier = null;
            callbackUrl = url;
            notifications = names ?? new string[0];
            if (url != null)
                notifier = new Timer(SendNotifications, null, 2000, 2000);
        }

        private void SendNotifications(object state)
        {
            string url = callbackUrl;
            foreach (string name in notifications)
            {
                object[] args;
                if (name == "serverTime")
                    args = new object[] { instrumentName, DateTime.Now };
                else if (name == "Cell.Temperature")
                {
                    byte[] data = BitConverter.GetBytes(cellSetPoint);
                    args = new object[] { DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), name, instrumentName, "double", data.Length, data };
                }
                else
                    continue;
                Send(url, name == "serverTime" ? "callback.serverTime" : "callback.notificationNote", args);
            }
        }

        private static void Send(string url, string method, object[] args)
        {
            try
            {
                string call = "<?xml version=\"1.0\"?><methodCall><methodName>" + method
                    + "</methodName><params>" + string.Concat(args.Select(a => "<param>" + ToXml(a) + "</param>")) + "</params></methodCall>";
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                    client.UploadString(url, call);
                }
            }
            catch (WebException)
            {
                // The client has gone; it is told again after its next login.
            }
        }

        private string LocalPath(string instrumentPath)
        {
            string path = Path.GetFullPath(Path.Combine(folder, instrumentPath.TrimStart('/', '\\'))).TrimEnd(Path.DirectorySeparatorChar);
            if (!path.StartsWith(folder, StringComparison.Ordinal))
                throw new ArgumentException("no such path " + instrumentPath);
            return path;
        }

        private object[] List(string instrumentPath)
        {
            string path = LocalPath(instrumentPath);
            DirectoryInfo dir = new DirectoryInfo(path);
            IEnumerable<KeyValuePair<string, FileSystemInfo>> entries = dir.GetFileSystemInfos().Select(e => new KeyValuePair<string, FileSystemInfo>(e.Name, e));
            if (path != folder)
                entries = new[] { new KeyValuePair<string, FileSystemInfo>("..", dir.Parent) }.Concat(entries);
            return entries.Select(e =>
            {
                DateTime t = e.Value.LastWriteTime;
                return (object)new Hashtable
                {
                    { "name", e.Key }, { "attribute", e.Value is DirectoryInfo ? 0x10 : 0x20 },
                    { "time", (t.Hour << 11) | (t.Minute << 5) | (t.Second / 2) },
                    { "date", ((t.Year - 1980) << 9) | (t.Month << 5) | t.Day },
                    { "length", e.Value is FileInfo ? (int)((FileInfo)e.Value).Length : 0 }
                };
            }).ToArray();
        }

        private static bool Save(string path, byte[] data, bool overwrite, int offset)
        {
            if (offset == 0 && File.Exists(path) && !overwrite)
                return false;
            using (FileStream fs = new FileStream(path, offset == 0 ? FileMode.Create : FileMode.Open, FileAccess.Write))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                fs.Write(data, 0, data.Length);
            }
            return true;
        }

        private static byte[] Read(string path, int offset, int size)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                byte[] data = new byte[Math.Max(0, Math.Min(size, fs.Length - offset))];
                fs.Read(data, 0, data.Length);
                return data;
            }
        }

        private static object FromXml(XmlNode value)
        {
            XmlNode typed = value.FirstChild;
            if (typed == null || typed.NodeType == XmlNodeType.Text)
                return value.InnerText;
            switch (typed.Name)
            {
                case "i4":
                case "int": return int.Parse(typed.InnerText, CultureInfo.InvariantCulture);
                case "double": return double.Parse(typed.InnerText, CultureInfo.InvariantCulture);
                case "boolean": return typed.InnerText == "1" || typed.InnerText == "true";
                case "base64": return Convert.FromBase64String(typed.InnerText);
                case "nil": return null;
                case "array": return typed.SelectNodes("data/value").Cast<XmlNode>().Select(FromXml).ToArray();
                case "struct":
                    Hashtable members = new Hashtable();
                    foreach (XmlNode member in typed.SelectNodes("member"))
                        members[member.SelectSingleNode("name").InnerText] = FromXml(member.SelectSingleNode("value"));
                    return members;
                default: return typed.InnerText;
            }
        }

        private static string ToXml(object value)
        {
            string typed;
            if (value == null)
                typed = "<nil/>";
            else if (value is bool)
                typed = "<boolean>" + ((bool)value ? "1" : "0") + "</boolean>";
            else if (value is int)
                typed = "<i4>" + ((int)value).ToString(CultureInfo.InvariantCulture) + "</i4>";
            else if (value is double)
                typed = "<double>" + ((double)value).ToString("R", CultureInfo.InvariantCulture) + "</double>";
            else if (value is DateTime)
                typed = "<dateTime.iso8601>" + ((DateTime)value).ToString(@"yyyyMMdd\THH\:mm\:ss", CultureInfo.InvariantCulture) + "</dateTime.iso8601>";
            else if (value is byte[])
                typed = "<base64>" + Convert.ToBase64String((byte[])value) + "</base64>";
            else if (value is IDictionary)
                typed = "<struct>" + string.Concat(((IDictionary)value).Keys.Cast<string>().Select(k =>
                    "<member><name>" + k + "</name>" + ToXml(((IDictionary)value)[k]) + "</member>")) + "</struct>";
            else if (value is IEnumerable && !(value is string))
                typed = "<array><data>" + string.Concat(((IEnumerable)value).Cast<object>().Select(ToXml)) + "</data></array>";
            else
                typed = "<string>" + System.Security.SecurityElement.Escape(value.ToString()) + "</string>";
            return "<value>" + typed + "</value>";
        }
    }
}
