// Stand-in for a Mercury thermal instrument (a device: DSC, TGA, SDT, TMA or SA) as the CII client
// (stubs/CommonInstrumentInterface) reaches it: a TCP server on a loopback address, port 8600,
// speaking that client's frames. It is not the instrument's firmware, only the least the program's
// connect, start, status and stop need. It builds the tree's own instrument class of its type (with
// no connection) and answers from that instrument's command definitions and nodes: it grants the
// access level asked for, acknowledges every command, answers the version, each node's heartbeat
// (the nodes the instrument requires are online and ready, the others offline), model, serial
// number, procedure status, data file status (it keeps no data file) and files (the settings file is
// the instrument's default settings, written by its settings class; files written to it are kept),
// and naks the gets it does not serve. A procedure sent to it is read with the tree's procedure
// class, and the procedure's get answers with it as sent; a start runs it: the status goes
// Idle, PreTest, Test, PostTest and Idle, and its segments (initial, equilibrate, ramp, isothermal)
// set the temperature it reports in the real-time signals (sent every 50 ms, as many as the
// instrument's own: an SA's up to its IdLastSaSignal), one minute of the procedure taking
// MillisecondsPerMinute; a stop ends the run as stopped by the user. A calibration set to it
// is kept, read with the tree's class of its get's answer, and answers that get.
// As DHR it is an HR rheometer's touchscreen link (the rheometer's own protocol is the AR stand-in's, on the
// same address), answering from the definitions of the tree's DHRInstrument: it grants the level, acks each
// command, answers the version, keeps each touchscreen mailbox set to it and answers that mailbox's get with
// it (as sent by the touchscreen; an empty mailbox with its header alone, so no keys), and the touchscreen
// application's version with an HR's (1.0.3.1931, the version the HR's variant asks for).
// Start: CalroVex.Start.exe CalroVex.Stubs.MercuryInstrumentStandIn [address [DSC|TGA|SDT|TMA|SA|DHR]]
// (127.0.0.1 and DSC by default).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonInstrumentInterface;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Kind = CalroVex.CommonInstrumentInterface.CiiSocketClient.Kind;

namespace CalroVex.Stubs
{
    public sealed class MercuryInstrumentStandIn : IDisposable
    {
        /// <summary>The protocol version the instrument reports (the minor number of its version).</summary>
        public const int ProtocolVersion = 10;

        private const uint NotServed = 1;
        private const uint NoSuchFile = 2;
        private const uint NoProcedure = 3;

        private static readonly Dictionary<string, Tuple<Func<MercuryInstrument>, MercuryInstrumentModels>> Types =
            new Dictionary<string, Tuple<Func<MercuryInstrument>, MercuryInstrumentModels>>(StringComparer.OrdinalIgnoreCase)
            {
                { "DSC", Tuple.Create<Func<MercuryInstrument>, MercuryInstrumentModels>(() => new CalroVex.InstrumentMercuryDSC.DSCInstrument(), MercuryInstrumentModels.DSC2500) },
                { "TGA", Tuple.Create<Func<MercuryInstrument>, MercuryInstrumentModels>(() => new CalroVex.InstrumentMercuryTga.TGAInstrument(), MercuryInstrumentModels.TGA5500) },
                { "SDT", Tuple.Create<Func<MercuryInstrument>, MercuryInstrumentModels>(() => new CalroVex.InstrumentMercurySdt.SDTInstrument(), MercuryInstrumentModels.SDT650) },
                { "TMA", Tuple.Create<Func<MercuryInstrument>, MercuryInstrumentModels>(() => new CalroVex.InstrumentMercuryTma.MercuryTmaInstrument(), MercuryInstrumentModels.TMA450) },
                { "SA", Tuple.Create<Func<MercuryInstrument>, MercuryInstrumentModels>(() => new CalroVex.InstrumentMercurySa.SAInstrument(), MercuryInstrumentModels.SA) },
            };

        private readonly TcpListener _listener;
        private readonly MercuryInstrument _instrument;
        /// <summary>As DHR, the touchscreen link's instrument class (no connection), and the mailboxes set to it.</summary>
        private readonly DHRInstrument _touchscreen;
        private readonly Dictionary<uint, byte[]> _mailboxes = new Dictionary<uint, byte[]>();
        private static readonly Version TouchscreenVersion = new Version(1, 0, 3, 1931);
        private readonly MercuryInstrumentModels _model;
        private readonly Dictionary<string, List<byte>> _files = new Dictionary<string, List<byte>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Tuple<byte[], IMercuryCalibration>> _calibrations = new Dictionary<string, Tuple<byte[], IMercuryCalibration>>();
        private readonly List<Stream> _clients = new List<Stream>();
        private readonly object _runLock = new object();
        private MercuryProcedure _procedure;
        private byte[] _procedureSent;
        private MercuryProcedureRunStatus _runStatus = MercuryProcedureRunStatus.Idle;
        private MercuryProcedureEndStatus _endStatus = MercuryProcedureEndStatus.NotRun;
        private uint _segmentIndex;
        private Guid _procedureId;
        private float _temperature = 25;
        private bool _stop;

        public MercuryInstrumentStandIn(IPAddress address, string type = "DSC")
        {
            if (!IPAddress.IsLoopback(address))
                throw new ArgumentException("The stand-in instrument listens on a loopback address only.");
            _touchscreen = string.Equals(type, "DHR", StringComparison.OrdinalIgnoreCase) ? new DHRInstrument() : null;
            _instrument = _touchscreen == null ? Types[type].Item1() : null;
            _model = _touchscreen == null ? Types[type].Item2 : default(MercuryInstrumentModels);
            // The settings file holds the instrument's default settings, as its settings class writes
            // them (an instrument class without default settings has none).
            if (_instrument?.Settings != null)
            {
                var settings = InstrumentItemBase.ToBinary((IInstrumentItemBinaryWritable)_instrument.Settings, ProtocolVersion);
                _files["Settings.dat"] = new List<byte>(BitConverter.GetBytes(settings.Count).Concat(settings));
            }
            _listener = new TcpListener(address, CiiSocketClient.Port);
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "Mercury stand-in" }.Start();
            // The real-time signals go out all the time, as the instrument's do, so a reader that
            // handles them out of order settles on the current values.
            if (_touchscreen == null)
                new Thread(() => { while (!_stop) { SendSignals(); Thread.Sleep(50); } }) { IsBackground = true, Name = "Mercury stand-in signals" }.Start();
        }

        /// <summary>How long one minute of a procedure takes here.</summary>
        public int MillisecondsPerMinute { get; set; } = 100;

        public MercuryProcedureRunStatus RunStatus => _runStatus;

        public float Temperature => _temperature;

        /// <summary>The sample's weight it reports in the real-time signals (mg).</summary>
        public float Weight { get; set; }

        /// <summary>The control humidity it reports in the real-time signals (%RH).</summary>
        public float Humidity { get; set; }

        /// <summary>The calibrations set to it, as its gets answer them.</summary>
        public List<IMercuryCalibration> Calibrations
        {
            get
            {
                lock (_calibrations)
                {
                    return _calibrations.Values.Select(c => c.Item2).ToList();
                }
            }
        }

        public static void Main(string[] args)
        {
            var address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
            string type = args.Length > 1 ? args[1] : "DSC";
            using (new MercuryInstrumentStandIn(address, type))
            {
                Console.WriteLine("Stand-in Mercury {0} ({1}) listens on {2}:{3}.", type.ToUpper(), Types.ContainsKey(type) ? Types[type].Item2.ToString() : "touchscreen link", address, CiiSocketClient.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _stop = true;
            _listener.Stop();
            _touchscreen?.Dispose();
            lock (_clients)
            {
                _clients.ForEach(c => c.Close());
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                lock (_clients)
                {
                    _clients.Add(client.GetStream());
                }
                new Thread(() => Serve(client.GetStream())) { IsBackground = true, Name = "Mercury stand-in client" }.Start();
            }
        }

        private void Serve(Stream stream)
        {
            while (CiiSocketClient.ReadFrame(stream, out Kind kind, out uint sequenceNumber, out uint id, out uint status, out byte[] payload))
            {
                if (kind == Kind.Login)
                {
                    // Grants the level asked for.
                    Write(stream, Kind.LoginReply, 0, 0, status, new byte[0]);
                    continue;
                }
                byte[] answer = null;
                uint code;
                try
                {
                    code = _touchscreen != null ? AnswerTouchscreen(id, payload, out answer) : Answer(id, payload, out answer);
                }
                catch (Exception)
                {
                    // A command it cannot read.
                    code = NotServed;
                }
                if (code == NotServed)
                {
                    Write(stream, Kind.Nak, sequenceNumber, id, code, new byte[0]);
                    continue;
                }
                Write(stream, Kind.Ack, sequenceNumber, id, 0, new byte[0]);
                Write(stream, Kind.Response, sequenceNumber, id, code, answer);
            }
            lock (_clients)
            {
                _clients.Remove(stream);
            }
        }

        private void Write(Stream stream, Kind kind, uint sequenceNumber, uint id, uint status, byte[] payload)
        {
            try
            {
                lock (stream)
                {
                    CiiSocketClient.WriteFrame(stream, kind, sequenceNumber, id, status, payload);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        private void Broadcast(uint statusId, byte[] payload)
        {
            Stream[] clients;
            lock (_clients)
            {
                clients = _clients.ToArray();
            }
            foreach (var client in clients)
            {
                Write(client, Kind.Status, 0, statusId, 0, payload);
            }
        }

        /// <summary>The status code and payload of the answer to a command, or NotServed.</summary>
        private uint Answer(uint id, byte[] payload, out byte[] answer)
        {
            answer = new byte[0];
            var output = new MemoryStream();
            var writer = new BinaryWriter(output);
            var reader = new BinaryReader(new MemoryStream(payload));
            var node = _instrument.Nodes.OfType<MercuryNode>().FirstOrDefault(n => id != 0 && n._getHeartbeatStatusId == id);
            var definition = _instrument.CommandDefinitions.FirstOrDefault(d => d.SubCommandId == id);

            if (node != null)
            {
                new Heartbeat(node._heartbeatStatusId, node.Role, node.RequiredForExperiment || node is IMercuryCortex).WriteToBinary(writer, ProtocolVersion);
            }
            else if (_instrument.Nodes.OfType<MercuryNode>().Any(n => n._versionId == id || n._versionBootloaderId == id))
            {
                new[] { 1, ProtocolVersion, 0, 0 }.ToList().ForEach(writer.Write);
            }
            else if (id == (uint)MercuryCommandType.SerialNumber)
            {
                new MercuryGetSerialNumberResponse { SerialNumber = _model + "-0001" }.WriteToBinary(writer, ProtocolVersion);
            }
            else if (definition?.CommandResponse is MercuryGetInstrumentModelCommandResponse)
            {
                writer.Write((uint)_model);
            }
            else if (id == (uint)MercuryCommandType.GetFileSize || id == (uint)MercuryCommandType.ReadFile)
            {
                int offset = id == (uint)MercuryCommandType.ReadFile ? reader.ReadInt32() : 0;
                if (id == (uint)MercuryCommandType.ReadFile)
                {
                    reader.ReadUInt32();
                    reader.ReadUInt32();
                }
                List<byte> file;
                lock (_files)
                {
                    if (!_files.TryGetValue(ReadName(reader), out file))
                        return NoSuchFile;
                    if (id == (uint)MercuryCommandType.GetFileSize)
                        writer.Write((uint)file.Count);
                    else
                        writer.Write(file.Skip(offset).ToArray());
                }
            }
            else if (id == (uint)MercuryCommandType.WriteFile)
            {
                reader.ReadBytes(16);
                string name = ReadName(reader);
                lock (_files)
                {
                    _files[name] = new List<byte>(reader.ReadBytes(payload.Length - (int)reader.BaseStream.Position));
                }
            }
            else if (definition?.CommandParameters is MercuryProcedure && definition.CommandType == InstrumentCommandType.Get)
            {
                // The procedure's get answers with the procedure set to it, as it was sent.
                if (_procedureSent == null)
                    return NotServed;
                writer.Write(_procedureSent);
            }
            else if (definition?.CommandParameters is MercuryProcedure)
            {
                // The procedure is read with the instrument's own procedure class.
                var procedure = (MercuryProcedure)((ICloneable)definition.CommandParameters).Clone();
                if (!InstrumentItemBase.FromBinary(procedure, new List<byte>(payload), ProtocolVersion, out _))
                    return NotServed;
                lock (_runLock)
                {
                    _procedure = procedure;
                    _procedureSent = payload;
                    _procedureId = procedure.ProcedureGuid;
                    _endStatus = MercuryProcedureEndStatus.NotRun;
                    _segmentIndex = 0;
                }
                SendProcedureStatus();
            }
            else if (id == new MercuryStartProcedureAction().Id)
            {
                lock (_runLock)
                {
                    if (_procedure == null || _runStatus != MercuryProcedureRunStatus.Idle)
                        return NoProcedure;
                    _runStatus = MercuryProcedureRunStatus.PreTest;
                    _endStatus = MercuryProcedureEndStatus.Running;
                    _segmentIndex = 0;
                }
                new Thread(Run) { IsBackground = true, Name = "Mercury stand-in run" }.Start();
            }
            else if (id == new MercuryStopProcedureAction().Id)
            {
                lock (_runLock)
                {
                    if (_runStatus == MercuryProcedureRunStatus.Test)
                        _endStatus = MercuryProcedureEndStatus.UserStoppedInTest;
                    Monitor.PulseAll(_runLock);
                }
            }
            else if (id == new MercuryGetProcedureStatusCommand().Id)
            {
                WriteProcedureStatus(writer);
            }
            else if (id == new MercuryGetDataFileStatusAction().Id)
            {
                // The data file status: it keeps no data file.
                writer.Write(0u);
                writer.Write((uint)MercuryDataFileStatus.StateType.Closed);
            }
            else if (definition?.CommandParameters is IMercuryCalibrationCommand)
            {
                // A calibration set: its get (the command of the same name with Get for Set) answers
                // with what was sent, read here with the class of that get's answer.
                var get = _instrument.CommandDefinitions.FirstOrDefault(d => d.CommandKey == definition.CommandKey.Replace("Set", "Get"));
                if (!(get?.CommandResponse is IMercuryCalibration))
                    return NotServed;
                var calibration = (IInstrumentItemBinaryReadable)((ICloneable)get.CommandResponse).Clone();
                if (!InstrumentItemBase.FromBinary(calibration, new List<byte>(payload), ProtocolVersion, out _))
                    return NotServed;
                lock (_calibrations)
                {
                    _calibrations[get.CommandKey] = Tuple.Create(payload, (IMercuryCalibration)calibration);
                }
            }
            else if (definition != null && Held(definition.CommandKey) is byte[] sent)
            {
                writer.Write(sent);
            }
            else if (definition == null || (definition.CommandResponse != null && !(definition.CommandResponse is MercuryEmptyResponse)))
            {
                // A get this stand-in does not serve.
                return NotServed;
            }
            writer.Flush();
            answer = output.ToArray();
            return 0;
        }

        /// <summary>
        /// The touchscreen link's answer to a command, from DHRInstrument's definitions, or NotServed: the version; a
        /// mailbox set (an ArSetMercuryCommand) kept by its mailbox number; a mailbox get answered with the message box
        /// version, the touchscreen as sender, and the touchscreen application's version or what was set to the mailbox.
        /// </summary>
        private uint AnswerTouchscreen(uint id, byte[] payload, out byte[] answer)
        {
            answer = new byte[0];
            var output = new MemoryStream();
            var writer = new BinaryWriter(output);
            var definition = _touchscreen.CommandDefinitions.FirstOrDefault(d => d.SubCommandId == id);
            if (definition?.CommandResponse is MercuryGetVersionResponse)
            {
                new[] { 1, ProtocolVersion, 0, 0 }.ToList().ForEach(writer.Write);
            }
            else if (definition?.CommandParameters is ArSetMercuryCommand && payload.Length >= 8)
            {
                lock (_mailboxes)
                {
                    _mailboxes[id & 0xFFFF] = payload;
                }
            }
            else if (definition?.CommandResponse is ArGetMercuryResponse)
            {
                byte[] held;
                lock (_mailboxes)
                {
                    _mailboxes.TryGetValue(id & 0xFFFF, out held);
                }
                writer.Write(held != null ? BitConverter.ToInt32(held, 0) : new ArSetInstKeysCommand().MessageBoxVersion);
                writer.Write((int)CommandSender.Touchscreen);
                if (definition.CommandResponse is ArGetTouchscreenAppVersionResponse)
                    new[] { TouchscreenVersion.Major, TouchscreenVersion.Minor, TouchscreenVersion.Revision, TouchscreenVersion.Build }.ToList().ForEach(writer.Write);
                else if (held != null)
                    writer.Write(held, 8, held.Length - 8);
            }
            else if (definition == null || definition.CommandResponse != null)
            {
                return NotServed;
            }
            writer.Flush();
            answer = output.ToArray();
            return 0;
        }

        private byte[] Held(string getKey)
        {
            lock (_calibrations)
            {
                return _calibrations.TryGetValue(getKey, out var held) ? held.Item1 : null;
            }
        }

        private static string ReadName(BinaryReader reader)
        {
            var name = new StringBuilder();
            for (char c; reader.BaseStream.Position + 1 < reader.BaseStream.Length && (c = (char)reader.ReadUInt16()) != 0;)
                name.Append(c);
            return name.ToString();
        }

        /// <summary>
        /// Runs the procedure's segments one after another, reporting the segment and the
        /// temperature each sets; a stop ends the segment at once.
        /// </summary>
        private void Run()
        {
            SendProcedureStatus();
            lock (_runLock)
            {
                _runStatus = MercuryProcedureRunStatus.Test;
                for (int i = 0; i < _procedure.Count && _endStatus == MercuryProcedureEndStatus.Running && !_stop; i++)
                {
                    _segmentIndex = (uint)i;
                    var segment = _procedure[i];
                    float start = _temperature, end = start, minutes = 0;
                    if (segment is MercuryInitialSegment initial)
                        end = initial.InitialTemperature;
                    else if (segment is MercuryEquilibrateSegment equilibrate)
                        end = equilibrate.EquilibrateTemperature;
                    else if (segment is MercuryRampSegment ramp && ramp.DegreesPerMinute > 0)
                    {
                        end = ramp.FinalTemperature;
                        minutes = Math.Abs(end - start) / ramp.DegreesPerMinute;
                    }
                    else if (segment is MercuryIsothermalSegment isothermal)
                        minutes = isothermal.IsothermTime;
                    SendProcedureStatus();
                    var began = DateTime.Now;
                    double total = minutes * MillisecondsPerMinute, elapsed;
                    while ((elapsed = (DateTime.Now - began).TotalMilliseconds) < total && _endStatus == MercuryProcedureEndStatus.Running && !_stop)
                    {
                        _temperature = (float)(start + (end - start) * elapsed / total);
                        SendSignals();
                        Monitor.Wait(_runLock, Math.Max(1, Math.Min(MillisecondsPerMinute / 10, (int)(total - elapsed))));
                    }
                    if (_endStatus == MercuryProcedureEndStatus.Running)
                        _temperature = end;
                    SendSignals();
                }
                if (_endStatus == MercuryProcedureEndStatus.Running)
                    _endStatus = MercuryProcedureEndStatus.Complete;
                _runStatus = MercuryProcedureRunStatus.PostTest;
            }
            SendProcedureStatus();
            lock (_runLock)
            {
                _runStatus = MercuryProcedureRunStatus.Idle;
            }
            SendProcedureStatus();
        }

        private void SendProcedureStatus()
        {
            var output = new MemoryStream();
            var writer = new BinaryWriter(output);
            WriteProcedureStatus(writer);
            writer.Flush();
            Broadcast(new MercuryProcedureStatus().Id, output.ToArray());
        }

        /// <summary>The procedure status, laid out as MercuryProcedureStatus reads it.</summary>
        private void WriteProcedureStatus(BinaryWriter writer)
        {
            lock (_runLock)
            {
                writer.Write((uint)_runStatus);
                writer.Write((uint)_endStatus);
                writer.Write(_segmentIndex);
                writer.Write(_procedureId.ToByteArray());
            }
        }

        /// <summary>
        /// The real-time signals, temperature, control temperature, weight and control humidity at the
        /// places the instrument reads them, in a list as long as the instrument's own (an SA's ends
        /// before its IdLastSaSignal).
        /// </summary>
        private void SendSignals()
        {
            int temperature = _instrument.GetTemperatureEnum(), control = _instrument.GetControlTemperatureEnum(), weight = _instrument.GetWeightEnum(), humidity = _instrument.GetControlHumidityEnum();
            var signals = new float[_instrument is CalroVex.InstrumentMercurySa.SAInstrument
                ? (int)CalroVex.InstrumentMercuryTypesSa.SaSignalIds.IdLastSaSignal - 1 : Math.Max(Math.Max(temperature, control), weight)];
            foreach (var signal in new[] { Tuple.Create(temperature, _temperature), Tuple.Create(control, _temperature), Tuple.Create(weight, Weight), Tuple.Create(humidity, Humidity) })
                if (signal.Item1 > 0 && signal.Item1 <= signals.Length)
                    signals[signal.Item1 - 1] = signal.Item2;
            Broadcast(new MercuryRealTimeSignalsStatus().Id, signals.SelectMany(BitConverter.GetBytes).ToArray());
        }

        /// <summary>A node's heartbeat, written by the tree's heartbeat class.</summary>
        private sealed class Heartbeat : MercuryHeartbeatStatus
        {
            public Heartbeat(uint id, MercuryNodeRole role, bool online) : base(id, role)
            {
                IsOnline = online;
                // Ready for an experiment.
                ModeStatus = online ? (ushort)0x02 : (ushort)0;
            }
        }
    }
}
