/*
 * Gives the UI access to a TART command and response link and to the op-code program it runs.
 * Preferences are loaded in the constructor, and they decide whether the link uses the default
 * connection or a stored IP address. Program files opened through `openVMB` go into an
 * `IslLinker`. `CmdUpload` links the active program into a `BinOpList` and sends it, while
 * download and flush read op codes back into `ProgOps`. Debug commands go out either locally or
 * remotely. After `InitUITimer`, a link callback only sets a flag under `tartLock`, and a Windows
 * Forms timer polls every 500 ms on the UI thread. That timer raises the login-status and
 * ops-changed events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ISLCode;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.Utils;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.TartUI.CodeWrapper
{
  /// <summary>
  /// Provides a OPCode list that can be accessed by UI.
  /// </summary>
  public class TartCodeWrapper : codeWrapper, ITartCodeWrapper
  {
    #region Local Vars

    /// <summary>
    /// Created in `loadSettings`. The parameterless constructor leaves this and `linker` null.
    /// </summary>
    protected ISuperTartDB tart;
    protected IslLinker linker;

    private Timer updateTimer;
    /// <summary>
    /// Starts at all bits set, so the first timer tick reporting any other login status raises
    /// `OnTartLoginChange`.
    /// </summary>
    private uint logStat;
    [Localizable(false)]
    private static readonly string[] tartPrefs = new string[]{"TartCodeWrapper","IPAddr","Server","LastProgName","BaseReg","InitFlag","NoQuery"};
    #endregion

    #region Constructors

    public TartCodeWrapper()
      : base()
    {}

    public TartCodeWrapper(IPreferences p)
      : base(p)
    {
      // Order matters: `loadSettings` creates `tart` before `fillDefTartDic` and `EnableLifeLine`
      // use it.
      DebugFlag = false;
      logStat = 0xFFFFFFFF;
      tartLock = new object();
      tartCodeUpdateFlag = tartCodeRxFlag = false;
      Prefs = p;
      loadSettings();
      fillDefTartDic();
      ProgOps = new BinOpList();
      linker = new IslLinker();
      Tart.EnableLifeLine(true);
    }

    public bool DebugFlag { get; set; }

    public void InitUITimer()
    {
      // Keeping the callback in a field keeps the delegate reachable for as long as `Tart` may
      // call it.
      codeUpdateTrig = TartCodeUpdate;
      Tart.SetUpdTrig((int)TocDef.TartProgTxStatus, codeUpdateTrig);
      Tart.RegisterUpdTrig(TocDef.TartOpCodeBase, (int)TocDef.TartProgTxStatus);
      updateTimer = new Timer();
      updateTimer.Tick += updateTimer_Tick;
      updateTimer.Interval = timerInterval;
      updateTimer.Start();
      Tart.SetTimedSubscribe(TocDef.TartOpCodeBase, 0);
    }

    /// <summary>
    /// Runs on the UI thread. Events are raised while `tartLock` is held, so the link callback
    /// waits until the handlers return.
    /// </summary>
    private void updateTimer_Tick(object sender, EventArgs e)
    {
      lock (tartLock)
      {
        uint newLogStat = Tart.LogStat;
        if (newLogStat != logStat)
        {
          logStat = newLogStat;
          if (OnTartLoginChange != null)
            OnTartLoginChange.Invoke(logStat);
        }

        // Only one ops event per tick, and an update wins. If both flags are set, Updated fires
        // now, and Received stays pending for the next tick unless another update arrives first.
        if (tartCodeUpdateFlag)
        {
          tartCodeUpdateFlag = false;
          if (OnOpsChanged != null)
            OnOpsChanged.Invoke(this, new TartCodeWrapEventArgs(TartCodeUpdateType.Updated));
        }
        else if (tartCodeRxFlag)
        {
          tartCodeRxFlag = false;
          if (OnOpsChanged != null)
          {
            OnOpsChanged.Invoke(this, new TartCodeWrapEventArgs(TartCodeUpdateType.Recieved));
          }
        }
      }
    }

    private readonly object tartLock;
    private bool tartCodeUpdateFlag;
    private bool tartCodeRxFlag;
    /// <summary>
    /// Number of op-code slots read by download and written by flush (sequence numbers 0 to 399).
    /// </summary>
    public const int MaxSeqNum = 400;
    private const int timerInterval = 500;
    private TartWrap.UpdTrig codeUpdateTrig;
    private IBinOpList progOps;

    /// <summary>
    /// Ignores its arguments and only marks that op codes changed, leaving the UI work to the
    /// timer. Returns 1 every time.
    /// </summary>
    private int TartCodeUpdate(IntPtr TcxPtr, int ObjId, int iStart, int iEnd)
    {
      lock (tartLock)
      {
        tartCodeUpdateFlag = true;
      }
      return 1;
    }
    #endregion

    #region Prefs Handling
    // Prefs in IPreferences are StateName, SubName, Value
    // For this class StateName = "TartCodeWrapper"
    // SubName = PrefNames, Value of corresponding pref

    protected override sealed void loadSettings()
    {
      base.loadSettings();
      // If the stored address parses and Server is 0, the address is used. An unparseable address
      // (for example the default "") or a nonzero Server gives the default `SuperTartDB`.
      string ipStr = (string)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[1], "");
      bool nullAddr = true;
      if (System.Net.IPAddress.TryParse(ipStr, out var ipAddr))
      {
        int server = (int)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[2], 1);
        bool serverFlag = server == 0 ? false : true;
        nullAddr = serverFlag;
      }
      tart = nullAddr ? new SuperTartDB() : new SuperTartDB(ipStr);
      // Defaults of an empty program name and base register 100 apply when the preferences hold no
      // value.
      ActiveProgName = "";
      ActiveProgName = (string)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[3], ActiveProgName);
      BaseReg = 100;
      BaseReg = (int)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[4], BaseReg);
    }

    public override bool SaveSettings()
    {
      // Only the program name and base register are saved here. The address, server and no-query
      // values are written by `SetSettings`.
      Prefs.SetUserSetting(tartPrefs[0], tartPrefs[3], ActiveProgName);
      Prefs.SetUserSetting(tartPrefs[0], tartPrefs[4], BaseReg);
      return base.SaveSettings();
    }

    public static void CheckSettings(IPreferences prefs)
    {
      // With InitFlag still 0, all defaults are written and the flag is set to 1, so later calls
      // leave user values alone.
      int flag = (int)prefs.GetUserSetting(tartPrefs[0], tartPrefs[5], 0);
      if (flag == 0)
      {
        prefs.SetUserSetting(tartPrefs[0], tartPrefs[1], "");
        prefs.SetUserSetting(tartPrefs[0], tartPrefs[2], 1);
        prefs.SetUserSetting(tartPrefs[0], tartPrefs[3], "");
        prefs.SetUserSetting(tartPrefs[0], tartPrefs[4], 100);
        prefs.SetUserSetting(tartPrefs[0], tartPrefs[5], 1);
        prefs.SetUserSetting(tartPrefs[0], tartPrefs[6], 0);
      }
    }

    public static void SetSettings(IPreferences prefs, bool serverFlag, bool noQuery, string ipString)
    {
      prefs.SetUserSetting(tartPrefs[0], tartPrefs[1], ipString);
      prefs.SetUserSetting(tartPrefs[0], tartPrefs[2], serverFlag ? 1 : 0);
      prefs.SetUserSetting(tartPrefs[0], tartPrefs[6], noQuery ? 1 : 0);
    }

    public static int ServerMode(IPreferences prefs, out bool noQuery, out string ipStr)
    {
      ipStr = (string)prefs.GetUserSetting(tartPrefs[0], tartPrefs[1], "");
      noQuery = (int)prefs.GetUserSetting(tartPrefs[0], tartPrefs[6], 0) == 1;
      // Returns the raw Server value (default 1). `noQuery` is true only when exactly 1 is stored.
      return (int)prefs.GetUserSetting(tartPrefs[0], tartPrefs[2], 1);
    }
    #endregion

    #region Public Interface Methods

    /// <summary>
    /// Provides access to TART command and response communications
    /// </summary>
    public ISuperTartDB Tart
    {
      get
      {
        return tart;
      }
    }

    public IList<string> ProgNames
    {
      // Names come from files added to the linker by `openVMB`.
      get { return linker.GetProgNames(); }
    }

    public string ActiveProgName { get; set; }

    public int BaseReg { get; set; }

    public IBinOpList ProgOps
    {
      get { return progOps; }

      set
      {
        progOps = value;
        // The event is raised synchronously on the caller's thread, even when the value is null,
        // unlike the timer-driven notifications.
        if (OnOpsChanged != null) OnOpsChanged.Invoke(this, new TartCodeWrapEventArgs(TartCodeUpdateType.Updated));
      }
    }

    public IBinOp SelectedOp { get; set; }

    public event OpsChanged OnOpsChanged;

    public event TartLoginStatusChng OnTartLoginChange;

    public event CodeBaseChange OnCodeBaseChange;

    #endregion

    #region Interface Implementation - Not in code wrapper!

    private void fillDefTartDic()
    {
      tart.TartDic.Add(TocDef.TartWfm);
      tart.TartDic.Add(TocDef.TartWfmActTemp);
      tart.TartDic.Add(TocDef.TartWfmTemp40k);
      tart.TartDic.Add(TocDef.TartBoardTemp);
    }

    public delegate void CodeBaseChange(ITartCodeWrapper cw, IVMTFile vmtNew);

    public delegate void OpsChanged(ITartCodeWrapper cw, TartCodeWrapEventArgs args);

    public delegate void TartLoginStatusChng(uint status);

    public static TartCodeWrapDebugCmdId GetCmd(string cmdStr)
    {
      try
      {
        // Matching is case-sensitive, and a numeric string also parses. Null or an unknown name
        // throws and yields `Null`.
        return (TartCodeWrapDebugCmdId)Enum.Parse(typeof(TartCodeWrapDebugCmdId), cmdStr);
      }
      catch
      {
        return TartCodeWrapDebugCmdId.Null;
      }
    }

    public bool HandleCmd(TartCodeWrapDebugCmdId id)
    {
      // `Null` and unknown ids return false. Some commands return false even after acting
      // (breakpoints, download).
      switch (id)
      {
        case TartCodeWrapDebugCmdId.Stop: return CmdStop();
        case TartCodeWrapDebugCmdId.Run: return CmdRun();
        case TartCodeWrapDebugCmdId.Pause: return CmdPause();
        case TartCodeWrapDebugCmdId.Step: return CmdStep();
        case TartCodeWrapDebugCmdId.DumpTrace: return CmdDumpTrace();
        case TartCodeWrapDebugCmdId.SetBreakPt: return CmdSetBkPoint();
        case TartCodeWrapDebugCmdId.Upload: return CmdUpload();
        case TartCodeWrapDebugCmdId.Download: return CmdDownload();
        case TartCodeWrapDebugCmdId.Flush: return CmdFlush();
        case TartCodeWrapDebugCmdId.ResetISE: return CmdResetISE();
        case TartCodeWrapDebugCmdId.StopRemote: return CmdStopRemote();
        case TartCodeWrapDebugCmdId.RunRemote: return CmdRunRemote();
        case TartCodeWrapDebugCmdId.PauseRemote: return CmdPauseRemote();
        case TartCodeWrapDebugCmdId.StepRemote: return CmdStepRemote();
        case TartCodeWrapDebugCmdId.SetBreakPtRemote: return CmdSetBkPointRemote();
        case TartCodeWrapDebugCmdId.ResetISERemote: return CmdResetISERemote();
        default: return false;
      }
    }

    public bool CmdStop()
    {
      Tart.SetCmdOpLocal(OpId.Stop, new UVar(0u));
      return true;
    }

    public bool CmdRun()
    {
      // The run command carries `BaseReg` as its argument, and the link's result is returned.
      return Tart.SetCmdOpLocal(OpId.Run, new UVar(BaseReg));
    }

    public bool CmdPause()
    {
      OpId op = OpId.Pause;
      if (tart.TartDic.HasKey(TocDef.TartExecutionFlags))
      {
        TartValue fieldValue = tart.TartDic[TocDef.TartExecutionFlags] as TartValue;
        if (fieldValue != null)
        {
          int value = fieldValue.GetInt();
          // Example: flags 6 gives 6 & 4 = 4, so `ContinueStep` is sent. Flags 3 gives 0, so
          // `Pause` is sent. A missing or non-`TartValue` entry also sends `Pause`.
          if ((value & 4) != 0)
          {
            // Tart is stepping through the code...
            op = OpId.ContinueStep;
          }
        }
      }
      tart.SetCmdOpLocal(op);
      return true;
    }

    public bool CmdStep()
    {
      tart.SetCmdOpLocal(OpId.Step);
      return true;
    }

    public bool CmdSetBkPoint()
    {
      // Only toggles the flag on the selected op. The remote variant also sends the changed op
      // code.
      if (SelectedOp != null)
        SelectedOp.IsBreak = !SelectedOp.IsBreak;
      return false;
    }

    public bool CmdStopRemote()
    {
      Tart.SetCmdOpRemote(OpId.Stop, new UVar(0u));
      return true;
    }

    public bool CmdRunRemote()
    {
      return Tart.SetCmdOpRemote(OpId.Run, new UVar(BaseReg));
    }

    /// <summary>
    /// Same as `CmdRunRemote()` but with an explicit base register instead of `BaseReg`.
    /// </summary>
    public bool CmdRunRemote(int baseReg)
    {
      return Tart.SetCmdOpRemote(OpId.Run, new UVar(baseReg));
    }

    public bool CmdPauseRemote()
    {
      OpId op = OpId.Pause;
      if (tart.TartDic.HasKey(TocDef.TartExecutionFlags))
      {
        TartValue fieldValue = tart.TartDic[TocDef.TartExecutionFlags] as TartValue;
        if (fieldValue != null)
        {
          int value = fieldValue.GetInt();
          if ((value & 4) != 0)
          {
            // Tart is stepping through the code...
            op = OpId.ContinueStep;
          }
        }
      }
      tart.SetCmdOpRemote(op);
      return true;
    }

    public bool CmdStepRemote()
    {
      tart.SetCmdOpRemote(OpId.Step);
      return true;
    }

    public bool CmdSetBkPointRemote()
    {
      if (SelectedOp != null)
      {
        SelectedOp.IsBreak = !SelectedOp.IsBreak;
        tart.PutOpCode(SelectedOp);
      }
      return false;
    }

    public bool CmdDumpTrace()
    {
      return Tart.SetCmdOpRemote(OpId.Trace);
    }

    public bool CmdUpload()
    {
      if (ActiveProgName == null)
        return false;

      // Assigning `ProgOps` raises `OnOpsChanged` even if linking returned null.
      ProgOps = linker.BuildProgMain(ActiveProgName, BaseReg);
      if (ProgOps != null)
      {
        saveBinOps(ProgOps);
        //Make file associated with repeatObservables (Default Procedure)
        tart.ProcToCodeTbl(new Procedure());

        tart.PutOpCodes(ProgOps);
        tart.WaitTx(TocDef.TartOpCodeProc03);
        return true;
      }
      Trace.WriteLine("TartCodeWrapper.CmdUpload failed: <" + ActiveProgName + ">");
      return false;
    }

    private void saveBinOps(IBinOpList ops)
    {
      // Written only with `DebugFlag` set, and each upload overwrites the same file in the user
      // path.
      if (DebugFlag)
      {
        string path = Path.Combine(Prefs.UserPath, "CalBinOps.isi");
        FileStream fs = new FileStream(path, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        byte[] bytes = ops.ToBytes();
        bw.Write(bytes);
        bw.Close();
        fs.Close();
      }
    }

    public bool CmdDownload()
    {
      BinOpList opList = new BinOpList();
      // Reads up to `MaxSeqNum` ops starting at `BaseReg`. `ProgOps` is replaced only when the
      // read succeeds, and false is returned in every case.
      if (tart.GetOpCodes(opList, BaseReg, MaxSeqNum))
        ProgOps = opList;
      return false;
    }

    public bool CmdFlush()
    {
      IBinOpList opList = new BinOpList();
      // Fills every slot 0..399 with `BinErr` ops. The checksum is set after all are added, so it
      // covers the whole list, which is then read back into `ProgOps`.
      for (int k = 0; k < MaxSeqNum; ++k)
      {
        BinOp op = new BinOp(OpId.BinErr);
        op.SeqNum = k;
        opList.Add(op);
      }
      opList.SetChkSum();
      tart.PutOpCodes(opList);
      BinOpList retOps = new BinOpList();
      if (tart.GetOpCodes(retOps, BaseReg, MaxSeqNum))
        ProgOps = retOps;

      return true;
    }

    public bool CmdResetISE()
    {
      // Clears the four ISE enable objects directly. The remote variant instead sends `CanKFill`
      // with -1 followed by `CanCmd` 0.
      tart.SetObject(TocDef.TartCanIseEnableD1, 0);
      tart.SetObject(TocDef.TartCanIseEnableD2, 0);
      tart.SetObject(TocDef.TartCanIseEnableM, 0);
      tart.SetObject(TocDef.TartCanIseEnableT, 0);
      return true;
    }

    public bool CmdResetISERemote()
    {
      tart.SetCmdOpRemote(OpId.CanKFill, new UVar(-1));
      tart.SetCmdOpRemote(OpId.CanCmd, new UVar(0u));
      return true;
    }
    #endregion

    #region Virtual Method Overrides

    /// <summary>
    /// Adds or Replaces VMT
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    protected override bool openVMB(string fileName)
    {
      // Removing first means reopening the same file replaces its records rather than adding a
      // second copy. Listeners then get the new VMT, and the program names are traced.
      if (base.openVMB(fileName))
      {
        // Remove the file, in case it's in linker already.
        linker.Remove(fileName);
        linker.Add(VMT.IslRec as IslRecordList, fileName);
        if (OnCodeBaseChange != null) OnCodeBaseChange.Invoke(this, VMT);
        IList<string> names = linker.GetProgNames();
        foreach (string name in names)
          Trace.WriteLine(name);
        return true;
      }
      return false;
    }
    #endregion
  }
}
