/*
 * Watches the results of a running instrument step and ends the step early when a watched variable
 * crosses an abort limit or settles within an equilibrium tolerance. The constructor subscribes to
 * two TART objects that hold the terminator's integer settings and its real values. When the dirty
 * flag is set, CheckPoint first rebuilds its settings from those objects. Each CheckPoint call
 * picks the point to test and runs the abort test, then runs the equilibrium test only if the
 * abort test passed. On termination it posts a notification and an instrument event, then either
 * advances to the next step or, when a next step is cached, records that the change was
 * suppressed; reset then clears the cached limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ISLCode.Args;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using static CalroVex.CommonComponents.Variables.VariableConstants;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public class StepTerminator : IStepTerminator
    {
        public StepTerminator(ITartInstrument tartInstr)
        {
            this.tartInstr = tartInstr;
            initTart(tartInstr.SuperTart);
        }

        void initTart(ISuperTartDB tart)
        {
            // Both settings objects are subscribed and routed to the same receive trigger, so a
            // change to either one reaches stepTermUpdateRx.
            tart.SetTimedSubscribe((TocDef)TocDefName.StepTerminateData, 4);
            tart.SetTimedSubscribe((TocDef)TocDefName.StepTerminateDataValues, 4);
            tart.SetRxTrig((int)AresG3Instrument.RxVec.StepTermChng, stepTermUpdateRx);
            tart.RegisterRxTrig((TocDef)TocDefName.StepTerminateData, (int)AresG3Instrument.RxVec.StepTermChng);
            tart.RegisterRxTrig((TocDef)TocDefName.StepTerminateDataValues, (int)AresG3Instrument.RxVec.StepTermChng);
        }

        int stepTermUpdateRx(IntPtr TcxPtr, int ObjId, int iStart, int iEnd)
        {
            // Returns 1 so that the rxTrigCB returns true and does not pass it onward.
            return 1;
        }

        /// <summary>
        /// abortMin and abortMax hold the abort value only on the side whose flag is set, and the
        /// extreme double values otherwise, so an unset side can never trip.
        /// </summary>
        bool bAbortOn; Guid abortVarId; Variable abortVar; double abortValue, abortMax, abortMin;
        /// <summary>
        /// equilTol is a fraction rather than a percent, and equilCnt is the number of trailing
        /// points compared.
        /// </summary>
        bool bEquilOn; Guid equilVarId; Variable equilVar; double equilTol; int equilCnt;

        List<double> equilList;
        /// <summary>
        /// The failing check sets this, and CheckPoint reads it to build the notification text.
        /// </summary>
        string termMsg;
        readonly ITartInstrument tartInstr;

        /// <summary>
        /// Reads and writes are taken under lockFlag, so the flag can be shared between threads.
        /// </summary>
        private bool isDirty
        {
            get
            {
                lock (lockFlag)
                    return dirtyFlag;
            }
            set
            {
                lock (lockFlag)
                    dirtyFlag = value;
            }
        }
        private readonly Object lockFlag = new Object();

        private bool dirtyFlag;

        /// <summary>
        /// Returns true to let the step continue. It returns false both when a test terminated the
        /// step and when the instrument is not running.
        /// </summary>
        public bool CheckPoint(ResultsMatrix rm)
        {
            if (tartInstr.RunState == RunState.Running)
            {
                // Settings are rebuilt before testing so that both checks use the latest TART
                // values, and the flag is cleared only after the rebuild.
                if (isDirty)
                {
                    ReBuildInfo();
                    isDirty = false;
                }

                bool bRet = true;
                int ipt;
                using (Transaction.On(rm))
                {
                    ipt = whatPointToCheck(rm);
                    // A negative index means no point qualified, so both tests are skipped and
                    // bRet stays true.
                    if (ipt >= 0)
                    {
                        if (abortVar != null && bAbortOn)
                        {
                            // Adds the watched variable as a column when the matrix lacks it, so
                            // that the check has a column to read at ipt.
                            if (!rm.ContainsVariable(abortVar.Id))
                                rm.AddVariable(abortVar.Id);
                            bRet = checkTerminate(ipt, rm);
                        }
                        // The equilibrium test runs only while bRet is still true, so termMsg
                        // always comes from the first test that failed.
                        if (equilVar != null && bEquilOn && bRet)
                        {
                            if (!rm.ContainsVariable(equilVar.Id))
                                rm.AddVariable(equilVar.Id);
                            bRet = checkEquil(ipt, rm);
                        }
                    }
                }
                if (!bRet)
                {
                    // The zone name is put in front so the message identifies which step ended.
                    var completeMsg = (rm.Zone).Name + " " + termMsg;
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, (ushort)EventIds.InstrumentStepTermination, completeMsg);

                    // Add event to event track
                    addEvent(rm, ipt, completeMsg);

                    // step terminated, if we have a queued next step cancel it otherwise go next
                    if (!TestCached)
                        tartInstr.GoToNext();
                    else
                    {
                        // upate info that terminator got hit on a term event but the queued step is being used
                        var suppressing = Resources.StepTerminator_CheckPoint__Suppressing_step_change_due_to_queued_step;
                        // The queued step is left in place, and the hit is still reported at Info
                        // level so the termination is visible.
                        MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, (ushort)EventIds.InstrumentQueuedNextAfterStepTermination, suppressing);

                        //add this ste[ to the event log as well to indicate that the terminator was hit
                        addEvent(rm, ipt, suppressing);
                    }
                    
                    // We have now 'done something', so invalidate the cached flags and ramp
                    reset();
                }
                return bRet;
            }
            else
                return false;
        }

        /// <summary>
        /// Starts from the last point. For multiwave wave procedures it walks back to the newest
        /// point whose multiwave state is non-zero. For example, with five points whose states run
        /// 1,1,0,0,0 from first to last, ipt goes 4, 3, 2 and stops at 1. If every state is zero,
        /// the post-decrement leaves ipt at -1.
        /// </summary>
        private int whatPointToCheck(ResultsMatrix rm)
        {
            var ipt = rm.PointCount - 1;
            if (rm.Zone.ProcedureType == ProcedureType.Wave)
                if(rm.Zone.RampType == (int)Common.ResultsHandler.Waveform.WaveformState.MultiWave)
                {
                    var varId = MultiWaveCheckId;
                    do
                    {
                        var val = rm.GetDouble(varId, ipt);
                        const double NoMultiWave = 0.0;
                        if (val != NoMultiWave)
                            break;
                    } while (ipt-- > 0);
                }
            return ipt;
        }

        /// <summary>
        /// The variable is resolved on first use, choosing the Ares or the Apollo state depending
        /// on the instrument. It is then cached, with Guid.Empty meaning not yet resolved.
        /// </summary>
        private Guid MultiWaveCheckId
        {
            get
            {
                if (multiWaveId == Guid.Empty)
                {
                    var tocDef = (TocDef)(tartInstr.IsAresInstrument ? TocDefName.AresMultiWaveState : TocDefName.ApolloMultiWaveState);
                    multiWaveId = AresG3Variables.GetVariable((AresG3VariableIndex)tocDef);
                }
                return multiWaveId;
            }
        }
        private Guid multiWaveId = Guid.Empty;

        /// <summary>
        /// Appends a row to the zone's instrument event matrix only when AddPoint succeeds and the
        /// results hold points. The event time is taken from the tested point ipt rather than from
        /// the newest point.
        /// </summary>
        private void addEvent(ResultsMatrix rm, int ipt, string evtStr)
        {
            const int stepTermEventId = 1111;       // the stepterm insert on experiment same is r-result-stepterm in StepTermExec but at that point the transition from running to paused has been done and stepterms no longer accepted.
            var evtRm = rm.Zone.InstrumentEvents;
            if (evtRm.AddPoint() && rm.PointCount > 0)
            {
                var time = rm.GetDouble(ExperimentTimeSeconds, ipt);
                var ptIdx = evtRm.PointCount - 1;
                evtRm.SetValue(TimeSeconds, ptIdx, time);
                evtRm.SetValue(EventId, ptIdx, stepTermEventId);
                evtRm.SetValue(EventDescription, ptIdx, evtStr);
            }
        }

        //*********************************************************************
        // Build flags info from data currently in TART
        public bool ReBuildInfo()
        {
            // When either object is missing this returns false and leaves the previous settings
            // untouched.
            var ints = (int[])tartInstr.SuperTart.GetObject((TocDef)TocDefName.StepTerminateData);
            var reals = (float[])tartInstr.SuperTart.GetObject((TocDef)TocDefName.StepTerminateDataValues);

            if (ints != null && reals != null)
            {
                var flags = ints[0];
                bAbortOn = (flags & (int)StepTermFlag.Abort) == (int)StepTermFlag.Abort;
                abortVarId = buildGuid(ints, (int)StepTermCtrl.AbortVarID);
                abortValue = reals[(int)StepTermReal.Abort];
                // For example, with AbortLess set, AbortGreater clear and a value of 5.0, abortMin
                // becomes 5.0 and abortMax becomes Double.MaxValue, so only a reading below 5.0
                // ends the step.
                abortMin = (flags & (int)StepTermFlag.AbortLess) == (int)StepTermFlag.AbortLess ? abortValue : Double.MinValue;
                abortMax = (flags & (int)StepTermFlag.AbortGreater) == (int)StepTermFlag.AbortGreater ? abortValue : Double.MaxValue;
                // The none variable disables the abort test, and the variable is looked up only
                // otherwise.
                if (abortVarId == CommonComponents.RheologyGeneral.RheologyVariableConstants.NoneVariable)
                    bAbortOn = false;
                else
                    abortVar = Variables.VariablesManager.Instance.FindVariable(abortVarId);

                equilVarId = buildGuid(ints, (int)StepTermCtrl.EquilVarID);
                var equilFlags = ints[(int)StepTermCtrl.EquilFlag];
                bEquilOn = (equilFlags & (int)StepTermFlag.Equil) == (int)StepTermFlag.Equil;
                // The equilibrium word carries the enable bit, and its value shifted down by one
                // gives the point count; a word of 21, for example, gives equilCnt 10.
                equilCnt = equilFlags >> 1;
                // A stored value of 2 becomes a tolerance of 0.02.
                equilTol = reals[(int)StepTermReal.Equil] / 100.0;     // Percent source
                if (equilVarId == CommonComponents.RheologyGeneral.RheologyVariableConstants.NoneVariable)
                    bEquilOn = false;
                else
                    equilVar = Variables.VariablesManager.Instance.FindVariable(equilVarId);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Asks the instrument's jam vector whether a next step is already cached, and CheckPoint
        /// uses this to decide between GoToNext and suppressing the change.
        /// </summary>
        bool TestCached => ((AresG3Instrument)tartInstr).JamVector.CheckTestCached();

        //*********************************************************************
        // Step terminator execution methods
        private bool checkTerminate(int ipt, ResultsMatrix rm)
        {
            // The reading overwrites abortValue. This is fine because the threshold already lives
            // in abortMin and abortMax.
            if (bAbortOn)
            {
                abortValue = (double)rm.GetDouble(abortVarId, ipt);
                if (abortValue < abortMin)
                {
                    termMsg = string.Format(Resources.StepTerminator_LessThan, getVarName(abortVar), getValueStr(abortVarId, abortValue), getValueStr(abortVarId, abortMin));
                    return false;
                }
                if (abortValue > abortMax)
                {
                    termMsg = string.Format(Resources.StepTerminator_GreaterThan, getVarName(abortVar), getValueStr(abortVarId, abortValue), getValueStr(abortVarId, abortMax));
                    return false;
                }
            }
            return true;
        }

        private bool checkEquil(int ipt, ResultsMatrix rm)
        {
            // Needs more than equilCnt points and at least equilCnt points up to ipt. The err
            // value is the spread of the last equilCnt values divided by the absolute mean, and
            // the step ends when err is at or below the tolerance. For example, 10.0, 10.1 and 9.9
            // give 0.2/10 = 0.02, which ends the step when the tolerance is 0.05. A zero mean
            // gives err 0, which also ends the step.
            if (bEquilOn && rm.PointCount > equilCnt && ipt >= equilCnt)
            {
                equilList = new List<double>(equilCnt);
                for (int i = 0; i < equilCnt; i++)
                {
                    var val = rm.GetDouble(equilVarId, ipt - i);
                    equilList.Add(val);
                }
                var max = equilList.Max();
                var min = equilList.Min();
                var avg = Math.Abs(equilList.Average());
                var err = avg != 0.0 ? (max - min) / avg : 0.0;
                if(err > equilTol)
                    return true;
                else
                {
                    termMsg = string.Format(Resources.StepTerminator_Equil, getVarName(equilVar), formatDbl(err));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the enable flags and limits so that later points skip both tests until the
        /// settings are rebuilt.
        /// </summary>
        private void reset()
        {
            bAbortOn =      // use equilOn in execution, must reset, otherwise next point could crap out
            bEquilOn =
                false;

            abortVarId =
            equilVarId =
                Guid.Empty;

            abortValue = 0.0;
            abortMax =  Double.MaxValue;
            abortMin =  Double.MinValue;
            equilTol = 0.0;
            equilCnt = 0;
        }

        //Pack 4 guid ints into a guid.
        public static Guid buildGuid(int[] ii, int iOff)
        {
            uint[] uu = new uint[4];
            for (int i = 0; i < 4; i++)
                uu[i] = (uint)ii[i + iOff];

            var bb = new byte[16];
            for (int i = 0; i < 4; i++)
            {
                int bOff = i * 4;
                var u = uu[i];
                bb[bOff] = (byte)((u & 0x000000FF));
                bb[bOff + 1] = (byte)((u & 0x0000FF00) >> 8);
                bb[bOff + 2] = (byte)((u & 0x00FF0000) >> 16);
                bb[bOff + 3] = (byte)((u & 0xFF000000) >> 24);
            }

            return new Guid(bb);
        }

        // Build a string that contains the value and the units if a number or the value if not
        protected string getValueStr(Guid varId, double val)
        {
            // Formatting goes through the variable's own definition together with the current user
            // preferences, so the value text carries that variable's units.
            var varHndlr = tartInstr.TartUI.VariablesHandler;
            var varPrefs = tartInstr.TartUI.VariablesHandler.VariablePreferences;

            var units = varHndlr.GetVariable(varId);
            return units.Format(val, varPrefs);
        }

        protected string getVarName(Variable var)
        {
            return var.GetCurrentName(tartInstr.TartUI.VariablesHandler.VariablePreferences);
        }

        protected string formatDbl(double val)
        {
            // This is used for the equilibrium error, which is a ratio without units.
            return General.DoubleFormatter.Format(val, General.DoubleFormatter.DoubleFormat.Expo, 8, 3);
        }
        
    }
}
