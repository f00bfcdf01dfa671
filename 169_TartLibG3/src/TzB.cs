/*
 * Wraps a native TART database context in a managed class. Most public methods pass the stored
 * context pointer Tcx as the first argument to a NativeMethods entry point and return the native
 * status either unchanged or mapped to a bool. ZoneBlock and ZoneDataHdr are plain field
 * containers with no behavior. The typed array getters and setters turn an element count into a
 * byte count for the native array calls, while the single-value getters pass a per-type code
 * instead. init reads object sizes and the string pool, and Dispose releases the context. After
 * each native call, GC.KeepAlive holds the instance reachable until that call has returned.
 */
using System;
using System.Linq;
using System.Xml.XPath;

using System.Runtime.InteropServices;
using System.Diagnostics;

namespace TartLibG3
{
    /// <summary>
    /// Describes one zone block as public fields only. Nothing here checks that StartIx, EndIx,
    /// PtCnt and the size fields agree with each other, so whoever fills an instance must keep them
    /// consistent.
    /// </summary>
    public class ZoneBlock 
    {
        /// <summary>
        /// Internal Index Number of this Zone Block
        /// </summary>
        public int ZoneNumber;

        /// <summary>
        /// 1 for G2, and 2 for G3
        /// </summary>
        public byte Ident;

        /// <summary>
        /// Zone status, see the following documnetation
        /// </summary>
        public uint Flags;

        /// <summary>
        /// Processing time for the zone.
        /// </summary>
        public double DTime;

        /// <summary>
        /// First Data element file index, 0 based index
        /// </summary>
        public long StartIx;

        /// <summary>
        /// Max Data element file index of the data data element.
        /// </summary>
        public long EndIx;

        /// <summary>
        /// The count of all Data element pointers that have been processed.
        /// </summary>
        public long PtCnt;

        /// <summary>
        /// Value indicating which type of Trigger is was preocessed. 
        /// see Tart Documnetation for definitions.
        /// </summary>
        public int TestType;

        public ushort ZoneOpt;
        public byte ZoneOpt2;
        public int ToDLo;
        public int ToDHi;

        /// <summary>
        /// This is the length of the Data data in bytes.
        /// </summary>
        public int DataLen;

        /// <summary>
        /// Data object IDs 
        /// </summary>
        public int[] DataID;

        /// <summary>
        /// Size of each row in the Data data.
        /// </summary>
        public int DataRowSize;

        /// <summary>number of bytes for the entire zone block when it is saved to a file.</summary>
        public int ZoneRecordSize;

        /// <summary>Offset on the Zone File for the start of this zone block. </summary>
        public long OffsetHere;
    }

    /// <summary>
    /// Header values for a block of zone data, held as public fields with no behavior.
    /// </summary>
    public class ZoneDataHdr 
    {
        public byte Ident;
        public uint Flags;
        public long PointIndex;
        public long RecordIndex;
        public int DataRowSize;
    }

    public unsafe partial class Tart : IDisposable
    {
        /// <summary>
        /// Native context pointer that every native call in this class receives first.
        /// ReleaseContext deletes it and sets it back to null.
        /// </summary>
        private unsafe TDB_CONTEXT_DEF* Tcx = null;
        static short TartPort = 17767;

        /// <summary>
        /// Reported by IsInit. KillTart clears it after shutting the native side down.
        /// </summary>
        bool isInit = false;

        // 0=fail, 1=success, 2=size mismatch, 3=could not read file/corrupt
        int stringPoolStatus = 0;

        /// <summary>
        /// Filled by init from the size of object 1201 and exposed through get_OpSize. RegSize is
        /// filled the same way from object 1202.
        /// </summary>
        private int OpCodeSize;
        private int RegSize;



        /// <summary>
        /// Passes the context and the constant 7040 to the native delete, then nulls the pointer so
        /// the freed address is no longer held in the field.
        /// </summary>
        private void ReleaseContext()
        {
            unsafe
            {
                NativeMethods.delete(Tcx, 7040);
                Tcx = null;
            }
        }

        #region Properties

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsInit()
        {
            return isInit;
        }

        public int StringPoolStatus()
        {
            return stringPoolStatus;
        }
        public int get_DataFirstGoodIx
        {
            get
            {
                return -1;
            }
        }
        public int get_DataLastGoodIx
        {
            get
            {
                return -1;
            }
        }

        public int get_ZoneGoodCount
        {
            get
            {
                return -1;
            }
        }
        public int get_FlatFirstGoodIx
        {
            get
            {
                return -1;
            }
        }

        public int get_FlatLastGoodIx
        {
            get
            {
                return -1;
            }
        }

        /// <summary>
        /// size of the Opcode in the Tart structure which is defined by Tart Object ID 1201
        /// </summary>
        public int get_OpSize
        {
            // Returns whatever init stored. It reads 0 until init has run on this instance.
            get { return OpCodeSize; }
        }

        /// <summary>
        /// Size of the all the registers specified in the TART object Id 1202
        /// </summary>
        public int get_RegSize
        {
            get { return RegSize; }
        }

        #endregion

        #region Shut Down Methods

        /// <summary>
        /// Asks the native side to disconnect the user, passing two zero arguments. isInit is left
        /// unchanged, unlike in KillTart.
        /// </summary>
        public void Disconnect()
        {
            unsafe
            {
                NativeMethods.TartDisconnectUser(Tcx, 0, 0);
            }
            // Keeps this instance reachable until the native call above has returned, so it cannot
            // be collected in the middle of the call. Every wrapper below ends with the same call
            // for the same reason.
            GC.KeepAlive(this);
        }

        public void Reconnect()
        {
        }

        /// <summary>
        /// Shuts the native side down and then marks the instance as not initialised. It returns 1
        /// regardless of what the shutdown did.
        /// </summary>
        public int KillTart()
        {
            unsafe
            {
                NativeMethods.TartShutdown(Tcx);
            }
            isInit = false;
            return 1;
        }

        public void Logout()
        {
            unsafe
            {
                // Sends outbound request 506 with both buffer pointers null and both sizes zero,
                // so no payload goes with it.
                NativeMethods.TartOutbound(Tcx, 506, null, null, 0, 0);
            }
            GC.KeepAlive(this);
        }

        #endregion

        /// <summary>
        /// Looks up the native index of a data object. The two trailing zeros are fixed, and the
        /// native return value is passed back unchanged.
        /// </summary>
        public int GetIndex(int objId)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetIndex(Tcx, objId, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int TimeOutCnt()
        {
            unsafe
            {
                // NativeMethods.Timeouts is treated as the address of an int, and the int stored
                // there is read directly each time this is called.
                return *(int*)NativeMethods.Timeouts;
            }
        }

        #region Data Element Methods

        /// <summary>
        /// Atomically and-or a Data Element's value.  Client or server side.
        /// Note that the stored value is always an unsigned 32 bit int.
        /// </summary>
        /// <param name="objId">Data Element Object Id</param>
        /// <param name="AndMask">32 bit unsigned int</param>
        /// <param name="OrMask">32 bit unsigned int</param>
        /// <returns></returns>
        public int TdbBitSet(int objId, int AndMask, int OrMask)
        {
            int i;
            unsafe
            {
                // The native call applies both masks in one step. Passing an AndMask of -1 (all
                // bits set) together with an OrMask of 0 leaves the stored value unchanged.
                i = NativeMethods.TdbIBitSet(Tcx, objId, AndMask, OrMask, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Returns the native transmit status for the index range iStart through iEnd of one
        /// object.
        /// </summary>
        public int GetObjTxStatus(int objId, int iStart, int iEnd)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TartGetObjTxStatus(Tcx, objId, iStart, iEnd);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>Transmit a Data Element to the server</summary>
        /// <param name="objId"></param>
        /// <param name="iStart"></param>
        /// <param name="iEnd"></param>
        /// <returns>status code</returns>
        public int PushObjectToServer(int objId, int iStart, int iEnd)
        {
            int i;
            unsafe
            {
                // Pushes the index range iStart to iEnd. The other two overloads are this same
                // call with a narrower range.
                i = NativeMethods.TdbPushObject(Tcx, objId, 0, iStart, iEnd);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>Transmit a Data Element to the server</summary>
        /// <param name="objId"></param>
        /// <param name="ix"></param>
        /// <returns>status of the zID connection by the zSend Request.</returns>
        public int PushObjectToServer(int objId, int ix)
        {
            int i;
            unsafe
            {
                // Uses ix as both the start and the end index, so exactly one element is pushed.
                // For example, ix = 7 pushes the range 7..7.
                i = NativeMethods.TdbPushObject(Tcx, objId, 0, ix, ix);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>Transmit a Data Element to the server</summary>
        /// <param name="objId"></param>
        /// <returns>status of the zID connection by the zSend Request.</returns>
        public int PushObjectToServer(int objId)
        {
            int i;
            unsafe
            {
                // Pushes the range 0..0, which is the first element only, not the whole object.
                i = NativeMethods.TdbPushObject(Tcx, objId, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }
        /// <summary>
        /// Request a Data object from the TART Server. 
        /// This method submits a 'RD' request or a 'GD' request.
        /// </summary>
        /// <param name="objId">Data object ID number</param>
        /// <param name="iStart">The 0 based starting index.</param>
        /// <param name="iEnd">The 0 based ending index.</param>
        /// <param name="forceFireTrigger">Current server will run a trigger even if the data has not changed.</param>
        public void PullObjectFromServer(int objId, int iStart, int iEnd, [MarshalAs(UnmanagedType.U1)] bool forceFireTrigger)
        {
            unsafe
            {
                // forceFireTrigger is marshalled as a single byte, as the parameter attribute
                // declares. Nothing is returned, so the caller cannot see the outcome of the
                // request here.
                NativeMethods.TartRequestObject(Tcx, objId, 0, iStart, iEnd, forceFireTrigger);
            }
            GC.KeepAlive(this);
        }

        #endregion

        #region Event File Navigation methods

        public int GoToFirstEvent()
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGoToFirstEvent(Tcx);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Moves the native event position back by qtyEvents and returns the native status.
        /// GoToFirstEvent and GoToLastEvent move it to either end of the event file.
        /// </summary>
        public int RewindEvent(int qtyEvents)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbRewindEvent(Tcx, qtyEvents);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GoToLastEvent()
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGoToLastEvent(Tcx);
            }
            GC.KeepAlive(this);
            return i;
        }

        #endregion

        #region Big Register

        /// <summary>save big register</summary>
        /// <param name="p">pointer to the big reg data to save</param>
        /// <param name="size">size of the system -- (total size of the data) </param>
        /// <returns></returns>
        public int SetBigReg(void* p, int size)
        {
            int i;
            unsafe
            {
                // The first four bytes of the buffer are read as the register id, so the buffer
                // must start with that id and be at least size bytes long.
                int id = *(int*)p;
                i = NativeMethods.TdbSaveBigRegister(Tcx, id, p, size, 0);
            }
            GC.KeepAlive(this);
            return i;

        }

        /// <summary>
        /// Fills p with up to size bytes of the big register at sequence regSeq. The caller owns p
        /// and must make it large enough.
        /// </summary>
        public int GetBigReg(void* p, int regSeq, int size)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetBigRegister(Tcx, regSeq, p, size);
            }
            GC.KeepAlive(this);
            return i;

        }

        #endregion

        #region OpCode

        /// <summary>
        /// Copies cnt opcodes starting at seqNum into p. The caller has to size p as cnt times the
        /// opcode size, which get_OpSize reports.
        /// </summary>
        public int GetOpCode(int seqNum, int cnt, void* p)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetOpcodeArray(Tcx, seqNum, cnt, p);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Single-opcode form of the call above. p must hold at least one opcode of get_OpSize
        /// bytes.
        /// </summary>
        public int GetOpCode(int seqNum, void* p)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetOpcode(Tcx, seqNum, p);
            }
            GC.KeepAlive(this);
            return i;
        }

        #endregion

        #region Server Commands

        /// <summary>Send a command to Tart's local server.</summary>
        /// <param name="p">Cast the .g file's zServerCommand structure to void*</param>
        /// <returns></returns>
        public int SaveLocalCmd(void* p)
        {
            int i;
            unsafe
            {
                // The command structure is passed through as a raw pointer with no size, so the
                // native side reads it by its own layout. SaveRemoteCmd works the same way with
                // the remote entry point.
                i = NativeMethods.TdbSaveLocalCommand(Tcx, p);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>Send a command to Tart's server.</summary>
        /// <param name="p">Cast the .g file's zServerCommand structure to void*</param>
        /// <returns></returns>
        public int SaveRemoteCmd(void* p)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveRemoteCommand(Tcx, p);
            }
            GC.KeepAlive(this);
            return i;
        }

        #endregion

        #region 'SET' routines for timed messages from the server.
        public void SetTimedSubscribe(int objId, int Timer)
        {
            unsafe
            {
                // A negative Timer unsubscribes from the object. Zero or any positive value
                // subscribes with that timer. For example, Timer = -1 stops updates, while Timer =
                // 500 subscribes with 500.
                if (Timer < 0)
                    NativeMethods.TartUnSubscribe(Tcx, objId, 0);
                else
                    NativeMethods.TartSubscribe(Tcx, objId, 0, Timer);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Forwards to the two-argument overload with a second argument of 0. RxTrigTest and
        /// UpdTrigTest do the same.
        /// </summary>
        public void TxTrigTest(int id)
        {
            TxTrigTest(id, 0);
        }
        public void RxTrigTest(int id)
        {
            RxTrigTest(id, 0);
        }
        public void UpdTrigTest(int id)
        {
            UpdTrigTest(id, 0);
        }

        #endregion

        /// <summary>Fires a trigger ONLY at the local TART client.</summary>
        /// <param name="trigType"></param>
        /// <param name="trigId"></param>
        /// <param name="ObjId"></param>
        /// <returns></returns>
        public int FireTrigger(int trigType, int trigId, int ObjId, int IxStart, int IxEnd)
        {
            int i;
            unsafe
            {
                // The native trigger call takes both the object id and its index, so the index is
                // looked up here first with the same fixed zero arguments that GetIndex uses.
                int objInx = NativeMethods.TdbGetIndex(Tcx, ObjId, 0, 0);
                GC.KeepAlive(this);

                // IxStart and IxEnd are passed through unchanged. The trigger fires only at the
                // local client, with no server round trip.
                i = NativeMethods.TartFireTrigger(Tcx, trigType, trigId, ObjId, objInx, IxStart, IxEnd);
            }
            GC.KeepAlive(this);
            return i;
        }

        #region T1 Trace Methods

        /// <summary>Copies the unformatted contents of the client side T1 trace buffer and returns.
        /// Only the client side contents.  Local and Remote are identical in T1.
        /// </summary>
        /// <returns></returns>
        public string GetTraceBuffer()
        {
            string s;
            unsafe
            {
                // The native side returns a newly allocated, null-terminated byte buffer that this
                // method must release.
                sbyte* bt = NativeMethods.UnpackTraceOutput(Tcx);
                // The string constructor copies the bytes up to the terminator into managed memory
                // before the buffer is freed. A null pointer produces an empty string.
                s = new string(bt);
                // Freed only after the copy exists, because the returned string must not depend on
                // native memory.
                NativeMethods.free(bt);
            }
            GC.KeepAlive(this);

            return s;
        }

        #endregion

        #region Zone Block Methods

        /// <summary>
        /// Refreshes the count object for one channel and then refreshes each zone block from
        /// startZone up to that count. If startZone is at or above the count, the loop does
        /// nothing.
        /// </summary>
        public void PullZoneBlocks(int channel, int startZone)
        {
            unsafe
            {
                int bsSeq;
                // Channel 0 selects the pair 3800/3830, and every other channel value selects
                // 9200/9230. For example, channel 1 refreshes 9200 and then 9230 for each zone.
                if (channel == 0) bsSeq = 3800; else bsSeq = 9200;

                int zsSeq;
                if (channel == 0) zsSeq = 3830; else zsSeq = 9230;

                // The count object has to be refreshed before it is read below. Otherwise the loop
                // bound would come from stale data.
                NativeMethods.TdbRefreshObject(Tcx, bsSeq, 0, 0, 0, 0);

                GC.KeepAlive(this);

                // Element 0 of the count object gives the exclusive upper bound. For example, a
                // count of 5 with startZone 2 refreshes zones 2, 3 and 4.
                int z1 = NativeMethods.TdbGetInt(Tcx, bsSeq, 0);

                int i;
                for (i = startZone; i < z1; ++i)
                {
                    // Start and end are both i, so each zone block is refreshed as its own
                    // single-element request.
                    NativeMethods.TdbRefreshObject(Tcx, zsSeq, 0, i, i, 0);
                    GC.KeepAlive(this);
                }
            }
        }

        /// <summary>
        /// Refreshes both channels' count objects up front and then walks every zone block of
        /// channel 0 followed by every zone block of channel 1, always starting from zone 0.
        /// </summary>
        public void PullZoneBlocks()
        {
            unsafe
            {
                NativeMethods.TdbRefreshObject(Tcx, 3800, 0, 0, 0, 0);
                NativeMethods.TdbRefreshObject(Tcx, 9200, 0, 0, 0, 0);

                GC.KeepAlive(this);

                // Read after both refreshes, so each channel's loop bound reflects the data that
                // was just refreshed.
                int z1 = NativeMethods.TdbGetInt(Tcx, 3800, 0);

                int i;
                for (i = 0; i < z1; ++i)
                {
                    NativeMethods.TdbRefreshObject(Tcx, 3830, 0, i, i, 0);
                    GC.KeepAlive(this);
                }

                // z1 is reused for the second channel's count once the first loop has finished.
                z1 = NativeMethods.TdbGetInt(Tcx, 9200, 0);
                for (i = 0; i < z1; ++i)
                {
                    NativeMethods.TdbRefreshObject(Tcx, 9230, 0, i, i, 0);
                    GC.KeepAlive(this);
                }
            }
        }

        #endregion

        #region GetValue and SetValue

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetScalarInt(int scalarId, int iZone, int* scalarValue, int* ptIndex, double* time)
        {
            int i;
            unsafe
            {
                // The native call writes the value, the point index and the time through the
                // caller's pointers. All three must point to writable storage.
                i = NativeMethods.TdbGetScalarInt(Tcx, scalarId, iZone, scalarValue, ptIndex, time);
            }
            GC.KeepAlive(this);
            // A native status of 0 means success, and any other status maps to false.
            // GetScalarDouble follows the same rule.
            return (i == 0) ? true : false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetScalarDouble(int scalarId, int iZone, double* scalarValue, int* ptIndex, double* time)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetScalarDouble(Tcx, scalarId, iZone, scalarValue, ptIndex, time);
            }
            GC.KeepAlive(this);
            return (i == 0) ? true : false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetScalarInt(int scalarId, int iZone, int scalarValue)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetScalarDouble(int scalarId, int iZone, double scalarValue)
        {
            return false;
        }

        #endregion

        #region file methods
        /// <summary>
        /// Asks the native side to serialize the context to its file and returns the native status
        /// unchanged.
        /// </summary>
        public int SaveCalFile()
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSerializeToFile(Tcx);
            }
            GC.KeepAlive(this);

            return i;
        }
        #endregion

        #region Get Data Element Arrays.

        /// <summary>
        /// Single-value reads pass type code 2 for byte, and each other single-value getter passes
        /// its own code next to a matching pointer type. The pointer must have room for one value
        /// of that type.
        /// </summary>
        public int GetByte(int objId, int ix, byte* b)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)b, 2, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetSByte(int objId, int ix, sbyte* b)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)b, 1, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Each element is one byte, so cnt serves as both the element count and the buffer size in
        /// bytes. For example, cnt = 16 reads 16 bytes starting at element ix.
        /// </summary>
        public int GetBytes(int objId, int ix, int cnt, void* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, iptr, cnt);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Writes cnt bytes from iptr starting at element ix. The final 0 is fixed for every array
        /// save in this class.
        /// </summary>
        public int SetBytes(int objId, int ix, int cnt, void* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, iptr, cnt, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetSBytes(int objId, int ix, int cnt, void* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, iptr, cnt);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetSBytes(int objId, int ix, int cnt, void* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, iptr, cnt, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// The byte size is cnt * 2 because each short is two bytes. For example, cnt = 10 asks for
        /// 20 bytes, so iptr must hold at least 10 shorts.
        /// </summary>
        public int GetInt16(int objId, int ix, int cnt, short* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 2);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Reads the single short at element ix, using type code 3.
        /// </summary>
        public int GetInt16(int objId, int ix, short* iv)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)iv, 3, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetInt16(int objId, int ix, int cnt, short* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 2, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// The byte size is cnt * 4. For example, cnt = 10 gives 40 bytes. In the default unchecked
        /// context, a cnt above 536870911 wraps the byte count.
        /// </summary>
        public int GetInt32(int objId, int ix, int cnt, int* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 4);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetInt32(int objId, int ix, int* iv)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)iv, 5, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Writes cnt ints from iptr as cnt * 4 bytes starting at element ix.
        /// </summary>
        public int SetInt32(int objId, int ix, int cnt, int* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 4, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// The byte size is cnt * 8. For example, cnt = 3 gives 24 bytes. A cnt above 268435455
        /// wraps the byte count in an unchecked context.
        /// </summary>
        public int GetInt64(int objId, int ix, int cnt, long* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 8);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetInt64(int objId, int ix, long* iv)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)iv, 7, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetInt64(int objId, int ix, int cnt, long* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 8, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Uses the same two-byte size rule as GetInt16, so only the pointer type and the
        /// single-value code (4 instead of 3) differ.
        /// </summary>
        public int GetUInt16(int objId, int ix, int cnt, ushort* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 2);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetUInt16(int objId, int ix, ushort* iv)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)iv, 4, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetUInt16(int objId, int ix, int cnt, ushort* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 2, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Same four-byte sizing as GetInt32. The single-value form passes code 6.
        /// </summary>
        public int GetUInt32(int objId, int ix, int cnt, uint* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 4);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetUInt32(int objId, int ix, uint* iv)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)iv, 6, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetUInt32(int objId, int ix, int cnt, uint* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 4, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Same eight-byte sizing as GetInt64. The single-value form passes code 8.
        /// </summary>
        public int GetUInt64(int objId, int ix, int cnt, ulong* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 8);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetUInt64(int objId, int ix, ulong* iv)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)iv, 8, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetUInt64(int objId, int ix, int cnt, ulong* iptr)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)iptr, cnt * 8, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Doubles are eight bytes each, so the byte size is cnt * 8. For example, cnt = 4 gives 32
        /// bytes.
        /// </summary>
        public int GetDouble(int objId, int ix, int cnt, double* d)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)d, cnt * 8);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetDouble(int objId, int ix, double* d)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)d, 10, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetDouble(int objId, int ix, int cnt, double* d)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)d, cnt * 8, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Floats are four bytes each, so the byte size is cnt * 4. The single-value form passes
        /// code 9, while the double form passes 10.
        /// </summary>
        public int GetFloat(int objId, int ix, int cnt, float* f)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, (void*)f, cnt * 4);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int GetFloat(int objId, int ix, float* f)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, (void*)f, 9, 0, 0, 0, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        public int SetFloat(int objId, int ix, int cnt, float* f)
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, (void*)f, cnt * 4, 0);
            }
            GC.KeepAlive(this);
            return i;
        }

        #endregion

        #region private members

        /// <summary>
        /// Returns the native string-pool read status without storing it. init makes the same
        /// native call itself and does store the result.
        /// </summary>
        private int readStringPoolFile()
        {
            int i;
            unsafe
            {
                i = NativeMethods.TdbReadStringPoolFile(Tcx);
            }
            GC.KeepAlive(this);
            return i;
        }

        private int zoneRunningByteCount;
        private bool verbose;

        /// <summary>
        /// Stores the opcode and register object sizes, then sets the file path, and only after
        /// that reads the string pool. The read result is kept in stringPoolStatus, so
        /// StringPoolStatus reports the outcome of this call.
        /// </summary>
        private void init(string TartPath)
        {
            OpCodeSize = GetObjSize(1201);
            RegSize = GetObjSize(1202);

            SetFilePath(TartPath);

            int i;
            unsafe
            {
                i = NativeMethods.TdbReadStringPoolFile(Tcx);
            }

            // Written to the debug output only. No exception is raised on a failed read, so
            // callers must check StringPoolStatus.
            Debug.WriteLine("StringPoolStatus = " + i);

            GC.KeepAlive(this);
            stringPoolStatus = i;
        }

        #endregion

        /// <summary>
        /// The context is released only when disposing is true, meaning the call came through
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)]
            bool disposing)
        {
            if (disposing)
            {
                ReleaseContext();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization after the context has been released, so no finalizer runs
            // later for this instance.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
