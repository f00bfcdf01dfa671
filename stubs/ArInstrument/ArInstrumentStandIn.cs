// Stand-in for an AR rheometer (a device: the DHR-2 by default) on the AR protocol that 038's
// ArComms speaks: ASCII over TCP port 20010, each command ended by CR and answered by "OK" and
// one reply line ("0" for a command that returns no value), or by an error code alone (COMERR for
// a command it does not know or one named in Refused). It keeps the parameters, configuration,
// calibration values (TCALWR's offset, span and gap temperature compensation, read back by TCALRD),
// set points and normal force control (CONTROLNF, read back by LASTCONTROLNF
// and GAPMONMODE) it is sent and answers reads from them; a sensor it lacks reads UNKNOWN. TCALACTIVE
// reports the temperature system a test sets (TemperatureSystem; none by default), ?SET TEMP its range
// ("0,min,max" in °C: -40 to 200 for a Peltier-cooled system, else -150 to 600), UTSFITTED whether it is
// the upper Peltier plate, OVENSTAT an oven's doors closed (else not fitted); TSYSOFF sets the system's
// off bit (CNFRD 88) and SET TEMP clears it. No start button press (SB) or UV source (UVTYPE). It has
// no accessories: the ER/MR/MS status requests answer not connected, SMARTIDS no ids. A speed
// ramp (RAMPSPEED) or set speed drives its motor: each data point (GTRAMP, in the order DATACONF
// asked for) is computed from the time since the ramp started, the speed the ramp gives then, a
// Newtonian sample's torque for that speed, the displacement turned since DISPZERO, the set
// temperature and the gap. RAMPABORT or INIT stops
// the motor. An oscillation (OSCTYPE: odd strain-, even stress-controlled; SET FREQ in Hz, SET OAMP the
// displacement or SET OTORQUE the torque amplitude) of the same Newtonian sample starts at OSCTRIG; OSCCHK
// then answers READY, OSCWAVE a waveform of no points, and OSCREAD its point: the set amplitude and the other computed from it (the
// sample's torque TorquePerVelocity·2πf·displacement, 90° ahead of the displacement, once a geometry is written, and the torque that turns its Inertia,
// Inertia·(2πf)²·displacement, opposed to it). HCLEAR, HRATIO and
// OSCWAVEPTS are taken (no harmonics or waveform are recorded). Its type (MTYPE) is the one it is started as, named as the
// program names the instrument (InstrumentType): HR-20, and DiscoveryHR1 and DiscoveryHR3 for an HR-10 and an HR-30 (182's
// Hr10Variant, Hr30Variant). Its firmware (VER, FWID) is 9.53, an HR's 11.39. GAPZERO starts zeroing the gap (GAPSTAT 7),
// GAPCONT brings the head down to the plate, the gap's zero (GAP reads 0, GAPSTAT 101, complete).
// It keeps the geometry data GEOMWR sends after it (each section's item count, then its
// items, and -1 after the last), answering once it has come; BIASCLEAR empties the rotational
// mapping table (the data's fourth section) where it holds one. The inertia the instrument inertia
// calibration then writes (PRMWR 88) is kept and read back as any parameter.
// A repeated creep (REPASPH, REPASPHB) of the same Newtonian sample answers its creep's and recovery's point
// counts, and PTBLK its points (ten a second of its time, as fast as they are read).
// Its asphalt program 2 (PROGRAM 2 and the displacement for a strain of 1), the LAS test's amplitude sweep (AASHTO TP
// 101-14), ramps the same sample's strain from 0.1 to 30 % over 3100 cycles at 10 Hz; it answers the frequency and
// its phase correction, and FOBLK the ramp's points (one each 10 cycles: time and the cosine and sine parts of the
// torque and displacement, as OSCREAD's), a point's cycles passing between two reads (none at the first, NOT READY
// after each point), then *END*.
// Start it with CalroVex.Start.exe CalroVex.Stubs.ArInstrumentStandIn [address [type]]
// (127.0.0.1 and DHR-2 by default); it runs until its standard input ends.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CalroVex.Stubs
{
    public sealed class ArInstrumentStandIn : IDisposable
    {
        public const int Port = 20010;

        /// <summary>The sample's torque per unit of angular velocity (N·m·s/rad).</summary>
        public const double TorquePerVelocity = 2e-3;

        /// <summary>The reply to a command that returns no value (the comms take an empty reply line for none yet).</summary>
        private const string Done = "0";

        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        private readonly TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private readonly Dictionary<string, string> stored = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly object key = new object();
        private string name = "Stand-in DHR";
        private string location = "Lab";
        private long dataFlags = 0x7f;
        private DateTime rampStart = DateTime.UtcNow;
        private double rampFrom, rampTo, rampTime;
        private double turned, displacementAtZero;
        private string normalForceControl = "0,0,0,0,0";
        private int gapMonitorMode;
        private readonly List<List<string>> geometry = new List<List<string>>();
        private int geometryItemsLeft = -1; // -1: no GEOMWR data is coming
        private int oscillationType;
        private bool oscillating;
        private int waveformAcknowledgements;
        private readonly Queue<string> creepPoints = new Queue<string>();
        private readonly Queue<string> programPoints = new Queue<string>();

        /// <summary>The commands received, in order.</summary>
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

        /// <summary>Command names refused with COMERR.</summary>
        public readonly HashSet<string> Refused = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public string InstrumentType { get; }

        /// <summary>The gap's state (GAPSTAT): idle (0), zeroing in progress (7), zeroing complete (101).</summary>
        private int gapState;

        /// <summary>Its firmware version: an HR's (HR-20; DiscoveryHR1 and DiscoveryHR3, the HR-10 and HR-30) is of the HR's line, 11.39; a DHR's 9.53.</summary>
        private double Firmware => InstrumentType.StartsWith("HR") || InstrumentType.StartsWith("DiscoveryHR") ? 11.39 : 9.53;

        /// <summary>The temperature system fitted, by the number TCALACTIVE reports for it (0: none).</summary>
        public int TemperatureSystem { get; set; }

        /// <summary>The instrument id (CFRID) that gives the serial number, e.g. 5332-4103.</summary>
        public string InstrumentId { get; set; } = "5332-4103";

        public static int Main(string[] args)
        {
            IPAddress address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Loopback;
            using (var instrument = new ArInstrumentStandIn(address, args.Length > 1 ? args[1] : "DHR-2"))
            {
                Console.WriteLine("AR instrument stand-in ({0}) on {1}:{2}", instrument.InstrumentType, address, Port);
                while (Console.In.ReadLine() != null)
                {
                }
            }
            return 0;
        }

        public ArInstrumentStandIn(IPAddress address, string instrumentType = "DHR-2")
        {
            InstrumentType = instrumentType;
            listener = new TcpListener(address, Port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "AR stand-in" }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            lock (clients)
                clients.ForEach(c => c.Close());
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // Stopped between two accepts.
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                var line = new StringBuilder();
                int ch;
                while ((ch = stream.ReadByte()) >= 0)
                {
                    // ESC ESC opens a connection; a command ends at CR.
                    if (ch == 0x1b || ch == '\n')
                        continue;
                    // The "N" (no CR) that asks for a waveform's next line; it has none (OSCWAVE).
                    if (ch == 'N' && line.Length == 0 && waveformAcknowledgements > 0)
                    {
                        waveformAcknowledgements--;
                        continue;
                    }
                    if (ch != '\r')
                    {
                        line.Append((char)ch);
                        continue;
                    }
                    string command = line.ToString().Trim();
                    line.Clear();
                    if (command.Length == 0)
                        continue;
                    Received.Enqueue(command);
                    byte[] bytes = Encoding.ASCII.GetBytes(Answer(command));
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                client.Close();
            }
        }

        private string Answer(string command)
        {
            string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string reply = null;
            lock (key)
            {
                if (geometryItemsLeft >= 0)
                    return Geometry(command);
                if (!Refused.Contains(words[0]))
                    reply = Reply(words[0].ToUpperInvariant(), words.Skip(1).ToArray());
                if (geometryItemsLeft >= 0)
                    return string.Empty; // GEOMWR is answered when its data has come
            }
            return reply == null ? "COMERR\r" : "OK\r" + reply + "\r";
        }

        private string Reply(string command, string[] args)
        {
            switch (command)
            {
                case "NOP":
                case "KEYLOCK":
                case "KEYUNLOCK":
                case "MAPON":
                case "MAPOFF":
                case "RESETNF":
                case "RESETSG":
                case "SETINSTSTATE":
                case "EV":
                    return Done;
                case "GAPZERO":
                    gapState = 7; // zeroing in progress: the head comes down to the plate
                    return Done;
                case "GAPCONT":
                    // The head has come down to the plate, which is the gap's zero: the gap reads 0, zeroing is complete.
                    stored["SET GAP"] = "0";
                    gapState = 101;
                    return Done;
                case "GAPABORT":
                    gapState = 0;
                    return Done;
                case "GAPSTAT":
                    return gapState.ToString(Invariant);
                case "BIASCLEAR":
                    if (geometry.Count > 3)
                        geometry[3].Clear();
                    return Done;
                case "GEOMWR":
                    geometry.Clear();
                    geometryItemsLeft = 0;
                    return Done;
                case "INIT":
                case "RAMPABORT":
                    Ramp(0, 0, 0);
                    return Done;
                case "MTYPE":
                    return InstrumentType;
                case "VER":
                    return Firmware.ToString("0.00", Invariant);
                case "FWID":
                    return InstrumentType.Replace("-", string.Empty) + "," + Math.Round(Firmware * 100);
                case "CFRID":
                    return InstrumentId + "," + InstrumentId + ",0";
                case "GETNAME":
                    return name;
                case "GETLOCATION":
                    return location;
                case "SETNAME":
                    name = string.Join(" ", args);
                    return "0";
                case "SETLOCATION":
                    location = string.Join(" ", args);
                    return "0";
                case "CNFVER":
                case "PRMVER":
                    return "1";
                case "DONGLE":
                case "ETCCAM":
                case "SMARTIINO":
                    return "0";
                case "TCALACTIVE":
                    // The fitted system both controls and reads the temperature.
                    return TemperatureSystem.ToString(Invariant) + "," + TemperatureSystem.ToString(Invariant);
                case "?SET":
                    // Peltier, Julabo, HOP, UPP and Peltier concentric cylinders are Peltier-cooled.
                    return args[0].Equals("TEMP", StringComparison.OrdinalIgnoreCase)
                        ? (new[] { 1, 4, 5, 6, 9 }.Contains(TemperatureSystem) ? "0,-40,200" : "0,-150,600") : null;
                case "UTSFITTED":
                    return TemperatureSystem == 6 ? "1" : "0";
                case "OVENSTAT":
                    return TemperatureSystem == 7 || TemperatureSystem == 8 ? "0" : "-1";
                case "SB":
                case "UVTYPE":
                    return "-1";
                case "TSYSOFF":
                    stored["CNF 88"] = "1";
                    return Done;
                case "PRMRD":
                case "CNFRD":
                case "FPRMRD":
                case "UNIRD":
                    return Stored(command.Substring(0, command.Length - 2) + " " + args[0], "0");
                case "PRMWR":
                case "CNFWR":
                case "FPRMWR":
                case "UNIWR":
                    stored[command.Substring(0, command.Length - 2) + " " + args[0]] = args[1];
                    return Done;
                case "TCALRD":
                    return Stored("TCAL " + args[0], "0,1,0");
                case "TCALWR":
                    // system offset span compensation(ppm), read back by TCALRD.
                    stored["TCAL " + args[0]] = string.Join(",", args.Skip(1));
                    return Done;
                case "SET":
                    if (args[0].Equals("SPEED", StringComparison.OrdinalIgnoreCase))
                        Ramp(Number(args[1]), Number(args[1]), 0);
                    if (args[0].Equals("TEMP", StringComparison.OrdinalIgnoreCase))
                        stored["CNF 88"] = "0";
                    stored["SET " + args[0]] = args[1];
                    return Done;
                case "READ":
                    return Read(args[0].ToUpperInvariant());
                case "DISPZERO":
                    displacementAtZero = Angle(Elapsed());
                    return Done;
                case "DATACONF":
                    dataFlags = long.Parse(args[0], Invariant);
                    return Done;
                case "RAMPSPEED":
                    // start end mode time: a linear ramp of the speed over the time.
                    Ramp(Number(args[0]), Number(args[1]), Number(args[3]));
                    return Done;
                case "GTRAMP":
                    return Point();
                case "CONTROLNF":
                    // force tolerance gap-change-limits(µm) options: normal force control is on.
                    normalForceControl = string.Join(",", args);
                    gapMonitorMode = 2;
                    return Done;
                case "LASTCONTROLNF":
                    return normalForceControl;
                case "GAPMONOFF":
                    gapMonitorMode = 0;
                    return Done;
                case "GAPMONMODE":
                    return gapMonitorMode.ToString(Invariant);
                // It has no accessories: the electro- and magneto-rheology status requests (-1)
                // answer not ready and not connected, the microscope's status not fitted, and no
                // smart-swap ids are fitted.
                case "ER":
                case "MR":
                    return args[0] == "-1" ? "1,-1" : null;
                case "MS":
                    return "-1,-1,-1,-1,0,0,0,0,0";
                case "SMARTIDS":
                    return "0,0,0,0,0,0,0,0";
                // Oscillation: OSCTYPE sets its control (odd: strain, SET OAMP's displacement amplitude; even:
                // stress, SET OTORQUE's torque amplitude), SET FREQ its frequency (Hz). OSCTRIG starts it, OSCCHK
                // answers READY once it has, OSCREAD gives its point. HCLEAR and HRATIO set the harmonic table
                // and OSCWAVEPTS the waveform's points, which it does not record (the fundamental alone).
                case "OSCTYPE":
                    oscillationType = int.Parse(args[0], Invariant);
                    oscillating = false;
                    return Done;
                case "HCLEAR":
                case "HRATIO":
                case "OSCWAVEPTS":
                    return Done;
                case "OSCTRIG":
                    oscillating = true;
                    return Done;
                case "OSCABORT":
                    oscillating = false;
                    return Done;
                case "OSCCHK":
                    return oscillating ? "READY" : "BUSY";
                case "OSCREAD":
                    return Oscillation();
                case "OSCWAVE":
                    // Its waveform: a header of no points, which the program acknowledges with an "N".
                    waveformAcknowledgements = 1;
                    return "0,0,0";
                case "REPASPH":
                case "REPASPHB":
                    return RepeatedCreep(args.Select(Number).ToArray());
                case "PTBLK":
                    // The repeated creep's next points, up to the count asked for; NOT READY where it has no more.
                    var block = new List<string>();
                    while (block.Count < int.Parse(args[0], Invariant) && creepPoints.Count > 0)
                        block.Add(creepPoints.Dequeue());
                    if (block.Count < int.Parse(args[0], Invariant))
                        block.Add("NOT READY");
                    return string.Join("\r", block);
                case "PROGRAM":
                    return args[0] == "2" ? AmplitudeRamp(Number(args[1])) : null;
                case "FOBLK":
                    // A point's 10 cycles pass between two reads: the first finds none yet (NOT READY), each later one
                    // the point measured since; *END* after the last.
                    if (programPoints.Count == 0)
                        return "*END*";
                    string measured = programPoints.Dequeue();
                    return measured == null ? "NOT READY" : measured + "\rNOT READY";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The asphalt program's amplitude ramp of the Newtonian sample (its displacement for a strain of 1 given): the
        /// strain from 0.1 to 30 % over 3100 cycles at the program's 10 Hz, a point each 10 cycles, as OSCREAD's oscillation
        /// gives it (the sample's torque 90° ahead of the displacement, the inertia's opposed to it). Its points are all
        /// computed at once and read by FOBLK; it answers the frequency and the phase correction (none).
        /// </summary>
        private string AmplitudeRamp(double displacementPerStrain)
        {
            double frequency = 10, omega = 2 * Math.PI * frequency;
            double viscous = geometry.Count > 0 ? TorquePerVelocity * omega : 0, inertial = -Inertia * omega * omega;
            programPoints.Clear();
            programPoints.Enqueue(null); // none measured at its start
            for (int cycles = 10; cycles <= 3100; cycles += 10)
            {
                double displacement = (0.001 + (0.3 - 0.001) * cycles / 3100) * displacementPerStrain;
                programPoints.Enqueue(string.Join(",", Format(cycles / frequency), Format(viscous * displacement), Format(inertial * displacement), "0", Format(displacement)));
            }
            return Format(frequency) + ",0";
        }

        /// <summary>The inertia of its moving parts (kg·m²), which a free oscillation measures.</summary>
        public double Inertia { get; set; } = 1.8e-5;

        /// <summary>A line of GEOMWR's data: a section's item count, one of its items, or -1 after the last section.</summary>
        private string Geometry(string line)
        {
            if (geometryItemsLeft > 0)
            {
                geometry[geometry.Count - 1].Add(line);
                geometryItemsLeft--;
            }
            else if ((geometryItemsLeft = int.Parse(line, Invariant)) >= 0)
                geometry.Add(new List<string>());
            else
                return "OK\r" + Done + "\r"; // taken ("1" would refuse it)
            return string.Empty;
        }

        private string Read(string what)
        {
            double t = Elapsed();
            switch (what)
            {
                case "SPEED":
                    return Format(Velocity(t));
                case "SETSPEED":
                    return Format(rampTo);
                case "TORQUE":
                    return Format(TorquePerVelocity * Velocity(t));
                case "DISP":
                    return Format(Angle(t) - displacementAtZero);
                case "TEMP":
                case "SETTEMP":
                    return Stored("SET TEMP", "25");
                case "NF":
                    return "0";
                case "GAP":
                case "SETGAP":
                    return Stored("SET GAP", "1000");
                default:
                    // A set point it was sent, or a quantity it has no sensor for (no accessory fitted).
                    return Stored("SET " + what, "UNKNOWN");
            }
        }

        /// <summary>The data point now, one value for each DATACONF bit, in bit order.</summary>
        private string Point()
        {
            double t = Elapsed();
            double v = Velocity(t);
            return Point(t, TorquePerVelocity * v, v, Angle(t) - displacementAtZero);
        }

        /// <summary>A data point at the time, of the torque, velocity and displacement, at the set temperature and gap.</summary>
        private string Point(double t, double torque, double v, double displacement)
        {
            var values = new[]
            {
                t, Number(Read("TEMP")), torque, v, 0.0, displacement, Number(Read("GAP")),
            };
            var reply = new List<string>();
            for (int bit = 0; bit < 32; bit++)
            {
                if ((dataFlags & (1L << bit)) != 0)
                    reply.Add(Format(bit < values.Length ? values[bit] : Number(Read("TEMP"))));
            }
            return string.Join(",", reply);
        }

        /// <summary>
        /// A repeated creep (REPASPH torque creep-time recovery-time repeats zero-displacement; REPASPHB adds a
        /// multiplier and the repeats after which the torque is multiplied by it) of the Newtonian sample: each cycle
        /// the torque for the creep time, then none for the recovery time, the displacement zeroed at the first
        /// cycle's start (1). Its points, CreepSampling a second from the run's start, are all computed at once and
        /// read by PTBLK; it answers the creep's and the recovery's point counts.
        /// </summary>
        private string RepeatedCreep(double[] args)
        {
            int creep = (int)Math.Round(args[1] * CreepSampling), recovery = (int)Math.Round(args[2] * CreepSampling);
            double displacement = args[4] == 1 ? 0 : Angle(Elapsed()) - displacementAtZero, t = 0;
            creepPoints.Clear();
            for (int cycle = 0; cycle < args[3]; cycle++)
            {
                double torque = args.Length > 6 && cycle >= args[6] ? args[0] * args[5] : args[0];
                for (int point = 0; point < creep + recovery; point++)
                {
                    double applied = point < creep ? torque : 0, v = applied / TorquePerVelocity;
                    t += 1.0 / CreepSampling;
                    displacement += v / CreepSampling;
                    creepPoints.Enqueue(Point(t, applied, v, displacement));
                }
            }
            return creep.ToString(Invariant) + "," + recovery.ToString(Invariant);
        }

        /// <summary>The repeated creep's points a second.</summary>
        private const int CreepSampling = 10;

        private void Ramp(double from, double to, double seconds)
        {
            turned += Displacement(Elapsed());
            rampFrom = from;
            rampTo = to;
            rampTime = seconds;
            rampStart = DateTime.UtcNow;
        }

        private double Angle(double t) => turned + Displacement(t);

        private double Elapsed() => (DateTime.UtcNow - rampStart).TotalSeconds;

        private double Velocity(double t) => rampTime <= 0 || t >= rampTime ? rampTo : rampFrom + (rampTo - rampFrom) * t / rampTime;

        /// <summary>The angle turned since the ramp started (the integral of the velocity).</summary>
        private double Displacement(double t)
        {
            if (rampTime <= 0)
                return rampTo * t;
            double inRamp = Math.Min(t, rampTime);
            return rampFrom * inRamp + (rampTo - rampFrom) * inRamp * inRamp / (2 * rampTime) + rampTo * Math.Max(0, t - rampTime);
        }

        /// <summary>
        /// OSCREAD's point of the oscillation set: a line of its count and two flow values, then the frequency (Hz) and
        /// the cosine and sine parts of the torque (N·m) and displacement (rad) and the phase correlation (cycles). The
        /// sample is the Newtonian one of the speed ramps: its torque is TorquePerVelocity times the angular velocity,
        /// so in phase with the torque the displacement lags by 90°, its amplitude the torque's over TorquePerVelocity·ω.
        /// </summary>
        private string Oscillation()
        {
            double frequency = Number(Stored("SET FREQ", "1")), omega = 2 * Math.PI * frequency;
            // Per unit of displacement: the sample's torque, 90° ahead of the displacement, once a geometry holds one (its
            // GEOMWR data), and the torque that turns its Inertia, opposed to it (a stress amplitude gives the displacement
            // their sum needs).
            double viscous = geometry.Count > 0 ? TorquePerVelocity * omega : 0, inertial = -Inertia * omega * omega;
            double displacement = oscillationType % 2 == 1 ? Number(Stored("SET OAMP", "0")) : Number(Stored("SET OTORQUE", "0")) / Math.Sqrt(viscous * viscous + inertial * inertial);
            return "1,0,0\r" + string.Join(",", Format(frequency), Format(viscous * displacement), Format(inertial * displacement), "0", Format(displacement), "0");
        }

        private string Stored(string name, string otherwise) => stored.TryGetValue(name, out string value) ? value : otherwise;

        private static double Number(string text) => double.Parse(text, NumberStyles.Float, Invariant);

        private static string Format(double value) => value.ToString("R", Invariant);
    }
}
