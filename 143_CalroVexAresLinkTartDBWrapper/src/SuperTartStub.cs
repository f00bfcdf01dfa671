/*
 * Serves the ISuperTartDB and ITartWrap interfaces with a single object that holds a Tart
 * dictionary, a scalar pool and an optional path, and supports almost nothing else. Nearly every
 * other member throws SuperTartException, whose constructor writes the location of the throwing
 * member to System.Diagnostics.Trace before the caller receives it. A small set of members return
 * fixed values instead: IsServer, UID, LogStat, TimeOutCnt, WipeClientData, KillTart, SetFilePath
 * and GetDSPCmdTrace. Disconnect and SetUpdTrig do nothing. TartDir yields the constructor path or
 * a directory derived from the entry assembly. A registered OnTartChanged handler is reached only
 * through the private ObjChangeTrigger, which receives just the object id.
 */
using System;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.AresLink.TartDBWrapper
{
    /// <summary>
    /// Callers that hold this object through either interface get working results from TartDic,
    /// TartScalars, TartDir and the fixed-value members. Any other call ends in a
    /// SuperTartException, so code paths that reach it must expect that exception.
    /// </summary>
    public class SuperTartStub : ISuperTartDB, ITartWrap
    {
        /// <summary>
        /// Built with a reference back to this instance, so the dictionary can reach the wrapper's
        /// members while it loads.
        /// </summary>
        private readonly ITartDictionary tartDic;
        private readonly ITartScalarPool tartScalars;
        private readonly String pathStr;
        /// <summary>
        /// pathStr is stored before tartDic.Load() runs, so anything Load reaches through this
        /// object already sees the supplied path in TartDir. A null pathStr is accepted and makes
        /// TartDir fall back to the entry assembly's folder.
        /// </summary>
        public SuperTartStub(String pathStr)
        {
            tartDic = new TartDictionary(this);
            tartScalars = new TartScalarPool();
            this.pathStr = pathStr;
            tartDic.Load();
            this.OnTartChanged = null;
        }
        /// <summary>
        /// Like most members below, this throws SuperTartException. Its constructor traces the
        /// throwing location, so each unsupported call leaves one Trace line in addition to the
        /// exception.
        /// </summary>
        public void Dump()
        {
            throw new SuperTartException();
        }

        public ITartDictionary TartDic
        {
            get { return tartDic; }
        }
        public ITartScalarPool TartScalars
        {
            get { return tartScalars; }
        }
        /// <summary>
        /// The throw is in the getter, so merely reading Regs fails and writes a trace line, for
        /// example when a debugger evaluates the property.
        /// </summary>
        public RegValueSet Regs
        {
            get
            {
                throw new SuperTartException();
            }
        }

        public void EnableLifeLine(Boolean bOn)
        {
            throw new SuperTartException();
        }
        public TocDef GetObjId(String name)
        {
            throw new SuperTartException();
        }
        public DateTime NewPageTime
        {
            get
            {
                throw new SuperTartException();
            }
            set
            {
                throw new SuperTartException();
            }
        }

        public IProcedure ProcFromCodeTbl()
        {
            throw new SuperTartException();
        }
        public Boolean ProcToCodeTbl(IProcedure proc)
        {
            throw new SuperTartException();
        }
        public Boolean ClearCodeTbl()
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Reports "no trace available" through false and an empty string rather than throwing, so
        /// callers that poll for command logs keep running.
        /// </summary>
        public Boolean GetDSPCmdTrace(out String cmdLog)
        {
            cmdLog = "";
            return false;
        }

        public ZoneRec GetZone(Int32 iZone)
        {
            throw new SuperTartException();
        }
        public Int32 GetFlatDataRow(Int32 ind, out Int32 iZone, out Byte byteIdent,
                out Double dPtTime, out Int32 dataSize, Single[] dataRecBuf,
                out Int32 zoneSize, Int32[] zoneRecBuf)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Always 0, whatever has happened on this object.
        /// </summary>
        public UInt32 LogStat
        {
            get { return 0; }
        }

        /// <summary>
        /// Always true, so callers that branch on server role take the server path with this
        /// object.
        /// </summary>
        public Boolean IsServer
        {
            get { return true; }
        }
        /// <summary>
        /// Returns true without touching pathStr, so TartDir keeps returning the constructor path
        /// or the fallback directory.
        /// </summary>
        public Boolean SetFilePath(String pathStrIn)
        {
            return true;
        }

        public Int32 TimeOutCnt
        {
            get { return 0; }
        }
        /// <summary>
        /// Returns 0 and clears nothing.
        /// </summary>
        public Int32 WipeClientData()
        {
            return 0;
        }
        /// <summary>
        /// Fixed at 1 for every instance.
        /// </summary>
        public Int32 UID 
        { get {return 1;} }
        /// <summary>
        /// Returns 1 without any side effect.
        /// </summary>
        public Int32 KillTart()
        {
            return 1;
        }

        /// <summary>
        /// Does nothing, while both Reconnect overloads throw, so a disconnect followed by a
        /// reconnect fails at the reconnect.
        /// </summary>
        public void Disconnect()
        { }
        public Int32 Reconnect()
        {
            throw new SuperTartException();
        }
        public Int32 Reconnect(String ipStr)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Every TocDef-based lookup, read and write from here through TdbBitSet throws, including
        /// the overloads with an index.
        /// </summary>
        public Int32 GetIndex(TocDef td)
        {
            throw new SuperTartException();
        }
        public Boolean HasTocDef(TocDef td)
        {
            throw new SuperTartException();
        }
        public int GetObjCount()
        {
            throw new SuperTartException();
        }
        public Object GetObject(TocDef td, Int32 ix)
        {
            throw new SuperTartException();
        }
        public Object GetObject(TocDef td)
        {
            throw new SuperTartException();
        }
        public Byte[] GetObjectByteArray(TocDef td)
        {
            throw new SuperTartException();
        }
        public TocDef GetObjId(Int32 index)
        {
            throw new SuperTartException();
        }
        public Int32 GetObjQty(TocDef td)
        {
            throw new SuperTartException();
        }
        public Int32 GetObjSize(TocDef td)
        {
            throw new SuperTartException();
        }
        public TartCast GetObjType(TocDef td)
        {
            throw new SuperTartException();
        }
        public void SetObject(TocDef td, Int32 ix, Object obj)
        {
            throw new SuperTartException();
        }
        public void SetObject(TocDef td, Object obj)
        {
            throw new SuperTartException();
        }
        public Int32 TdbBitSet(TocDef td, Int32 andMask, Int32 orMask)
        {
            throw new SuperTartException();
        }
        public void SetSubcribe(TocDef td, Boolean bSubscribe)
        {
            throw new SuperTartException();
        }
        public void SetSubcribe(TocDef td, UInt32 flags)
        {
            throw new SuperTartException();
        }
        public void SetTimedSubscribe(TocDef td, Int32 timer)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// All push, pull, time-sync and transmit-wait members throw, whatever the range or timeout
        /// arguments.
        /// </summary>
        public Int32 PushObjectToServer(TocDef td)
        {
            throw new SuperTartException();
        }
        public Int32 PushObjectToServer(TocDef td, Int32 ix)
        {
            throw new SuperTartException();
        }
        public Int32 PushObjectToServer(TocDef td, Int32 iStart, Int32 iEnd)
        {
            throw new SuperTartException();
        }
        public Int32 SynchTime()
        {
            throw new SuperTartException();
        }
        public void PullObjectFromServer(TocDef td, Int32 iStart, Int32 iEnd)
        {
            throw new SuperTartException();
        }
        public void PullObjectFromServer(TocDef td, Int32 iX)
        {
            throw new SuperTartException();
        }
        public void PullObjectFromServer(TocDef td)
        {
            throw new SuperTartException();
        }
        public TartTxStatus GetObjTxStatus(TocDef td, Int32 iStart, Int32 iEnd)
        {
            throw new SuperTartException();
        }
        public Boolean WaitTx(TocDef td, Int32 iStart, Int32 iEnd)
        {
            throw new SuperTartException();
        }
        public Boolean WaitTx(TocDef td)
        {
            throw new SuperTartException();
        }
        public Boolean WaitTxTime(TocDef td, Int32 maxTimeMs, Int32 iStart, Int32 iEnd)
        {
            throw new SuperTartException();
        }
        public Boolean WaitTxTime(TocDef td, Int32 maxTimeMs)
        {
            throw new SuperTartException();
        }
        public Single PullFloatObject(TocDef td)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// The optional wait argument makes no difference here; both PushFloatObject overloads
        /// throw before using any argument.
        /// </summary>
        public Boolean PushFloatObject(TocDef td, Single fval, Boolean wait = true)
        {
            throw new SuperTartException();
        }
        public Boolean PushFloatObject(TocDef td, Int32 ix, Single fval)
        {
            throw new SuperTartException();
        }
        public Int32 PullIntObject(TocDef td)
        {
            throw new SuperTartException();
        }
        public UInt32 PullUIntObject(TocDef td)
        {
            throw new SuperTartException();
        }
        public Boolean PushIntObject(TocDef td, Int32 ival)
        {
            throw new SuperTartException();
        }
        public Boolean PushUIntObject(TocDef td, UInt32 uival)
        {
            throw new SuperTartException();
        }
        public Boolean PushIntObject(TocDef td, Int32 ix, Int32 ival)
        {
            throw new SuperTartException();
        }
        public Boolean PushStringObject(TocDef td, String str)
        {
            throw new SuperTartException();
        }
        public Boolean PushStringObject(TocDef td, Byte[] strBytes)
        {
            throw new SuperTartException();
        }
        public String ServerString
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public String GetEventString(Single[] fArray, out Int32 evtId, out Double evtTime)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// The Tx and Rx trigger setters and the Register*Trig methods throw, while SetUpdTrig
        /// silently accepts and drops its trigger.
        /// </summary>
        public void SetTxTrig(Int32 id, TartWrap.TxTrig trig)
        {
            throw new SuperTartException();
        }
        public void SetRxTrig(Int32 id, TartWrap.RxTrig trig)
        {
            throw new SuperTartException();
        }
        public void SetUpdTrig(Int32 id, TartWrap.UpdTrig trig)
        {
            // This is empty currently...
        }
        public void UpdateISETimers()
        {
            throw new SuperTartException();
        }
        public void RegisterUpdTrig(TocDef td, Int32 trigId)
        {
            throw new SuperTartException();
        }
        public void RegisterRxTrig(TocDef td, Int32 trigId)
        {
            throw new SuperTartException();
        }
        public void RegisterTxTrig(TocDef td, Int32 trigId)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// When a Tart Object is changed in the Server, this event will be called
        /// providing the Tart object and the index of the starting point of the change.
        /// This can be used to subscribe to changes of TART data structures maintained both
        /// in the server and the client.
        /// </summary>
        public event TartWrap.TartChange OnTartChanged;
        /// <summary>
        /// Forwards only objId to OnTartChanged; TcxPtr, iStart and iEnd are not passed on. With no
        /// subscribers it still returns 1, so the result does not show whether anyone was notified.
        /// </summary>
        private Int32 ObjChangeTrigger(IntPtr TcxPtr, Int32 objId, Int32 iStart, Int32 iEnd)
        {
            if (OnTartChanged != null)
                OnTartChanged(objId);

            return 1;
        }
        /// <summary>
        /// Opcode reads and writes throw, including the array form, which leaves its out array
        /// unassigned because the exception comes first.
        /// </summary>
        public Boolean GetOpCode(Int32 seqNum, out BinOp binOp)
        {
            throw new SuperTartException();
        }
        public Boolean GetOpCodes(IBinOpList binOps, Int32 seqNum, Int32 cnt)
        {
            throw new SuperTartException();
        }
        public Boolean GetOpCodesArray(Int32 seqNum, Int32 cnt, out Int32[] ii)
        {
            throw new SuperTartException();
        }
        public Boolean PutOpCode(IBinOp op)
        {
            throw new SuperTartException();
        }
        public Boolean PutOpCodes(IBinOpList binOps)
        {
            throw new SuperTartException();
        }
        public TartCast GetRegOpId(Int32 regId)
        {
            throw new SuperTartException();
        }
        public Int32 GetRegParts(Int32 regId)
        {
            throw new SuperTartException();
        }
        public Boolean GetReg(RegValue sv)
        {
            throw new SuperTartException();
        }
        public Boolean SetReg(RegValue sv)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Both accessors throw, so even reading the current trace setting fails.
        /// </summary>
        public Boolean TraceCmd
        {
            get
            {
                throw new SuperTartException();
            }
            set
            {
                throw new SuperTartException();
            }
        }

        /// <summary>
        /// All nine SetCmdOp, SetCmdOpLocal and SetCmdOpRemote overloads throw, as does
        /// SendRemoteBinOp.
        /// </summary>
        public Boolean SetCmdOp(OpId id)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOp(OpId id, UVar uvar)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOp(OpId id, UVar[] uvars)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOpLocal(OpId id)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOpLocal(OpId id, UVar uvar)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOpLocal(OpId id, UVar[] uvars)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOpRemote(OpId id)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOpRemote(OpId id, UVar uvar)
        {
            throw new SuperTartException();
        }
        public Boolean SetCmdOpRemote(OpId id, UVar[] uvars)
        {
            throw new SuperTartException();
        }
        public Boolean SendRemoteBinOp(BinOp op)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Calibration file save and load throw before the file name is used.
        /// </summary>
        public Int32 SaveCalFile(String fileName)
        {
            throw new SuperTartException();
        }
        public Int32 LoadCalFile(String fileName)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Gets current software path. This is useful in order
        /// to identify immediate path where software is located at.
        /// </summary>
        public String TartDir
        {
            // The local pathStr declared below hides the field, so only the first check reads the
            // constructor value.
            get 
            {
                // Only null is tested, so an empty string passed to the constructor is returned as
                // is, with no trailing separator added.
                if (this.pathStr != null)
                    return this.pathStr;

                // Else Look for a default path
                var assemb = System.Reflection.Assembly.GetEntryAssembly();
                // GetEntryAssembly returns null when no managed entry assembly exists, for example
                // when the code is called from an unmanaged host. In that case the fixed path is
                // returned.
                if(assemb == null)
                    return "c:\\ta\\";

                // A backslash is appended to the directory. For an entry assembly at
                // C:\apps\tool.exe, GetDirectoryName gives C:\apps and the result is C:\apps\.
                var pathStr = System.IO.Path.GetDirectoryName(assemb.Location) + @"\";
                return pathStr;
            }
        }

        /// <summary>
        /// The event-queue members throw, from subscribing through positioning to reading. Both
        /// GetNextEvent overloads leave their out values unassigned.
        /// </summary>
        public void SubscribeEvents(Boolean bSubScribe)
        {
            throw new SuperTartException();
        }
        public Int32 GoToFirstEvent()
        {
            throw new SuperTartException();
        }
        public Int32 GetUnreadEventCount()
        {
            throw new SuperTartException();
        }
        public Int32 GetNextEvent(Int32 prnOpt, out Int32 evtId, out String evtStr,
                out EvtSeverity evtSev, out EvtCat evtCat, out DateTime evtTime)
        {
            throw new SuperTartException();
        }
        public Int32 GetNextEvent(Int32 prnOpt, out Int32 evtId, out String evtStr,
                out EvtSeverity evtSev, out EvtCat evtCat, out DateTime evtTime, out Boolean bForceModal)
        {
            throw new SuperTartException();
        }

        public Int32 ReWindEvent(Int32 qtyEvts)
        {
            throw new SuperTartException();
        }
        public Int32 GoToLastEvent()
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// The good-index and zone-count properties throw on read, like GetZone and GetFlatDataRow.
        /// </summary>
        public Int32 DataFirstGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public Int32 DataLastGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public Int32 FlatFirstGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public Int32 FlatLastGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public Int32 ZoneGoodCount
        {
            get
            {
                throw new SuperTartException();
            }
        }

        /// <summary>
        /// User-id lookup and update throw before any out value is set.
        /// </summary>
        public Boolean GetUserId(Int32 userId, out String ipStr, out String userStr, out String machineStr)
        {
            throw new SuperTartException();
        }
        public Boolean SetUserId(Int32 userId, String ipStr, String userStr, String machineStr)
        {
            throw new SuperTartException();
        }
    } // SuperTart

    /// <summary>
    /// Thrown by every operation the stub does not support; traces the caller's location.
    /// </summary>
    public class SuperTartException : Exception
    {
        /// <summary>
        /// Nothing is passed to the base constructor, so Message is the default Exception text. The
        /// call-site details go only to the trace output.
        /// </summary>
        public SuperTartException()
        {
            // Frame 1 skips this constructor's own frame and names the member that executed "new
            // SuperTartException()". The true argument asks for file and line data, which appear
            // only when symbols are available.
            var trace = new System.Diagnostics.StackTrace(new System.Diagnostics.StackFrame(1, true));
            System.Diagnostics.Trace.WriteLine("SuperTartException throw at :" + trace.ToString());
        }
    }
}
