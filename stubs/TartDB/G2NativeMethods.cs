// Stand-in for the entry points of the ARES G2's TartDB engine (TartDB.dll, not in the tree), which
// 023's NativeMethods.cs declares: the same class, built in its place, answering from the managed
// stand-in instrument of TartStandIn.cs. Its catalogue is the G2 table of contents (143's TocDef):
// the names are the member names, the types of the objects the connect, set-up, run, real-time and
// manual motor paths read or write in another form than one 32-bit integer are listed below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Stubs.TartDB;

namespace CalroVex.Stubs.TartDB
{
    /// <summary>Starts and stops a stand-in ARES G2 at an address.</summary>
    public static class AresG2StandIn
    {
        static readonly Dictionary<int, KeyValuePair<int, int>> types = new Dictionary<int, KeyValuePair<int, int>>
        {
            [(int)TocDef.OP_TBL_1] = T(TartCatalogue.Int32, 4000),
            [(int)TocDef.REG_TBL] = T(TartCatalogue.Int32, 4000),
            [(int)TocDef.INFODATE_SYNC] = T(TartCatalogue.UInt64, 1),
            [(int)TocDef.TOC09_TV_INSTR_TEXT_S] = T(TartCatalogue.String, 64),
            [(int)TocDef.TOC09_ACT_ISTAT] = T(TartCatalogue.Int32, 8),
            [(int)TocDef.TOC09_ACT_FSTAT] = T(TartCatalogue.Float, 8),
            [(int)TocDef.GAP_GEOMETRY_DIMS] = T(TartCatalogue.Float, 16),
            [(int)TocDef.GAP_THERMAL_EXP_COEF] = T(TartCatalogue.Float, 1),
            [(int)TocDef.GAP_SET_TEMP_C] = T(TartCatalogue.Float, 1),
            [(int)TocDef.GAP_COMPLIANCE_BC_MPN] = T(TartCatalogue.Float, 1),
            [(int)TocDef.GAP_COMPLIANCE2_BC_MPN] = T(TartCatalogue.Float, 1),
            [(int)TocDef.GAP_MOI_BC_G] = T(TartCatalogue.Float, 1),
            [(int)TocDef.GAP_UPPER_HEAD_LOW_MOI_BC_GM2] = T(TartCatalogue.Float, 1),
            [(int)TocDef.SS_GEO_MASS_G] = T(TartCatalogue.Float, 1),
            [(int)TocDef.SamplePhase] = T(TartCatalogue.Float, 1),
            [(int)TocDef.LastDrivePhase] = T(TartCatalogue.Float, 1),
            [(int)TocDef.TestInfo_TestName] = T(TartCatalogue.String, 64),
            // The stage's gap, in millimetres (AresG2StageCntrl pulls it as a float).
            [(int)TocDef.TOC_GAP] = T(TartCatalogue.Float, 1),
            // The stage's largest slew and step (AresG2StageCntrl reads them as floats).
            [(int)TocDef.TOC_GAP_MAX_SLEW] = T(TartCatalogue.Float, 1),
            [(int)TocDef.TOC_GAP_MAX_STEP] = T(TartCatalogue.Float, 1),
            // The geometry's strain and stress constants, which the motor control writes as floats before a manual command (PushGeometry).
            [(int)TocDef.strainconstanthw] = T(TartCatalogue.Float, 1),
            [(int)TocDef.stressconstanthw] = T(TartCatalogue.Float, 1),
        };

        static KeyValuePair<int, int> T(int type, int qty) => new KeyValuePair<int, int>(type, qty);

        static AresG2StandIn()
        {
            // The DMA touchscreen's ten signal slots (215 LcdSignal): their scale, offset and value objects are floats.
            for (int id = 6980; id < 7040; id++)
                types[id] = T(TartCatalogue.Float, 1);
            // The temperature offsets' tables are float arrays: the legacy tables, and each enhanced table's measured temperatures and offsets.
            foreach (var td in new[] { TocDef.toc_TempOffsetTblUTemp, TocDef.toc_TempOffsetTblUOffset, TocDef.toc_TempOffsetTblLTemp, TocDef.toc_TempOffsetTblLOffset,
                TocDef.toc_TempOffsetTblATemp, TocDef.toc_TempOffsetTblAOffset, TocDef.toc_TempOffsetTblPELTTemp, TocDef.toc_TempOffsetTblPELTOffset,
                TocDef.toc_TempOffsetTblImmTemp, TocDef.toc_TempOffsetTblImmOffset })
                types[(int)td] = T(TartCatalogue.Float, 16);
            foreach (int set in offsetSets)
                for (int k = 0; k < 15; k++)
                    types[set + 3 * k + 1] = types[set + 3 * k + 2] = T(TartCatalogue.Float, 16);
        }

        // The enhanced temperature offset tables (198 TempOffsetHelper): each of the four sets' 15 tables takes three ids from the set's
        // base (its info word, measured temperatures and offsets).
        static readonly int[] offsetSets = { (int)TocDef.toc_EHP0044TempInfo, (int)TocDef.toc_EHP0050TempInfo, (int)TocDef.toc_SaTempInfo, (int)TocDef.toc_SbTempInfo };

        public static readonly TartCatalogue Catalogue = new TartCatalogue(
            Enum.GetValues(typeof(TocDef)).Cast<int>().Distinct().Where(i => i != 0).ToArray(),
            id => Enum.GetName(typeof(TocDef), id), types,
            new Dictionary<int, int[]> { [(int)TocDef.SEQ1_TBL] = new[] { (int)TocDef.SEQ_1_STAT }, [(int)TocDef.ACQ_TBL] = new int[0] });

        public static TartStandInInstrument Start(string address) =>
            TartStandInInstrument.Start(address, Catalogue, new TartSequencerOps
                { Start = (int)OpId.OpLbStart, Abort = (int)OpId.abort, StatusObjectId = (int)TocDef.SEQ_1_STAT });

        public static void Stop(string address) => TartStandInInstrument.Stop(address);
    }
}

namespace TartDB
{
    internal static unsafe class NativeMethods
    {
        static TartStandInContext C(TDB_CONTEXT_DEF* tcx) => TartStandInContext.Of((IntPtr)tcx);
        static TartStandInInstrument I(TDB_CONTEXT_DEF* tcx) => C(tcx).Instrument;
        static int lifeLine;
        static readonly int* timeouts = (int*)Marshal.AllocHGlobal(4);

        // The counter of time-outs (TimeOutCnt) starts at 0: the stand-in always answers.
        static NativeMethods() { *timeouts = 0; }

        public static bool llEnable { get { return lifeLine != 0; } set { lifeLine = value ? 1 : 0; } }
        public static int* Timeouts { get { return timeouts; } }

        internal static TDB_CONTEXT_DEF* TartInit(string serverIp, string tartDir) => (TDB_CONTEXT_DEF*)TartStandInContext.Init(serverIp);
        internal static int TartInitFrom(TDB_CONTEXT_DEF* Tcx, TDB_CONTEXT_DEF* fromTcx) => 0;
        internal static void delete(void* block) => TartStandInContext.Of((IntPtr)block).Close();
        internal static void free(void* memory) => Marshal.FreeHGlobal((IntPtr)memory);
        internal static void ISEInit(TDB_CONTEXT_DEF* Tcx) { }
        internal static int ISEMain(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static void ISETerminate() { }
        internal static void TartShutdown(TDB_CONTEXT_DEF* Tcx) { }
        internal static void TartDisconnectUser(TDB_CONTEXT_DEF* Tcx, int Uid, int Flags) { }
        internal static int TartOutbound(TDB_CONTEXT_DEF* Tcx, int MsgType, int DstUid, int Arg1, int Arg2, int Arg3) => 0;
        internal static bool TartIsServer(TDB_CONTEXT_DEF* Tcx) => C(Tcx).IsServer;
        internal static int TartGetUID(TDB_CONTEXT_DEF* Tcx) => C(Tcx).Uid;
        /// <summary>7: logged on to the instrument.</summary>
        internal static uint TartLogStat(TDB_CONTEXT_DEF* Tcx) => 7;
        internal static void TartSynchTime(TDB_CONTEXT_DEF* Tcx) { }
        internal static int TdbGetSeconds(int Flags) => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        internal static void UpdateTimeInfo(TDB_CONTEXT_DEF* Tcx, int TestTimeNow) { }

        internal static int TdbReadStringPoolFile(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static bool TdbSetFilePath(TDB_CONTEXT_DEF* Tcx, string path) => true;
        internal static int TdbWipeClientData(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static int TdbSerializeToFile(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static int TdbDeserializeFromFile(TDB_CONTEXT_DEF* Tcx) => 0;
        internal static sbyte* TdbGetCalFileName(TDB_CONTEXT_DEF* Tcx) => null;

        internal static int TdbGetIndex(TDB_CONTEXT_DEF* Tcx, int ObjId, void* Type, void* Qty) => Array.IndexOf(I(Tcx).Catalogue.Ids, ObjId) + 1;
        internal static int TdbGetObjCount(TDB_CONTEXT_DEF* Tcx) => I(Tcx).Catalogue.Ids.Length;
        internal static int TdbGetObjId(TDB_CONTEXT_DEF* Tcx, int Index) => I(Tcx).Catalogue.Ids[Index];
        internal static int TdbGetObjType(TDB_CONTEXT_DEF* Tcx, int ObjId) => I(Tcx).Catalogue.Type(ObjId);
        internal static int TdbGetObjSize(TDB_CONTEXT_DEF* Tcx, int ObjId) => ObjId == 1201 ? TartStandInInstrument.OpSize
            : ObjId == 1202 ? TartStandInInstrument.RegSize : TartCatalogue.ElementSize(I(Tcx).Catalogue.Type(ObjId)) * I(Tcx).Catalogue.Qty(ObjId);
        internal static int TdbGetObjQty(TDB_CONTEXT_DEF* Tcx, int ObjId) => I(Tcx).Catalogue.Qty(ObjId);
        internal static sbyte* TdbGetName(int ObjId) => (sbyte*)TartStandInContext.Pooled(AresG2StandIn.Catalogue.Name(ObjId));
        internal static int TdbGetStructObjQty(TDB_CONTEXT_DEF* Tcx, int ObjId) => I(Tcx).Catalogue.Members(ObjId).Length;
        internal static int TdbGetStructObjId(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix) => I(Tcx).Catalogue.Members(ObjId)[Ix];
        internal static int TdbGetRegType(TDB_CONTEXT_DEF* Tcx, int RegId) => TartCatalogue.Int32;
        internal static int TdbGetRegParts(TDB_CONTEXT_DEF* Tcx, int RegId) => 1;

        internal static int TdbGetInt(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix) => (int)I(Tcx).Value(ObjId, Ix);
        internal static int TdbGetValue(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Arg1, int Arg2, void* Dst, int DstCast,
            void* Res1, void* Res2, void* Res3, void* Res4)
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
        internal static int TdbSaveScalarInt(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, int Value) { I(Tcx).SetScalar(ScalarId, Zone, Value); return 0; }
        internal static int TdbSaveScalarDouble(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, double Value) { I(Tcx).SetScalar(ScalarId, Zone, Value); return 0; }

        // Pushes land in the instrument's store as they are written; a pull hands the object to the update trigger.
        internal static int TdbPushObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int DstUid, int IxStart, int IxEnd) => 0;
        internal static void TartRequestObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int IxStart, int IxEnd) => C(Tcx).FireUpdate(ObjId, IxStart, IxEnd);
        internal static int TartGetObjTxStatus(TDB_CONTEXT_DEF* Tcx, int ObjId, int IxStart, int IxEnd) => 0;
        internal static void TartSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int Timer) => C(Tcx).SetSubscribe(ObjId, 1);
        internal static void TartUnSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid) => C(Tcx).SetSubscribe(ObjId, 0);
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

        // No zones are recorded in the client's flat data.
        internal static bool CheckZoneRecords(TDB_CONTEXT_DEF* Tcx) => false;
        internal static void TdbFlatDataFree(TDB_CONTEXT_DEF* Tcx) { }
        internal static int TdbGetZoneBlock(TDB_CONTEXT_DEF* Tcx, int Channel, int Zone, TDB_ZONE_HDR* Hdr, int* DataIds, int MaxIds)
        {
            *Hdr = default(TDB_ZONE_HDR);
            return -2;
        }
        internal static int TdbGetFlatDataRow(TDB_CONTEXT_DEF* Tcx, int PointIndex, int* Zone, byte* Ident, uint* Interval, double* PtTime,
            int* DataBytes, float* DataBuf, int* ZoneBytes, int* ZoneBuf) => -2;

        internal static double calculate_ks(int GeomMode, float* gf) => double.NaN;
        internal static double calculate_kt(int GeomMode, float* gf) => double.NaN;
        internal static double calculate_kn(int GeomMode, float* gf) => double.NaN;
        internal static double calculate_ksn(int GeomMode, float* gf) => double.NaN;
        internal static int calculate_ks_kt_dma(int GeomMode, float Poisson, float* gf, double* ks, double* kt) => -1;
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
