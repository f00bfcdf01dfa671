// Stand-in for the entry points of the ARES G3's TartDB engine (TartLibG3.dll, not in the tree), which
// 169's NativeMethods.cs declares: the same class, built in its place, answering from the managed
// stand-in instrument of TartStandIn.cs. Its catalogue is the G3 table of contents (121's TocDef, whose
// first-commit objects it serves, with its acquisition table's counters; the geometry's strain and torque constants,
// TOCUserSWConstantStrainConstant and TOCUserSWConstantTorqueConstant, are the floats the motor control writes, and the
// stage's gap, TOC_GP_POS, a float in metres); the
// run's points are records of the instrument's stream files, which the wrapper reads over SFTP (stubs/TartDB/start
// serves them) and the program over TLS (AresG3FileServer.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Stubs.TartDB;

namespace CalroVex.Stubs.TartDB
{
    /// <summary>Starts and stops a stand-in ARES G3 at an address, writing its stream files under streamFolder.</summary>
    public static class AresG3StandIn
    {
        static readonly TocDef[] Counters = { TocDef.Numpoints_UDC, TocDef.Numrecords_UDC, TocDef.ZoneIndex_UDC };

        public static readonly TartCatalogue Catalogue = new TartCatalogue(
            Enum.GetValues(typeof(TocDef)).Cast<int>().Distinct().Where(i => i != 0).ToArray(),
            // An object is named by its TocDef and its id: the engine's own names are not in the tree, and a bare
            // TocDef name may be one of the program's scalars' names, which the instrument's scalars are not.
            id => (Enum.GetName(typeof(TocDef), id) ?? typeof(TartScalars).GetFields().FirstOrDefault(f => f.IsLiteral && (int)(TocDef)f.GetValue(null) == id)?.Name) + "_" + id,
            // The touchscreen's ten signal slots (006 LcdSignal): their scale, offset and value objects are floats.
            new Dictionary<int, KeyValuePair<int, int>>(Enumerable.Range(0, 10).SelectMany(i => new[] { TocDef.TOC_DEF_DMA_DISPLAY_001_SCALE_F, TocDef.TOC_DEF_DMA_DISPLAY_001_OFFSET_F, TocDef.TOC_DEF_DMA_DISPLAY_001_VALUE_F }
                .Select(td => (int)td + i)).ToDictionary(id => id, id => new KeyValuePair<int, int>(TartCatalogue.Float, 1)))
            {
                [(int)TocDef.OP_TBL] = new KeyValuePair<int, int>(TartCatalogue.Int32, 4000),
                [(int)TocDef.REG_TBL] = new KeyValuePair<int, int>(TartCatalogue.Int32, 4000),
                [(int)TocDef.INFODATE_SYNC] = new KeyValuePair<int, int>(TartCatalogue.UInt64, 1),
                [(int)TocDef.INFO_LOCATION] = new KeyValuePair<int, int>(TartCatalogue.String, 64),
                [(int)TocDef.INFO_SERIALNO] = new KeyValuePair<int, int>(TartCatalogue.String, 64),
                [(int)TocDef.DISP_TEST_STAT] = new KeyValuePair<int, int>(TartCatalogue.UInt32, 1),
                [(int)TocDef.DISP_CONFIG_STAT] = new KeyValuePair<int, int>(TartCatalogue.UInt32, 1),
                [(int)TocDef.DISP_TEST_STR] = new KeyValuePair<int, int>(TartCatalogue.String, 64),
                [(int)TocDef.SEQ1_INTSTAT] = new KeyValuePair<int, int>(TartCatalogue.Int32, 8),
                [(int)TocDef.SEQ1_FLTSTAT] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                // The phase correction's spline tables (float arrays, which the calibration scalars read).
                [(int)TocDef.cuSplineFreq] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                [(int)TocDef.cuSplinePhase] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                [(int)TocDef.cuSplinePhaseDer] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                [(int)TocDef.cuSplinePhaseDerNm] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                [(int)TocDef.cuSplinePhaseFreqNm] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                [(int)TocDef.cuSplinePhaseNm] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                [(int)TocDef.cuSplineStiffModulus] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                [(int)TocDef.cuSplineStiffModulusDer] = new KeyValuePair<int, int>(TartCatalogue.Float, 8),
                // What RunTest sends: the sample's page, test, sample and operator names, the display's step list
                // (text, and per step its time, points, index and options) and the geometry (its parameters and tools).
                [(int)TocDef.INFO_PAGENAME] = new KeyValuePair<int, int>(TartCatalogue.String, 64),
                [(int)TocDef.INFO_TESTNAME] = new KeyValuePair<int, int>(TartCatalogue.String, 64),
                [(int)TocDef.INFO_SAMPLE] = new KeyValuePair<int, int>(TartCatalogue.String, 64),
                [(int)TocDef.INFO_OPERATOR] = new KeyValuePair<int, int>(TartCatalogue.String, 64),
                [(int)TocDef.DISP_TEST_ZONE_TXT] = new KeyValuePair<int, int>(TartCatalogue.Int8, 1024),
                [(int)TocDef.DISP_TEST_ZONE_TIME] = new KeyValuePair<int, int>(TartCatalogue.Float, 32),
                [(int)TocDef.DISP_TEST_ZONE_POINTS] = new KeyValuePair<int, int>(TartCatalogue.Int32, 32),
                [(int)TocDef.DISP_TEST_ZONE_INDEX] = new KeyValuePair<int, int>(TartCatalogue.Int32, 32),
                [(int)TocDef.DISP_TEST_ZONE_OPT] = new KeyValuePair<int, int>(TartCatalogue.UInt32, 32),
                [(int)TocDef.INFO_GEOM] = new KeyValuePair<int, int>(TartCatalogue.Float, 16),
                [(int)TocDef.INFO_UPPERTOOLCOMPL] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                [(int)TocDef.INFO_LOWERTOOLCOMPL] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                [(int)TocDef.INFO_UPPERTOOLINERTIA] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                [(int)TocDef.INFO_LOWERTOOLINERTIA] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                [(int)TocDef.INFO_UPPERTOOLEXPANSION] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                [(int)TocDef.INFO_LOWERTOOLEXPANSION] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                [(int)TocDef.SP_TOOLMASS] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                // The geometry's strain and torque constants, which the motor control writes before a manual command (PushGeometry).
                [(int)TocDef.TOCUserSWConstantStrainConstant] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                [(int)TocDef.TOCUserSWConstantTorqueConstant] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                // The stage's gap, in metres (AresG3StageCntrl's ControlGap, which the motor control's factors take).
                [(int)TocDef.TOC_GP_POS] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
                // The display units the program pushes (DisplayUnitsHandler: a packed word), the step terminator's settings
                // (StepTerminator.ReBuildInfo: its flags and variables' ids, then its limit values) and the temperature a point records.
                [(int)TocDef.DISP_TRIOS_UNITS] = new KeyValuePair<int, int>(TartCatalogue.UInt32, 1),
                [(int)TocDef.StepTerminateData] = new KeyValuePair<int, int>(TartCatalogue.Int32, 10),
                [(int)TocDef.StepTerminateDataValues] = new KeyValuePair<int, int>(TartCatalogue.Float, 2),
                [(int)TocDef.TEMP_DATA] = new KeyValuePair<int, int>(TartCatalogue.Float, 1),
            },
            // The acquisition table: each stream's points, records and zone index.
            new Dictionary<int, int[]> { [(int)TocDef.SEQ1_TBL] = new[] { (int)TocDef.SEQ1_STAT }, [(int)TocDef.ACQ_TBL] = Counters.Concat(new[] { TocDef.Numpoints_SDC, TocDef.Numrecords_SDC, TocDef.ZoneIndex_SDC }).Cast<int>().ToArray() });

        /// <summary>Where the stream files of channels 1 and 2 lie below the served root.</summary>
        public const string StreamFolder = "media/mmcblk1p1";

        public static TartStandInInstrument Start(string address, string root)
        {
            string[] streamFiles = { Path.Combine(root, StreamFolder, "stream1Data.bin"), Path.Combine(root, StreamFolder, "stream2Data.bin") };
            var instrument = TartStandInInstrument.Start(address, Catalogue, new TartSequencerOps
            {
                Start = (int)OpId.Launch, Abort = (int)OpId.mStop, StatusObjectId = (int)TocDef.SEQ1_STAT, Busy = 0x01, Ended = 0x08,
                StreamFiles = streamFiles,
                // A step's zone starts where its test type is set; a point holds the op run (the sequencer's executing op's sequence number
                // and id) and the step's temperature (its data channel, TEMP_DATA: the temperature its parameters set).
                TestTypeRegister = (int)CalroVex.CommonComponents.InstrumentAresG3.ScriptRegDef.TestType,
                PointObjects = new[] { (int)TocDef.SEQ1_EXECPC, (int)TocDef.SEQ1_EXECOP, (int)TocDef.TEMP_DATA },
                PointParameter = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature,
                Counters = Counters.Cast<int>().ToArray()
            });
            AresG3FileServer.Start(address, streamFiles);
            // Switched on, its transducer is powered (both power bits of its status word, STAT_BITS_STEPPER).
            instrument.SetValue((int)TocDef.STAT_BITS_STEPPER, 0, 0x600);
            // The fastest rate it samples an experiment at, in points a second.
            instrument.SetValue((int)TocDef.ExpMaxRate, 0, 1000);
            return instrument;
        }

        public static void Stop(string address)
        {
            AresG3FileServer.Stop(address);
            TartStandInInstrument.Stop(address);
        }
    }
}

namespace TartLibG3
{
    internal static unsafe class NativeMethods
    {
        static TartStandInContext C(TDB_CONTEXT_DEF* tcx) => TartStandInContext.Of((IntPtr)tcx);
        static TartStandInInstrument I(TDB_CONTEXT_DEF* tcx) => C(tcx).Instrument;
        static int lifeLine;
        static readonly int* timeouts = (int*)Marshal.AllocHGlobal(4);

        // The counter of time-outs (TimeOutCnt) starts at 0: the stand-in always answers.
        static NativeMethods() { *timeouts = 0; }

        internal static void TartSetLifeLine(int enable) => lifeLine = enable;
        public static int* Timeouts { get { return timeouts; } }

        internal static TDB_CONTEXT_DEF* TartInit(string serverIp, string tartDir) => (TDB_CONTEXT_DEF*)TartStandInContext.Init(serverIp);
        internal static void delete(void* block, ulong size) => TartStandInContext.Of((IntPtr)block).Close();
        internal static void free(void* memory) => Marshal.FreeHGlobal((IntPtr)memory);
        internal static void TartShutdown(TDB_CONTEXT_DEF* Tcx) { }
        internal static void TartDisconnectUser(TDB_CONTEXT_DEF* Tcx, int Uid, int Flags) { }
        internal static int TartOutbound(TDB_CONTEXT_DEF* Tcx, int MsgType, void* Arg1, void* Arg2, int Arg3, int Arg4) => 0;
        internal static bool TartIsServer(TDB_CONTEXT_DEF* Tcx) => C(Tcx).IsServer;
        internal static int TartGetUID(TDB_CONTEXT_DEF* Tcx) => C(Tcx).Uid;
        /// <summary>7: logged on to the instrument.</summary>
        internal static uint TartLogStat(TDB_CONTEXT_DEF* Tcx) => 7;
        internal static void TartSynchTime(TDB_CONTEXT_DEF* Tcx) { }

        internal static int TdbReadStringPoolFile(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static bool TdbSetFilePath(TDB_CONTEXT_DEF* Tcx, string path) => true;
        internal static int TdbWipeClientData(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static int TdbSerializeToFile(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static int TdbDeserializeFromFile(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static sbyte* TdbGetCalFileName(TDB_CONTEXT_DEF* Tcx) => null;

        internal static int TdbGetIndex(TDB_CONTEXT_DEF* Tcx, int ObjId, nint Type, nint Qty) => Array.IndexOf(I(Tcx).Catalogue.Ids, ObjId) + 1;
        internal static int TdbGetObjCount(TDB_CONTEXT_DEF* Tcx) => I(Tcx).Catalogue.Ids.Length;
        internal static int TdbGetObjId(TDB_CONTEXT_DEF* Tcx, int Index) => I(Tcx).Catalogue.Ids[Index];
        internal static int TdbGetObjType(TDB_CONTEXT_DEF* Tcx, int ObjId) => I(Tcx).Catalogue.Type(ObjId);
        internal static int TdbGetObjSize(TDB_CONTEXT_DEF* Tcx, int ObjId) => ObjId == 1201 ? TartStandInInstrument.OpSize
            : ObjId == 1202 ? TartStandInInstrument.RegSize : TartCatalogue.ElementSize(I(Tcx).Catalogue.Type(ObjId)) * I(Tcx).Catalogue.Qty(ObjId);
        internal static int TdbGetObjQty(TDB_CONTEXT_DEF* Tcx, int ObjId) => I(Tcx).Catalogue.Qty(ObjId);
        internal static sbyte* TdbGetName(int ObjId) => (sbyte*)TartStandInContext.Pooled(AresG3StandIn.Catalogue.Name(ObjId));
        internal static int TdbGetStructObjQty(TDB_CONTEXT_DEF* Tcx, int ObjId) => I(Tcx).Catalogue.Members(ObjId).Length;
        internal static int TdbGetStructObjId(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix) => I(Tcx).Catalogue.Members(ObjId)[Ix];
        internal static int TdbGetRegType(TDB_CONTEXT_DEF* Tcx, int RegId) => TartCatalogue.Int32;
        internal static int TdbGetRegParts(TDB_CONTEXT_DEF* Tcx, int RegId) => 1;

        internal static int TdbGetInt(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix) => (int)I(Tcx).Value(ObjId, Ix);
        internal static int TdbGetValue(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Arg1, int Arg2, void* Dst, int DstCast,
            nint Res1, nint Res2, nint Res3, nint Res4)
        {
            TartStandInInstrument.Convert(I(Tcx).Value(ObjId, Ix), DstCast, (byte*)Dst);
            return 0;
        }
        internal static int TdbGetArrayObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, void* Dst, int DstSize) => I(Tcx).Read(ObjId, Ix, DstSize, (byte*)Dst);
        internal static int TdbSaveArrayObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, void* Src, int SrcSize, int Who) => I(Tcx).Write(ObjId, Ix, SrcSize, (byte*)Src);
        internal static int TdbIBitSet(TDB_CONTEXT_DEF* Tcx, int ObjId, int AndMask, int OrMask, int Who)
        {
            I(Tcx).SetValue(ObjId, 0, ((int)I(Tcx).Value(ObjId, 0) & AndMask) | OrMask);
            return 0;
        }
        internal static int TdbGetOpcodeArray(TDB_CONTEXT_DEF* Tcx, int SeqNum, int Count, void* Dst)
        {
            for (int i = 0; i < Count; i++)
                if (I(Tcx).GetOpcode(SeqNum + i, (byte*)Dst + i * TartStandInInstrument.OpSize) != 0) return -2;
            return 0;
        }
        internal static int TdbGetOpcode(TDB_CONTEXT_DEF* Tcx, int SeqNum, void* Dst) => I(Tcx).GetOpcode(SeqNum, (byte*)Dst);
        internal static int TdbSaveOpcode(TDB_CONTEXT_DEF* Tcx, void* Src) => I(Tcx).SaveOpcodes(1, (IntPtr)Src);
        internal static int TdbSaveOpcodeArray(TDB_CONTEXT_DEF* Tcx, int Count, void* Src) => I(Tcx).SaveOpcodes(Count, (IntPtr)Src);
        internal static int TdbSaveBigRegister(TDB_CONTEXT_DEF* Tcx, int RegSeq, void* Src, int Size, int Who) => I(Tcx).SaveRegister(RegSeq, (byte*)Src, Size);
        internal static int TdbGetBigRegister(TDB_CONTEXT_DEF* Tcx, int RegSeq, void* Dst, int Size) => I(Tcx).GetRegister(RegSeq, (byte*)Dst, Size);
        internal static int TdbSaveLocalCommand(TDB_CONTEXT_DEF* Tcx, void* Cmd) => I(Tcx).Command((IntPtr)Cmd);
        internal static int TdbSaveRemoteCommand(TDB_CONTEXT_DEF* Tcx, void* Cmd) => I(Tcx).Command((IntPtr)Cmd);
        internal static int TdbGetScalarInt(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, int* Value, int* PtIndex, double* Time)
        {
            double v = I(Tcx).Scalar(ScalarId, Zone);
            *Value = double.IsNaN(v) ? 0 : (int)v;
            return double.IsNaN(v) ? -2 : 0;
        }
        internal static int TdbGetScalarDouble(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, double* Value, int* PtIndex, double* Time)
        {
            *Value = I(Tcx).Scalar(ScalarId, Zone);
            return double.IsNaN(*Value) ? -2 : 0;
        }

        // Pushes land in the instrument's store as they are written; a pull hands the object to the update trigger.
        internal static int TdbPushObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int DstUid, int IxStart, int IxEnd) => 0;
        internal static void TartRequestObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int IxStart, int IxEnd, bool ForceFireTrigger) => C(Tcx).FireUpdate(ObjId, IxStart, IxEnd);
        internal static int TdbRefreshObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int IxStart, int IxEnd, int Flags) { C(Tcx).FireUpdate(ObjId, IxStart, IxEnd); return 0; }
        internal static int TartGetObjTxStatus(TDB_CONTEXT_DEF* Tcx, int ObjId, int IxStart, int IxEnd) => 0;
        internal static void TartSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int Timer) => C(Tcx).Subscribe(ObjId, Timer, PeriodMs(Timer));
        // The period a timer asks for, in ms: the one the wrapper names it for (TrigSub.Period0300: 300 ms); Aperiodic asks for none.
        static int PeriodMs(int timer) => Enum.GetName(typeof(TrigSub), timer) is string name && name.StartsWith("Period") ? int.Parse(name.Substring(6)) : 0;
        internal static void TartUnSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid) => C(Tcx).Subscribe(ObjId, -1, 0);
        internal static void TdbSetSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, uint Flags) => C(Tcx).SetSubscribe(ObjId, Flags);
        internal static uint TdbGetSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId) => C(Tcx).GetSubscribe(ObjId);
        internal static void TartSetTrigger(TDB_CONTEXT_DEF* Tcx, int TrigType, int TrigId, void* Func) => C(Tcx).SetTrigger(TrigType, TrigId, (IntPtr)Func);
        internal static void TartRegisterTrigger(TDB_CONTEXT_DEF* Tcx, int TrigType, int ObjId, int TrigId) => C(Tcx).RegisterTrigger(TrigType, ObjId, TrigId);
        internal static void TartTrigTest(TDB_CONTEXT_DEF* Tcx, int TrigType, int TrigId, int ObjId) => C(Tcx).FireTrigger(TrigType, TrigId, ObjId, 0, 0);
        internal static int TartFireTrigger(TDB_CONTEXT_DEF* Tcx, int TrigType, int TrigId, int ObjId, int ObjIndex, int IxStart, int IxEnd) =>
            C(Tcx).FireTrigger(TrigType, TrigId, ObjId, IxStart, IxEnd);

        // The instrument logs no events and no trace.
        internal static sbyte* UnpackTraceOutput(TDB_CONTEXT_DEF* Tcx) => null;
        internal static int TdbGoToFirstEvent(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static int TdbRewindEvent(TDB_CONTEXT_DEF* Tcx, int QtyEvents) => 0;
        internal static int TdbGoToLastEvent(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static sbyte* TdbGetNextEvent(TDB_CONTEXT_DEF* Tcx, int* EvtNote, int* EvtId, int PrnOpt, int* Severity, int* Category, long* FileTime) => null;
        internal static sbyte* TdbGetEventString(TDB_CONTEXT_DEF* Tcx, int* EventRecord) => null;

        // Zones are not kept; the run's points are data records of the stream files (TartStandInInstrument.Parse).
        internal static int TdbGetZoneBlock(TDB_CONTEXT_DEF* Tcx, int Channel, int Zone, TDB_ZONE_HDR* Hdr, int* DataIds, int MaxIds)
        {
            *Hdr = default(TDB_ZONE_HDR);
            return -2;
        }

        internal static bool TdbGetDataZoneInfo(TDB_CONTEXT_DEF* Tcx, int Channel, long StartPoint, long* EndPoint, int* ZoneIndex, byte* ZoneIdent,
            uint* Interval, double* PtTime, int* ZoneSize, int* ZoneRec, long* FileOffset, long* FileLength)
        {
            var i = I(Tcx);
            long n = i.Points(Channel);
            *ZoneIndex = 0;
            *ZoneIdent = 0;
            *Interval = (uint)i.TickMs;
            *ZoneSize = 0;
            if (StartPoint < 0 || StartPoint >= n)
                return false;
            // The points asked for in the start point's zone, whose data records follow each other.
            var first = i.RecordedPoint(StartPoint);
            long end = StartPoint;
            while (end < Math.Min(*EndPoint, n - 1) && i.RecordedPoint(end + 1).Zone == first.Zone)
                end++;
            *EndPoint = end;
            *ZoneIndex = first.Zone;
            *PtTime = first.Time;
            *FileOffset = first.Offset;
            *FileLength = (end - StartPoint + 1) * i.DataRecordSize;
            return true;
        }

        internal static int TdbParseData(TDB_CONTEXT_DEF* Tcx, long PointIndex, byte* Record, int Cnt, float* Data, double* PtTime, byte* Ident) =>
            I(Tcx).Parse(Record, Cnt, Data, PtTime, Ident);

        internal static void* TdbParsePoint(TDB_CONTEXT_DEF* Tcx, void* Point, int DataCount, int* DataDef, string Separators, sbyte** Line)
        {
            *Line = null;
            return null;
        }
    }

    /// <summary>
    /// Native zone header as TdbGetZoneBlock fills it (the fields of ZoneBlock without the id array).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct TDB_ZONE_HDR
    {
        public int ZoneNumber;
        public byte Ident;
        public uint Flags;
        public double DTime;
        public long StartIx;
        public long EndIx;
        public long PtCnt;
        public int TestType;
        public ushort ZoneOpt;
        public byte ZoneOpt2;
        public int ToDLo;
        public int ToDHi;
        public int DataLen;
        public int DataRowSize;
        public int ZoneRecordSize;
        public long OffsetHere;
    }
}
