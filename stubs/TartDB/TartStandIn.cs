// Stand-in for the ARES rheometers' TartDB engine (TartDB.dll of the G2, TartLibG3.dll of the G3;
// native libraries the tree lacks) and for the instrument it talks to (a device). Compiled into
// CalroVex in place of 023's and 169's NativeMethods (stubs/TartDB/G2NativeMethods.cs and
// G3NativeMethods.cs forward their entry points here). An instrument answers at an address once
// Start has been called for it; a client (TartInit with that address) then reads and writes its
// object store: typed objects (the catalogue gives each object's name, type and count; an object
// the catalogue does not name holds one 32-bit integer), registers, scalars, the opcode table and
// the sequencer's state. Reads answer with what was set. The sequencer runs the opcodes it was
// sent from the start command's address, one op per tick (a set op writes its register), then
// marks the run ended in its status object; an abort command ends a run at once. The G3 writes the
// run to its stream files in the instrument's record layout (121's TDBDefs): a zone record where a
// step sets its test type, a data record for each op run in a zone (with, where one is named, the
// step's value of a parameter its parameter block loads), and the end record when the run
// ends, counting the points and the zone in its acquisition table. Each change the
// instrument makes, each object a client pulls, and a timed subscription's object each period, is
// handed to the client's registered update trigger, as the engine's receive does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;

namespace CalroVex.Stubs.TartDB
{
    /// <summary>The object dictionary an instrument holds: names, types (TartCast numbers) and counts.</summary>
    public sealed class TartCatalogue
    {
        public readonly int[] Ids;
        readonly Func<int, string> names;
        readonly Dictionary<int, KeyValuePair<int, int>> types;
        readonly Dictionary<int, int[]> members;

        public TartCatalogue(int[] ids, Func<int, string> names, Dictionary<int, KeyValuePair<int, int>> types, Dictionary<int, int[]> members)
        {
            Ids = ids;
            this.names = names;
            this.types = types;
            this.members = members;
        }

        /// <summary>The member objects of a structure object (a table), in order.</summary>
        public int[] Members(int id) => members.TryGetValue(id, out var m) ? m : new int[0];

        public string Name(int id) => names(id) ?? string.Empty;
        public int Type(int id) => members.ContainsKey(id) ? Struct : types.TryGetValue(id, out var t) ? t.Key : Int32;
        public int Qty(int id) => types.TryGetValue(id, out var t) ? t.Value : 1;

        public const int Int8 = 1, UInt8 = 2, Int16 = 3, UInt16 = 4, Int32 = 5, UInt32 = 6, Int64 = 7, UInt64 = 8, Float = 9, Double = 10, Struct = 12, String = 15;

        public static int ElementSize(int type)
        {
            switch (type)
            {
                case Int8: case UInt8: return 1;
                case Int16: case UInt16: case String: return 2;
                case Int64: case UInt64: case Double: return 8;
                default: return 4;
            }
        }
    }

    /// <summary>The sequencer's commands, by the op ids the host sends them under.</summary>
    public sealed class TartSequencerOps
    {
        public int Start, Abort, StatusObjectId;
        /// <summary>Status bits: busy while a run goes, ended when it has stopped.</summary>
        public int Busy = 0x0001, Ended = 0x0010;
        /// <summary>The stream files (channel 0, 1) a run's records are written to, where the instrument keeps them; none for the G2.</summary>
        public string[] StreamFiles = new string[0];
        /// <summary>The register a step's test type is set in, which starts the step's zone; the objects a point holds; the objects counting the first stream's points, records and zone.</summary>
        public int TestTypeRegister = -1;
        public int[] PointObjects = new int[0], Counters = new int[0];
        /// <summary>Where set, the last point object is a float data channel holding the step's value of the parameter of this guid:
        /// the value the step's parameter block (the subroutine the step calls after setting its test type) loads in the register the
        /// block names for that guid.</summary>
        public Guid PointParameter;
    }

    /// <summary>A stand-in instrument at one address.</summary>
    public sealed class TartStandInInstrument
    {
        public const int OpSize = 48, RegSize = 16;
        public readonly string Address;
        public readonly TartCatalogue Catalogue;
        readonly TartSequencerOps ops;
        readonly object sync = new object();
        readonly Dictionary<int, byte[]> objects = new Dictionary<int, byte[]>();
        readonly SortedDictionary<int, byte[]> opcodes = new SortedDictionary<int, byte[]>();
        readonly Dictionary<int, byte[]> registers = new Dictionary<int, byte[]>();
        readonly Dictionary<long, double> scalars = new Dictionary<long, double>();
        internal readonly List<TartStandInContext> Clients = new List<TartStandInContext>();
        Timer runTimer;
        int pc;
        DateTime started;
        int zone, zoneFirst;
        float zoneValue;
        readonly long[] written = new long[2];

        /// <summary>A point of the first stream file: its zone, time in seconds from the start, values (the op's sequence number and id),
        /// the step's value of the point's parameter (TartSequencerOps.PointParameter) and where its record lies.</summary>
        public sealed class Point { public int Zone; public double Time; public int[] Values; public float Channel; public long Offset; }
        /// <summary>The points of the current or last run.</summary>
        public readonly List<Point> Recorded = new List<Point>();
        public int DataRecordSize => Unsafe.SizeOf<TdbDataDef>() + 4 * ops.PointObjects.Length;

        /// <summary>The commands the instrument was sent, in order, by op id (a test reads what was asked of it), and each one's first value.</summary>
        public readonly List<int> Commands = new List<int>(), CommandValues = new List<int>();
        /// <summary>How many ops of the current or last run were executed.</summary>
        public int OpsRun { get; private set; }
        /// <summary>The registers the run's set ops wrote: the script's variables (SetVar, SET_GLOBAL) and the step's parameters (the data loads), by register.</summary>
        public readonly Dictionary<int, double[]> Variables = new Dictionary<int, double[]>(), Parameters = new Dictionary<int, double[]>();
        public int TickMs = 20;

        static readonly Dictionary<string, TartStandInInstrument> instruments = new Dictionary<string, TartStandInInstrument>();

        TartStandInInstrument(string address, TartCatalogue catalogue, TartSequencerOps ops)
        {
            Address = address;
            Catalogue = catalogue;
            this.ops = ops;
        }

        /// <summary>Starts an instrument answering at address (G2 or G3 catalogue as given).</summary>
        public static TartStandInInstrument Start(string address, TartCatalogue catalogue, TartSequencerOps ops)
        {
            lock (instruments)
                return instruments[address] = new TartStandInInstrument(address, catalogue, ops);
        }

        public static void Stop(string address)
        {
            lock (instruments)
            {
                if (instruments.TryGetValue(address, out var i))
                    i.runTimer?.Dispose();
                instruments.Remove(address);
            }
        }

        internal static TartStandInInstrument At(string address)
        {
            lock (instruments)
                return address != null && instruments.TryGetValue(address, out var i) ? i : null;
        }

        byte[] Obj(int id)
        {
            if (!objects.TryGetValue(id, out var b))
                objects[id] = b = new byte[TartCatalogue.ElementSize(Catalogue.Type(id)) * Math.Max(1, Catalogue.Qty(id))];
            return b;
        }

        /// <summary>Copies count elements from ix on (byte size given) out of the object; 0, or -3 for a bad index.</summary>
        internal unsafe int Read(int id, int ix, int bytes, byte* dst)
        {
            lock (sync)
            {
                byte[] b = Obj(id);
                int off = Math.Max(0, ix) * TartCatalogue.ElementSize(Catalogue.Type(id));
                if (off > b.Length) return -3;
                int n = Math.Min(bytes, b.Length - off);
                Marshal.Copy(b, off, (IntPtr)dst, n);
                for (int i = n; i < bytes; i++) dst[i] = 0;
                return 0;
            }
        }

        internal unsafe int Write(int id, int ix, int bytes, byte* src)
        {
            lock (sync)
            {
                byte[] b = Obj(id);
                int off = Math.Max(0, ix) * TartCatalogue.ElementSize(Catalogue.Type(id));
                if (off >= b.Length) return -3;
                Marshal.Copy((IntPtr)src, b, off, Math.Min(bytes, b.Length - off));
                return 0;
            }
        }

        /// <summary>One element as a double, read in the object's own type.</summary>
        public unsafe double Value(int id, int ix)
        {
            byte* e = stackalloc byte[8];
            Read(id, ix, TartCatalogue.ElementSize(Catalogue.Type(id)), e);
            switch (Catalogue.Type(id))
            {
                case TartCatalogue.Int8: return *(sbyte*)e;
                case TartCatalogue.UInt8: return *e;
                case TartCatalogue.Int16: case TartCatalogue.String: return *(short*)e;
                case TartCatalogue.UInt16: return *(ushort*)e;
                case TartCatalogue.UInt32: return *(uint*)e;
                case TartCatalogue.Int64: return *(long*)e;
                case TartCatalogue.UInt64: return *(ulong*)e;
                case TartCatalogue.Float: return *(float*)e;
                case TartCatalogue.Double: return *(double*)e;
                default: return *(int*)e;
            }
        }

        /// <summary>Sets one element from a double, in the object's own type, and tells the clients.</summary>
        public unsafe void SetValue(int id, int ix, double v)
        {
            byte* e = stackalloc byte[8];
            Convert(v, Catalogue.Type(id), e);
            Write(id, ix, TartCatalogue.ElementSize(Catalogue.Type(id)), e);
            Changed(id, ix);
        }

        internal static unsafe void Convert(double v, int type, byte* dst)
        {
            switch (type)
            {
                case TartCatalogue.Int8: *(sbyte*)dst = (sbyte)v; break;
                case TartCatalogue.UInt8: *dst = (byte)v; break;
                case TartCatalogue.Int16: case TartCatalogue.String: *(short*)dst = (short)v; break;
                case TartCatalogue.UInt16: *(ushort*)dst = (ushort)v; break;
                case TartCatalogue.UInt32: *(uint*)dst = (uint)(long)v; break;
                case TartCatalogue.Int64: *(long*)dst = (long)v; break;
                case TartCatalogue.UInt64: *(ulong*)dst = (ulong)v; break;
                case TartCatalogue.Float: *(float*)dst = (float)v; break;
                case TartCatalogue.Double: *(double*)dst = v; break;
                default: *(int*)dst = (int)(long)v; break;
            }
        }

        void Changed(int id, int ix)
        {
            TartStandInContext[] clients;
            lock (Clients) clients = Clients.ToArray();
            foreach (var c in clients)
                c.FireUpdate(id, ix, ix);
        }

        internal int SaveOpcodes(int count, IntPtr src)
        {
            lock (sync)
                for (int i = 0; i < count; i++)
                {
                    byte[] op = new byte[OpSize];
                    Marshal.Copy(src + i * OpSize, op, 0, OpSize);
                    opcodes[BitConverter.ToInt32(op, 0)] = op;
                }
            return 0;
        }

        internal unsafe int GetOpcode(int seqNum, byte* dst)
        {
            lock (sync)
            {
                if (!opcodes.TryGetValue(seqNum, out var op)) return -2;
                Marshal.Copy(op, 0, (IntPtr)dst, OpSize);
                return 0;
            }
        }

        internal unsafe int SaveRegister(int seq, byte* src, int size)
        {
            lock (sync)
            {
                byte[] r = new byte[size];
                Marshal.Copy((IntPtr)src, r, 0, size);
                registers[seq] = r;
            }
            return 0;
        }

        internal unsafe int GetRegister(int seq, byte* dst, int size)
        {
            lock (sync)
            {
                registers.TryGetValue(seq, out var r);
                for (int i = 0; i < size; i++) dst[i] = r != null && i < r.Length ? r[i] : (byte)0;
            }
            return 0;
        }

        internal double Scalar(int id, int zone) { lock (sync) return scalars.TryGetValue((long)id << 32 | (uint)zone, out var v) ? v : double.NaN; }
        internal void SetScalar(int id, int zone, double v) { lock (sync) scalars[(long)id << 32 | (uint)zone] = v; }

        /// <summary>A command op (48 bytes: sequence, op id, flags, version, eight values): the sequencer's start and abort.</summary>
        internal int Command(IntPtr cmd)
        {
            int id = Marshal.ReadInt32(cmd, 4);
            int arg = Marshal.ReadInt32(cmd, 16);
            lock (sync) { Commands.Add(id); CommandValues.Add(arg); }
            if (id == ops.Start)
            {
                lock (sync)
                {
                    runTimer?.Dispose();
                    pc = arg;
                    OpsRun = 0;
                    Variables.Clear();
                    Parameters.Clear();
                    started = DateTime.UtcNow;
                    Recorded.Clear();
                    zone = -1;
                    written[0] = written[1] = 0;
                    foreach (string f in ops.StreamFiles)
                        File.WriteAllBytes(f, new byte[0]);
                }
                foreach (int counter in ops.Counters)
                    SetValue(counter, 0, 0);
                SetValue(ops.StatusObjectId, 0, ops.Busy);
                runTimer = new Timer(_ => Tick(), null, TickMs, TickMs);
            }
            else if (id == ops.Abort)
                EndRun();
            return 1;
        }

        void Tick()
        {
            bool more;
            lock (sync)
            {
                int next = opcodes.Keys.FirstOrDefault(k => k >= pc);
                more = opcodes.ContainsKey(next) && next >= pc;
                if (more)
                {
                    pc = next + 1;
                    OpsRun++;
                    Set(opcodes[next]);
                    Record(next, opcodes[next]);
                }
            }
            // The first stream's counters: its points, its records (each point one) and its zone.
            if (ops.Counters.Length == 3)
            {
                SetValue(ops.Counters[0], 0, Points(0));
                SetValue(ops.Counters[1], 0, Points(0));
                SetValue(ops.Counters[2], 0, Math.Max(zone, 0));
            }
            if (!more)
                EndRun();
        }

        // A set op: its first value packs the count (top byte) and the register; doubles follow a filler word, ints and floats follow it.
        void Set(byte[] op)
        {
            var v = Load(op, out int register, out bool variable);
            if (v != null)
                (variable ? Variables : Parameters)[register] = v;
        }

        // The values a set op sets and its register (null for another op); a variable is set by the script, a parameter loaded.
        static double[] Load(byte[] op, out int register, out bool variable)
        {
            var id = (OpId)BitConverter.ToInt32(op, 4);
            int w = BitConverter.ToInt32(op, 16);
            bool dbl = id == OpId.DsLg || id == OpId.LoadDataDouble, flt = id == OpId.DatSoT || id == OpId.LoadFloat;
            variable = id == OpId.SetVar || id == OpId.SET_GLOBAL;
            register = w & 0xFFFFFF;
            if (!dbl && !flt && !variable && id != OpId.Dat && id != OpId.LoadInt)
                return null;
            var v = new double[Math.Min((int)((uint)w >> 24), dbl ? 3 : 7)];
            for (int i = 0; i < v.Length; i++)
                v[i] = dbl ? BitConverter.ToDouble(op, 24 + 8 * i) : flt ? BitConverter.ToSingle(op, 20 + 4 * i) : BitConverter.ToInt32(op, 20 + 4 * i);
            return v;
        }

        // The step's value of the point's parameter: in the parameter block the step calls first after the op at seq, the value loaded
        // in the register that a cross-reference (a LoadData of kind 1: register, then the parameter's guid) names for the parameter.
        float StepValue(int seq)
        {
            int call = opcodes.Keys.FirstOrDefault(k => k > seq && (OpId)BitConverter.ToInt32(opcodes[k], 4) == OpId.CallSub);
            int block = call > seq ? BitConverter.ToInt32(opcodes[call], 16) : int.MaxValue, named = -1;
            foreach (var op in opcodes.Where(o => o.Key > block).Select(o => o.Value).TakeWhile(op => (OpId)BitConverter.ToInt32(op, 4) != OpId.RetSub))
            {
                if ((OpId)BitConverter.ToInt32(op, 4) == OpId.LoadData && BitConverter.ToInt32(op, 16) == 1 && new Guid(op.Skip(24).Take(16).ToArray()) == ops.PointParameter)
                    named = BitConverter.ToInt32(op, 20);
                else if (named >= 0 && Load(op, out int register, out _) is double[] v && register == named && v.Length > 0)
                    return (float)v[0];
            }
            return 0;
        }

        // Writes the op run to the first stream file: the op that sets a step's test type starts the step's zone (a zone
        // record of that test type, naming the objects of its points), any other op run in a zone is a point of it.
        void Record(int seq, byte[] op)
        {
            if (ops.StreamFiles.Length == 0)
                return;
            double t = (DateTime.UtcNow - started).TotalSeconds;
            var id = (OpId)BitConverter.ToInt32(op, 4);
            if ((id == OpId.SetVar || id == OpId.SET_GLOBAL) && (BitConverter.ToInt32(op, 16) & 0xFFFFFF) == ops.TestTypeRegister)
            {
                zoneFirst = Recorded.Count;
                zoneValue = ops.PointParameter == Guid.Empty ? 0 : StepValue(seq);
                Write(0, IdentType.Zone, t, Bytes(new TdbZoneSpecific { ZoneIndex = ++zone, FirstRecordIx = zoneFirst, Type = (int)Variables[ops.TestTypeRegister][0],
                    OffsetHere = written[0], Count = (byte)ops.PointObjects.Length }), ops.PointObjects);
            }
            else if (zone >= 0)
            {
                var p = new Point { Zone = zone, Time = t, Values = new[] { seq, (int)id }, Channel = zoneValue, Offset = written[0] };
                Write(0, IdentType.Data, t, Bytes(new TdbDataSpecific { PointIndex = Recorded.Count - zoneFirst, RecordIndex = Recorded.Count, ZoneIndex = zone }),
                    ops.PointParameter == Guid.Empty ? p.Values : p.Values.Concat(new[] { BitConverter.ToInt32(BitConverter.GetBytes(p.Channel), 0) }).ToArray());
                Recorded.Add(p);
            }
        }

        // Appends a record to a stream file: its header (kind, header and record sizes in words, time), its kind's part of
        // the header, then its values.
        void Write(int channel, IdentType kind, double time, byte[] part, int[] values)
        {
            int header = Unsafe.SizeOf<TdbRecordHeader>() + part.Length;
            var record = new byte[header + 4 * values.Length];
            Bytes(new TdbRecordHeader { Ident = (byte)kind, HdrSize = (byte)(header / 4), DataSize = (byte)(record.Length / 4), Time = time }).CopyTo(record, 0);
            part.CopyTo(record, Unsafe.SizeOf<TdbRecordHeader>());
            Buffer.BlockCopy(values, 0, record, header, 4 * values.Length);
            using (var f = new FileStream(ops.StreamFiles[channel], FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                f.Write(record, 0, record.Length);
            written[channel] += record.Length;
        }

        static byte[] Bytes<T>(T part) where T : struct
        {
            var b = new byte[Unsafe.SizeOf<T>()];
            MemoryMarshal.Write(b, ref part);
            return b;
        }

        public long Points(int channel) { lock (sync) return channel == 0 ? Recorded.Count : 0; }
        public Point RecordedPoint(long point) { lock (sync) return Recorded[(int)point]; }

        /// <summary>Splits a data record into its time, its values (up to cnt; a point's float object as a float) and its kind.</summary>
        public unsafe int Parse(byte* record, int cnt, float* data, double* time, byte* ident)
        {
            var h = (TdbRecordHeader*)record;
            *time = h->Time;
            int n = Math.Min(cnt, h->DataSize - h->HdrSize);
            for (int i = 0; i < n; i++)
                data[i] = h->Ident == (byte)IdentType.Data && i < ops.PointObjects.Length && Catalogue.Type(ops.PointObjects[i]) == TartCatalogue.Float
                    ? ((float*)(record + 4 * h->HdrSize))[i] : ((int*)(record + 4 * h->HdrSize))[i];
            *ident = h->Ident;
            return n;
        }

        // Ends the run; a run that was going ends its stream files with the end record.
        void EndRun()
        {
            Timer run;
            lock (sync)
            {
                run = runTimer;
                runTimer = null;
                for (int c = 0; run != null && c < ops.StreamFiles.Length; c++)
                    Write(c, IdentType.EndZone, (DateTime.UtcNow - started).TotalSeconds, new byte[0], new int[0]);
            }
            run?.Dispose();
            SetValue(ops.StatusObjectId, 0, ops.Ended);
        }
    }

    /// <summary>A client's context (the TDB_CONTEXT_DEF pointer the wrappers hold): its instrument and triggers.</summary>
    public sealed class TartStandInContext
    {
        /// <summary>A trigger function: int (context, object id, first index, last index).</summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int Trigger(IntPtr tcx, int objId, int iStart, int iEnd);

        // Mono hands back the delegate a function pointer was made from, whatever its type.
        sealed class Fn
        {
            readonly Delegate d;
            public Fn(IntPtr p) { d = Marshal.GetDelegateForFunctionPointer(p, typeof(Trigger)); }
            public int Invoke(IntPtr tcx, int objId, int iStart, int iEnd) => (int)d.DynamicInvoke(tcx, objId, iStart, iEnd);
        }

        static readonly Dictionary<IntPtr, TartStandInContext> contexts = new Dictionary<IntPtr, TartStandInContext>();
        public readonly IntPtr Handle;
        public readonly TartStandInInstrument Instrument;
        public readonly bool IsServer;
        /// <summary>The client's user id: 1 (the master) for the first client connected, then the next free one.</summary>
        public int Uid;
        readonly Dictionary<int, Fn>[] triggers = { new Dictionary<int, Fn>(), new Dictionary<int, Fn>(), new Dictionary<int, Fn>() };
        readonly Dictionary<int, int>[] registered = { new Dictionary<int, int>(), new Dictionary<int, int>(), new Dictionary<int, int>() };
        readonly Dictionary<int, uint> subscribed = new Dictionary<int, uint>();

        TartStandInContext(TartStandInInstrument instrument, bool isServer)
        {
            Handle = Marshal.AllocHGlobal(16);
            Instrument = instrument;
            IsServer = isServer;
        }

        /// <summary>A client of the instrument at serverIp (IntPtr.Zero where none answers there).</summary>
        public static IntPtr Init(string serverIp)
        {
            var instrument = TartStandInInstrument.At(serverIp);
            if (instrument == null)
                return IntPtr.Zero;
            var c = new TartStandInContext(instrument, false);
            lock (contexts) contexts[c.Handle] = c;
            lock (instrument.Clients)
            {
                c.Uid = Enumerable.Range(1, instrument.Clients.Count + 1).First(u => instrument.Clients.All(o => o.Uid != u));
                instrument.Clients.Add(c);
            }
            return c.Handle;
        }

        public static TartStandInContext Of(IntPtr tcx)
        {
            lock (contexts)
                return contexts.TryGetValue(tcx, out var c) ? c : throw new InvalidOperationException("No TartDB context");
        }

        public void Close()
        {
            lock (contexts) contexts.Remove(Handle);
            lock (Instrument.Clients) Instrument.Clients.Remove(this);
            lock (timed) { period?.Dispose(); period = null; }
        }

        public void SetTrigger(int type, int id, IntPtr func)
        {
            lock (triggers) triggers[type][id] = new Fn(func);
        }

        public void RegisterTrigger(int type, int objId, int trigId) { lock (triggers) registered[type][objId] = trigId; }

        /// <summary>Runs the update trigger bound to objId (slot 1 where the object has none).</summary>
        public void FireUpdate(int objId, int iStart, int iEnd)
        {
            Fn t;
            lock (triggers)
            {
                if (!registered[2].TryGetValue(objId, out int slot)) slot = 1;
                triggers[2].TryGetValue(slot, out t);
            }
            t?.Invoke(Handle, objId, iStart, iEnd);
        }

        public int FireTrigger(int type, int trigId, int objId, int iStart, int iEnd)
        {
            Fn t;
            lock (triggers) triggers[type].TryGetValue(trigId, out t);
            return t?.Invoke(Handle, objId, iStart, iEnd) ?? 0;
        }

        public void SetSubscribe(int objId, uint flags) { lock (subscribed) subscribed[objId] = flags; }
        public uint GetSubscribe(int objId) { lock (subscribed) return subscribed.TryGetValue(objId, out var f) ? f : 0; }

        /// <summary>
        /// A subscription with a timer (TartSubscribe): a timer that asks for a period (periodMs, above 0) has the instrument
        /// send the object each period from the subscription on, one that asks for none only as the object changes; a
        /// negative one ends it.
        /// </summary>
        public void Subscribe(int objId, int timer, int periodMs)
        {
            SetSubscribe(objId, timer < 0 ? 0u : 1u);
            lock (timed)
            {
                if (timer > 0 && periodMs > 0) timed[objId] = (periodMs, DateTime.UtcNow.AddMilliseconds(periodMs)); else timed.Remove(objId);
                period = period ?? new Timer(_ => Send());
                if (!sending) Arm();
            }
        }

        readonly Dictionary<int, (int Ms, DateTime Due)> timed = new Dictionary<int, (int Ms, DateTime Due)>();
        Timer period;
        bool sending;

        // Sets the timer for the next subscription due.
        void Arm()
        {
            if (period != null && timed.Count > 0)
                period.Change(Math.Max(0, (long)(timed.Values.Min(t => t.Due) - DateTime.UtcNow).TotalMilliseconds), Timeout.Infinite);
        }

        // Sends the objects of the timed subscriptions that are due and still subscribed while the instrument answers,
        // one after another (as the engine's receive does), then waits for the next due.
        void Send()
        {
            bool answering = TartStandInInstrument.At(Instrument.Address) == Instrument;
            int[] ids;
            lock (timed)
            {
                if (sending) return;
                if (!answering) { period?.Dispose(); period = null; return; }
                var now = DateTime.UtcNow;
                ids = timed.Where(t => t.Value.Due <= now).Select(t => t.Key).ToArray();
                foreach (int id in ids) timed[id] = (timed[id].Ms, now.AddMilliseconds(timed[id].Ms));
                ids = ids.Where(id => GetSubscribe(id) != 0).ToArray();
                sending = true;
            }
            foreach (int id in ids)
                FireUpdate(id, 0, Instrument.Catalogue.Qty(id) - 1);
            lock (timed)
            {
                sending = false;
                Arm();
            }
        }

        /// <summary>Copies a string into memory the caller frees with free (as the engine's returned strings are).</summary>
        public static IntPtr CString(string s) => s == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(s);

        /// <summary>The catalogue's names, kept for the life of the process (the string pool the engine hands out).</summary>
        static readonly Dictionary<string, IntPtr> pool = new Dictionary<string, IntPtr>();
        public static IntPtr Pooled(string s)
        {
            lock (pool)
            {
                if (!pool.TryGetValue(s, out var p))
                    pool[s] = p = Marshal.StringToHGlobalAnsi(s);
                return p;
            }
        }
    }
}
