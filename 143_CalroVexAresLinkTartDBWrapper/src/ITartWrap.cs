/*
 * Declares the client contract for an object store keyed by TocDef. GetObject and SetObject read
 * and write local copies, PushObjectToServer and PullObjectFromServer move them over optional
 * index ranges, and WaitTx or WaitTxTime waits on a transfer. TraceDaemon and ZoneAppendList
 * follow that order: pull, wait, then GetObject. Triggers are installed under an integer id with
 * SetTxTrig, SetRxTrig or SetUpdTrig and tied to an object through the matching Register call.
 * Other members cover typed push and pull shortcuts, opcode and register transfer, local and
 * remote command ops, calibration files, an event cursor, zones and flat data rows.
 */
using System;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.AresLink.TartDBWrapper
{
    public interface ITartWrap
    {
        uint LogStat { get; }

        bool IsServer { get; }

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

        /// <summary>
        /// Returns an object that callers cast themselves; ZoneAppendList casts the result to int[]
        /// and TraceDaemon unboxes it to int.
        /// </summary>
        object GetObject(TocDef td, int ix);

        object GetObject(TocDef td);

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

        /// <summary>
        /// TraceDaemon passes 4 as the timer for TRACE_HEAD after registering its receive trigger.
        /// </summary>
        void SetTimedSubscribe(TocDef td, int timer);

        int PushObjectToServer(TocDef td);

        int PushObjectToServer(TocDef td, int ix);

        /// <summary>
        /// ZoneAppendList passes 0 and the current GetObjQty as the range, covering the whole
        /// object.
        /// </summary>
        int PushObjectToServer(TocDef td, int iStart, int iEnd);

        int SynchTime();

        /// <summary>
        /// Used with 0 and GetObjQty by ZoneAppendList and with 0 and 16384 for TRACE_DATA by
        /// TraceDaemon, each followed by WaitTx on the same object.
        /// </summary>
        void PullObjectFromServer(TocDef td, int iStart, int iEnd);

        void PullObjectFromServer(TocDef td, int iX);

        void PullObjectFromServer(TocDef td);

        TartTxStatus GetObjTxStatus(TocDef td, int iStart, int iEnd);

        /// <summary>
        /// TraceDaemon nests these waits, so a false result on one object skips the waits on the
        /// objects after it.
        /// </summary>
        bool WaitTx(TocDef td, int iStart, int iEnd);

        bool WaitTx(TocDef td);

        bool WaitTxTime(TocDef td, int maxTimeMs, int iStart, int iEnd);

        bool WaitTxTime(TocDef td, int maxTimeMs);

        float PullFloatObject(TocDef td);

        int PullIntObject(TocDef td);

        uint PullUIntObject(TocDef td);

        /// <summary>
        /// Of the push shortcuts, only this overload takes an optional wait flag, and it defaults
        /// to true.
        /// </summary>
        bool PushFloatObject(TocDef td, float fval, bool wait = true);

        bool PushFloatObject(TocDef td, int ix, float fval);

        bool PushIntObject(TocDef td, int ival);

        bool PushIntObject(TocDef td, int ix, int ival);

        bool PushUIntObject(TocDef td, uint uival);

        bool PushStringObject(TocDef td, string str);

        bool PushStringObject(TocDef td, byte[] strBytes);

        string ServerString { get; }

        string GetEventString(float[] fArray, out int evtId, out double evtTime);

        void SetTxTrig(int id, TartWrap.TxTrig trig);

        /// <summary>
        /// The id links the trigger to RegisterRxTrig; TraceDaemon uses id 9 for both calls.
        /// </summary>
        void SetRxTrig(int id, TartWrap.RxTrig trig);

        void SetUpdTrig(int id, TartWrap.UpdTrig trig);

        void UpdateISETimers();

        void RegisterUpdTrig(TocDef td, int trigId);

        void RegisterRxTrig(TocDef td, int trigId);

        void RegisterTxTrig(TocDef td, int trigId);

        event TartWrap.TartChange OnTartChanged;

        bool GetOpCode(int seqNum, out CalroVex.ISLCode.BinOp.BinOp binOp);

        bool GetOpCodes(CalroVex.ISLCode.BinOp.IBinOpList binOps, int seqNum, int cnt);

        bool PutOpCode(CalroVex.ISLCode.BinOp.IBinOp op);

        bool PutOpCodes(CalroVex.ISLCode.BinOp.IBinOpList binOps);

        bool GetOpCodesArray(int seqNum, int cnt, out int[] ii);

        TartCast GetRegOpId(int regId);

        int GetRegParts(int regId);

        bool GetReg(RegValue sv);

        bool SetReg(RegValue sv);

        bool TraceCmd { get; set; }

        bool SetCmdOp(CalroVex.ISLCode.BaseOp.OpId id);

        bool SetCmdOp(CalroVex.ISLCode.BaseOp.OpId id, CalroVex.ISLCode.UVar uvar);

        /// <summary>
        /// With exactly one UVar argument, C# overload resolution picks the single-UVar overload
        /// over this params form.
        /// </summary>
        bool SetCmdOp(CalroVex.ISLCode.BaseOp.OpId id, params CalroVex.ISLCode.UVar[] uvars);

        bool SetCmdOpLocal(CalroVex.ISLCode.BaseOp.OpId id);

        bool SetCmdOpLocal(CalroVex.ISLCode.BaseOp.OpId id, CalroVex.ISLCode.UVar uvar);

        bool SetCmdOpLocal(CalroVex.ISLCode.BaseOp.OpId id, params CalroVex.ISLCode.UVar[] uvars);

        bool SetCmdOpRemote(CalroVex.ISLCode.BaseOp.OpId id);

        bool SetCmdOpRemote(CalroVex.ISLCode.BaseOp.OpId id, CalroVex.ISLCode.UVar uvar);

        bool SetCmdOpRemote(CalroVex.ISLCode.BaseOp.OpId id, params CalroVex.ISLCode.UVar[] uvars);

        bool SendRemoteBinOp(CalroVex.ISLCode.BinOp.BinOp op);

        int SaveCalFile(string fileName);

        int LoadCalFile(string fileName);

        string TartDir { get; }

        void SubscribeEvents(bool bSubScribe);

        int GoToFirstEvent();

        int GetUnreadEventCount();

        /// <summary>
        /// The second overload also returns bForceModal; both return an int and hand the event back
        /// only through out parameters.
        /// </summary>
        int GetNextEvent(int prnOpt, out int evtId, out string evtStr, out EvtSeverity evtSev, out EvtCat evtCat, out DateTime evtTime);

        int GetNextEvent(int prnOpt, out int evtId, out string evtStr, out EvtSeverity evtSev, out EvtCat evtCat, out DateTime evtTime, out bool bForceModal);

        int ReWindEvent(int qtyEvts);

        int GoToLastEvent();

        int DataFirstGoodIx { get; }

        int DataLastGoodIx { get; }

        int FlatFirstGoodIx { get; }

        int FlatLastGoodIx { get; }

        int ZoneGoodCount { get; }

        ZoneRec GetZone(int iZone);

        /// <summary>
        /// dataRecBuf and zoneRecBuf are passed in as caller-owned arrays rather than out
        /// parameters, while dataSize and zoneSize come back as outs.
        /// </summary>
        int GetFlatDataRow(int ind, out int iZone, out byte byteIdent, out double dPtTime, out int dataSize, float[] dataRecBuf, out int zoneSize, int[] zoneRecBuf);
    }
}
