/*
 * Stands in for an instrument database connection by implementing ISuperTartDB and ITartWrap, and
 * owns a TartDictionary and TartScalarPool built at construction. Most calls throw
 * SuperTartException, whose trace names the member that was hit. A few members return fixed values
 * instead: IsServer is true, UID is 1, LogStat and TimeOutCnt are 0, and the log getters return
 * false with empty text. TartDir is the only member whose result depends on input: the constructor
 * path, or else the entry assembly's folder. Update triggers passed to SetUpdTrig are discarded.
 */
using System;
using System.Threading.Tasks;

using TartLibG3;

using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient;
using System.Reflection;
using System.IO;
namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public class SuperTartStub : ISuperTartDB, ITartWrap
    {
        readonly ITartDictionary tartDic;
        readonly ITartScalarPool tartScalars;
        readonly Guid instanceId;
        readonly string pathStr;

        public SuperTartStub(string pathStr)
        {
            // The dictionary is handed this stub as its ITartWrap, so any wrapper calls it makes
            // land on the members below.
            tartDic = new TartDictionary((ITartWrap)this);
            tartScalars = new TartScalarPool();
            instanceId = Guid.NewGuid();
            // pathStr is stored before Load runs, so anything Load reads through TartDir already
            // sees the given path.
            this.pathStr = pathStr;
            tartDic.Load();
            OnTartChanged =null;
        }

        /// <summary>
        /// Each call traces this method's name through SuperTartException and then throws; nothing
        /// is dumped.
        /// </summary>
        public void Dump()
        {
            throw new SuperTartException();
        }

        public ITartDictionary TartDic
        {
            get
            {
                return tartDic;
            }
        }
        public ITartScalarPool TartScalars
        {
            get
            {
                return tartScalars;
            }
        }
        /// <summary>
        /// Throws, so code needing the register set cannot get one here. A RegValueSet built
        /// directly on this stub also fails, because its constructor calls RegisterUpdTrig, which
        /// throws here.
        /// </summary>
        public RegValueSet Regs
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public void EnableLifeLine(bool bOn)
        {
            throw new SuperTartException();
        }
        public TocDef GetObjId(string name)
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
        public bool ProcToCodeTbl(IProcedure proc)
        {
            throw new SuperTartException();
        }

        public bool ClearCodeTbl()
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Reports no log: the out string is empty and the result false, rather than throwing like
        /// most members.
        /// </summary>
        public bool GetDSPCommandLog(out string cmdLog)
        {
            cmdLog = "";
            return false;
        }
        public bool GetLogArchive(out string logArchive)
        {
            logArchive = "";
            return false;
        }

        /// <summary>
        /// Both calibration-file calls throw. The out buffer is never assigned, because the throw
        /// comes first.
        /// </summary>
        public bool GetCalibrationFile(FileIdent ident, out string fileBuffer) => throw new SuperTartException();
        public bool GetCalibrtionFileName(FileIdent ident, string filename) => throw new SuperTartException();

        public ZoneRec GetZone(int channel, int iZone)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Throws before any out value is written or any buffer is filled, so callers get no
        /// partial row.
        /// </summary>
        public long GetFlatDataRow(int channel, long ind, out int iZone,
                out byte byteIdent, out double dPtTime, out int dataSize, float[] dataRecBuf,
                out int zoneSize, int[] zoneRecBuf)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Fixed answers: no log status, acting as server, and no timeouts.
        /// </summary>
        public UInt32 LogStat { get { return 0; } }
        public bool IsServer { get { return true; } }
        /// <summary>
        /// Accepts any path and reports success but does not store it, so TartDir keeps using the
        /// constructor path.
        /// </summary>
        public bool SetFilePath(string pathStrIn)
        {
            return true;
        }
        public int TimeOutCnt { get { return 0; } }
        /// <summary>
        /// Returns 0 without touching any state.
        /// </summary>
        public int WipeClientData()
        {
            return 0;
        }

        /// <summary>
        /// A new Guid is made per stub, so distinct stubs report different ids while one stub keeps
        /// its id for its lifetime.
        /// </summary>
        public Guid InstanceID
        {
            get
            {
                return instanceId;
            }
        }
        /// <summary>
        /// Fixed user id 1 and a kill result of 1. Disconnect below does nothing, while both
        /// Reconnect overloads throw.
        /// </summary>
        public int UID { get { return 1; } }
        public int KillTart()
        {
            return 1;
        }
        public void Disconnect()
        {
        }
        public int Reconnect()
        {
            throw new SuperTartException();
        }
        public int Reconnect(string ipStr)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Lookups and reads keyed by TocDef, from here through GetObjType, all throw.
        /// </summary>
        public int GetIndex(TocDef td)
        {
            throw new SuperTartException();
        }

        public bool HasTocDef(TocDef td)
        {
            throw new SuperTartException();
        }

        public int GetObjCount()
        {
            throw new SuperTartException();
        }

        public object GetObject(TocDef td, int ix)
        {
            throw new SuperTartException();
        }
        public object GetObject(TocDef td)
        {
            throw new SuperTartException();
        }
        public byte[] GetObjectByteArray(TocDef td)
        {
            throw new SuperTartException();
        }
        public TocDef GetObjId(int index)
        {
            throw new SuperTartException();
        }
        public int GetObjQty(TocDef td)
        {
            throw new SuperTartException();
        }
        public int GetObjSize(TocDef td)
        {
            throw new SuperTartException();
        }
        public TartCast GetObjType(TocDef td)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Object writes throw, so nothing passed in is kept.
        /// </summary>
        public void SetObject(TocDef td, int ix, object obj)
        {
            throw new SuperTartException();
        }
        public void SetObject(TocDef td, object obj)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Throws without applying either mask.
        /// </summary>
        public int TdbBitSet(TocDef td, int andMask, int orMask)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// All subscription setters throw, including the timed one.
        /// </summary>
        public void SetSubcribe(TocDef td, bool bSubscribe)
        {
            throw new SuperTartException();
        }

        public void SetSubcribe(TocDef td, uint flags)
        {
            throw new SuperTartException();
        }
        public void SetTimedSubscribe(TocDef td, int timer)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// Nothing in this class assigns the private setter, so this reads false.
        /// ActivateCallbackRegistrations below is empty and leaves it false.
        /// </summary>
        public bool CallbacksRegistered { get; private set; }

        /// <summary>
        /// Push, pull, transmit-status and wait calls all throw, so no transfer to or from a server
        /// takes place.
        /// </summary>
        public int PushObjectToServer(TocDef td)
        {
            throw new SuperTartException();
        }
        public int PushObjectToServer(TocDef td, int ix)
        {
            throw new SuperTartException();
        }
        public int PushObjectToServer(TocDef td, int iStart, int iEnd)
        {
            throw new SuperTartException();
        }

        public int SynchTime()
        {
            throw new SuperTartException();
        }

        public void PullObjectFromServer(TocDef td, int iStart, int iEnd, bool forceFireTrigger)
        {
            throw new SuperTartException();
        }
        public void PullObjectFromServer(TocDef td, int iX, bool forceFireTrigger)
        {
            throw new SuperTartException();
        }
        public void PullObjectFromServer(TocDef td, bool forceFireTrigger)
        {
            throw new SuperTartException();
        }

        public TartTxStatus GetObjTxStatus(TocDef td, int iStart, int iEnd)
        {
            throw new SuperTartException();
        }
        public bool WaitTx(TocDef td, int iStart, int iEnd)
        {
            throw new SuperTartException();
        }
        public bool WaitTx(TocDef td)
        {
            throw new SuperTartException();
        }
        public bool WaitTxTime(TocDef td, int maxTimeMs, int iStart, int iEnd)
        {
            throw new SuperTartException();
        }
        public bool WaitTxTime(TocDef td, int maxTimeMs)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// The typed push and pull helpers for float, int, uint and string values throw as well,
        /// and the optional wait argument has no effect.
        /// </summary>
        public float PullFloatObject(TocDef td)
        {
            throw new SuperTartException();
        }
        public bool PushFloatObject(TocDef td, float fval, bool wait = true)
        {
            throw new SuperTartException();
        }
        public bool PushFloatObject(TocDef td, int ix, float fval)
        {
            throw new SuperTartException();
        }

        public int PullIntObject(TocDef td)
        {
            throw new SuperTartException();
        }
        public uint PullUIntObject(TocDef td)
        {
            throw new SuperTartException();
        }
        public bool PushIntObject(TocDef td, int ival)
        {
            throw new SuperTartException();
        }
        public bool PushUIntObject(TocDef td, uint uival)
        {
            throw new SuperTartException();
        }
        public bool PushIntObject(TocDef td, int ix, int ival)
        {
            throw new SuperTartException();
        }

        public bool PushStringObject(TocDef td, string str)
        {
            throw new SuperTartException();
        }
        public bool PushStringObject(TocDef td, byte[] strBytes)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Throws rather than returning any text.
        /// </summary>
        public string ServerString
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public string GetEventString(ReadOnlySpan<float> fArray, out int eventId)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Receive triggers are refused by throwing, unlike SetUpdTrig below.
        /// </summary>
        public void SetRxTrig(int id, Func<IntPtr, int, int, int, int> trig)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Discards the update trigger without error, so a caller such as RegValueSet gets past
        /// this step. Its following RegisterUpdTrig call then throws.
        /// </summary>
        public void SetUpdTrig(int id, Func<IntPtr, int, int, int, int> trig)
        {
        }

        public void RegisterUpdTrig(TocDef td, int trigId)
        {
            throw new SuperTartException();
        }
        public void RegisterRxTrig(TocDef td, int trigId)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// In this class, only ObjChangeTrigger raises this event, passing the changed object id.
        /// </summary>
        public event TartWrap.TartChange OnTartChanged;

        /// <summary>
        /// Op-code reads and writes throw, so procedures cannot be moved through this stub.
        /// </summary>
        public bool GetOpCode(int seqNum, out BinOp binOp)
        {
            throw new SuperTartException();
        }
        public bool GetOpCodes(IBinOpList binOps, int seqNum, int cnt)
        {
            throw new SuperTartException();
        }
        public bool GetOpCodesArray(int seqNum, int cnt, out int[] ii)
        {
            throw new SuperTartException();
        }
        public bool PutOpCode(IBinOp op)
        {
            throw new SuperTartException();
        }
        public bool PutOpCodes(IBinOpList binOps)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Reads and writes of register type, part count and value all throw.
        /// </summary>
        public TartCast GetRegOpId(int regId)
        {
            throw new SuperTartException();
        }
        public int GetRegParts(int regId)
        {
            throw new SuperTartException();
        }
        public bool GetReg(RegValue sv)
        {
            throw new SuperTartException();
        }
        public bool SetReg(RegValue sv)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Both accessors throw, so even reading the trace flag fails.
        /// </summary>
        public bool TraceCmd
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
        /// The plain, local and remote command senders throw for every argument shape, including a
        /// params call with no values.
        /// </summary>
        public bool SetCmdOp(OpId id)
        {
            throw new SuperTartException();
        }
        public bool SetCmdOp(OpId id, UVar uvar)
        {
            throw new SuperTartException();
        }
        public bool SetCmdOp(OpId id, params UVar[] uvars)
        {
            throw new SuperTartException();
        }

        public bool SetCmdOpLocal(OpId id)
        {
            throw new SuperTartException();
        }
        public bool SetCmdOpLocal(OpId id, UVar uvar)
        {
            throw new SuperTartException();
        }
        public bool SetCmdOpLocal(OpId id, params UVar[] uvars)
        {
            throw new SuperTartException();
        }

        public bool SetCmdOpRemote(OpId id)
        {
            throw new SuperTartException();
        }
        public bool SetCmdOpRemote(OpId id, UVar uvar)
        {
            throw new SuperTartException();
        }
        public bool SetCmdOpRemote(OpId id, params UVar[] uvars)
        {
            throw new SuperTartException();
        }

        public bool SendRemoteBinOp(BinOp op)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// Calibration save and load throw before the file name is used.
        /// </summary>
        public int SaveCalFile(string fileName)
        {
            throw new SuperTartException();
        }
        public int LoadCalFile(string fileName)
        {
            throw new SuperTartException();
        }
        /// <summary>
        /// A non-null constructor path is returned as given, with no separator added. Otherwise the
        /// entry assembly's folder is returned with a backslash appended: for example,
        /// C:\Apps\Tool.exe gives C:\Apps\.
        /// </summary>
        public string TartDir
        {
            get
            {
                if (pathStr != null) return pathStr;

                Assembly thisExe = System.Reflection.Assembly.GetEntryAssembly();
                // GetEntryAssembly can return null, for example when managed code is started from
                // an unmanaged host, so a fixed folder is returned instead.
                if (thisExe == null) return @"c:\ta\";
                // The backslash is joined by plain concatenation, so the result uses Windows
                // separators whatever the platform.
                string dirPath = Path.GetDirectoryName(thisExe.Location) + @"\";
                return dirPath;
            }
        }

        /// <summary>
        /// Event-log navigation and reads throw, so no instrument events can be read from the stub.
        /// </summary>
        public void SubscribeEvents(bool bSubScribe)
        {
            throw new SuperTartException();
        }
        public int GoToFirstEvent()
        {
            throw new SuperTartException();
        }
        public int GetUnreadEventCount()
        {
            throw new SuperTartException();
        }

        public int GetNextEvent(int prnOpt, out int evtId, out string evtStr, out EvtSeverity evtSev,
            out EvtCat evtCat, out DateTime evtTime)
        {
            throw new SuperTartException();
        }
        public int GetNextEvent(int prnOpt, out int evtId, out string evtStr, out EvtSeverity evtSev,
            out EvtCat evtCat, out DateTime evtTime, out bool bForceModal)
        {
            throw new SuperTartException();
        }
        public int ReWindEvent(int qtyEvts)
        {
            throw new SuperTartException();
        }
        public int GoToLastEvent()
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// The data, flat and zone index bounds all throw on read.
        /// </summary>
        public int DataFirstGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public int DataLastGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public int FlatFirstGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public int FlatLastGoodIx
        {
            get
            {
                throw new SuperTartException();
            }
        }
        public int ZoneGoodCount
        {
            get
            {
                throw new SuperTartException();
            }
        }
        // shared stuff
        public bool GetUserId(int userId, out string ipStr, out string userStr, out string machineStr)
        {
            // Throws before any out string is set.
            throw new SuperTartException();
        }
        public bool SetUserId(int userId, string ipStr, string userStr, string machineStr)
        {
            // Assigning user details throws as well.
            throw new SuperTartException();
        }

        /// <summary>
        /// Forwards the changed object's id to OnTartChanged subscribers and skips the call when
        /// none are attached. It returns 1, as TartRegUpdate in RegValueSet also does.
        /// </summary>
        int ObjChangeTrigger(IntPtr TcxPtr, int objId, int iStart, int iEnd)
        {
            if (OnTartChanged != null)
                OnTartChanged(objId);
            return 1;
        }

        /// <summary>
        /// Empty, so calling it registers nothing and CallbacksRegistered stays false.
        /// </summary>
        public void ActivateCallbackRegistrations()
        {}

        /// <summary>
        /// The asynchronous pull variants throw synchronously, so the exception surfaces at the
        /// call rather than inside a returned Task.
        /// </summary>
        public Task PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef td)
        {
            throw new SuperTartException();
        }

        public Task PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef td, int iStart, int iEnd)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// No tuple is produced, because the throw happens before any Task exists.
        /// </summary>
        public Task<(bool success, object obj)> TryPullAndGetObjectAsync(TocDef td, int iStart, int iEnd, int receiveWaitTimeoutInMs)
        {
            throw new SuperTartException();
        }

        public Task PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef td, int iX)
        {
            throw new SuperTartException();
        }

        /// <summary>
        /// These throw at once without waiting, whatever timeout is passed.
        /// </summary>
        public Task<object> PullAndGetObjectIgnoringTimeoutsAsync(TocDef td, int receiveWaitTimeoutInMs)
        {
            throw new SuperTartException();
        }

        public Task<object> PullAndGetObjectIgnoringTimeoutsAsync(TocDef td, int iStart, int iEnd, int receiveWaitTimeoutInMs)
        {
            throw new SuperTartException();
        }
    }
}
