/*
 * Wraps a SuperTartDB connection so the UI can load ISL programs, upload and download op codes,
 * and send debug commands locally or remotely. The constructor reads the TartCodeWrapper
 * preference section, which creates the connection. It then seeds the connection's dictionary,
 * starts with an empty op list and creates the linker, which openVMB later fills with programs.
 * After InitUITimer runs, the connection's callback only sets a flag under tartLock. A WinForms
 * timer polls that flag and the login status every 500 ms and raises OnOpsChanged and
 * OnTartLoginChange on the UI thread. HandleCmd maps debug command ids onto the command methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using CalroVex.CommonComponents.TartUI.G3.CodeWrapper;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using CalroVex.Vmb.ToolFactory;

namespace CalroVex.CommonComponents.TartUI.G3.CodeWrapper
{
    public class TartCodeWrapper : codeWrapper, ITartCodeWrapper
    {
        /// <summary>
        /// Element 0 is the preference section name and elements 1 to 6 are key names. Every
        /// settings method indexes this array, so the order must stay fixed.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        static readonly string[] tartPrefs = {
            "TartCodeWrapper",
            "IPAddr",
            "Server",
            "LastProgName",
            "BaseReg",
            "InitFlag",
            "NoQuery"
        };

        #region Fields

        protected ISuperTartDB tart;
        protected IslLinker linker;

        Timer updateTimer;

        /// <summary>
        /// Starts at uint.MaxValue so that the first timer tick reports the login status, unless
        /// the status already equals that value.
        /// </summary>
        uint logStat;

        // OpCode set begins at Register 100
        public const int MaxSeqNum = 400;

        /// <summary>
        /// Period of the polling timer; changes flagged by the callback reach subscribers up to
        /// this long later.
        /// </summary>
        private const int timerInterval = 500; // mSecs

        /// <summary>
        /// Guards the two flags below, which the update callback sets and the UI timer clears. It
        /// is created only in the preferences constructor.
        /// </summary>
        private readonly object tartLock;
        // access protected by tartLock
        private bool tartCodeUpdateFlag;
        private bool tartCodeRxFlag;

        private IBinOpList progOps;     // IList of IBinOp's

        #endregion Fields

        #region Construction

        public TartCodeWrapper() { }

        public TartCodeWrapper(IPreferences p)
            : base(p)
        {
            // Off by default, so saveBinOps writes no debug file.
            DebugFlag = false;
            logStat = uint.MaxValue;
            tartLock = new object();
            tartCodeUpdateFlag = tartCodeRxFlag = false;

            Prefs = p;
            // Must come before fillDefTartDic and EnableLifeLine, because loadSettings is what
            // creates tart.
            loadSettings();             // load from preference file
            fillDefTartDic();

            // assign initial (empty) Progops list
            ProgOps = new BinOpList();
            linker = new IslLinker();

            //send valid toc at startup so trace log doenst get spammed with invalid toc errors 
            Tart.EnableLifeLine(true);
        }

        #endregion Construction

        public delegate void OpsChanged(ITartCodeWrapper cw, TartCodeWrapEventArgs args);

        public event OpsChanged OnOpsChanged;

        public delegate void TartLoginStatusChng(uint status);

        public event TartLoginStatusChng OnTartLoginChange;

        public delegate void CodeBaseChange(ITartCodeWrapper cw, IVMTFile vmtNew);

        public event CodeBaseChange OnCodeBaseChange;

        public bool DebugFlag
        {
            get;
            set;
        }

        public void InitUITimer()
        {
            // TartCodeUpdate is installed as the callback for the LifeLine index, and ProgState is
            // registered with that same index.
            Tart.SetUpdTrig((int)TocDef.LifeLine, TartCodeUpdate);
            Tart.RegisterUpdTrig(TocDef.ProgState, (int)TocDef.LifeLine);
            updateTimer = new Timer();  // WinForm Timer
            updateTimer.Tick += updateTimer_Tick;
            updateTimer.Interval = timerInterval;
            updateTimer.Start();

            // this must be set last
            Tart.SetTimedSubscribe(TocDef.ProgState, 0);   // turn on async updates!
        }

        /// <summary>
        /// Runs on the UI thread and raises events while holding tartLock. If both flags are set in
        /// one tick, Updated is raised and the Received flag waits for a later tick.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            lock (tartLock)
            {
                uint loginStat = tart.LogStat;

                if (loginStat != logStat)
                {
                    logStat = loginStat;

                    // inform anyone subscribing to uint property OnTartLoginChange
                    if (OnTartLoginChange != null)
                        OnTartLoginChange(logStat);

                }

                // Any updates or receives?
                if (tartCodeUpdateFlag)
                {
                    tartCodeUpdateFlag = false;
                    // inform anyone subscribing to OpsChanged.

                    if (OnOpsChanged != null)
                        OnOpsChanged(this, new TartCodeWrapEventArgs(TartCodeUpdateType.Updated));
                }
                else if (tartCodeRxFlag)
                {
                    tartCodeRxFlag = false;
                    // inform anyone subscribing to OpsChanged.
                    if (OnOpsChanged != null)
                    {
                        OnOpsChanged(this, new TartCodeWrapEventArgs(TartCodeUpdateType.Recieved));
                    }
                }
            }
        }

        /// <summary>
        /// Called by the connection. It only records that code changed, so several calls between
        /// ticks fold into one Updated event. Always returns 1.
        /// </summary>
        private int TartCodeUpdate(IntPtr TcxPtr, int ObjId, int iStart, int iEnd)
        {
            lock (tartLock)
            {
                tartCodeUpdateFlag = true;
            }

            return 1;
        }

        #region Program Settings

        // serverFlag == true: server on local machine
        // serverFlag = false: listen for server on external machine (ip addr)

        protected sealed override void loadSettings()
        {
            // Base settings load first. The address comes from the IPAddr key, with an empty
            // default.
            base.loadSettings();

            // write to file incase TartPref wasnt already created or is not valid
            String ipString = (String)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[1], "");

            // If ipString is not a valid address, then Server Mode is used no matter what is specified.
            bool serverFlag = true;
            IPAddress addr;
            // A parsable address is accepted only when the Server key is stored as 0; its default
            // of 1, or any other nonzero value, throws. An empty or unparsable string skips this
            // check and is passed to SuperTartDB unchanged.
            if (IPAddress.TryParse(ipString, out addr))
            {
                int ready = (int)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[2], (Int32)1);
                serverFlag = (0 != ready);
                if (serverFlag)
                    throw new ApplicationException("Server mode not supported");
            }
            tart = new SuperTartDB(ipString, false);

            // Each Get falls back to the value just assigned, so a missing key yields an empty
            // program name and base register 100.
            ActiveProgName = "";
            ActiveProgName = (String)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[3], ActiveProgName);
            BaseReg = 100;
            BaseReg = (int)Prefs.GetUserSetting(tartPrefs[0], tartPrefs[4], BaseReg);

        }

        public override bool SaveSettings()
        {
            // Only the program name and base register are written here; the address and server
            // keys are written by SetSettings.
            Prefs.SetUserSetting(tartPrefs[0], tartPrefs[3], ActiveProgName);
            Prefs.SetUserSetting(tartPrefs[0], tartPrefs[4], BaseReg);
            return base.SaveSettings();
        }

        public static void CheckSettings(IPreferences prefs)
        {
            // check for initial write
            int flag = (int)prefs.GetUserSetting(tartPrefs[0], tartPrefs[5], (Int32)0);

            if (flag == 0)
            {
                prefs.SetUserSetting(tartPrefs[0], tartPrefs[1], "");
                prefs.SetUserSetting(tartPrefs[0], tartPrefs[2], (Int32)1);
                prefs.SetUserSetting(tartPrefs[0], tartPrefs[3], "");
                prefs.SetUserSetting(tartPrefs[0], tartPrefs[4], (Int32)100);
                prefs.SetUserSetting(tartPrefs[0], tartPrefs[5], (Int32)1);
                prefs.SetUserSetting(tartPrefs[0], tartPrefs[6], (Int32)0);
            }
        }

        public static void SetSettings(IPreferences prefs, bool serverFlag, bool noQuery, String ipString)
        {
            prefs.SetUserSetting(tartPrefs[0], tartPrefs[1], ipString);
            // Booleans are stored as the integers 1 or 0, matching how ServerMode and loadSettings
            // read them.
            prefs.SetUserSetting(tartPrefs[0], tartPrefs[2], (serverFlag ? 1 : 0));
            prefs.SetUserSetting(tartPrefs[0], tartPrefs[6], (noQuery ? 1 : 0));
        }

        public static int ServerMode(IPreferences prefs, out bool noQuery, out string ipStr)
        {
            ipStr = (String)prefs.GetUserSetting(tartPrefs[0], tartPrefs[1], "");
            // noQuery is true only when the stored value is exactly 1. The return value is the raw
            // Server setting, which is 1 when the key is missing.
            noQuery = 1 == (Int32)prefs.GetUserSetting(tartPrefs[0], tartPrefs[6], (Int32)0);
            return (int)prefs.GetUserSetting(tartPrefs[0], tartPrefs[2], (Int32)1);
        }

        #endregion

        #region ITartCodeWrapper Members

        public ISuperTartDB Tart
        {
            get { return tart; }
        }

        public IList<string> ProgNames
        {
            // Lists the programs the linker has gathered from files loaded through openVMB.
            get { return linker.GetProgNames(); }
        }

        public string ActiveProgName
        {
            get;
            set;
        }

        public int BaseReg
        {
            get;
            set;
        }

        public IBinOpList ProgOps
        {
            get
            {
                return progOps;
            }
            set
            {
                // Every assignment raises Updated synchronously on the calling thread, even when
                // the same list is assigned again.
                progOps = value;
                if (OnOpsChanged != null)
                    OnOpsChanged(this, new TartCodeWrapEventArgs(TartCodeUpdateType.Updated));
            }
        }

        public IBinOp SelectedOp
        {
            get;
            set;
        }

        #endregion

        private void fillDefTartDic()
        {
            // Adds the four entries the wrapper relies on; the constructor calls this right after
            // loadSettings has created tart.
            tart.TartDic.Add(TocDef.CmdOp);
            tart.TartDic.Add(TocDef.CmdVar);
            tart.TartDic.Add(TocDef.CurrOTable);
            tart.TartDic.Add(TocDef.ProgState);
        }

        public static TartCodeWrapDebugCmdId GetCmd(string cmdStr)
        {
            try
            {
                // Enum.Parse is case-sensitive, and any failure, including a null or unknown name,
                // maps to Null. For example, "Run" gives Run but "run" gives Null.
                return (TartCodeWrapDebugCmdId)Enum.Parse(typeof(TartCodeWrapDebugCmdId), cmdStr);
            }
            catch
            {
                return TartCodeWrapDebugCmdId.Null;
            }
        }

        public bool HandleCmd(TartCodeWrapDebugCmdId id)
        {
            // Null and any unlisted id return false; every other result comes from the command
            // method.
            switch (id)
            {
                case TartCodeWrapDebugCmdId.Stop:
                    return CmdStop();
                case TartCodeWrapDebugCmdId.Run:
                    return CmdRun();
                case TartCodeWrapDebugCmdId.Pause:
                    return CmdPause();
                case TartCodeWrapDebugCmdId.Step:
                    return CmdStep();
                case TartCodeWrapDebugCmdId.DumpTrace:
                    return CmdDumpTrace();
                case TartCodeWrapDebugCmdId.SetBreakPt:
                    return CmdSetBkPoint();
                case TartCodeWrapDebugCmdId.Upload:
                    return CmdUpload();
                case TartCodeWrapDebugCmdId.Download:
                    return CmdDownload();
                case TartCodeWrapDebugCmdId.Flush:
                    return CmdFlush();
                case TartCodeWrapDebugCmdId.ResetISE:
                    return CmdResetISE();
                case TartCodeWrapDebugCmdId.StopRemote:
                    return CmdStopRemote();
                case TartCodeWrapDebugCmdId.RunRemote:
                    return CmdRunRemote();
                case TartCodeWrapDebugCmdId.PauseRemote:
                    return CmdPauseRemote();
                case TartCodeWrapDebugCmdId.StepRemote:
                    return CmdStepRemote();
                case TartCodeWrapDebugCmdId.SetBreakPtRemote:
                    return CmdSetBkPointRemote();
                case TartCodeWrapDebugCmdId.ResetISERemote:
                    return CmdResetISERemote();
                default:
                    return false;
            }
        }

        public bool CmdStop()
        {
            // The send result is ignored, and true is returned regardless.
            tart.SetCmdOpLocal(OpId.stop, new UVar(0u));
            return true;
        }

        public bool CmdRun()
        {
            // The operand is BaseReg, the same base register that uploads and downloads use, and
            // the send result is returned.
            return tart.SetCmdOpLocal(OpId.runProg, new UVar(BaseReg));
        }

        public bool CmdPause()
        {
            OpId opId = OpId.resumeProg;
            // Sends resumeProg unless LimitEvalResult exists and has bit value 4 set, in which
            // case it sends waitProg. Example: 5 (binary 101) gives waitProg, and 3 (binary 011)
            // gives resumeProg.
            if (tart.TartDic.HasKey(TocDef.LimitEvalResult))
            {
                TartValue limitEval = tart.TartDic[TocDef.LimitEvalResult] as TartValue;
                if (limitEval != null)
                {
                    int limitStatus = limitEval.GetInt();
                    if ((limitStatus & 4) != 0)
                        opId = OpId.waitProg;
                }
            }

            tart.SetCmdOpLocal(opId);
            return true;
        }

        public bool CmdStep()
        {
            tart.SetCmdOpLocal(OpId.step);
            return true;
        }

        public bool CmdSetBkPoint()
        {
            // Toggles the flag only in the local op list, whereas CmdSetBkPointRemote also writes
            // the changed op through PutOpCode.
            if (SelectedOp != null)
                SelectedOp.IsBreak = !SelectedOp.IsBreak;
            return false;
        }

        public bool CmdStopRemote()
        {
            tart.SetCmdOpRemote(OpId.stop, new UVar(0u));
            return true;
        }

        public bool CmdRunRemote()
        {
            return tart.SetCmdOpRemote(OpId.runProg, new UVar(BaseReg));
        }

        /// <summary>
        /// Uses the given base register for this one run and leaves BaseReg unchanged.
        /// </summary>
        public bool CmdRunRemote(int baseReg)
        {
            return tart.SetCmdOpRemote(OpId.runProg, new UVar(baseReg));
        }

        public bool CmdPauseRemote()
        {
            // Chooses between resumeProg and waitProg the same way as CmdPause, but sends
            // remotely.
            OpId opId = OpId.resumeProg;
            if (tart.TartDic.HasKey(TocDef.LimitEvalResult))
            {
                TartValue limitEval = tart.TartDic[TocDef.LimitEvalResult] as TartValue;
                if (limitEval != null)
                {
                    int limitStatus = limitEval.GetInt();
                    if ((limitStatus & 4) != 0)
                        opId = OpId.waitProg;
                }
            }

            tart.SetCmdOpRemote(opId);
            return true;
        }

        public bool CmdStepRemote()
        {
            tart.SetCmdOpRemote(OpId.step);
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
            return Tart.SetCmdOpRemote(OpId.traceDump);
        }

        public bool CmdUpload()
        {
            // An empty name passes this check; only null stops it.
            if (ActiveProgName == null)
                return false;

            // Assigning ProgOps raises OnOpsChanged before anything is sent, even when the build
            // returns null.
            ProgOps = linker.BuildProgMain(ActiveProgName, BaseReg);

            if (ProgOps != null)
            {
                saveBinOps(ProgOps);
                // prepare proc tab. note this prevents Proc and OpCodes from being put separately
                tart.ProcToCodeTbl(new ResultsHandler.InstrumentGeneral.Procedure());
                // The op codes are written only after the code-table step above, and WaitTx on
                // ProgState is called before true is returned.
                tart.PutOpCodes(ProgOps);

                tart.WaitTx(TocDef.ProgState);
                return true;
            }
            else
            {
                Trace.WriteLine("TartCodeWrapper.CmdUpload failed: <" + ActiveProgName + ">");
                return false;
            }
        }

        private void saveBinOps(IBinOpList ops)
        {
            // Runs only in debug mode. Each upload overwrites CalBinOps.isi in the user path with
            // the raw op bytes.
            if (DebugFlag)
            {
                String fileName = Path.Combine(Prefs.UserPath, "CalBinOps.isi");
                FileStream fs = new FileStream(fileName, FileMode.Create);
                BinaryWriter wr = new BinaryWriter(fs);
                Byte[] bytes = ops.ToBytes();
                wr.Write(bytes);
                wr.Close();
                fs.Close();
            }
        }

        public bool CmdDownload()
        {
            BinOpList ops = new BinOpList();
            // Reads MaxSeqNum ops starting at BaseReg. ProgOps is replaced only when the read
            // succeeds, so a failed read keeps the old list.
            if (tart.GetOpCodes(ops, BaseReg, MaxSeqNum))
            {
                ProgOps = ops;
            }

            return false;
        }

        public bool CmdFlush()
        {
            IBinOpList ops = new BinOpList();

            // First, clear op list with fillers

            for (int i = 0; i < MaxSeqNum; ++i)
            {
                // Builds MaxSeqNum fillers, which is 400 ops with sequence numbers 0 to 399, each
                // with op id -1 cast to OpId.
                BinOp op = new BinOp((OpId)(-1));  // filler
                op.SeqNum = i;
                ops.Add(op);
            }
            // The checksum is set after the loop so that it covers all the fillers.
            ops.SetChkSum();
            tart.PutOpCodes(ops);

            BinOpList ops2 = new BinOpList();
            // Reads the flushed range back so ProgOps shows what GetOpCodes now returns; true is
            // returned even if this read fails.
            if (tart.GetOpCodes(ops2, BaseReg, MaxSeqNum))
            {
                ProgOps = ops2;
            }
            return true;
        }

        public bool CmdResetISE()
        {
            // Writes zero to four objects locally; nothing is read back, and true is always
            // returned.
            tart.SetObject(TocDef.ForceSampleRate, 0);
            tart.SetObject(TocDef.TempProFilterControl, 0);
            tart.SetObject(TocDef.XducerFilterControl, 0);
            tart.SetObject(TocDef.ErrorFlag, 0);

            return true;
        }

        public bool CmdResetISERemote()
        {
            tart.SetCmdOpRemote(OpId.setOValR, new UVar(-1)); // index into CurrOTable (locals registers and stack)
            tart.SetCmdOpRemote(OpId.setLoc0, new UVar(0u));   // is OK. See cmdSetBaseI; only sets backup ptr i.e. Register 0 of locals registers

            return true;
        }

        protected override bool openVMB(string fileName)
        {
            if (base.openVMB(fileName))
            {
                // Entries from an earlier load of the same file are removed first, then the new
                // VMT records are added under that file name.
                this.linker.Remove(fileName);

                // add new vmt file elems. note may all ready be there
                this.linker.Add(VMT.IslRec as IslRecordList, fileName);
                // Subscribers get the new VMT after the linker is updated, so ProgNames already
                // includes its programs.
                if (OnCodeBaseChange != null)
                    OnCodeBaseChange(this, VMT);

                IList<string> names = linker.GetProgNames();
                foreach (string n in names)
                    Trace.WriteLine(n);
                return true;
            }
            else
            {
                return false;
            }
        }
    } // EndClass
} // EndNamespace
