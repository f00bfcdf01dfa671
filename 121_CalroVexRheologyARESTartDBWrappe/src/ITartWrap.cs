/*
 * Declares the wrapper API over the tart database, whose objects are addressed by TocDef and, for
 * arrays, by an element index or an iStart to iEnd range. It groups object get and set, push to
 * and pull from the server with transmit-status waits, subscriptions and triggers, op-code and
 * register transfer, calibration file save and load, an event cursor, and access to logged flat
 * data rows and zones. ISuperTartDB builds on it by inheritance, and ITartDictionary reaches it
 * through TartDic.
 */
using System;
using System.Threading.Tasks;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    public interface ITartWrap
    {
        uint LogStat { get; }
        bool IsServer {get;}
        bool SetFilePath(string pathStr);
        int TimeOutCnt { get; } 
        int WipeClientData();
        int UID { get; } 

        int KillTart();
        int Reconnect();
        int Reconnect(string ipStr);
        bool HasTocDef(TocDef td); 
        int GetIndex(TocDef td);
        int GetObjCount(); 
        object GetObject(TocDef td, int ix); 
        object GetObject(TocDef td); 
        /// <summary>
        /// The async pulls come in three shapes: one that ignores timeouts, one that returns a
        /// success flag with the object, and one that waits for the instrument's response and
        /// returns no value.
        /// </summary>
        Task<object> PullAndGetObjectIgnoringTimeoutsAsync(TocDef td, int receiveWaitTimeoutInMs); 
        Task<object> PullAndGetObjectIgnoringTimeoutsAsync(TocDef td, int iStart, int iEnd, int receiveWaitTimeoutInMs);
        Task<(bool success, object obj)> TryPullAndGetObjectAsync(TocDef td, int iStart, int iEnd, int receiveWaitTimeoutInMs);

        byte[] GetObjectByteArray(TocDef td);
        TocDef GetObjId(int index); 
        int GetObjQty(TocDef td); 
        int GetObjSize(TocDef td); 
        TartCast GetObjType(TocDef td); 
        void SetObject(TocDef td, int ix, object obj); 
        void SetObject(TocDef td, object obj); 
        int TdbBitSet(TocDef td, int andMask, int orMask); 
        void SetSubcribe(TocDef td, bool bSubscribe);
        void SetSubcribe(TocDef td, uint flags); 
        void SetTimedSubscribe(TocDef td, int timer);
        int PushObjectToServer(TocDef td); 
        int PushObjectToServer(TocDef td, int ix); 
        int PushObjectToServer(TocDef td, int iStart, int iEnd);
        int SynchTime();
        /// <summary>
        /// forceFireTrigger defaults to false in all three overloads, so callers opt in for each
        /// pull.
        /// </summary>
        void PullObjectFromServer(TocDef td, int iStart, int iEnd, bool forceFireTrigger = false); 
        void PullObjectFromServer(TocDef td, int iX, bool forceFireTrigger = false); 
        void PullObjectFromServer(TocDef td, bool forceFireTrigger = false);
        Task PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef td);
        Task PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef td, int iX);
        Task PullObjectFromServerAndWaitForInstrumentResponseAsync(TocDef td, int iStart, int iEnd);

        /// <summary>
        /// GetObjTxStatus reports a TartTxStatus for the range; WaitTx and WaitTxTime take the same
        /// TocDef or range, the latter with a maxTimeMs limit, and return a bool.
        /// </summary>
        TartTxStatus GetObjTxStatus(TocDef td, int iStart, int iEnd);
        bool WaitTx(TocDef td, int iStart, int iEnd);
        bool WaitTx(TocDef td);
        bool WaitTxTime(TocDef td, int maxTimeMs, int iStart, int iEnd); 
        bool WaitTxTime(TocDef td, int maxTimeMs);
        float PullFloatObject(TocDef td);
        int PullIntObject(TocDef td);
        uint PullUIntObject(TocDef td);
        bool PushFloatObject(TocDef td, float fval, bool wait=true); 
        bool PushFloatObject(TocDef td, int ix, float fval);
        bool PushIntObject(TocDef td, int ival);
        bool PushIntObject(TocDef td, int ix, int ival);
        bool PushUIntObject(TocDef td, uint uival);
        bool PushStringObject(TocDef td, string str);
        bool PushStringObject(TocDef td, byte[] strBytes);
        string ServerString {get;}
        string GetEventString(ReadOnlySpan<float> fArray, out Int32 eventId);
        /// <summary>
        /// A trigger is a callback that takes an IntPtr and three ints and returns an Int32, stored
        /// under an integer id; RegisterRxTrig and RegisterUpdTrig bind a TocDef to such an id, so
        /// the id is what links the two calls.
        /// </summary>
        void SetRxTrig(int id, Func<IntPtr, int, int, int, Int32> trig);
        void SetUpdTrig(int id, Func<IntPtr, int, int, int, Int32> trig);
        void RegisterUpdTrig(TocDef td, int trigId);
        void RegisterRxTrig(TocDef td, int trigId);

        event TartWrap.TartChange OnTartChanged;
        void ActivateCallbackRegistrations();
        bool CallbacksRegistered { get; }
       
        bool GetOpCode(int seqNum, out BinOp binOp);
        bool GetOpCodes(IBinOpList binOps, int seqNum, int cnt);
        bool PutOpCode(IBinOp op);
        bool PutOpCodes(IBinOpList binOps);
        bool GetOpCodesArray(int seqNum, int cnt, out int[] ii);
        TartCast GetRegOpId(int regId); 
        int GetRegParts(int regId);
        bool GetReg(RegValue sv);
        bool SetReg(RegValue sv);


        bool TraceCmd { get; set; }
        /// <summary>
        /// SetCmdOp, SetCmdOpLocal and SetCmdOpRemote each take an OpId with no argument, with one
        /// UVar, or with a params array of UVar.
        /// </summary>
        bool SetCmdOp(OpId id);
        bool SetCmdOp(OpId id, UVar uvar);
        bool SetCmdOp(OpId id, params UVar[] uvars);
        bool SetCmdOpLocal(OpId id);
        bool SetCmdOpLocal(OpId id, UVar uvar);
        bool SetCmdOpLocal(OpId id, params UVar[] uvars);
        bool SetCmdOpRemote(OpId id);
        bool SetCmdOpRemote(OpId id, UVar uvar);
        bool SetCmdOpRemote(OpId id, params UVar[] uvars);
        bool SendRemoteBinOp(BinOp op); 

        int SaveCalFile(string fileName); 
        int LoadCalFile(string fileName); 

        string TartDir { get; }
        
        void SubscribeEvents(bool bSubScribe);
        int GoToFirstEvent(); 
        int GetUnreadEventCount(); 
        /// <summary>
        /// GetNextEvent returns the event's id, text, severity, category and time through out
        /// parameters; the second overload adds bForceModal.
        /// </summary>
        int GetNextEvent(int prnOpt, out Int32 evtId, out string evtStr, out EvtSeverity evtSev, out EvtCat evtCat, out DateTime evtTime); 
        int GetNextEvent(int prnOpt, out Int32 evtId, out string evtStr, out EvtSeverity evtSev, out EvtCat evtCat, out DateTime evtTime, out bool bForceModal);
        int ReWindEvent(int qtyEvts);
        int GoToLastEvent();

        int DataFirstGoodIx { get;} // 1st good data point index
        int DataLastGoodIx { get;}  // last good data point index
        int FlatFirstGoodIx {get;}  // 1st good data index - in data point format
        int FlatLastGoodIx { get;}  // last good data index - in data point format
        int ZoneGoodCount { get; }
        ZoneRec GetZone(int channel, int iZone);

        /// <summary>
        /// The caller owns dataRecBuf and zoneRecBuf and passes them in; iZone, byteIdent, dPtTime,
        /// dataSize and zoneSize come back as out values with the row for the given channel and
        /// index ind.
        /// </summary>
        long GetFlatDataRow(int channel, long ind, out int iZone, out byte byteIdent, out double dPtTime, out int dataSize, float[] dataRecBuf, out int zoneSize,
                           int[] zoneRecBuf);

        ITartDictionary TartDic { get; }

    }
}
