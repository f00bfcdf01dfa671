/*
 * Runs test steps by driving a script on the instrument through its database. Initialize links the
 * script library into an image, maps routine names to sequence numbers, saves the image under the
 * user path, sends it and calls the initialize routine. Steps then write parameters through a
 * PyDriveJamSet on two motor tables. They start routines either with a remote CALL (runIseSub) or
 * by writing the Jump register while the script reports IdleSpin (startIseSub). Progress is read
 * two ways: from the global run-mode value, which a change handler copies into IseStat, and from
 * the State element of the int table, polled once a second; none of the waits has a timeout.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.General;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BinOp;
using CalroVex.CommonComponents.InstrumentAresG3.CmdProxy;
using CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    // The const string is used to findout the ISE address for the funcion
    public class TartIseRunProxy
    {

        SuperTartDB tart;
        
        IRunProxyLinker pyLinker;
        PyDriveJamSet  jamSet;
        TartRunProxyHelper proxyHelper;

        /// <summary>
        /// Empty until Initialize fills it, so routine lookups before then log MISSING and return
        /// false.
        /// </summary>
        private Dictionary<string, int> funcSeqNumDict = new Dictionary<string, int>();
        const string pydInitialize = "pydInitialize";
        const string pydStartTest = "pydStartTest";
        const string pydWaitTemp = "pydWaitTemp";
        const string pydSetIsoTemp = "pydSetIsoTemp";
        const string pydTempRamp = "pydTempRamp";
        private int _iseStat;
        private readonly object lockFlag = new object();


        public TartIseRunProxy()
        {
            string baseDir = Path.Combine(CalroVex.Utils.MainApp.App.Prefs.UserPath, @"PyLib\pyLinker");
            // The linker reads from PyLib\pyLinker under the user path when that folder exists.
            if (Directory.Exists(baseDir))
                pyLinker = new pyIslLinker(baseDir);
            else
                pyLinker = new pyIslLinker();
            IsOnline = false;
        }

        public TartIseRunProxy(ISuperTartDB superTart)
            : this()
        {
            // The chained constructor has already created the linker and set IsOnline false; the
            // last line here sets it true.
            tart = superTart as SuperTartDB;
            proxyHelper = new TartRunProxyHelper(tart);
            jamSet = new PyDriveJamSet(tart, TocDef.Prv_Motor_IntegLoop_1, TocDef.Prv_Motor_IntegLoop_2);
            // IseStat is written from this handler and read in the polling loops, and both go
            // through lockFlag.
            tart.TartDic[TocDef.ID_Glob_RunMode].OnValueChanged += TartRunProxy_OnValueChanged;
            IsOnline = true;
        }

        private void TartRunProxy_OnValueChanged(ITartWrap tw, TocDef tdChng)
        {
            // The run-mode value is read as a uint and cast to int; only its bits matter, since
            // IsISERunning and IsISEError mask them.
            IseStat = (int)tart.TartDic.GetTV(TocDef.ID_Glob_RunMode).GetUInt();
            Trace.WriteLine("TartRunProxy_OnValueChanged IseStat = 0x" + IseStat.ToString("X"));
        }

        public bool Reset()
        {
            return true;
        }

        public bool IsOnline { get; private set; }

        public int RunState { get; private set; }

        public bool Initialize()
        {
            Trace.WriteLine(" =========== Initialize =========== ");
            bool retc = false;
            BinOpList ops = pyLinker.BuildScriptImage();

            funcSeqNumDict = pyLinker.BuildLinkerTable(ops);
            string installPath = Path.Combine(CalroVex.Utils.MainApp.App.Prefs.UserPath, "pyLibOps.isi");
            // The image is saved before the error check, so a file is written even when linking
            // reported errors; sending happens only without errors.
            pyLinker.SaveBinOps(ops, installPath);
            if (!pyLinker.HasErrors)
            {

                Trace.WriteLine(" =========== Sending =========== ");

                // On a failed send retc is still false and the initialize routine is not called.
                if (proxyHelper.sendCodeImage(ops))
                    return runIseSub(pydInitialize, true);
            }
            Trace.WriteLine(" =========== DONE Initialize =========== ");
            return retc;
        }

        public bool StartTest()
        {
            Trace.WriteLine(" =========== StartTest =========== ");
            // Waits for the idle spin only when the routine was started.
            if (runIseSub(pydStartTest,false))
                return waitForIdleSpin();
            return false;

        }

        public bool EndTest()
        {
            Trace.WriteLine(" =========== EndTest =========== ");

            proxyHelper.SetIntReg(PyDriveDef.Spin, 0);          // Ends Ise script
            // waitForIseIdle always returns true, so EndTest reports true once the run bit clears.
            return waitForIseIdle();
        }

        public bool Abort()
        {


            // Sends the abort op directly without waiting for any state.
            return tart.SetCmdOp(OpId.SYS_OP_ABORT);
        }

        public bool NewZone(int testMode)
        {
            return true;
        }

        public bool Equilibrate(double waitTime)
        {
            Trace.WriteLine(" =========== WaitTemp =========== ");
            Trace.WriteLine("WaitTemp( " + waitTime.ToString() + " )");
            if (waitForIdleSpin())
            {
                // WaitTime is written only after the script is idle-spinning; then pydWaitTemp is
                // jumped to and the run bit is awaited.
                jamSet.SetParam(PyDriveFlt.WaitTime, waitTime);
                if (startIseSub(pydWaitTemp))
                {

                    return waitForIseIdle();
                }
            }
            // Returns false when the routine could not be started.
            return false;
        }

        public bool SetIsoTemp(double tempCmd)
        {
            Trace.WriteLine(" =========== SetIsoTemp =========== ");
            Trace.WriteLine("SetIsoTemp( " + tempCmd.ToString() + " )");

            if (waitForIdleSpin())
            {
                jamSet.SetParam(PyDriveFlt.TempCmd, tempCmd);
                // Waits five of the script's own ticks after writing TempCmd before jumping to the
                // routine.
                waitTick(5);
                return startIseSub(pydSetIsoTemp);
            }
            else
                return true;
        }

        public bool SetTempRamp(double rampRate, double finalTemp, double rampTime)
        {
            Trace.WriteLine("SetTempRamp( " + rampRate.ToString() + ", " + finalTemp.ToString() + ", " + rampTime.ToString() + " )");

            // Only the three float parameters are written; no routine is started here.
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

            // Both values go to registers through the helper; no routine is started and nothing is
            // awaited.
            proxyHelper.SetDblReg( PyDriveDef.FreqCmd, freq);
            proxyHelper.SetDblReg( PyDriveDef.DisplCmd, amplitude);
            return true;

        }
 
        public bool DoStepStrainStep( double amplitude, double time,double pointCount, bool logFlag)
        {
            return true;
        }
        
        public bool DoCreepStep( double amplitude, double time,double pointCount, bool logFlag)
        {
            return true;
        }

        public bool DoAxialStep( double maxForce, double maxRate, double maxDispl, double time, double pointCount, bool logFlag)
        {
            return true;
        }
        /// <summary>
        /// root function to call ISE sub routine
        /// Wait for idle and then calls the ISE subroutine make the required tab jump
        /// wait for the status idle condition to indicate that the subroutine is completed
        /// </summary>
        /// <param name="name"></param>
        /// <param name="waitFlag"></param>
        /// <returns></returns>
        bool runIseSub(string name,bool waitFlag)
        {
            bool retc = false;
            // The call is sent only after the run bit clears; a one-second sleep then comes before
            // the remote CALL to the routine's sequence number.
            if (waitForIseIdle())
            {
                if (funcSeqNumDict.ContainsKey(name))
                {
                    int idx = funcSeqNumDict[name];
                    Trace.WriteLine("runIseSub(" + name + ") = " + idx.ToString() + " waitFlag: " + waitFlag);
                    Thread.Sleep(1000);
                    if (tart.SetCmdOpRemote(OpId.CALL,new UVar(idx)))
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

            // Returns true when the call was sent (and, if asked, the script went idle).
            return retc;
        }

        bool startIseSub(string name)
        {
            bool retc = false;
            // Needs both a known name and the script in IdleSpin at this moment; the MISSING
            // message is logged when either check fails.
            if (funcSeqNumDict.ContainsKey(name) && runState == PyDriveState.IdleSpin)
            {
                int idx = funcSeqNumDict[name];
                Trace.WriteLine("startIseSub(" + name + ") = " + idx.ToString());
                // The routine's sequence number goes into the Jump register; success then means
                // State reads IdleSpin again, first sampled one second later.
                if (proxyHelper.SetIntReg(PyDriveDef.Jump, idx))
                    retc = waitForIdleSpin();
            }
            else
                Trace.WriteLine("startIseSub(" + name + ") = MISSING");
            return retc;
        }

        private bool waitForIseIdle()
        {
            int cnt = 0;
            PyDriveState pyState = PyDriveState.Unknown;
            Trace.WriteLine("START SLEEP waitForIseIdle()");
            // A fixed five-second pause comes before the first check. The RUN bits of IseStat are
            // then polled every second, with State copied into RunState on each pass.
            Thread.Sleep(5000);
            Trace.WriteLine("START waitForIseIdle()");
            do
            {
                pyState = runState;
                RunState = (int)pyState; 
                cnt++;
                Trace.WriteLine("     waitForIseIdle end cnt:" + cnt.ToString() + " pyState: " + pyState.ToString() + " ISEStat: " + IseStat.ToString("X"));
                Thread.Sleep(1000);
            } while (IsISERunning);
            Trace.WriteLine("EXIT waitForIseIdle: " + pyState.ToString());
            Trace.WriteLine("RunState: " + RunState.ToString());
            Trace.WriteLine("END waitForIseIdle()");
            return true;
        }

        /// <summary>
        /// Polls State once a second, copying it into RunState, until it reads IdleSpin; it has no
        /// limit and always returns true.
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
                Trace.WriteLine("     waitForIdleSpin end cnt:" + cnt.ToString() + " pyState: " + pyState.ToString());
            } while (pyState != PyDriveState.IdleSpin);
            Trace.WriteLine("EXIT  waitForIdleSpin: " + pyState.ToString());
            return true;
        }

        bool waitTick(int waitTicks)
        {
            int currTicks = TickCnt;
            // The target is relative to the current count: at tick 40 with waitTicks 5 it loops
            // until TickCnt reaches 45, checking once a second.
            int waitToTicks = currTicks + waitTicks;

            do
            {
                Thread.Sleep(1000);
                currTicks = TickCnt;
            } while (currTicks < waitToTicks);
            return true;

        }
        int IseStat
        {
            get
            {
                lock (lockFlag)
                {
                    return _iseStat;
                }
            }
            set
            {
                lock (lockFlag)
                {
                    _iseStat = value;
                }
            }
        }
        bool IsISERunning
        {
            // Every bit of InstrumentState.RUN must be set in IseStat; other bits are ignored.
            get { return ((IseStat & (int)InstrumentState.RUN) == (int)InstrumentState.RUN); }
        }
        bool IsISEError
        {
            get { return ((IseStat & (int)InstrumentState.ERROR) == (int)InstrumentState.ERROR); }
        }
        PyDriveState runState
        {
            // Each read fetches the whole int table from the database and returns its State
            // element.
            get { return (PyDriveState)jamSet.GetParam(PyDriveInt.State); }
        }


        int TickCnt
        {
            get { return jamSet.GetParam(PyDriveInt.TickCnt); }
        }
    }
}
