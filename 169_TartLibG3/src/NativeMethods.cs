using System.Runtime.InteropServices;
using System.Security;

namespace TartLibG3
{
    /// <summary>
    /// Entry points of the native G3 TartDB engine (TartLibG3.dll, not in the tree). Every Tart
    /// call goes through here; the context pointer is created by TartInit and freed by
    /// delete.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe class NativeMethods
    {
        private const string TartDll = "TartLibG3.dll";

        /// <summary>
        /// Address of the native timeout counter; read through it to get the live count.
        /// </summary>
        public static int* Timeouts
        {
            get { return TartTimeouts(); }
        }

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        private static extern int* TartTimeouts();

        /// <summary>Process-wide switch for the lifeline messages the native side sends to the server.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartSetLifeLine(int enable);

        // ---- context and connection ----
        /// <summary>
        /// Creates a context. A null server address makes this process the server (local single
        /// host); otherwise it connects as a client of that server.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, BestFitMapping = false)]
        internal static extern TDB_CONTEXT_DEF* TartInit(string serverIp, string tartDir);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void delete(void* block, ulong size);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void free(void* memory);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartShutdown(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartDisconnectUser(TDB_CONTEXT_DEF* Tcx, int Uid, int Flags);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartOutbound(TDB_CONTEXT_DEF* Tcx, int MsgType, void* Arg1, void* Arg2, int Arg3, int Arg4);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool TartIsServer(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartGetUID(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint TartLogStat(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartSynchTime(TDB_CONTEXT_DEF* Tcx);

        // ---- files ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbReadStringPoolFile(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, BestFitMapping = false)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool TdbSetFilePath(TDB_CONTEXT_DEF* Tcx, string path);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbWipeClientData(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSerializeToFile(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbDeserializeFromFile(TDB_CONTEXT_DEF* Tcx);

        /// <summary>Returns the context's calibration file path (native-owned, not freed here).</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* TdbGetCalFileName(TDB_CONTEXT_DEF* Tcx);

        // ---- object dictionary ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetIndex(TDB_CONTEXT_DEF* Tcx, int ObjId, nint Type, nint Qty);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjCount(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjId(TDB_CONTEXT_DEF* Tcx, int Index);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjType(TDB_CONTEXT_DEF* Tcx, int ObjId);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjSize(TDB_CONTEXT_DEF* Tcx, int ObjId);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjQty(TDB_CONTEXT_DEF* Tcx, int ObjId);

        /// <summary>The object's name from the string pool (native-owned, not freed here).</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* TdbGetName(int ObjId);

        /// <summary>Number of member object ids of a structure object.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetStructObjQty(TDB_CONTEXT_DEF* Tcx, int ObjId);

        /// <summary>The member object id at Ix of a structure object.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetStructObjId(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetRegType(TDB_CONTEXT_DEF* Tcx, int RegId);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetRegParts(TDB_CONTEXT_DEF* Tcx, int RegId);

        // ---- values ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetInt(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetValue(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Arg1, int Arg2, void* Dst, int DstCast,
            nint Res1, nint Res2, nint Res3, nint Res4);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetArrayObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, void* Dst, int DstSize);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveArrayObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, void* Src, int SrcSize, int Who);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbIBitSet(TDB_CONTEXT_DEF* Tcx, int ObjId, int AndMask, int OrMask, int Who);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetOpcodeArray(TDB_CONTEXT_DEF* Tcx, int SeqNum, int Count, void* Dst);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetOpcode(TDB_CONTEXT_DEF* Tcx, int SeqNum, void* Dst);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveOpcode(TDB_CONTEXT_DEF* Tcx, void* Src);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveOpcodeArray(TDB_CONTEXT_DEF* Tcx, int Count, void* Src);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveBigRegister(TDB_CONTEXT_DEF* Tcx, int RegSeq, void* Src, int Size, int Who);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetBigRegister(TDB_CONTEXT_DEF* Tcx, int RegSeq, void* Dst, int Size);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveLocalCommand(TDB_CONTEXT_DEF* Tcx, void* Cmd);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveRemoteCommand(TDB_CONTEXT_DEF* Tcx, void* Cmd);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetScalarInt(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, int* Value, int* PtIndex, double* Time);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetScalarDouble(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, double* Value, int* PtIndex, double* Time);

        // ---- server traffic, subscriptions and triggers ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbPushObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int DstUid, int IxStart, int IxEnd);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartRequestObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int IxStart, int IxEnd,
            [MarshalAs(UnmanagedType.U1)] bool ForceFireTrigger);

        /// <summary>Refreshes the local copy of an object (elements IxStart..IxEnd) from the server.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbRefreshObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int IxStart, int IxEnd, int Flags);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartGetObjTxStatus(TDB_CONTEXT_DEF* Tcx, int ObjId, int IxStart, int IxEnd);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int Timer);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartUnSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TdbSetSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, uint Flags);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint TdbGetSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId);

        /// <summary>Installs a trigger function in slot TrigId of the given type (0 tx, 1 rx, 2 update).</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartSetTrigger(TDB_CONTEXT_DEF* Tcx, int TrigType, int TrigId, void* Func);

        /// <summary>Binds object ObjId to trigger slot TrigId of the given type.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartRegisterTrigger(TDB_CONTEXT_DEF* Tcx, int TrigType, int ObjId, int TrigId);

        /// <summary>Runs trigger slot TrigId of the given type once, as a test.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartTrigTest(TDB_CONTEXT_DEF* Tcx, int TrigType, int TrigId, int ObjId);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartFireTrigger(TDB_CONTEXT_DEF* Tcx, int TrigType, int TrigId, int ObjId, int ObjIndex, int IxStart, int IxEnd);

        // ---- trace and events ----
        /// <summary>Returns a newly allocated C string; the caller frees it with free.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* UnpackTraceOutput(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGoToFirstEvent(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbRewindEvent(TDB_CONTEXT_DEF* Tcx, int QtyEvents);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGoToLastEvent(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// Reads the next event; returns its text as a newly allocated C string (freed by the
        /// caller with free), or null when there is none.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* TdbGetNextEvent(TDB_CONTEXT_DEF* Tcx, int* EvtNote, int* EvtId, int PrnOpt, int* Severity, int* Category, long* FileTime);

        /// <summary>Formats an event record as text; newly allocated, freed by the caller with free.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* TdbGetEventString(TDB_CONTEXT_DEF* Tcx, int* EventRecord);

        // ---- zones and flat data ----

        /// <summary>
        /// Reads the zone and data information of a flat data point range on a channel: the data
        /// file offset and length of the range, its zone index, ident, interval, point time and zone
        /// record (ZoneSize bytes); EndPoint may be cut back to the last point available.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool TdbGetDataZoneInfo(TDB_CONTEXT_DEF* Tcx, int Channel, long StartPoint, long* EndPoint, int* ZoneIndex, byte* ZoneIdent,
            uint* Interval, double* PtTime, int* ZoneSize, int* ZoneRec, long* FileOffset, long* FileLength);

        /// <summary>
        /// Splits one raw data record (Cnt floats' worth) of point PointIndex into its floats, its
        /// point time and its ident.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbParseData(TDB_CONTEXT_DEF* Tcx, long PointIndex, byte* Record, int Cnt, float* Data, double* PtTime, byte* Ident);

        /// <summary>
        /// Formats the point at Point (DataCount values laid out as DataDef says) as one text line,
        /// its fields joined by Separators; Line gets a newly allocated C string (freed by the caller
        /// with free). Returns the start of the next point, or null when there is none.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, BestFitMapping = false)]
        internal static extern void* TdbParsePoint(TDB_CONTEXT_DEF* Tcx, void* Point, int DataCount, int* DataDef, string Separators, sbyte** Line);

        /// <summary>
        /// Fills Hdr with zone iZone's header and copies up to MaxIds of its data ids to DataIds;
        /// returns 0 on success.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetZoneBlock(TDB_CONTEXT_DEF* Tcx, int Channel, int Zone, TDB_ZONE_HDR* Hdr, int* DataIds, int MaxIds);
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
