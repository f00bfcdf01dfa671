/*
 * Wraps a native context handle, Tcx, which the constructor gets from TartInit, and passes it to
 * NativeMethods functions that answer questions about objects, triggers, events and zones. Most
 * methods make one native call with Tcx and then call GC.KeepAlive(this). Native zero-terminated
 * text is copied into managed strings. The text from TakeString and ParsePoint is freed after the
 * copy, while GetName and CalFileName leave theirs alone. GetString, SetString and the
 * single-value setters are built on multi-value readers and writers that take an object id, a
 * start index, a count and a pointer. GetZoneBlock calls the native zone reader twice: first for
 * the header and its data count, then for the data ids.
 */
using System;
using System.Text;

namespace TartLibG3
{
    /// <summary>
    /// The members of Tart that TzB.cs does not hold: construction, the object dictionary,
    /// typed single-value setters, strings, triggers, subscriptions, events and zones.
    /// </summary>
    public unsafe partial class Tart
    {
        // Trigger types as the native trigger table numbers them (TartWrap.TrigType).
        private const int TrigTypeTx = 0;
        private const int TrigTypeRx = 1;
        private const int TrigTypeUpd = 2;

        /// <summary>Client of the Tart server at serverIp (null: be the server).</summary>
        public Tart(string serverIp, string tartDir)
        {
            Tcx = NativeMethods.TartInit(serverIp, tartDir);
            GC.KeepAlive(this);
            // If TartInit gives back a null context, the constructor stops here, so init never
            // runs and isInit keeps its default value.
            if (Tcx == null)
                return;
            init(tartDir);
            isInit = true;
        }

        public bool IsServer()
        {
            bool b = NativeMethods.TartIsServer(Tcx);
            // KeepAlive after the native call keeps this instance reachable until TartIsServer has
            // returned, so it cannot be collected while the call still uses Tcx. The same pattern
            // follows each direct NativeMethods call on Tcx below.
            GC.KeepAlive(this);
            return b;
        }

        public bool SetFilePath(string pathStr)
        {
            bool b = NativeMethods.TdbSetFilePath(Tcx, pathStr);
            GC.KeepAlive(this);
            return b;
        }

        public int WipeClientData()
        {
            int i = NativeMethods.TdbWipeClientData(Tcx);
            GC.KeepAlive(this);
            return i;
        }

        public int GetUID()
        {
            int i = NativeMethods.TartGetUID(Tcx);
            GC.KeepAlive(this);
            return i;
        }

        public uint LogStat()
        {
            uint u = NativeMethods.TartLogStat(Tcx);
            GC.KeepAlive(this);
            return u;
        }

        public void EnableLifeLine(bool bEnable)
        {
            // The life-line switch takes no context handle, so no KeepAlive follows. True maps to
            // 1 and false to 0.
            NativeMethods.TartSetLifeLine(bEnable ? 1 : 0);
        }

        public void SynchTime()
        {
            NativeMethods.TartSynchTime(Tcx);
            GC.KeepAlive(this);
        }

        #region subscriptions

        public void SetSubscribe(int objId, bool bSubscribe)
        {
            // True becomes flag value 1 and false becomes 0, so SetSubscribe(id, true) equals
            // SetSubscribe(id, 1u). Other flag bits can only be set through the uint overload.
            SetSubscribe(objId, bSubscribe ? 1u : 0u);
        }

        public void SetSubscribe(int objId, uint flags)
        {
            NativeMethods.TdbSetSubscribe(Tcx, objId, flags);
            GC.KeepAlive(this);
        }

        public uint GetSubscribe(int objId)
        {
            uint u = NativeMethods.TdbGetSubscribe(Tcx, objId);
            GC.KeepAlive(this);
            return u;
        }

        #endregion

        #region triggers

        public void SetRxTrig(int id, void* fptr)
        {
            // Stores fptr under trigger id in the receive-trigger table. RegisterRxTrig separately
            // links an object id to a trigger id.
            NativeMethods.TartSetTrigger(Tcx, TrigTypeRx, id, fptr);
            GC.KeepAlive(this);
        }

        public void SetUpdTrig(int id, void* fptr)
        {
            NativeMethods.TartSetTrigger(Tcx, TrigTypeUpd, id, fptr);
            GC.KeepAlive(this);
        }

        public void RegisterRxTrig(int objId, int trigId)
        {
            NativeMethods.TartRegisterTrigger(Tcx, TrigTypeRx, objId, trigId);
            GC.KeepAlive(this);
        }

        public void RegisterUpdTrig(int objId, int trigId)
        {
            NativeMethods.TartRegisterTrigger(Tcx, TrigTypeUpd, objId, trigId);
            GC.KeepAlive(this);
        }

        public void TxTrigTest(int id, int objId)
        {
            // TrigTypeTx is used only here. No setter or register method passes it, so transmit
            // triggers can only be tested from this class.
            NativeMethods.TartTrigTest(Tcx, TrigTypeTx, id, objId);
            GC.KeepAlive(this);
        }

        public void RxTrigTest(int id, int objId)
        {
            NativeMethods.TartTrigTest(Tcx, TrigTypeRx, id, objId);
            GC.KeepAlive(this);
        }

        public void UpdTrigTest(int id, int objId)
        {
            NativeMethods.TartTrigTest(Tcx, TrigTypeUpd, id, objId);
            GC.KeepAlive(this);
        }

        #endregion

        #region object dictionary

        public static string GetName(int objId)
        {
            // Static, because the name lookup takes no context handle. A null pointer becomes an
            // empty string. Otherwise the text is copied and, unlike TakeString results, not
            // freed.
            sbyte* p = NativeMethods.TdbGetName(objId);
            return p == null ? string.Empty : new string(p);
        }

        public int GetObjCount()
        {
            int i = NativeMethods.TdbGetObjCount(Tcx);
            GC.KeepAlive(this);
            return i;
        }

        public int GetObjId(int index)
        {
            int i = NativeMethods.TdbGetObjId(Tcx, index);
            GC.KeepAlive(this);
            return i;
        }

        public int GetObjType(int objId)
        {
            int i = NativeMethods.TdbGetObjType(Tcx, objId);
            GC.KeepAlive(this);
            return i;
        }

        public int GetObjSize(int objId)
        {
            int i = NativeMethods.TdbGetObjSize(Tcx, objId);
            GC.KeepAlive(this);
            return i;
        }

        public int GetObjQty(int objId)
        {
            int i = NativeMethods.TdbGetObjQty(Tcx, objId);
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>The member object ids of a structure object, in member order.</summary>
        public int[] GetStructObjId(int objId)
        {
            int n = NativeMethods.TdbGetStructObjQty(Tcx, objId);
            // A zero or negative count gives an empty array and no member calls. For a count of 3,
            // the loop asks for members 0, 1 and 2.
            int[] ids = new int[n > 0 ? n : 0];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = NativeMethods.TdbGetStructObjId(Tcx, objId, i);
            // One KeepAlive after the loop covers all of the member calls.
            GC.KeepAlive(this);
            return ids;
        }

        public int GetRegType(int regId)
        {
            int i = NativeMethods.TdbGetRegType(Tcx, regId);
            GC.KeepAlive(this);
            return i;
        }

        public int GetRegParts(int regId)
        {
            int i = NativeMethods.TdbGetRegParts(Tcx, regId);
            GC.KeepAlive(this);
            return i;
        }

        #endregion

        #region strings and single values

        /// <summary>
        /// Reads a character array object as a string (up to its first zero); *res gets the
        /// result code of the read.
        /// </summary>
        public string GetString(int objId, int* res)
        {
            int qty = GetObjQty(objId);
            // An object with no elements reports result 0 and an empty string without reading
            // anything.
            if (qty <= 0)
            {
                *res = 0;
                return string.Empty;
            }
            // The buffer has qty + 1 bytes. The reader fills at most qty of them and the extra
            // byte stays zero, so new string stops inside the buffer even when the object is full.
            // With qty 8 and text ABCDEFGH, buf[8] is the terminator.
            sbyte[] buf = new sbyte[qty + 1];
            fixed (sbyte* p = buf)
            {
                *res = GetSBytes(objId, 0, qty, p);
                return new string(p);
            }
        }

        /// <summary>
        /// Writes a string into a character array object, cut to the object's size and padded
        /// with zeros.
        /// </summary>
        public int SetString(int objId, string str)
        {
            int qty = GetObjQty(objId);
            // Returns -1 when the object has no elements; otherwise it returns the result of
            // SetSBytes.
            if (qty <= 0)
                return -1;
            // A null string is written as all zeros.
            byte[] bytes = Encoding.Default.GetBytes(str ?? string.Empty);
            sbyte[] buf = new sbyte[qty];
            // At most qty - 1 bytes are copied, so the last byte keeps its zero from the
            // allocation, as do all unfilled bytes. With qty 4 and HELLO, the object gets H, E, L
            // and a zero.
            int n = Math.Min(bytes.Length, qty - 1);
            for (int i = 0; i < n; i++)
                buf[i] = (sbyte)bytes[i];
            fixed (sbyte* p = buf)
            {
                // All qty bytes are written from index 0, so any longer earlier text is
                // overwritten with zeros.
                return SetSBytes(objId, 0, qty, p);
            }
        }

        public int SetFloat(int objId, int ix, float f)
        {
            // Each single-value setter passes the address of its own parameter, with a count of 1,
            // to the matching multi-value setter. The parameter is a stack value, so it needs no
            // fixed and stays valid for the call.
            return SetFloat(objId, ix, 1, &f);
        }

        public int SetDouble(int objId, int ix, double d)
        {
            return SetDouble(objId, ix, 1, &d);
        }

        public int SetSByte(int objId, int ix, sbyte b)
        {
            return SetSBytes(objId, ix, 1, &b);
        }

        public int SetInt16(int objId, int ix, short v)
        {
            return SetInt16(objId, ix, 1, &v);
        }

        public int SetInt32(int objId, int ix, int v)
        {
            return SetInt32(objId, ix, 1, &v);
        }

        public int SetInt64(int objId, int ix, long v)
        {
            return SetInt64(objId, ix, 1, &v);
        }

        public int SetUInt32(int objId, int ix, uint v)
        {
            return SetUInt32(objId, ix, 1, &v);
        }

        public int SetUInt64(int objId, int ix, ulong v)
        {
            return SetUInt64(objId, ix, 1, &v);
        }

        #endregion

        #region opcodes

        public int SetOpCode(void* p)
        {
            int i = NativeMethods.TdbSaveOpcode(Tcx, p);
            GC.KeepAlive(this);
            return i;
        }

        public int SetOpCode(int cnt, void* p)
        {
            // Same as the single-opcode save, but cnt opcodes are read from p.
            int i = NativeMethods.TdbSaveOpcodeArray(Tcx, cnt, p);
            GC.KeepAlive(this);
            return i;
        }

        #endregion

        #region calibration file

        public string CalFileName()
        {
            sbyte* p = NativeMethods.TdbGetCalFileName(Tcx);
            GC.KeepAlive(this);
            // The name is copied and not freed, as in GetName.
            return p == null ? string.Empty : new string(p);
        }

        public int LoadCalFile()
        {
            int i = NativeMethods.TdbDeserializeFromFile(Tcx);
            GC.KeepAlive(this);
            return i;
        }

        #endregion

        #region events

        /// <summary>
        /// Reads the next event from the event file; returns its text (empty when there is none).
        /// </summary>
        public string GetNextEvent(int* evtNote, int* evtId, int prnOpt, int* severity, int* category, long* fileTime)
        {
            // The out pointers go straight to the native reader. The text comes back
            // native-allocated, so TakeString copies and frees it.
            sbyte* p = NativeMethods.TdbGetNextEvent(Tcx, evtNote, evtId, prnOpt, severity, category, fileTime);
            GC.KeepAlive(this);
            return TakeString(p);
        }

        /// <summary>Formats an event record (as the event log sends it) as text.</summary>
        public string GetEventString(int* eventRecord)
        {
            sbyte* p = NativeMethods.TdbGetEventString(Tcx, eventRecord);
            GC.KeepAlive(this);
            return TakeString(p);
        }

        // Copies a native-allocated C string and frees it.
        private static string TakeString(sbyte* p)
        {
            // A null pointer is not freed and gives an empty string.
            if (p == null)
                return string.Empty;
            // The copy must come before free, because the memory cannot be read afterwards.
            string s = new string(p);
            NativeMethods.free(p);
            return s;
        }

        #endregion

        #region zones and flat data

        /// <summary>The zone block iZone of a channel (0 or 1).</summary>
        public ZoneBlock GetZoneBlock(int channel, int iZone)
        {
            TDB_ZONE_HDR hdr;
            // The header gives the number of data ids; the second call copies them.
            NativeMethods.TdbGetZoneBlock(Tcx, channel, iZone, &hdr, null, 0);
            // A negative DataLen is clamped to 0. For a DataLen of 3, the array gets three slots
            // and the second call copies three ids.
            int len = Math.Max(0, hdr.DataLen);
            int[] dataIds = new int[len];
            if (len > 0)
            {
                // The array is pinned while native code writes into it. The second call also
                // refills hdr, so the other fields come from that call.
                fixed (int* pIds = dataIds)
                {
                    NativeMethods.TdbGetZoneBlock(Tcx, channel, iZone, &hdr, pIds, len);
                }
            }
            GC.KeepAlive(this);
            return new ZoneBlock
            {
                ZoneNumber = hdr.ZoneNumber,
                Ident = hdr.Ident,
                Flags = hdr.Flags,
                DTime = hdr.DTime,
                StartIx = hdr.StartIx,
                EndIx = hdr.EndIx,
                PtCnt = hdr.PtCnt,
                TestType = hdr.TestType,
                ZoneOpt = hdr.ZoneOpt,
                ZoneOpt2 = hdr.ZoneOpt2,
                ToDLo = hdr.ToDLo,
                ToDHi = hdr.ToDHi,
                DataLen = len,
                DataID = dataIds,
                DataRowSize = hdr.DataRowSize,
                ZoneRecordSize = hdr.ZoneRecordSize,
                OffsetHere = hdr.OffsetHere
            };
        }

        /// <summary>
        /// Zone and data file information of the flat data points startPoint..*endPoint of a
        /// channel; *endPoint may come back lower when fewer points are available. False when the
        /// points are not there.
        /// </summary>
        public bool GetDataZoneInfo2(int channel, long startPoint, long* endPoint, int* zoneIndex, byte* zoneIdent, uint* interval,
            double* ptTime, int* zoneSize, int* zoneRec, long* fileOffset, long* fileLength)
        {
            bool b = NativeMethods.TdbGetDataZoneInfo(Tcx, channel, startPoint, endPoint, zoneIndex, zoneIdent, interval, ptTime,
                zoneSize, zoneRec, fileOffset, fileLength);
            GC.KeepAlive(this);
            return b;
        }

        /// <summary>
        /// Splits the raw data record of point pointIndex into cnt floats, its point time and its
        /// ident.
        /// </summary>
        public int ParseData(long pointIndex, byte* record, int cnt, float* data, double* ptTime, byte* ident)
        {
            int i = NativeMethods.TdbParseData(Tcx, pointIndex, record, cnt, data, ptTime, ident);
            GC.KeepAlive(this);
            return i;
        }

        /// <summary>
        /// Formats the point at point as one text line (fields joined by separators) into line and
        /// returns the start of the next point, or null when there is none.
        /// </summary>
        public void* ParsePoint(void* point, int dataCount, int* dataDef, string separators, ref string line)
        {
            // s starts null, so when the native call gives no text, line keeps the value the
            // caller passed in.
            sbyte* s = null;
            void* next = NativeMethods.TdbParsePoint(Tcx, point, dataCount, dataDef, separators, &s);
            if (s != null)
            {
                line = new string(s);
                // The native-allocated text is copied into line, then freed.
                NativeMethods.free(s);
            }
            GC.KeepAlive(this);
            // A caller can pass next back in as point to format the following point, stopping at
            // null.
            return next;
        }

        #endregion
    }
}
