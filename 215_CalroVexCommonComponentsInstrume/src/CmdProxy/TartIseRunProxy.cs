/*
 * Drives a test run by linking a script library into an op-code image, downloading it, then
 * starting named subroutines and polling instrument state. Initialize builds the image with
 * pyLinker, stores each routine's sequence number in funcSeqNumDict, saves a copy, sends it
 * through TartRunProxyHelper and runs pydInitialize; later calls look routine names up in that
 * table, so Initialize has to run first. State comes from two sources: IseStat, updated by the
 * TEST_RUN_STATE change event and guarded by lockFlag, and runState and TickCnt, read from jamSet
 * parameters. The waits are blocking loops that poll once a second, so the public run methods
 * block the calling thread.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;

using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;

using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.InstrumentAresG2.CmdProxy
{
    public class TartIseRunProxy
    {
        private SuperTartDB tart;
        private readonly IRunProxyLinker pyLinker;
        private readonly PyDriveJamSet jamSet;
        private TartRunProxyHelper proxyHelper;

        private const string pydInitialize     = "pydInitialize";
        private const string pydStartTest      = "pydStartTest";
        private const string pydWaitTemp       = "pydWaitTemp";
        private const string pydSetIsoTemp     = "pydSetIsoTemp";
        private const string pydTempRamp       = "pydTempRamp";

        private Dictionary<string, int> funcSeqNumDict = new Dictionary<string, int>();
        private object lockFlag = new object();

        public TartIseRunProxy()
        {
            // The linker loads from the PyLib\pyLinker folder under the user path when it exists,
            // otherwise it is built without a directory.
            var pyLinkDir = Path.Combine(App.Prefs.UserPath, "PyLib\\pyLinker");

            if (Directory.Exists(pyLinkDir))
                pyLinker = new pyIslLinker(pyLinkDir);
            else
                pyLinker = new pyIslLinker();
            IsOnline = false;
        }

        /// <summary>
        /// Chaining to this() creates pyLinker first; IsOnline is then set true again.
        /// </summary>
        public TartIseRunProxy(ISuperTartDB superTart) : this()
        {
            tart = superTart as SuperTartDB;
            proxyHelper = new TartRunProxyHelper(tart);

            // State, tick count and the float parameters written by the run methods all go through
            // these two DAT_TECH_DATA entries.
            jamSet = new PyDriveJamSet(tart, TocDef.DAT_TECH_DATA_7, TocDef.DAT_TECH_DATA_8);
            // IseStat follows the instrument through this event rather than by polling; the
            // handler runs on whatever thread raises the event, which is why IseStat takes a lock.
            tart.TartDic[TocDef.TEST_RUN_STATE].OnValueChanged += TartRunProxy_OnValueChanged;

            IsOnline = true;
        }

        void TartRunProxy_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
            IseStat = (int)(tart.TartDic.GetTV(TocDef.TEST_RUN_STATE)).GetUInt();
            Trace.WriteLine("TartRunProxy_OnValueChanged IseStat = 0x" + IseStat.ToString("X"));
        }
        public bool Reset()
        {
            return true;
        }

        public bool IsOnline { get; private set; }
        public int RunState { get; private set; }
        
        /// <summary>
        /// BuildLinkerTable replaces funcSeqNumDict, and the image file is written even when the
        /// linker reports errors. With errors or a failed send, res stays false; on success the
        /// result of running pydInitialize is returned directly.
        /// </summary>
        public bool Initialize()
        {
            Trace.WriteLine(" =========== Initialize =========== ");
            var res = false;
            var ops = pyLinker.BuildScriptImage();
            funcSeqNumDict = pyLinker.BuildLinkerTable(ops);
            var olist = Path.Combine(App.Prefs.UserPath, "pyLibOps.isi");
            pyLinker.SaveBinOps(ops, olist);
            if (!pyLinker.HasErrors)
            {
                Trace.WriteLine(" =========== Sending =========== ");
                if (proxyHelper.sendCodeImage(ops))
                    return runIseSub(pydInitialize, true); 

            }
            Trace.WriteLine(" =========== DONE Initialize =========== ");
            return res;
        }
        public bool StartTest()
        {
            Trace.WriteLine(" =========== StartTest =========== ");
            // StartTest waits for the idle spin only when runIseSub started the routine.
            return runIseSub(pydStartTest, false) && waitForIdleSpin();
        }
        public bool EndTest()
        {
            Trace.WriteLine(" =========== EndTest =========== ");
            // Clearing the Spin register comes before waiting for the running bit of IseStat to
            // clear.
            proxyHelper.SetIntReg(PyDriveDef.Spin, 0);
            return waitForIseIdle();
        }

        public bool Abort()
        {
            // Unlike the other commands this goes through SetCmdOp rather than SetCmdOpRemote.
            return tart.SetCmdOp(OpId.Abort);
        }
        public bool NewZone(int testMode)
        {
            return true;
        }
        public bool Equilibrate(double waitTime)
        {
            Trace.WriteLine(" =========== WaitTemp =========== ");
            Trace.WriteLine("WaitTemp( " + waitTime.ToString() + " )");
            // Order matters: the routine must be in IdleSpin before WaitTime is written and the
            // jump is made, and afterwards the method waits for the running bit to clear.
            if (waitForIdleSpin())
            {
                jamSet.SetParam(PyDriveFlt.WaitTime, waitTime);
                if (startIseSub(pydWaitTemp))
                {

                    return waitForIseIdle();
                }
            }
            // Returns false when the subroutine could not be started.
            return false;
        }
        public bool SetIsoTemp(double tempCmd)
        {
            Trace.WriteLine(" =========== SetIsoTemp =========== ");
            Trace.WriteLine("SetIsoTemp( " + tempCmd.ToString() + " )");
            if (waitForIdleSpin())
            {
                jamSet.SetParam(PyDriveFlt.TempCmd, tempCmd);
                // Lets at least five counts of the instrument's tick counter pass between writing
                // TempCmd and jumping into pydSetIsoTemp.
                waitTick(5);
                return startIseSub(pydSetIsoTemp);
            }
            return true;
        }
        public bool SetTempRamp(double rampRate, double finalTemp, double rampTime)
        {
            Trace.WriteLine("SetTempRamp( " + rampRate.ToString() + ", " + finalTemp.ToString() + ", " + rampTime.ToString() + " )");
            // Only stores the three ramp parameters in jamSet; no subroutine is started and no
            // wait occurs.
            jamSet.SetParam(PyDriveFlt.TempCmd, finalTemp);
            jamSet.SetParam(PyDriveFlt.TempRamp, rampRate);
            jamSet.SetParam(PyDriveFlt.RampTime, rampTime);

            return true;
        }

        public bool DoMotorStop(bool bLockFlag)
        {
            Trace.WriteLine("DoMotorStop( " + bLockFlag.ToString() + " )");
            return true;
        }
        public bool DoCmdAbsPos(double motorPosn)
        {
            return true;
        }
        public bool DoSetGap(double gapCmd, double maxForce, double maxTime)
        {
            return true;
        }
        public bool DoOscPoint(double freq, double amplitude, int mode)
        {
            Trace.WriteLine("DoOscPoint( " + freq.ToString() + ", " + amplitude.ToString() + " )");
            // Frequency and amplitude go straight to the interpreter registers, and true is
            // returned whatever the helper calls return.
            proxyHelper.SetDblReg(PyDriveDef.FreqCmd, freq);
            proxyHelper.SetDblReg(PyDriveDef.DisplCmd, amplitude);
            return true;
        }
        public bool DoStepStrainStep(double amplitude, double time, double pointCount, bool logFlag)
        {
            return true;
        }
        public bool DoCreepStep(double amplitude, double time, double pointCount, bool logFlag)
        {
            return true;
        }
        public bool DoAxialStep(double maxForce, double maxRate, double maxDispl, double time, double pointCount, bool logFlag)
        {
            return true;
        }

        #region private functions

        /// <summary>
        /// Starts a routine from scratch: it waits until the running bit clears, looks up the
        /// routine's sequence number, pauses one second and sends a remote Start op carrying that
        /// number. With waitFlag set it also waits for the routine to finish. A name missing from
        /// the table is traced and gives false.
        /// </summary>
        private bool runIseSub(string name, bool waitFlag)
        {
            bool retc = false;
            if (waitForIseIdle())
            {
                if (funcSeqNumDict.ContainsKey(name))
                {
                    int sqNamMatch = funcSeqNumDict[name];
                    Trace.WriteLine("runIseSub(" + name +") = " + sqNamMatch.ToString() + " waitFlag: " + waitFlag.ToString());
                    Thread.Sleep(1000);
                    if (tart.SetCmdOpRemote(OpId.Start, new UVar(sqNamMatch)))
                    {
                        Trace.WriteLine("Start sent");
                        retc = true;
                        if (waitFlag)
                            retc = waitForIseIdle();
                    }
                }
                else
                    Trace.WriteLine("runIseSub(" + name + ") = MISSING");
            }
            return retc;
        }

        /// <summary>
        /// Enters a routine from the idle loop instead: it requires state IdleSpin now, writes the
        /// sequence number to the Jump register, then waits until state reads IdleSpin again. The
        /// MISSING trace is also written when the name exists but the state is not IdleSpin.
        /// </summary>
        private bool startIseSub(string name)
        {
            var ok = false;
            if (funcSeqNumDict.ContainsKey(name) && runState == PyDriveState.IdleSpin)
            {
                int insNumConst = funcSeqNumDict[name];
                Trace.WriteLine("startIseSub(" + name + ") = " + insNumConst.ToString());
                if (proxyHelper.SetIntReg(PyDriveDef.Jump, insNumConst))
                    ok = waitForIdleSpin();
            }
            else
                Trace.WriteLine("startIseSub(" + name + ") = MISSING");
            return ok;
        }

        /// <summary>
        /// After a fixed five-second sleep it polls at least once, so each call takes six seconds
        /// or more; RunState is refreshed on every pass and the result is always true.
        /// </summary>
        private bool waitForIseIdle()
        {
            int cnt = 0;

            PyDriveState pyState = PyDriveState.Unknown;
            Trace.WriteLine("START SLEEP waitForIseIdle()");
            Thread.Sleep(5000);

            Trace.WriteLine("START waitForIseIdle()");
            do
            {
                pyState = runState;
                RunState = (int)pyState;
                cnt++;
                Trace.WriteLine("     waitForIseIdle end cnt:" + cnt.ToString() + " pyState: " + pyState.ToString()
                    + " ISEStat: " + IseStat.ToString("X"));
                Thread.Sleep(1000);
            } while (IsISERunning);

            Trace.WriteLine("EXIT waitForIseIdle: " + pyState.ToString());
            Trace.WriteLine("RunState: " + RunState.ToString());
            Trace.WriteLine("END waitForIseIdle()");
            return true;
        }
        /// <summary>
        /// Sleeps before each read, so this takes at least one second even when the state is
        /// already IdleSpin; it always returns true.
        /// </summary>
        private bool waitForIdleSpin()
        {
            int cnt = 0;
            PyDriveState pyState = PyDriveState.Unknown;
            Trace.WriteLine("START waitForIdleSpin: " + pyState.ToString());
            do
            {
                Thread.Sleep(1000);
                pyState = runState;
                RunState = (int)pyState;
                cnt++;
                Trace.WriteLine ("     waitForIdleSpin end cnt:" + cnt.ToString () + " pyState: " + pyState.ToString());
            } while (pyState != PyDriveState.IdleSpin);
            Trace.WriteLine("EXIT  waitForIdleSpin: " + pyState.ToString());
            return true;
        }

        /// <summary>
        /// With TickCnt at 120 and waitTicks 5, it loops until TickCnt reads 125 or more, checking
        /// once a second.
        /// </summary>
        private bool waitTick(int waitTicks)
        {
            var ticks = TickCnt;
            var wait = ticks + waitTicks;
            do
            {
                Thread.Sleep(1000);
                ticks = TickCnt;
            } while (ticks < wait);
            return true;
        }

        /// <summary>
        /// Written by the change-event handler and read by the polling loops, so both accessors
        /// take lockFlag.
        /// </summary>
        int _iseStat = 0;
        int IseStat
        {
            get { lock (lockFlag) { return _iseStat; } }
            set { lock (lockFlag) { _iseStat = value; } }
        }

        /// <summary>
        /// Bit 0 of IseStat marks running and bit 1 marks an error.
        /// </summary>
        bool IsISERunning { get { return (IseStat & 0x1) == 0x1; } }
        bool IsISEError { get { return (IseStat & 0x2) == 0x2; } }

        /// <summary>
        /// The State parameter's integer is cast straight to PyDriveState.
        /// </summary>
        PyDriveState runState { get { return (PyDriveState)jamSet.GetParam(PyDriveInt.State); } }
        int TickCnt { get { return jamSet.GetParam(PyDriveInt.TickCnt); } }
        #endregion
    }
}
