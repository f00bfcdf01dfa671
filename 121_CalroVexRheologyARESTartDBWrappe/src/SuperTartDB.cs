/*
 * Wraps a TartWrap connection and adds name lookup of objects, storage of a compiled procedure in
 * the CODE_TBL object, abort handling for op code lists, and reading and writing comma-separated
 * entries in the network user tables. The constructor builds the register set, the scalar pool and
 * a name-to-TocDef map once. Writes follow SetObject, then PushObjectToServer, then usually
 * WaitTx. Reads follow PullObjectFromServer, then WaitTx, then a local read of the object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// G3 Tart DB wrapper giving access to the register set, the tart dictionary and the scalar
    /// pool, the procedure code table and the network user table.
    /// </summary>
    public class SuperTartDB : TartWrap, ISuperTartDB
    {
        private readonly RegValueSet regs;
        private readonly ITartScalarPool tartScalars;
        /// <summary>
        /// A new value per instance, so InstanceID tells two wrappers apart even when they reach
        /// the same server.
        /// </summary>
        private readonly Guid instanceId = Guid.NewGuid();

        /// <summary>
        /// A map of Toc Names to Toc Ids.
        /// </summary>
        private readonly Dictionary<string, TocDef> nameDictionary = new Dictionary<string, TocDef>();

        public SuperTartDB(string serverIpStr, bool delayCallbackRegistrationsUntilExplicitActivation)
            : base(serverIpStr, delayCallbackRegistrationsUntilExplicitActivation)
        {
            // Both receive this instance after the base constructor has finished.
            regs = new RegValueSet(this);
            tartScalars = new TartScalarPool(this);
            // The name map is filled only here, so a name whose object the base does not report at
            // this point gives TocDef.NULL from GetObjId(string).
            buildNameDictionary();
        }

        private void buildNameDictionary()
        {
            nameDictionary.Clear();
            // Walks object indexes 0 to GetObjCount() - 1, not TocDef values. GetObjId(int) maps
            // each index to its TocDef.
            int iMax = GetObjCount();
            for (int iObjId = 0; iObjId < iMax; ++iObjId)
            {
                TocDef tdTocDef = GetObjId(iObjId);
                if (tdTocDef == TocDef.NULL)
                    continue;
                string name = TartWrap.GetName(tdTocDef);
                // The first object of a name wins.
                if (!nameDictionary.ContainsKey(name))
                    nameDictionary.Add(name, tdTocDef);
            }
        }

        public Guid InstanceID
        {
            get { return instanceId; }
        }

        public void EnableLifeLine(bool bOn)
        {
            TartDBX.EnableLifeLine(bOn);
        }

        public RegValueSet Regs
        {
            get { return regs; }
        }

        public ITartScalarPool TartScalars
        {
            get { return tartScalars; }
        }

        public DateTime NewPageTime { get; set; }

        public TocDef GetObjId(string name)
        {
            // An unknown name gives TocDef.NULL. A null name throws from ContainsKey.
            return (nameDictionary.ContainsKey(name) ? nameDictionary[name] : TocDef.NULL);
        }

        /// <summary>
        /// Reads the procedure stored in the code table; an empty table gives an empty procedure,
        /// a table that cannot be parsed gives null.
        /// </summary>
        public IProcedure ProcFromCodeTbl()
        {
            IProcedure proc = new Procedure();

            int cnt = GetObjQty(TocDef.CODE_TBL);
            PullObjectFromServer(TocDef.CODE_TBL, 0, cnt);
            // The WaitTx result is not checked, so the bytes read next are whatever the local copy
            // holds after the wait.
            WaitTx(TocDef.CODE_TBL, 0, cnt);
            byte[] bytes = GetObjectByteArray(TocDef.CODE_TBL);

            // A blob that fails the tail check is not parsed and returns the fresh empty
            // Procedure, not null.
            if (bytes != null)
            {
                // ProcToCodeTbl(null) writes 10 zero bytes, so the length test treats a cleared
                // table as empty.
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
                        // Only a parse failure returns null. The finally block still closes the
                        // reader and the stream.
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

        private bool readProcTail(byte[] sb)
        {
            MemoryStream ms = new MemoryStream(sb);
            BinaryReader br = new BinaryReader(ms);
            ProcBlob pblob = new ProcBlob(br);
            return pblob.CheckTail();
        }

        private void writeProcTail(BinaryWriter w)
        {
            // Rewinds to the start so ProcBlob reads the written procedure from its first byte,
            // then puts the position back where the writer left off. The reader's leaveOpen flag
            // keeps its disposal from closing the stream the writer still uses.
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
        /// Sends a procedure stream to the code table; a null procedure clears the table.
        /// </summary>
        public bool ProcToCodeTbl(IProcedure proc)
        {
            if (proc == null)
            {
                byte[] ba = new byte[10];

                // Only these ten bytes are set and pushed, and the result is that of WaitTx.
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
                        writeProcTail(bw);

                        int procLen = (int)ms.Length;
                        int cntCodeTiks = GetObjQty(TocDef.CODE_TBL);
                        // The stream is sent only when it is strictly shorter than the table's
                        // capacity. For example, with a capacity of 4096, a stream of 4100 bytes
                        // is not sent and false is returned.
                        if (procLen < cntCodeTiks)
                        {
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

        public override bool PutOpCodes(IBinOpList binOps)
        {
            foreach (IBinOp o in binOps)
            {
                BinOp bnOp = (BinOp)o;
                // Only the first OP_ABORT is handled: the integer of its first variable goes to
                // INFO_ABORTSCRIPT and is pushed before the whole list, abort included, is passed
                // to the base.
                if (bnOp.ID == OpId.OP_ABORT)
                {
                    SetObject(TocDef.INFO_ABORTSCRIPT, ((List<ISLCode.UVar>)bnOp.UVars)[0].I);
                    PushObjectToServer(TocDef.INFO_ABORTSCRIPT);
                    break;
                }
            }
            base.PutOpCodes(binOps);
            // True regardless of what base.PutOpCodes did.
            return true;
        }

        public void Disconnect()
        {
            // Logout, a two-second pause that blocks the caller, then Disconnect.
            TartDBX.Logout();
            Thread.Sleep(2000);
            TartDBX.Disconnect();
        }

        public unsafe bool GetUserId(int userId, out string ipStr, out string userStr, out string machineStr)
        {
            // Without NET_USER_ID0 in the object set, no table is read and all three outputs are
            // empty.
            if (!HasTocDef(TocDef.NET_USER_ID0))
            {
                ipStr = ""; userStr = ""; machineStr = "";
                return false;
            }

            // User tables are consecutive objects: userId 2 gives the object two past
            // NET_USER_ID0. userId is used as given.
            TocDef tableID = (TocDef)((int)TocDef.NET_USER_ID0 + userId);
            int count = GetObjQty(tableID);

            PullObjectFromServer(tableID, 0, count);
            WaitTx(tableID, 0, count);

            Thread.Sleep(2000);

            // The extra element stays zero, so the sbyte* string constructor finds a terminator
            // even when the table is full. The string ends at the first zero byte.
            sbyte[] userData = new sbyte[count + 1];

            fixed (sbyte* userDataPtr = userData)
            {
                TartDBX.GetSBytes((int)tableID, 0, count, userDataPtr);
                string completeStr = new string(userDataPtr);
                // The columns are ip, user and machine, in that order. Missing columns come back
                // empty, and any columns beyond three are ignored.
                string[] columnStrs = completeStr.Split(',');
                ipStr = (columnStrs.Length > 0) ? columnStrs[0] : "";
                userStr = (columnStrs.Length > 1) ? columnStrs[1] : "";
                machineStr = (columnStrs.Length > 2) ? columnStrs[2] : "";
            }
            return true;
        }

        public unsafe bool SetUserId(int userId, string ipStr, string userStr, string machineStr)
        {
            if (!HasTocDef(TocDef.NET_USER_ID0))
                return false;

            TocDef tableID = (TocDef)((int)TocDef.NET_USER_ID0 + userId);
            string completeStr = string.Format("{0},{1},{2}", ipStr, userStr, machineStr);
            int objQty = GetObjQty(tableID);
            // The text plus a terminator must be strictly shorter than the table. With objQty 32,
            // a 30-character string fits (31 < 32) but 31 characters do not. The rest of the array
            // stays zero, so the tail of an earlier, longer entry is overwritten.
            if (completeStr.Length + 1 < objQty)
            {
                sbyte[] dataStr = new sbyte[objQty];

                // Encoding.ASCII turns characters outside ASCII into '?' bytes.
                byte[] ba = Encoding.ASCII.GetBytes(completeStr);
                for (int ix = 0; ix < ba.Length; ++ix)
                    dataStr[ix] = (sbyte)ba[ix];

                fixed (sbyte* pData = dataStr)
                {
                    TartDBX.SetSBytes((int)tableID, 0, objQty, pData);
                }
                // The push is not waited on, so true means only that it was issued.
                PushObjectToServer(tableID, 0, objQty);
                return true;
            }
            return false;
        }
    }
}
