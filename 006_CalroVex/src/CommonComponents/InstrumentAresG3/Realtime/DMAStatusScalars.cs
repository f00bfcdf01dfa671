/*
 * Turns the instrument's sequence status arrays into the display scalars of a wrapped status
 * object. The constructor hooks change events on the run time and on the integer and float status
 * arrays. A change to either array copies both into fixed eight-slot buffers, decodes the mode,
 * display flags and script bits, and calls HandleUpdate; a run-time change calls HandleUpdate only
 * while the instrument is running. HandleUpdate picks a routine by status mode, and each routine
 * writes point counts, times and text through properties that forward to the wrapped object. One
 * lock serializes the handlers and the run-time read.
 */
using System;
using System.Data;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.ISLCode;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using BaseOp = CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG3.Realtime
{
    /// <summary>
    /// This class store Mechanical/Realtime Status Scalars based on the TouchPanelStatus value in RegCtrlSts.
    /// </summary>
    internal class DMAStatusScalars : IStatusScalars
    {
        private ISuperTartDB tart;
        private ITartInstrument tartInstr;
        /// <summary>
        /// All status properties below read and write this wrapped object, so every value computed
        /// here is stored there, not in this class.
        /// </summary>
        IStatusScalars statScalars;

        private const int StatDefLength = 8;
        /// <summary>
        /// Snapshots of the integer and float status arrays, sized to the eight integer slots; they
        /// keep their values between events, so a run-time update reuses the arrays copied last.
        /// </summary>
        private int[] imStat = new int[StatDefLength];
        private float[] fmStat = new float[StatDefLength];
        /// <summary>
        /// Guards the buffers and every status update, which can be started from three different
        /// change events.
        /// </summary>
        private readonly object statLock = new object();
        /// <summary>
        /// Last step start time seen by the oscillation routine, and the wall-clock moment it
        /// changed; -1 differs from any start time other than -1, so the first call starts the
        /// clock.
        /// </summary>
        private int lastNowTime = -1;
        private DateTime lastOscUpdate = DateTime.MinValue;
        private readonly DateTime dtLastPt = DateTime.MinValue;

        private bool abortArmed = false;

        internal DMAStatusScalars(IInstrument instr, IStatusScalars stat)
        {
            statScalars = stat;
            // instr must implement ITartInstrument; otherwise the as-cast gives null and reading
            // SuperTart on the next line throws.
            tartInstr = instr as ITartInstrument;
            tart = tartInstr.SuperTart;
            LastStatMode = StatVectorMode.None;
            connectEvents();
        }

        private void connectEvents()
        {
            // Each entry is added to the dictionary and then its change event is hooked; both
            // array entries share one handler, so a change to either refreshes both buffers.
            tart.TartDic.Add(TocDef.RunTime_stm_A_Run_Time);
            tart.TartDic[TocDef.RunTime_stm_A_Run_Time].OnValueChanged += onSeq1TimeChng;
            tart.TartDic.Add(TocDef.Seq1_ModeCnt_stm_A_ModeCount);
            tart.TartDic[TocDef.Seq1_ModeCnt_stm_A_ModeCount].OnValueChanged += onSeq1IntStatChanged;
            tart.TartDic.Add(TocDef.Seq1_Mode_stm_A_Mods);
            tart.TartDic[TocDef.Seq1_Mode_stm_A_Mods].OnValueChanged += onSeq1IntStatChanged;
        }

        private void onSeq1TimeChng(ITartWrap tw, TocDef tdChng)
        {
            // Run-time ticks only refresh the display while running; mode and array changes go
            // through the other handler in every run state.
            if (tartInstr.RunState == RunState.Running)
            {
                lock (statLock)
                {
                    HandleUpdate();
                }
            }
        }

        private void onSeq1IntStatChanged(ITartWrap tw, TocDef tdChng)
        {
            lock (statLock)
            {
                // CopyTo throws when a source array is longer than its eight-slot buffer, and a
                // shorter source leaves the remaining slots holding values from the previous copy.
                int[] ia = (int[])tart.GetObject(TocDef.Seq1_ModeCnt_stm_A_ModeCount);
                float[] fa = (float[])tart.GetObject(TocDef.Seq1_Mode_stm_A_Mods);
                ia.CopyTo(imStat, 0);
                fa.CopyTo(fmStat, 0);

                // attempt to keep migrating to DMA specific code since
                // DMA status has different formatting than original TRIOS stuff
                StatMode = (StatVectorMode)getIntStat(Seq1IntStatDef.StatVectorModeId);
                // changing some TRIOS int stat types for DMA use
                StatusWhatToDisplay = getIntStat(Seq1IntStatDef.StatusWhatToDisplay);

                // Slot 7 carries raw script-state bits; the signed value is cast to uint, so -1
                // becomes 0xFFFFFFFF.
                InstrScriptState.ScriptBits = (uint)ia[(int)Seq1IntStatDef.ScriptState];

                // Mode and display flags are set above before this call, so the dispatch uses the
                // mode just decoded.
                HandleUpdate();
            }
        }

        private ScriptState InstrScriptState { get { return tartInstr.InstrScriptState; } set { tartInstr.InstrScriptState = value; } }

        #region StatusVector

        /// <summary>
        /// Dispatches on the current mode and returns false only for a mode not listed below;
        /// listed modes with empty cases still count as valid but leave the display as it was.
        /// </summary>
        internal bool HandleUpdate()
        {
            bool bValidStatusMode = true;

            // Any exception from a routine is caught and dropped; the method then still returns
            // true for a listed mode, and LastStatMode keeps its earlier value because that
            // assignment is skipped.
            try
            {
                switch (StatMode)
                {
                    case StatVectorMode.None:
                        triosStatNone(iRunTime); // handles stat None, and stat None Flasher
                        break;

                    case StatVectorMode.TriosStat:
                        triosStat(iRunTime); // handles stat Trios Stat, and flasher TriosStat
                        break;

                    case StatVectorMode.TriosStatAcqTime: // Acquiring Time, RunTime Data, (BinTim %Y Updates?)
                        triosStatAcqTime();
                        break;

                    case StatVectorMode.TriosStatAcqSplit: // DMA Split testing
                        triosStatAcqSplitTime();
                        break;

                    case StatVectorMode.TriosStatOscTime: // Oscillating Time, RunTime Data, (BinTim %Y Updates?)
                        aresStatOscTime();
                        break;

                    case StatVectorMode.TriosStatArbyChirp: // Freq Sweep Arb, Chirp Time, RunTime Data, (BinTime %Y Updates?)
                        triosStatArbyChirpTime();
                        break;

                    case StatVectorMode.TriosStatStdyTime: // Ramp, Steady testing
                        triosStatStdyTime();
                        break;

                    case StatVectorMode.ScriptStateChng: // RUN Cmd "Setting" and RUN_STAT numeric update
                    case StatVectorMode.ScriptStrDisp: // RUN Cmd "DISP" output to touchpanel status 
                        triosScriptStateChng();
                        break;

                    case StatVectorMode.IseDelay:
                    case StatVectorMode.PreShearDelay:
                        triosDelay();
                        break;

                    // nothing is displayed for these modes
                    case StatVectorMode.RSAMagTemp:
                    case StatVectorMode.RSADeflection:
                    case StatVectorMode.DMAOscTest:
                    case StatVectorMode.DMAOscTimeTest:
                    case StatVectorMode.DMAStepTest:
                    case StatVectorMode.DMAManualOsc:
                    case StatVectorMode.DMAWaitEquil:
                    case StatVectorMode.DMAMSEquil:
                    case StatVectorMode.DMAMotorCond:
                        break;

                    //102 Calibration Options
                    case StatVectorMode.CalOptions:
                        break;

                    // Reached when the device sends a mode value this switch does not list.
                    default:
                        bValidStatusMode = false;
                        break;
                }
                LastStatMode = StatMode;
            }
            catch (Exception)
            {
            }
            return bValidStatusMode;
        }

        /// <summary>
        /// Clears all display flags and shows only the elapsed run time.
        /// </summary>
        private void triosStatNone(int runTime)
        {
            StatusWhatToDisplay = 0;
            StepTime = runTime;
        }

        /// <summary>
        /// Copies the device's own display flags, point slots and timing slots unchanged; time left
        /// is the duration minus the start slot, so 120 and 45 give 75. Points left counts the
        /// current point: total 10 and current 3 give 8, and a current point past the total gives
        /// 0. A string id of 0 gives empty text.
        /// </summary>
        private void triosStat(int runTime)
        {
            StatusWhatToDisplay = imStat[(int)Seq1IntStatDef.StatusWhatToDisplay];
            StatusPointTotal = imStat[(int)Seq1IntStatDef.NumPoints];
            StatusPointNumber = imStat[(int)Seq1IntStatDef.CurrPoint];
            StatusText1 = imStat[(int)Seq1IntStatDef.StringId] != 0 ? tartInstr.TartUI.GetStatusStringText(imStat[(int)Seq1IntStatDef.StringId]) : "";
            StepTime = runTime;
            StatusTimeTaken = imStat[(int)Seq1IntStatDef.StepStartTime];
            StatusTotalTime = imStat[(int)Seq1IntStatDef.StepDuration];
            StatusTimeLeft = imStat[(int)Seq1IntStatDef.StepDuration] - imStat[(int)Seq1IntStatDef.StepStartTime];
            StatusPointsLeft = StatusPointNumber > StatusPointTotal ? 0 : StatusPointTotal - StatusPointNumber + 1;
        }

        /// <summary>
        /// The display flag is set before the text lookup because getIseStatusString may OR the
        /// flash bit into it; in the opposite order that bit would be overwritten.
        /// </summary>
        private void triosScriptStateChng()
        {
            StatusWhatToDisplay = (int)TriosStatScalarsFlags.ScriptRunning;
            StatusText1 = getIseStatusString(imStat);
        }

        /// <summary>
        /// Same order as the script-state routine, so a flash bit set during the text lookup
        /// survives.
        /// </summary>
        private void triosDelay()
        {
            StatusWhatToDisplay = (int)TriosStatScalarsFlags.Time; // We are reusing this display for dimmed displays not regular number addition, need to be unit friendly!! 
            StatusText1 = getIseStatusString(imStat);
        }

        /// <summary>
        /// Elapsed and target acquisition times arrive as floats and are truncated, so 12.7 s shows
        /// as 12; time left is their difference.
        /// </summary>
        private void triosStatAcqTime()
        {
            StatusText1 = tartInstr.TartUI.GetStatusStringText(400);
            StatusWhatToDisplay = (int)TriosStatScalarsFlags.Time;
            StatusTimeTaken = (int)((SuperValue)GetTV(TocDef.DMAiseParamsAcqTime)).GetFloat();
            StatusTotalTime = (int)((SuperValue)GetTV(TocDef.DMATimeToAcquire)).GetFloat();
            StatusTimeLeft = StatusTotalTime - StatusTimeTaken;
        }

        /// <summary>
        /// Elapsed time is the run time minus the step start slot: run time 130, start 100 and
        /// duration 60 give 30 taken and 30 left.
        /// </summary>
        private void triosStatArbyChirpTime()
        {
            StatusText1 = tartInstr.TartUI.GetStatusStringText(400);
            StatusWhatToDisplay = (int)TriosStatScalarsFlags.Time;
            int stepStart = getIntStat(Seq1IntStatDef.StepStartTime);
            int duration = getIntStat(Seq1IntStatDef.StepDuration);
            int runTime = iRunTime;
            StatusTimeTaken = runTime - stepStart;
            StatusTotalTime = duration;
            StatusTimeLeft = StatusTotalTime - StatusTimeTaken;
        }

        private void triosStatAcqSplitTime()
        {
            StatusText1 = tartInstr.TartUI.GetStatusStringText(400);
            StatusWhatToDisplay = (int)TriosStatScalarsFlags.Time;
            int stepStart = imStat[(int)Seq1IntStatDef.StepDuration];
            int duration = imStat[(int)Seq1IntStatDef.StepStartTime];
            StatusTimeTaken = iRunTime - stepStart;
            StatusTotalTime = duration;
            StatusTimeLeft = StatusTotalTime - StatusTimeTaken;
        }

        /// <summary>
        /// Points left is total minus current plus one, so total 10 and current 3 give 8. The start
        /// slot changes only from time to time, so the wall-clock seconds since it last changed are
        /// added when computing time left.
        /// </summary>
        private void aresStatOscTime()
        {
            bool showptCnt = showPointCount();
            StatusPointNumber = getIntStat(Seq1IntStatDef.CurrPoint);
            StatusPointTotal = getIntStat(Seq1IntStatDef.NumPoints);
            StatusPointsLeft = StatusPointTotal - StatusPointNumber + 1;
            int startTime = getIntStat(Seq1IntStatDef.StepStartTime);
            int totalOscTime = getIntStat(Seq1IntStatDef.StepDuration);
            // A new start value restarts the wall clock, so the elapsed seconds below are counted
            // from the last change.
            if (lastNowTime != startTime)
            {
                lastNowTime = startTime;
                lastOscUpdate = DateTime.Now;
            }
            // Adding 0.5 before the int cast rounds to the nearest second: 7.6 s gives 8 and 7.4 s
            // gives 7. With start 20, total 100 and 7.6 s elapsed, time left is 100 - (20 + 8) =
            // 72. Elapsed stays 0 only if the clock never started, which happens while the only
            // start value seen is -1.
            int ttaken = lastOscUpdate != DateTime.MinValue ? (int)((DateTime.Now - lastOscUpdate).TotalSeconds + 0.5) : 0;

            StatusTimeTaken = startTime;
            StatusTotalTime = totalOscTime;
            StatusTimeLeft = StatusTotalTime - (StatusTimeTaken + ttaken);

            StatusText1 = tartInstr.TartUI.GetStatusStringText(402);
            // Gives 9 when the point count is shown and 18 otherwise.
            StatusWhatToDisplay = (showptCnt ? 8 : 17) + 1;
        }

        /// <summary>
        /// True only for the oscillation step and sweep test ids read from the control entry; every
        /// other test id hides the point count.
        /// </summary>
        private bool showPointCount()
        {
            AresTestID testID = (AresTestID)tart.TartDic[TocDef.ControlDMA_testID].GetInt();
            bool showPtCnt = false;
            switch (testID)
            {
                case AresTestID.DMA_OscStep:
                case AresTestID.DMA_OscSweep:
                    showPtCnt = true;
                    break;
                default:
                    showPtCnt = false;
                    break;
            }

            return showPtCnt;
        }

        /// <summary>
        /// The local named StepTime hides the StepTime property, so the property is not changed
        /// here. Total time is the test portion plus the step portion, and the elapsed acquisition
        /// time both picks the string and is capped at that total.
        /// </summary>
        private void triosStatStdyTime()
        {
            int StepTime = (int)((SuperValue)GetTV(TocDef.DMAiseParamsAcqTime)).GetFloat();
            int startTime = imStat[(int)Seq1IntStatDef.StepStartTime] + StepTime;
            int totalTestTime = imStat[(int)Seq1IntStatDef.StepDuration];
            StatusPointNumber = imStat[(int)Seq1IntStatDef.CurrPoint];
            StatusPointTotal = imStat[(int)Seq1IntStatDef.NumPoints];
            int totalTestTimeMinusStep = (int)((SuperValue)GetTV(TocDef.DMATotalTestTime)).GetFloat();
            int totalStepTime = (int)((SuperValue)GetTV(TocDef.DMATestStepTime)).GetFloat();
            int totalTime = totalTestTimeMinusStep + totalStepTime;
            // For example, a test portion of 300 and a step of 60 give a total of 360. Elapsed 320
            // exceeds 300, so string 406 is used with 320 taken and 40 left; elapsed 400 is capped
            // to 360, leaving 0.
            int stringId = StepTime > totalTestTimeMinusStep ? 406 // test string
                                                             : 407; // step string
            StatusText1 = tartInstr.TartUI.GetStatusStringText(stringId);
            StatusTimeTaken = StepTime > totalTime ? totalTime : StepTime;
            StatusTotalTime = totalTime;
            StatusTimeLeft = StatusTotalTime - StatusTimeTaken;
            StatusPointsLeft = StatusPointTotal - StatusPointNumber + 1;
            StatusWhatToDisplay = 9;
        }

        private void triosStatWaitEquil()
        {
            int StepTimeNeutral = (int)((SuperValue)GetTV(TocDef.DMATestStepTime_neu)).GetFloat();
            StatusWhatToDisplay = imStat[(int)Seq1IntStatDef.StatusWhatToDisplay];
            if (StepTimeNeutral == 0)
                StatusWhatToDisplay &= ~16;

            StatusPointTotal = imStat[(int)Seq1IntStatDef.NumPoints];
            StatusPointNumber = imStat[(int)Seq1IntStatDef.CurrPoint];
            StatusText1 = imStat[(int)Seq1IntStatDef.StringId] != 0 ? tartInstr.TartUI.GetStatusStringText(imStat[(int)Seq1IntStatDef.StringId]) : "";
            StatusTimeTaken = StepTimeNeutral;
            StatusTotalTime = imStat[(int)Seq1IntStatDef.StepDuration];
            StatusTimeLeft = imStat[(int)Seq1IntStatDef.StepDuration] - StepTimeNeutral;
            StatusPointsLeft = StatusPointNumber > StatusPointTotal ? 0 : StatusPointTotal - StatusPointNumber + 1;
        }

        private void triosStatMSEquil()
        {
            int StepTimeNeutral = (int)((SuperValue)GetTV(TocDef.DMATestStepTime_neu)).GetFloat();
            int StepTimeHumidity = (int)((SuperValue)GetTV(TocDef.DMATestStepTimeHumidity_neu)).GetFloat();
            StepTime = (int)getFltStat(Seq1FltStatDef.CondTime);
            int stringID = imStat[(int)Seq1IntStatDef.StepStartTime];
            bool humidEqnMode = imStat[(int)Seq1IntStatDef.StepStartTime] == 304;
            // modify GCA fill stat mode
            bool gcaFillMode = imStat[(int)Seq1IntStatDef.StepStartTime] == 309;

            // modify string id to remove 'wait to equilibrate', when the equilibration test starts
            if (humidEqnMode && StepTime == 0)
                stringID = 314;

            int stepTimeConditioning = humidEqnMode ? StepTimeHumidity : StepTimeNeutral;

            string badString = Resources.DMAStatScalar_TempEq;
            if (humidEqnMode)
                badString = Resources.DMAStatScalar_HumidityEq;
            else if (gcaFillMode)
                badString = Resources.DMAStatScalar_GCAFill;

            if (stepTimeConditioning > 0)
                StatusWhatToDisplay = (int)TriosStatScalarsFlags.Time;
            else
                StatusWhatToDisplay = (int)TriosStatScalarsFlags.ScriptRunning;

            StatusPointTotal = imStat[(int)Seq1IntStatDef.NumPoints];
            StatusPointNumber = imStat[(int)Seq1IntStatDef.CurrPoint];

            StatusText1 = stringID != 0 && stepTimeConditioning == 0 ? tartInstr.TartUI.GetStatusStringText(stringID)
                                                                     : badString;
            StatusTimeTaken = stepTimeConditioning;
            StatusTotalTime = imStat[(int)Seq1IntStatDef.StepDuration];
            StatusTimeLeft = imStat[(int)Seq1IntStatDef.StepDuration] - stepTimeConditioning;
            StatusPointsLeft = StatusPointNumber > StatusPointTotal ? 0 : StatusPointTotal - StatusPointNumber + 1;
        }

        #endregion

        /// <summary>
        /// Among the routines HandleUpdate calls, only the no-status one sets this, to the run
        /// time.
        /// </summary>
        public int StepTime { get; set; }

        public int RunTime
        {
            get
            {
                // Reads under the status lock so the read cannot run in the middle of an update.
                lock (statLock)
                {
                    return this.iRunTime;
                }
            }
        }

        public StatVectorMode StatMode
        {
            get { return statScalars.StatMode; }
            set { statScalars.StatMode = value; }
        }

        /// <summary>
        /// Holds the mode of the last update that finished without an exception.
        /// </summary>
        private StatVectorMode LastStatMode { get; set; }

        public int StatusWhatToDisplay
        {
            get { return statScalars.StatusWhatToDisplay; }
            set { statScalars.StatusWhatToDisplay = value; }
        }

        public int StatusPointTotal
        {
            get { return statScalars.StatusPointTotal; }
            set { statScalars.StatusPointTotal = value; }
        }

        public string StatusText1
        {
            get { return statScalars.StatusText1; }
            set { statScalars.StatusText1 = value; }
        }

        public int StatusTimeTaken
        {
            get { return statScalars.StatusTimeTaken; }
            set { statScalars.StatusTimeTaken = value; }
        }

        public int StatusTotalTime
        {
            get { return statScalars.StatusTotalTime; }
            set { statScalars.StatusTotalTime = value; }
        }

        public int StatusTimeLeft
        {
            get { return statScalars.StatusTimeLeft; }
            set { statScalars.StatusTimeLeft = value; }
        }

        public int StatusPointsLeft
        {
            get { return statScalars.StatusPointsLeft; }
            set { statScalars.StatusPointsLeft = value; }
        }

        public int StatusPointNumber
        {
            get { return statScalars.StatusPointNumber; }
            set { statScalars.StatusPointNumber = value; }
        }

        /// <summary>
        /// Run time arrives as a float and is truncated toward zero, so 59.9 s reads as 59.
        /// </summary>
        private int iRunTime { get { return (int)((SuperValue)GetTV(TocDef.RunTime_stm_A_Run_Time)).GetFloat(); } }


        /// <summary>
        /// Member order gives the slot index in the integer buffer, 0 through 7; StatDefLength must
        /// stay at least the member count or slot lookups throw IndexOutOfRangeException.
        /// </summary>
        internal enum Seq1IntStatDef
        {
            StatVectorModeId,  //0
            StatusWhatToDisplay,
            NumPoints,
            CurrPoint,
            StringId,
            StepStartTime,
            StepDuration,
            ScriptState
        }

        private int getIntStat(Seq1IntStatDef statDef)
        {
            return imStat[(int)statDef];
        }

        private enum Seq1FltStatDef
        {
            AcqTimeCalc,  //0
            LoopTime,
            Freq,
            Amplitude,
            CondTime,
            EquilForceTarget,
            EquilDisplTarget
        }

        private float getFltStat(Seq1FltStatDef statDef)
        {
            return fmStat[(int)statDef];
        }

        private TartValue GetTV(TocDef td)
        {
            return tart.TartDic.GetTV(td);
        }

        private bool HasTV(TocDef td)
        {
            return tart.TartDic.HasKey(td);
        }

        /// <summary>
        /// In this lookup the slots carry other meanings. A non-zero point slot is a status string
        /// id; otherwise a non-zero string slot names a register to read as text, and failing that,
        /// the start-time slot holds a packed variable and text index. When all three slots are 0
        /// the text is empty.
        /// </summary>
        private string getIseStatusString(int[] istat)
        {
            string istr = "";
            int statsId = istat[(int)Seq1IntStatDef.CurrPoint];
            if (statsId == 0)// not a pre 9.8, get from blinky register
            {
                int msgIndex = istat[(int)Seq1IntStatDef.StringId];
                uint msgVal = (uint)istat[(int)Seq1IntStatDef.StepStartTime];
                if (msgIndex != 0)
                {
                    RegValue rv = new RegValue(msgIndex, 1, tart);
                    rv.FromTart();
                    // A register that is not of string type gives text naming its type after the
                    // "Bad MsgReg: " prefix.
                    if (rv.TC == TartCast.STRING)
                        istr = rv.GetString();
                    else
                        istr = "Bad MsgReg: " + rv.TC.ToString();
                }
                else if (msgVal != 0)
                {
                    // The high 16 bits give the variable index and the low 16 bits the text index,
                    // so 0x00020003 gives variable 2, text 3.
                    int iVarIndex = (int)((msgVal & 0xFFFF0000) >> 16);
                    int iTextIndex = (int)msgVal & 0xFFFF;
                    // Variable text is always shown flashing.
                    setFlashText(true);
                    istr = handleVariableText(iVarIndex, iTextIndex);
                }
            }
            else
                istr = tartInstr.TartUI.GetStatusStringText(statsId);
            return istr;
        }
        /// <summary>
        /// Position is the variable index from the packed value; index 0 is never looked up, so
        /// only positions 1 and 2 can be reached.
        /// </summary>
        private Guid[] variableTextGuidIndex = new Guid[] { Guid.Empty,
                                                               Guid.Empty,
                                                               RheologyVariableConstants.ProcedureGapPausePrompt};

        private string handleVariableText(int iVarIndex, int iTextIndex)
        {
            // Out-of-range indices, and a text index past the end of the switch texts, fall
            // through to the fixed unresolved text. With variable 2 and text 3, the fourth switch
            // text of the gap-pause prompt variable is returned if it has one.
            if (iVarIndex > 0 && iVarIndex < variableTextGuidIndex.Length)
            {
                Guid guidVar = variableTextGuidIndex[iVarIndex];
                IVariableDisplay dv = VariablesManager.Instance.FindVariable(guidVar);
                IVariablesHandler handlervar = (MainApp.App as IVariablesApp).VariablesHandler;
                String[] asw = dv.GetSwitchText(handlervar.VariablePreferences, null);
                if (iTextIndex >= 0 && iTextIndex < asw.Length)
                    return asw[iTextIndex];
            }
            return "Unresolved Variable Text";
        }

        private void setFlashText(bool bFlash)
        {
            // Setting ORs the flash bit into the display flags and keeps the other bits.
            if (bFlash)
                StatusWhatToDisplay |= (int)TriosStatScalarsFlags.Flash;
            else
                StatusWhatToDisplay &= (int)TriosStatScalarsFlags.Flash;
        }

        private void dumpTimeStatus()
        {
        }
        private void dumpPointStatus()
        {
        }

        private void handleCondEquilibration()
        {
            double time = ((SuperValue)GetTV(TocDef.DMAiseParamsAcqTime)).GetFloat();
            BaseOp.OpId opc = (BaseOp.OpId)((SuperValue)GetTV(TocDef.PCode_DMA_pCode)).GetInt();	// opCode running in Tart

            if (time < 5)																			// Only handling for first 5 Secs
                abortArmed = true;

            else if (opc == BaseOp.OpId.ID_DMAEquilCond && abortArmed)
            {																																		// we have to check for every cycle
                double EFT = getFltStat(Seq1FltStatDef.EquilForceTarget);
                double EPT = getFltStat(Seq1FltStatDef.EquilDisplTarget);

                if (EPT != 0)																		// Is Equil by Pos. (m)
                {
                    if (HasTV(TocDef.DMAForceN))
                    {
                        double force = Math.Abs(((SuperValue)GetTV(TocDef.DMAForceN)).GetFloat());			// Get Normal Force Value
                        if (force < EPT)
                            doAcqAbort();
                    }
                }
                if (abortArmed && EFT != 0)																		// Is Equil by Torque (N-m)
                {
                    if (HasTV(TocDef.DMATorqueInNm))
                    {
                        double torque = Math.Abs(((SuperValue)GetTV(TocDef.DMATorqueInNm)).GetFloat());			// Get Torque Value
                        if (torque < EFT)
                            doAcqAbort();
                    }
                }
            }
        }

        private void doAcqAbort()
        {
            abortArmed = false;
            tart.SetCmdOpRemote(BaseOp.OpId.ID_DMAEquilAbort, new UVar(1u));												// Send Abort
            tart.WaitTx(TocDef.CmdResponse_RespComCtrl);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Notify, (ushort)29286,
                                                                    Resources.DMAStatScalar_EquilibriumAbort, null, false);
        }
    }
}
