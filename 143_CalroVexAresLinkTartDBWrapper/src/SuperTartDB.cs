/*
 * Wraps the Tart DB connection and owns three helpers built around it: a register set, a Tart
 * dictionary and a scalar pool, each given this instance as its connection. Most operations follow
 * one pattern against a Toc table: stage data with SetObject or SetBytes and push it to the
 * server, or pull it from the server, wait with WaitTx and then read it locally. A name-to-TocDef
 * map is built once at construction from the object ids the base reports. Procedures move through
 * CODE_TBL as a serialized stream with a tail written and checked through ProcBlob. Per-user
 * network records are stored as comma-separated ASCII text.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using CalroVex.AresLink.Toc09Def;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// Tart DB wrapper giving access to the register set, the tart dictionary and the scalar pool.
    /// </summary>
    /// 
    public class SuperTartDB : TartWrap, ISuperTartDB
    {
        /// <summary>
        /// Building the RegValueSet registers its update trigger on the register table, so incoming
        /// register changes reach this set from construction on.
        /// </summary>
        private readonly RegValueSet regs;
        private readonly ITartDictionary tartDic;
        private readonly ITartScalarPool tartScalars;

        /// <summary>
        /// A map of Toc Names to Toc Ids.
        /// </summary>
        private readonly Dictionary<string, TocDef> nameDictionary = new Dictionary<string, TocDef>();

        /// <summary>
        /// Both constructors run the same steps; the dictionary must exist before
        /// addDefaultTartDicObjects, and the name map is taken from the object ids the base reports
        /// at this point.
        /// </summary>
        public SuperTartDB()
        {
            tartDic = new TartDictionary(this);
            regs = new RegValueSet(this);
            tartScalars = new TartScalarPool(this);
            buildNameDictionary();
            addDefaultTartDicObjects();
        }

        /// <summary>
        /// Same setup as the default constructor, but the base connection is given the server
        /// address string.
        /// </summary>
        public SuperTartDB(string serverIpStr) : base(serverIpStr)
        {
            tartDic = new TartDictionary(this);
            regs = new RegValueSet(this);
            tartScalars = new TartScalarPool(this);
            buildNameDictionary();
            addDefaultTartDicObjects();
        }

        private void addDefaultTartDicObjects()
        {
            tartDic.Add(TocDef.SEQ1_TBL);
            tartDic.Add(TocDef.ACQ_TBL);
        }

        /// <summary>
        /// Object ids that map to TOC_NULL are skipped; Dictionary.Add throws if two ids report the
        /// same name.
        /// </summary>
        private void buildNameDictionary()
        {
            nameDictionary.Clear();
            int iMax = GetObjCount();
            for (int iObjId = 0; iObjId < iMax; ++iObjId)
            {
                TocDef tdTocDef = GetObjId(iObjId);
                if (tdTocDef == TocDef.TOC_NULL)
                    continue;
                string name = TartWrap.GetName(tdTocDef);

                nameDictionary.Add(name, tdTocDef);
            }
        }

        public void EnableLifeLine(bool bOn)
        {
            TartDBX.EnableLifeLine(bOn);
        }

        /// <summary>
        /// Always returns four constants; gf is pinned so the native calculations can read it
        /// through a pointer.
        /// </summary>
        public unsafe List<double> GetGeomConstants(int iGeomMode, float poisson, float[] gf)
        {
            List<double> consts = new List<double>();

            fixed (float* pGf = gf)
            {
                // Geometry modes between these two enum values take the combined native call that
                // yields only ks and kt.
                if (iGeomMode >= (int)GeomCode.TORSION_MEMB_CLAMP_SAMPLE && iGeomMode <= (int)GeomCode.TORSION_MEMB_CLAMP_SWELL_SAMPLE)
                {
                    // ks and kt start as NaN, so either stays NaN if the native call leaves it
                    // unwritten; the last two slots are always NaN in this branch.
                    double ks = double.NaN, kt = double.NaN;
                    TartDBX.CalcKsKtDMA(iGeomMode, poisson, pGf, &ks, &kt);

                    consts.Add(ks);
                    consts.Add(kt);
                    consts.Add(double.NaN);
                    consts.Add(double.NaN);
                    
                }
                else
                {
                    // Other modes fill the four slots in the order Ks, Kt, Kn, Ksn, one native
                    // call each.
                    consts.Add(TartDBX.CalcKs(iGeomMode, pGf));
                    consts.Add(TartDBX.CalcKt(iGeomMode, pGf));
                    consts.Add(TartDBX.CalcKn(iGeomMode, pGf));
                    consts.Add(TartDBX.CalcKsn(iGeomMode, pGf));
                }
                return consts;
            }

        }

        public RegValueSet Regs
        {
            get { return regs; }
        }

        public ITartDictionary TartDic
        {
            get { return tartDic; }
        }

        public ITartScalarPool TartScalars
        {
            get { return tartScalars; }
        }

        public DateTime NewPageTime { get; set; }

        public void Dump()
        {
            TartDic.Dump();
        }

        /// <summary>
        /// The dictionary is resynchronised after the base reconnects; the base result is not
        /// passed on and 1 is always returned.
        /// </summary>
        public override int Reconnect()
        {
            base.Reconnect();
            TartDic.ReSynch();
            return 1;
        }

        /// <summary>
        /// The dictionary is saved before the base shuts the Tart down.
        /// </summary>
        public override int KillTart()
        {
            tartDic.Save();
            return base.KillTart();
        }

        /// <summary>
        /// Returns TOC_NULL for unknown names; the map is only filled in the constructors.
        /// </summary>
        public TocDef GetObjId(string name)
        {
            return (nameDictionary.ContainsKey(name) ? nameDictionary[name] : TocDef.TOC_NULL);
        }

        /// <summary>
        /// Returns an empty Procedure when the table yields no bytes, 10 or fewer bytes, or a
        /// failed tail check; returns null only when reading the stream throws. The wait result is
        /// not checked before the local bytes are read.
        /// </summary>
        public IProcedure ProcFromCodeTbl()
        {
            IProcedure proc = new Procedure();  // A little weird because the procedure can't know what type it is unless we read it from the tart.
            IFastSerializationLog log = new FastSerializationLog();

            int cnt = GetObjQty(TocDef.CODE_TBL);
            PullObjectFromServer(TocDef.CODE_TBL, 0, cnt);
            WaitTx(TocDef.CODE_TBL, 0, cnt);
            byte[] bytes = GetObjectByteArray(TocDef.CODE_TBL);

            if (bytes != null)
            {
                // ProcToCodeTbl(null) writes exactly 10 bytes, so a cleared table fails this
                // length test and gives an empty procedure.
                if (bytes.Length > 10 && readProcTail(bytes))
                {
                    MemoryStream ms = new MemoryStream(bytes);
                    BinaryReader br = new BinaryReader(ms);
                    try
                    {
                        proc.Read(br, null, null);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("ProcFromCodeTbl: " + e.Message);
                        return null;
                    }
                    finally
                    {
                        br.Close(); ms.Close();
                    }
                }
            }

            return proc;
        }

        /// <summary>
        /// Checks the ProcBlob tail over the whole buffer; a false result makes ProcFromCodeTbl
        /// skip deserialization.
        /// </summary>
        private bool readProcTail(byte[] sb)
        {
            MemoryStream ms = new MemoryStream(sb);
            BinaryReader br = new BinaryReader(ms);
            ProcBlob pblob = new ProcBlob(br);
            return pblob.CheckTail();

        }

        /// <summary>
        /// Rewinds to the start so ProcBlob can read the stream from offset 0, writes the tail,
        /// then restores the write position; the reader leaves the stream open so the caller's
        /// writer keeps working.
        /// </summary>
        private void writeProcTail(BinaryWriter w)
        {
            long l = w.BaseStream.Position;
            w.BaseStream.Position = 0x00;
            using (BinaryReader br = new BinaryReader(w.BaseStream, new UTF8Encoding(), true))
            {
                ProcBlob pb = new ProcBlob(br);
                pb.WriteTail();
            }
            w.BaseStream.Position = l;
        }


        /// <summary>
        /// Gets the dsp command trace buffer.
        /// </summary>
        public bool GetDSPCmdTrace(out string cmdLog)
        {
            // Succeeds only when the trace table exists and the transfer completes; otherwise
            // cmdLog is empty and false is returned.
            if (HasTocDef(TocDef.TRACE_DSP_LOG))
            {
                int cnt = GetObjQty(TocDef.TRACE_DSP_LOG);
                PullObjectFromServer(TocDef.TRACE_DSP_LOG, 0, cnt);
                if (WaitTx(TocDef.TRACE_DSP_LOG))
                {
                    byte[] bytes = (byte[])GetObject(TocDef.TRACE_DSP_LOG);
                    if (bytes != null)
                    {
                        // The string representation of the cmdTrace buffer will have embedded '\0' caused
                        // by conversion of wide chars.  The bytes are already Unicode, so they are decoded
                        // into string representation directly.
                        byte[] bytesUniCode = bytes;
                        // The buffer is decoded as UTF-16, cut at the first null character, and LF
                        // line ends are widened to CRLF.
                        string uniCode = Encoding.Unicode.GetString(bytesUniCode);
                        int endTrim = uniCode.IndexOf('\0'); // Trim at null terminator.
                        if (endTrim >= 0)
                            uniCode = uniCode.Substring(0, endTrim);
                        cmdLog = uniCode.Replace("\n", "\r\n");
                        return true;
                    }
                }
            }

            cmdLog = "";
            return false;
        }

        /// <summary>
        /// Sends a Procedure stream to the CodeTbl on the Tart.
        /// </summary>
        public bool ProcToCodeTbl(IProcedure proc)
        {
            // A null procedure clears the table by sending 10 zero bytes and reports the wait
            // result.
            if (proc == null)
            {
                byte[] ba = new byte[10];

                SetObject(TocDef.CODE_TBL, ba);
                PushObjectToServer(TocDef.CODE_TBL);
                return (WaitTx(TocDef.CODE_TBL));
            }
            bool bOk = false;
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms, new UTF8Encoding(), true))
                {
                    using (LegacyTriFileFormatWriter writer = new LegacyTriFileFormatWriter(bw, true))
                    {
                        proc.Write(writer, null, null, null);
                        // The tail goes after the procedure body, so the length taken below
                        // includes it.
                        writeProcTail(bw);

                        int procLen = (int)ms.Length;
                        int cntCodeTiks = GetObjQty(TocDef.CODE_TBL);
                        // The stream must be strictly shorter than the table; for a 4096-entry
                        // table a 4096-byte stream is not sent and false is returned.
                        if (procLen < cntCodeTiks)
                        {
                            // Only the ms.Length bytes that were written are sent with the
                            // object.
                            byte[] emitObj = ms.ToArray();

                            SetObject(TocDef.CODE_TBL, emitObj);
                            PushObjectToServer(TocDef.CODE_TBL);
                            bOk = WaitTx(TocDef.CODE_TBL);
                        }
                    }
                }
            }
            return bOk;
        }

        public bool ClearCodeTbl()
        {
            return (ProcToCodeTbl(null));
        }

        /// <summary>
        /// Only the first OP_ABORT op is used: its first UVar's integer is pushed to
        /// INFO_ABORTSCRIPT without waiting, then the full list goes to the base. True is returned
        /// whatever the base reports.
        /// </summary>
        public override bool PutOpCodes(IBinOpList binOps)
        {
            foreach (IBinOp o in binOps)
            {
                BinOp bnOp = (BinOp)o;
                if (bnOp.ID == OpId.OP_ABORT)
                {
                    SetObject(TocDef.INFO_ABORTSCRIPT, ((List<ISLCode.UVar>)bnOp.UVars)[0].I);
                    PushObjectToServer(TocDef.INFO_ABORTSCRIPT);
                    break;
                }
            }
            base.PutOpCodes(binOps);
            return true;
        }

        /// <summary>
        /// Updates the DSP DDV array with included Zones/DCs.
        /// </summary>
        public bool AppendDataVectors(List<TocDef> tds)
        {
            // The table takes a count word followed by ids, e.g. two TocDefs A and B give {2, A,
            // B}. An empty list sends an all-zero array sized to the table, which has a count of 0
            // at its head. No wait follows the push.
            int[] toks;
            int addCnt = tds.Count;
            if (addCnt == 0)
            {
                addCnt = GetObjQty(TocDef.ZONEDEF_APPEND);
                toks = new int[addCnt];
            }
            else
            {
                toks = new int[addCnt + 1];
                toks[0] = addCnt;
                int ix = 0;
                foreach (TocDef t in tds)
                    toks[++ix] = (int)t;
            }

            SetObject(TocDef.ZONEDEF_APPEND, toks);
            PushObjectToServer(TocDef.ZONEDEF_APPEND);
            return true;
        }

        /// <summary>
        /// Updates the DSP DDV array with included Zones/DCs.
        /// </summary>
        /// 
        /// <param name="ids">
        /// The list of ids (TokDef values)
        /// </param>
        /// 
        /// <returns>
        /// true for success
        /// </returns>
        public bool AppendDataVectors(List<int> ids)
        {
            // Same count-prefixed layout as the TocDef overload; an empty list sends the single
            // word {0}.
            int addCnt = ids.Count;
            int[] toks = new int[addCnt + 1];
            toks[0] = addCnt;
            int ix = 0;
            foreach (int t in ids)
                toks[++ix] = t;

            SetObject(TocDef.ZONEDEF_APPEND, toks);
            PushObjectToServer(TocDef.ZONEDEF_APPEND);
            return true;
        }


        /// <summary>
        /// Disconnects from Tart DB server
        /// </summary>
        public void Disconnect()
        {
            // Logs out, pauses two seconds, then disconnects.
            TartDBX.Logout();
            Thread.Sleep(2000);
            TartDBX.Disconnect();
        }

        /// <summary>
        /// Gets the IP address, User, and Machine strings associated with the given userId.
        /// </summary>
        public unsafe bool GetUserId(int userId, out string ipStr, out string userStr, out string machineStr)
        {
            // Without the first user table, all three strings are empty and false is returned.
            if (!HasTocDef(TocDef.NET_USER_ID0))
            {
                ipStr = ""; userStr = ""; machineStr = "";
                return false;
            }

            // Each user has its own table, numbered on from NET_USER_ID0 by userId.
            TocDef tableID = (TocDef)((int)TocDef.NET_USER_ID0 + userId);
            int count = GetObjQty(tableID);

            // The wait result is not checked, and the thread then sleeps two seconds before
            // reading local bytes.
            PullObjectFromServer(tableID, 0, count);
            WaitTx(tableID, 0, count);

            Thread.Sleep(2000);

            sbyte[] userData = new sbyte[count];

            fixed (sbyte* userDataPtr = userData)
            {
                int cntBytesRead = TartDBX.GetBytes((int)tableID, 0, count, userDataPtr);
                // The string is read from the pinned bytes up to the first zero byte; fields
                // missing after the comma split come back as empty strings.
                string completeStr = new string(userDataPtr);
                string[] columnStrs = completeStr.Split(',');
                ipStr = (columnStrs.Length > 0) ? columnStrs[0] : "";
                userStr = (columnStrs.Length > 1) ? columnStrs[1] : "";
                machineStr = (columnStrs.Length > 2) ? columnStrs[2] : "";
            }
            return true;
        }

        /// <summary>
        /// Sets the IP address, User, and Machine strings associated with the given userId.
        /// </summary>
        ///
        /// <param name="userId">
        /// The user id.
        /// </param>
        /// 
        /// <param name="ipStr">
        /// The ip string.
        /// </param>
        /// 
        /// <param name="userStr">
        /// The user string.
        /// </param>
        /// 
        /// <param name="machineStr">
        /// The machine string.
        /// </param>
        /// 
        /// <returns>
        /// true for success.
        /// </returns>
        public unsafe bool SetUserId(int userId, string ipStr, string userStr, string machineStr)
        {
            if (!HasTocDef(TocDef.NET_USER_ID0))
                return false;

            TocDef tableID = (TocDef)((int)TocDef.NET_USER_ID0 + userId);
            // The record is "ip,user,machine", so a comma inside any field changes how GetUserId
            // splits it.
            string completeStr = string.Format("{0},{1},{2}", ipStr, userStr, machineStr);
            int objQty = GetObjQty(tableID);
            // Length plus one must stay below the table size, keeping at least one trailing zero
            // byte as the terminator GetUserId reads up to: with 32 entries, 30 characters fit but
            // 31 do not.
            if (completeStr.Length + 1 < objQty)
            {
                sbyte[] dataStr = new sbyte[objQty];

                // ASCII encoding turns non-ASCII characters into '?'.
                byte[] ba = Encoding.ASCII.GetBytes(completeStr);
                for (int ix = 0; ix < ba.Length; ++ix)
                    dataStr[ix] = (sbyte)ba[ix];

                fixed (sbyte* pData = dataStr)
                {
                    int res = TartDBX.SetBytes((int)tableID, 0, objQty, pData);
                }
                // The full table is pushed without waiting, and true is returned once the bytes
                // are staged.
                PushObjectToServer(tableID, 0, objQty);
                return true;
            }
            return false;
        }
    }
}
