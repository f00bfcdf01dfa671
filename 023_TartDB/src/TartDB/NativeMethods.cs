/*
 * Declares the calls into the native TartDB engine that managed code makes, all with the Cdecl
 * convention. Most take the opaque context pointer that TartInit returns, so a caller creates a
 * context first and passes that same pointer to every later call. The lifeline and timeout calls,
 * TdbGetSeconds, TdbGetName, ISETerminate and the geometry calculations take no context at all.
 * Strings come back as sbyte pointers that are either native-owned, so callers only copy them, or
 * newly allocated, so callers copy them and then release them with free. TDB_ZONE_HDR is filled by
 * native code, so its field order and types have to match the native header exactly.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace TartDB
{
    /// <summary>
    /// Entry points of the native TartDB engine (TartDB.dll, not in the tree). Every Tart and
    /// TartISE call goes through here; the context pointer is created by TartInit and freed by
    /// delete.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe class NativeMethods
    {
        /// <summary>
        /// Every DllImport below names this constant, so renaming the library means changing only
        /// this value.
        /// </summary>
        private const string TartDll = "TartDB.dll";

        /// <summary>
        /// Process-wide switch for the lifeline messages the native side sends to the server.
        /// </summary>
        public static bool llEnable
        {
            // The native flag is an int, and any nonzero value reads as enabled, not just 1.
            get { return TartGetLifeLine() != 0; }
            // The bool becomes exactly 1 or 0 for the native int parameter.
            set { TartSetLifeLine(value ? 1 : 0); }
        }

        /// <summary>
        /// Address of the native timeout counter; read through it to get the live count.
        /// </summary>
        public static int* Timeouts
        {
            // Only the address is returned. A caller that wants a later count must dereference the
            // pointer again, because a copied int will not change.
            get { return TartTimeouts(); }
        }

        /// <summary>
        /// These three imports are private, so other code reaches them only through the llEnable
        /// and Timeouts properties above.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        private static extern int TartGetLifeLine();

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        private static extern void TartSetLifeLine(int enable);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        private static extern int* TartTimeouts();

        // ---- context, iSE and connection ----
        /// <summary>
        /// Creates a context. A null server address makes this process the server (local single
        /// host); otherwise it connects as a client of that server.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, BestFitMapping = false)]
        internal static extern TDB_CONTEXT_DEF* TartInit(string serverIp, string tartDir);

        /// <summary>Copies the connection set-up of another context into this one.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartInitFrom(TDB_CONTEXT_DEF* Tcx, TDB_CONTEXT_DEF* fromTcx);

        /// <summary>
        /// The context from TartInit is released here. Once it is released, that pointer must not
        /// be passed to any other entry point in this class.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void delete(void* block);

        /// <summary>
        /// Releases the strings that UnpackTraceOutput, TdbGetNextEvent and TdbGetEventString
        /// allocate. Do not pass it the native-owned pointers from TdbGetCalFileName or TdbGetName.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void free(void* memory);

        /// <summary>
        /// ISEInit and ISEMain take a context, so a context from TartInit must exist before either
        /// is called.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ISEInit(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ISEMain(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// Unlike its two siblings, this call takes no context pointer.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ISETerminate();

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartShutdown(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartDisconnectUser(TDB_CONTEXT_DEF* Tcx, int Uid, int Flags);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartOutbound(TDB_CONTEXT_DEF* Tcx, int MsgType, int DstUid, int Arg1, int Arg2, int Arg3);

        /// <summary>
        /// The return value is marshalled as a one-byte bool (U1). Without that attribute the
        /// marshaller would expect a four-byte Win32 BOOL and read the wrong width.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool TartIsServer(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartGetUID(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint TartLogStat(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartSynchTime(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// Takes only flags and no context, so any thread can call it before a context exists.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetSeconds(int Flags);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void UpdateTimeInfo(TDB_CONTEXT_DEF* Tcx, int TestTimeNow);

        // ---- files ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbReadStringPoolFile(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// The path is converted to the system ANSI code page. With best-fit mapping off,
        /// characters that have no exact match become question marks rather than look-alike
        /// characters. The result is again a one-byte bool.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, BestFitMapping = false)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool TdbSetFilePath(TDB_CONTEXT_DEF* Tcx, string path);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbWipeClientData(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSerializeToFile(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// Tart.LoadCalFile calls this and returns its int result unchanged.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbDeserializeFromFile(TDB_CONTEXT_DEF* Tcx);

        /// <summary>Returns the context's calibration file path (native-owned, not freed here).</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* TdbGetCalFileName(TDB_CONTEXT_DEF* Tcx);

        // ---- object dictionary ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetIndex(TDB_CONTEXT_DEF* Tcx, int ObjId, void* Type, void* Qty);

        /// <summary>
        /// TdbGetObjId turns a dictionary index into an object id. The other dictionary queries
        /// below take that id, not the index.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjCount(TDB_CONTEXT_DEF* Tcx);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjId(TDB_CONTEXT_DEF* Tcx, int Index);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetObjType(TDB_CONTEXT_DEF* Tcx, int ObjId);

        /// <summary>
        /// Tart's constructor calls this for objects 1201 and 1202 to learn the opcode and register
        /// sizes.
        /// </summary>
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

        /// <summary>
        /// These take a register id rather than an object id.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetRegType(TDB_CONTEXT_DEF* Tcx, int RegId);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetRegParts(TDB_CONTEXT_DEF* Tcx, int RegId);

        // ---- values ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetInt(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix);

        /// <summary>
        /// Every void pointer here is handed straight to native code. Any managed buffer must stay
        /// pinned for the whole call.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetValue(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Arg1, int Arg2, void* Dst, int DstCast,
            void* Res1, void* Res2, void* Res3, void* Res4);

        /// <summary>
        /// Dst must be large enough for Count elements starting at Ix.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetArrayObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, void* Dst, int DstSize);

        /// <summary>
        /// Judging by the Tart setters, SrcSize is the size in bytes of one element: they pass 2
        /// for a short and 8 for a long or ulong, with Who set to 0.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveArrayObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int Ix, int Count, void* Src, int SrcSize, int Who);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbIBitSet(TDB_CONTEXT_DEF* Tcx, int ObjId, int AndMask, int OrMask, int Who);

        /// <summary>
        /// Dst receives Count opcodes starting at SeqNum, so it needs room for that many.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetOpcodeArray(TDB_CONTEXT_DEF* Tcx, int SeqNum, int Count, void* Dst);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetOpcode(TDB_CONTEXT_DEF* Tcx, int SeqNum, void* Dst);

        /// <summary>
        /// The single-opcode save and the array save are wrapped by the two SetOpCode overloads in
        /// Tart.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveOpcode(TDB_CONTEXT_DEF* Tcx, void* Src);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveOpcodeArray(TDB_CONTEXT_DEF* Tcx, int Count, void* Src);

        /// <summary>
        /// Size is the number of bytes in Src. The read below takes a matching size for Dst.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveBigRegister(TDB_CONTEXT_DEF* Tcx, int RegSeq, void* Src, int Size, int Who);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetBigRegister(TDB_CONTEXT_DEF* Tcx, int RegSeq, void* Dst, int Size);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveLocalCommand(TDB_CONTEXT_DEF* Tcx, void* Cmd);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveRemoteCommand(TDB_CONTEXT_DEF* Tcx, void* Cmd);

        /// <summary>
        /// Value, PtIndex and Time are written through the pointers, so each must point to writable
        /// memory.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetScalarInt(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, int* Value, int* PtIndex, double* Time);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetScalarDouble(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, double* Value, int* PtIndex, double* Time);

        /// <summary>
        /// The saves take their value directly, with no pointers.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveScalarInt(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, int Value);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbSaveScalarDouble(TDB_CONTEXT_DEF* Tcx, int ScalarId, int Zone, double Value);

        // ---- server traffic, subscriptions and triggers ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbPushObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int DstUid, int IxStart, int IxEnd);

        /// <summary>
        /// Request, transfer status and push all name an index range from IxStart to IxEnd within
        /// the object.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartRequestObject(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int IxStart, int IxEnd);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartGetObjTxStatus(TDB_CONTEXT_DEF* Tcx, int ObjId, int IxStart, int IxEnd);

        /// <summary>
        /// A subscription names both the object and the uid of the sender it is taken from.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid, int Timer);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TartUnSubscribe(TDB_CONTEXT_DEF* Tcx, int ObjId, int GetFromUid);

        /// <summary>
        /// Flags is a bit set. Tart.SetSubscribe(bool) only ever passes 1 or 0.
        /// </summary>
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

        /// <summary>
        /// Unlike TartTrigTest, this returns an int and also passes the element index and range to
        /// the trigger.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TartFireTrigger(TDB_CONTEXT_DEF* Tcx, int TrigType, int TrigId, int ObjId, int ObjIndex, int IxStart, int IxEnd);

        // ---- trace and events ----
        /// <summary>Returns a newly allocated C string; the caller frees it with free.</summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern sbyte* UnpackTraceOutput(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// These move the event cursor. TdbGetNextEvent then reads from the cursor's current
        /// position.
        /// </summary>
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
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool CheckZoneRecords(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// Takes only the context and returns nothing, so no failure is reported.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void TdbFlatDataFree(TDB_CONTEXT_DEF* Tcx);

        /// <summary>
        /// Fills Hdr with zone iZone's header and copies up to MaxIds of its data ids to DataIds;
        /// returns 0 on success.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetZoneBlock(TDB_CONTEXT_DEF* Tcx, int Channel, int Zone, TDB_ZONE_HDR* Hdr, int* DataIds, int MaxIds);

        /// <summary>
        /// Every pointer argument is written by native code. The two byte counts are read as
        /// capacities and written back as the number of bytes filled.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int TdbGetFlatDataRow(TDB_CONTEXT_DEF* Tcx, int PointIndex, int* Zone, byte* Ident, uint* Interval, double* PtTime,
            int* DataBytes, float* DataBuf, int* ZoneBytes, int* ZoneBuf);

        // ---- geometry constants ----
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern double calculate_ks(int GeomMode, float* gf);

        /// <summary>
        /// Like calculate_ks, these take the geometry mode and a pointer to float geometry factors,
        /// and no context.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern double calculate_kt(int GeomMode, float* gf);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern double calculate_kn(int GeomMode, float* gf);

        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern double calculate_ksn(int GeomMode, float* gf);

        /// <summary>
        /// Results come back through ks and kt. The int return is the native result code.
        /// </summary>
        [DllImport(TartDll, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int calculate_ks_kt_dma(int GeomMode, float Poisson, float* gf, double* ks, double* kt);
    }

    /// <summary>
    /// Native zone header as TdbGetZoneBlock fills it (the fields of ZoneBlock without the id array).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct TDB_ZONE_HDR
    {
        /// <summary>
        /// The layout is sequential with default packing: the uint after Ident and each 8-byte
        /// field are aligned, so padding follows Ident. The native struct must be laid out the same
        /// way, or the fields after Ident are read from the wrong bytes.
        /// </summary>
        public int ZoneNumber;
        public byte Ident;
        public uint Flags;
        public double DTime;
        /// <summary>
        /// StartIx, EndIx and PtCnt are 64-bit here. Tart.GetZoneBlock casts them to int.
        /// </summary>
        public long StartIx;
        public long EndIx;
        public long PtCnt;
        public int TestType;
        public ushort ZoneOpt;
        public byte ZoneOpt2;
        public int ToDLo;
        public int ToDHi;
        /// <summary>
        /// DataLen is the number of data ids in the zone. GetZoneBlock uses it to size the id array
        /// before its second native call.
        /// </summary>
        public int DataLen;
        public int DataRowSize;
        public int ZoneRecordSize;
        /// <summary>
        /// GetZoneBlock copies neither this nor ZoneRecordSize into ZoneBlock.
        /// </summary>
        public long OffsetHere;
    }
}
