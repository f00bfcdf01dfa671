/*
 * Managed wrappers around a native database context pointer. TartISE keeps a context and brackets
 * a native ISE session: its constructor calls ISEInit, and Dispose or Kill calls ISETerminate. The
 * partial class Tart sends most operations to NativeMethods with its Tcx context. These cover
 * pushing and pulling objects by id and index range, typed value and array reads and writes,
 * subscriptions, triggers, counts, scalars, event navigation and a few calculations. Most wrappers
 * follow the native call with GC.KeepAlive(this) and return the native result unchanged. Tart
 * disposes its ise before it deletes the context. ZoneBlock, ZoneDataHdr and TartZoneData hold
 * zone fields.
 */
using System;

namespace TartDB
{
    /// <summary>
    /// Holds a native context pointer and runs one ISE session on it. Init happens in the
    /// constructor and termination happens through Kill or Dispose. There is no finalizer, so
    /// termination happens only when one of those is called.
    /// </summary>
    public unsafe class TartISE : IDisposable
    {
        /// <summary>
        /// TartISE stores this pointer but never frees it. Only IseMain reads it after
        /// construction.
        /// </summary>
        private TDB_CONTEXT_DEF* Tcx;

        public TartISE(TDB_CONTEXT_DEF* tcx)
        {
            // The pointer is stored before ISEInit runs, so IseMain later uses the same context
            // that was initialised.
            Tcx = tcx;
            NativeMethods.ISEInit(tcx);
            // Keeps the wrapper reachable until the native call above has returned. The same
            // reason applies to every GC.KeepAlive(this) in this document.
            GC.KeepAlive(this);
        }

        private void Terminate()
        {
            // ISETerminate takes no context argument, so it does not use Tcx.
            NativeMethods.ISETerminate();
            GC.KeepAlive(this);
        }

        public int IseMain()
        {
            int tmp_2;
            // Runs the native ISE main call on the stored context and passes its int result
            // straight back.
            tmp_2 = NativeMethods.ISEMain(Tcx);
            GC.KeepAlive(this);
            return tmp_2;
        }

        public void Kill()
        {
            // Makes the same native call as Terminate, but does not mark anything as disposed. A
            // later Dispose therefore calls ISETerminate a second time.
            NativeMethods.ISETerminate();
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With no finalizer, the disposing == false path does nothing, so native cleanup
            // happens only through an explicit Dispose().
            if (disposing)
            {
                Terminate();
                return;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Any finalizer in a derived class is skipped once cleanup has run here.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }


    public unsafe partial class Tart : IDisposable
    {
        /// <summary>
        /// Type codes passed as the type argument of TdbGetValue. Each scalar getter pairs its
        /// pointer type with the matching code, for example GetInt32 with TdbTH_int32 and GetDouble
        /// with TdbTH_double.
        /// </summary>
        private const int TdbTH_int8 = 1;
        private const int TdbTH_uint8 = 2;
        private const int TdbTH_int16 = 3;
        private const int TdbTH_uint16 = 4;
        private const int TdbTH_int32 = 5;
        private const int TdbTH_uint32 = 6;
        private const int TdbTH_int64 = 7;
        private const int TdbTH_uint64 = 8;
        private const int TdbTH_float = 9;
        private const int TdbTH_double = 10;

        /// <summary>
        /// Native context passed as the first argument of nearly every call in Tart. ReleaseContext
        /// deletes it and sets it to null.
        /// </summary>
        private TDB_CONTEXT_DEF* Tcx;
        private TartISE ise;
        private bool isInit;
        private int OpCodeSize;
        private int RegSize;
        private int zoneRunningByteCount;   // keep track of actual byte count for allocation checking
        private int lastDataSize;           // check to see if last zone required more data memory
        private int lastZoneSize;           // check to see if last zone required more data memory
        private int totalDataSize;          // Total Data in the 6 zones requested
        private int totalZoneSize;          // Total Zone items in the 6 zones requested
        private byte* pDataBuffer;
        private byte* pZoneBuffer;

        private void ReleaseContext()
        {
            // delete native resources
            NativeMethods.delete((void*)Tcx);
            // Clearing the field after delete means the object does not keep a freed address. Any
            // call made later passes a null context instead.
            Tcx = null;
        }

        /// <summary>
        /// Static and writable, so one value is shared by all Tart instances.
        /// </summary>
        public static short TartPort = 17767;

        public bool IsInit()
        {
            return isInit;
        }

        // Read the StringPool.dat file.
        public int ReadStringPoolFile()
        {
            int temp;
            temp = NativeMethods.TdbReadStringPoolFile(Tcx);
            GC.KeepAlive(this);
            return temp;
        }

        public void EnableLifeLine(bool bEnable)
        {
            // Sets a static flag on NativeMethods with no context, so it affects the whole process
            // rather than this one instance.
            NativeMethods.llEnable = bEnable;
        }

        // Shut down the Tart 
        public int KillTart()
        {
            // Shuts down the context first, then stops the ISE through ise.Kill, then clears
            // isInit. The method returns 1 whatever the native calls do.
            NativeMethods.TartShutdown(Tcx);
            ise.Kill();
            isInit = false;
            return 1;
        }

        public void Disconnect()
        {
            // Passes 0 for both arguments after the context.
            NativeMethods.TartDisconnectUser(Tcx, 0, 0);
            GC.KeepAlive(this);
        }

        public void Logout()
        {
            // Message Type 506 is the signal for immediate-close
            // as opposed hanging around with 502 retention-close
            NativeMethods.TartOutbound(Tcx, 506, 0, 0, 0, 0);
            GC.KeepAlive(this);
        }

        public void Reconnect()
        {
            // really nothing yet needed to do here
        }

        public int TimeOutCnt()
        {
            // Reads an int through the native Timeouts pointer with no null check.
            return *(int*)NativeMethods.Timeouts;
        }

        // Every second clock tick, this processing should be done
        //
        // Needs to send the tick to iSE so it can diagnose user commands
        // and fill in appropriate supervisor contract fields
        public void IseTimeTick()
        {
            int tmp_3;

            // The seconds value fetched here is passed into UpdateTimeInfo on the next line, so
            // the fetch has to come first.
            tmp_3 = NativeMethods.TdbGetSeconds(0x2000003);
            NativeMethods.UpdateTimeInfo(Tcx, tmp_3);    // this also snaps the time in TdbContext Def for the rest of these processing

            GC.KeepAlive(this);
        }

        public int GetIndex(int objId)
        {
            int tmp_4;
            // Passes null for the two trailing pointer arguments and returns only the int result.
            tmp_4 = NativeMethods.TdbGetIndex(Tcx, objId, null, null);
            GC.KeepAlive(this);
            return tmp_4;
        }

        public int OpSize
        {
            get { return OpCodeSize; }
        }


        public int get_RegSize
        {
            get { return RegSize; }
        }



        // This is the main reliable fundamental means of sending commands updates
        // to Tart.   
        public int PushObjectToServer(int objId, int iStart, int iEnd)
        {
            int tmp_5;
            // Sends the index range iStart..iEnd of objId, with 0 as the third argument. The
            // overloads below narrow this: PushObjectToServer(7, 3) sends range 3..3, and
            // PushObjectToServer(7) sends 0..0.
            tmp_5 = NativeMethods.TdbPushObject(Tcx, objId, 0, iStart, iEnd);
            GC.KeepAlive(this);
            return tmp_5;
        }


        public int PushObjectToServer(int objId, int ix)
        {
            int tmp_6;
            tmp_6 = NativeMethods.TdbPushObject(Tcx, objId, 0, ix, ix);
            GC.KeepAlive(this);
            return tmp_6;
        }

        public int PushObjectToServer(int objId)
        {
            int tmp_7;
            tmp_7 = NativeMethods.TdbPushObject(Tcx, objId, 0, 0, 0);
            GC.KeepAlive(this);
            return tmp_7;
        }

        public void PullObjectFromServer(int objId, int iStart, int iEnd)  // get from server
        {
            // Requests objId over iStart..iEnd from the server. As with the push methods, the
            // single-index overload passes ix as both ends and the id-only overload passes 0 and
            // 0.
            NativeMethods.TartRequestObject(Tcx, objId, 0, iStart, iEnd);
            GC.KeepAlive(this);
        }


        // Get (pull) an object and value from the server.
        public void PullObjectFromServer(int objId, int ix)    // get from server
        {
            NativeMethods.TartRequestObject(Tcx, objId, 0, ix, ix);
            GC.KeepAlive(this);
        }


        public void PullObjectFromServer(int objId)    // get from server
        {
            NativeMethods.TartRequestObject(Tcx, objId, 0, 0, 0);
            GC.KeepAlive(this);
        }

        public int GetObjTxStatus(int objId, int iStart, int iEnd)
        {
            int tmp_8;
            // Asks the native layer for the transmit status of objId over the range iStart..iEnd
            // and returns that code unchanged.
            tmp_8 = NativeMethods.TartGetObjTxStatus(Tcx, objId, iStart, iEnd);
            GC.KeepAlive(this);
            return tmp_8;
        }

        public int GetDouble(int objId, int ix, int cnt, double* d)
        {
            int tmp_9;
            // The byte length is cnt * 8 because each double is 8 bytes. For cnt = 10 the native
            // side is told the buffer at d holds 80 bytes, so d must point to at least cnt
            // doubles.
            tmp_9 = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, d, cnt * 8);
            GC.KeepAlive(this);
            return tmp_9;
        }

        public int GetDouble(int objId, int ix, double* d)
        {
            int tmp_10;
            // Reads one value at index ix into *d. TdbTH_double tells the native side the
            // destination width.
            tmp_10 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, d, TdbTH_double, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_10;
        }


        public int SetDouble(int objId, int ix, int cnt, double* d)
        {
            int tmp_11;
            // Writes cnt doubles starting at index ix, with a byte length of cnt * 8. The final 0
            // is the same flag every array save in this class passes.
            tmp_11 = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, d, cnt * 8, 0);
            GC.KeepAlive(this);
            return tmp_11;
        }

        public int GetFloat(int objId, int ix, int cnt, float* f)
        {
            int tmp_12;
            // Floats and int32 values are 4 bytes, so cnt = 5 becomes a 20-byte length here and in
            // the int and uint array methods.
            tmp_12 = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, f, cnt * 4);
            GC.KeepAlive(this);
            return tmp_12;
        }

        public int GetFloat(int objId, int ix, float* f)
        {
            int tmp_13;
            tmp_13 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, f, TdbTH_float, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_13;
        }

        public int SetFloat(int objId, int ix, int cnt, float* f)
        {
            int tmp_14;
            tmp_14 = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, f, cnt * 4, 0);
            GC.KeepAlive(this);
            return tmp_14;
        }

        public int GetInt32(int objId, int ix, int* iv)
        {
            int tmp_15;
            tmp_15 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, iv, TdbTH_int32, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_15;
        }

        public int GetInt32(int objId, int ix, int cnt, int* iptr)
        {
            int tmp_16;
            tmp_16 = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, iptr, cnt * 4);
            GC.KeepAlive(this);
            return tmp_16;
        }

        public int SetInt32(int objId, int ix, int cnt, int* iptr)
        {
            int tmp_17;
            tmp_17 = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, iptr, cnt * 4, 0);
            GC.KeepAlive(this);
            return tmp_17;

        }

        // Pass cnt = Max number of uint values the iptr pointer targets.
        public int SetUInt32(int objId, int ix, int cnt, uint* uiptr)
        {
            int tmp_18;
            tmp_18 = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, uiptr, cnt * 4, 0);
            GC.KeepAlive(this);
            return tmp_18;
        }

        public int GetSByte(int objId, int ix, int cnt, sbyte* iptr)
        {
            int tmp_19;
            // An sbyte is 1 byte, so the element count and the byte length are both cnt.
            tmp_19 = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, iptr, cnt);
            GC.KeepAlive(this);
            return tmp_19;
        }


        public int GetSByte(int objId, int ix, sbyte* b)
        {
            int tmp_20;
            tmp_20 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, b, TdbTH_int8, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_20;
        }

        /// <param name="iptr">   Input to the call to this method is character or SByte array.
        /// </param>
        public int SetSByte(int objId, int ix, int cnt, sbyte* iptr)
        {
            int tmp_21;
            tmp_21 = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, iptr, cnt, 0);
            GC.KeepAlive(this);
            return tmp_21;
        }

        public int GetInt16(int objId, int ix, short* iv)
        {
            int tmp_22;
            tmp_22 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, iv, TdbTH_int16, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_22;
        }

        public int GetInt64(int objId, int ix, long* iv)
        {
            int tmp_23;
            tmp_23 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, iv, TdbTH_int64, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_23;
        }

        public int GetByte(int objId, int ix, byte* b)
        {
            int tmp_24;
            tmp_24 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, b, TdbTH_uint8, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_24;
        }

        public int GetUInt16(int objId, int ix, ushort* iv)
        {
            int tmp_25;
            tmp_25 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, iv, TdbTH_uint16, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_25;
        }

        public int GetUInt32(int objId, int ix, uint* iv)
        {
            int tmp_26;
            tmp_26 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, iv, TdbTH_uint32, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_26;
        }

        public int GetUInt64(int objId, int ix, ulong* iv)
        {
            int tmp_27;
            tmp_27 = NativeMethods.TdbGetValue(Tcx, objId, ix, 0, 0, iv, TdbTH_uint64, null, null, null, null);
            GC.KeepAlive(this);
            return tmp_27;
        }

        public int TdbBitSet(int objId, int AndMask, int OrMask)
        {
            int tmp_28;
            // Passes the two masks through to the native bit-set call unchanged, with 0 as the
            // last argument.
            tmp_28 = NativeMethods.TdbIBitSet(Tcx, objId, AndMask, OrMask, 0);
            GC.KeepAlive(this);
            return tmp_28;
        }

        public int GetBytes(int objId, int ix, int cnt, void* iptr)
        {
            int tmp_29;
            // For raw bytes, cnt is used as both the element count and the byte length, so iptr
            // must point to at least cnt bytes.
            tmp_29 = NativeMethods.TdbGetArrayObject(Tcx, objId, ix, cnt, iptr, cnt);
            GC.KeepAlive(this);
            return tmp_29;
        }

        public int SetBytes(int objId, int ix, int cnt, void* iptr)
        {
            int tmp_30;
            tmp_30 = NativeMethods.TdbSaveArrayObject(Tcx, objId, ix, cnt, iptr, cnt, 0);
            GC.KeepAlive(this);
            return tmp_30;
        }


        public int GetOpCode(int seqNum, int cnt, void* p)
        {
            int tmp_31;
            // Fetches cnt opcodes starting at seqNum into p. The single-opcode overload below
            // passes no count.
            tmp_31 = NativeMethods.TdbGetOpcodeArray(Tcx, seqNum, cnt, p);
            GC.KeepAlive(this);
            return tmp_31;
        }

        public int GetOpCode(int seqNum, void* p)
        {
            int tmp_32;
            tmp_32 = NativeMethods.TdbGetOpcode(Tcx, seqNum, p);
            GC.KeepAlive(this);
            return tmp_32;
        }

        public int SetBigReg(void* p, int size)
        {
            int tmp_33;
            int tmp_34;
            // The register id comes from the first 4 bytes of the buffer itself. If p starts with
            // the int 12, the whole block of size bytes is saved under 12, so p must hold at least
            // 4 bytes.
            tmp_33 = *(int*)p;
            tmp_34 = NativeMethods.TdbSaveBigRegister(Tcx, tmp_33, p, size, 0);
            GC.KeepAlive(this);
            return tmp_34;
        }

        public int GetBigReg(void* p, int regSeq, int size)
        {
            int tmp_35;
            // Unlike SetBigReg, the register is chosen by the regSeq argument rather than read
            // from the buffer.
            tmp_35 = NativeMethods.TdbGetBigRegister(Tcx, regSeq, p, size);
            GC.KeepAlive(this);
            return tmp_35;
        }

        // Get the string that contains the trace buffer output.
        public string GetTraceBuffer()
        {
            sbyte* cPtr;
            cPtr = NativeMethods.UnpackTraceOutput(Tcx);
            // Copies the null-terminated native text into a managed string. This must happen
            // before free, because cPtr is released on the next line.
            string managed_tring = new string(cPtr);
            NativeMethods.free(cPtr);
            GC.KeepAlive(this);
            return managed_tring;
        }

        // Only for STandalone use
        public int SaveLocalCmd(void* p)
        {
            int tmp_37;
            tmp_37 = NativeMethods.TdbSaveLocalCommand(Tcx, p);
            GC.KeepAlive(this);
            return tmp_37;
        }

        // Only for STandalone use
        public int SaveRemoteCmd(void* p)
        {
            int tmp_38;
            tmp_38 = NativeMethods.TdbSaveRemoteCommand(Tcx, p);
            GC.KeepAlive(this);
            return tmp_38;
        }

        public void* GetLocalCmd()
        {
            return null;
        }

        // Set the time that that item is exptected to be sent
        // if the value has changed.
        public void SetTimedSubscribe(int objId, int Timer)
        {
            // A negative Timer unsubscribes. Zero or a positive value subscribes with that timer,
            // so -1 removes the subscription while 0 subscribes with a timer of 0.
            if (Timer < 0)
            {
                NativeMethods.TartUnSubscribe(Tcx, objId, 0);
            }
            else
                NativeMethods.TartSubscribe(Tcx, objId, 0, Timer);
            GC.KeepAlive(this);
        }

        public void TxTrigTest(int id)
        {
            // Passes 0 as the second argument to the two-argument overload. RxTrigTest and
            // UpdTrigTest below do the same.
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

        public int FireTrigger(int trigType, int trigId, int ObjId, int IxStart, int IxEnd)
        {
            int tmp_39;
            int tmp_40;
            // Looks up the index of ObjId first, so that both the id and its index can be given to
            // the trigger call along with the range.
            tmp_39 = NativeMethods.TdbGetIndex(Tcx, ObjId, null, null);
            GC.KeepAlive(this);
            tmp_40 = NativeMethods.TartFireTrigger(Tcx, trigType, trigId, ObjId, tmp_39, IxStart, IxEnd);
            GC.KeepAlive(this);
            return tmp_40;
        }

        public int GetZoneCount()
        {
            int tmp_44;
            // Each count method reads one native integer chosen by a fixed id, with 0 as the last
            // argument, and returns it unchanged.
            tmp_44 = NativeMethods.TdbGetInt(Tcx, 0xED8, 0);
            GC.KeepAlive(this);
            return tmp_44;
        }

        public int GetPointCount()
        {
            int tmp_45;
            tmp_45 = NativeMethods.TdbGetInt(Tcx, 0xF3E, 0);
            GC.KeepAlive(this);
            return tmp_45;
        }

        public int GetRecordCount()
        {
            int tmp_46;
            tmp_46 = NativeMethods.TdbGetInt(Tcx, 0xF41, 0);
            GC.KeepAlive(this);
            return tmp_46;
        }

        public int GetEventCount()
        {
            int tmp_47;
            tmp_47 = NativeMethods.TdbGetInt(Tcx, 0xF3F, 0);
            GC.KeepAlive(this);
            return tmp_47;
        }

        // Check to insure the number of 
        // requested buffer space is available before downloading the
        // zone records.
        public bool CheckZones()
        {
            bool tmp_48;
            // Returns the native bool as is, so callers can test it before a zone download.
            tmp_48 = NativeMethods.CheckZoneRecords(Tcx);
            GC.KeepAlive(this);
            return tmp_48;
        }


        // Frees the allocated downloaded flat buffers
        // for zones and data after an flat buffer download request.
        public void FlatDataFree()
        {
            NativeMethods.TdbFlatDataFree(Tcx);
            GC.KeepAlive(this);
        }

        // -------------------  get one scalar on demand where you know the zone and know the id---------------------
        public bool GetScalarInt(int scalarId, int iZone, int* scalarValue, int* ptIndex, double* time)
        {
            int tmp_49;
            // A native result of 0 becomes true and any other value becomes false. The value,
            // point index and time come back through the three pointers.
            tmp_49 = NativeMethods.TdbGetScalarInt(Tcx, scalarId, iZone, scalarValue, ptIndex, time);
            GC.KeepAlive(this);
            return tmp_49 == 0;
        }

        public bool GetScalarDouble(int scalarId, int iZone, double* scalarValue, int* ptIndex, double* time)
        {
            int tmp_50;
            tmp_50 = NativeMethods.TdbGetScalarDouble(Tcx, scalarId, iZone, scalarValue, ptIndex, time);
            GC.KeepAlive(this);
            return tmp_50 == 0;
        }

        public bool SetScalarInt(int scalarId, int iZone, int scalarValue)
        {
            int tmp_51;
            // As in the getters, true means the native save returned 0.
            tmp_51 = NativeMethods.TdbSaveScalarInt(Tcx, scalarId, iZone, scalarValue);
            GC.KeepAlive(this);
            return tmp_51 == 0;
        }


        public bool SetScalarDouble(int scalarId, int iZone, double scalarValue)
        {
            int tmp_52;
            tmp_52 = NativeMethods.TdbSaveScalarDouble(Tcx, scalarId, iZone, scalarValue);
            GC.KeepAlive(this);
            return tmp_52 == 0;
        }


        public TartISE get_TartISE
        {
            get { return ise; }
        }

        public static int txClassOneS(uint ObjId, void* txcPtr)
        {
            // Returns the id cast to int. Ids above int.MaxValue wrap to negative numbers, so
            // 0x80000000 becomes -2147483648.
            return (int)(ObjId);
        }

        public int SaveCalFile()
        {
            int tmp_53;
            // Returns the native serialize result unchanged.
            tmp_53 = NativeMethods.TdbSerializeToFile(Tcx);
            GC.KeepAlive(this);
            return tmp_53;
        }


        public int GoToFirstEvent()
        {
            int tmp_54;
            tmp_54 = NativeMethods.TdbGoToFirstEvent(Tcx);
            GC.KeepAlive(this);
            return tmp_54;
        }

        public int GetUnreadEventCount()
        {
            return 1;
        }


        public int RewindEvent(int qtyEvents)
        {
            int tmp_55;
            // Passes qtyEvents straight through to the native rewind and returns its result.
            tmp_55 = NativeMethods.TdbRewindEvent(Tcx, qtyEvents);
            GC.KeepAlive(this);
            return tmp_55;
        }


        public int GoToLastEvent()
        {
            int tmp_56;
            tmp_56 = NativeMethods.TdbGoToLastEvent(Tcx);
            GC.KeepAlive(this);
            return tmp_56;
        }

        // Returns negative if failed
        public double CalcKs(int iGeomMode, float* gf)
        {
            double tmp_57;
            // These four calculation methods take no context. The result depends only on iGeomMode
            // and the floats at gf.
            tmp_57 = NativeMethods.calculate_ks(iGeomMode, gf);
            GC.KeepAlive(this);
            return tmp_57;
        }

        // Returns negative if failed
        public double CalcKt(int iGeomMode, float* gf)
        {
            double tmp_58;
            tmp_58 = NativeMethods.calculate_kt(iGeomMode, gf);
            GC.KeepAlive(this);
            return tmp_58;
        }

        // Returns negative if failed
        public double CalcKn(int iGeomMode, float* gf)
        {
            double tmp_59;
            tmp_59 = NativeMethods.calculate_kn(iGeomMode, gf);
            GC.KeepAlive(this);
            return tmp_59;
        }

        // Returns negative if failed
        public double CalcKsn(int iGeomMode, float* gf)
        {
            double tmp_60;
            tmp_60 = NativeMethods.calculate_ksn(iGeomMode, gf);
            GC.KeepAlive(this);
            return tmp_60;
        }

        /// <summary>
        /// As in TartISE, there is no finalizer. The context is freed only on an explicit Dispose,
        /// after the owned iSE wrapper is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The ISE is terminated before the context it was initialised with is deleted. The
                // null-conditional call skips this step when ise is null.
                ise?.Dispose();
                ReleaseContext();
                return;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Fields describing one zone. StartIx is inclusive and EndIx is not, so StartIx 100 with EndIx
    /// 150 covers records 100 to 149.
    /// </summary>
    public class ZoneBlock
    {
        public int ZoneNumber;
        public byte Ident;
        public uint Flags;
        public double DTime;
        public int StartIx;       // starting record pointer this zone has
        public int EndIx;         // terminating/final (non inclusive point pointer)
        public int PtCnt;
        public int TestType;
        public ushort ZoneOpt;    // required
        public byte ZoneOpt2;     // required
        public int ToDLo;         // time of day low 10 digits
        public int ToDHi;         // time of day high 10 digits
        public int DataLen;       // Raw length in bytes
        public int[] DataID;      // Must be in order
        public int DataRowSize;   // size fo the data row
    }


    /// <summary>
    /// Header fields that tag a zone's data with an ident, flags, point and record indexes and a
    /// row size.
    /// </summary>
    public class ZoneDataHdr
    {
        public byte Ident;
        public uint Flags;
        public int PointIndex;
        public int RecordIndex;
        public int DataRowSize;
    }



    public class TartZoneData
    {
        protected ZoneBlock zoneBlock;
        protected Tart tart;
        protected byte[] pData;
        protected int dataBlockSize;
        protected int dataRecordSize;

        public int StartIx;
        public int PtCnt;
        public int ReadCnt;


        /// <summary>
        /// Stores only the zone block and the Tart reference. pData and the size fields are not set
        /// by this constructor.
        /// </summary>
        public TartZoneData(ZoneBlock zb, Tart t)
        {
            zoneBlock = zb;
            tart = t;
        }
    }
}
