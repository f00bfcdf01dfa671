/*
 * Turns the instrument's DMA status vectors into the status values shown to the user: display
 * flags, point counts, times and status text. The vectors are an int array and a float array read
 * from the tart database. The constructor subscribes to changes of the run-time value and of both
 * vectors. A vector change copies both arrays into fixed buffers, sets StatMode and the script
 * bits, then calls HandleUpdate. A run-time change only calls HandleUpdate, and only while a test
 * is running. HandleUpdate dispatches on StatMode to one routine per mode and then records
 * LastStatMode, so a routine can detect that its mode has just started. All work runs under
 * statLock, and most status properties are read and written through the wrapped IStatusScalars.
 */
using System;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2.Realtime
{
    /// <summary>
    /// This there is in lieu of a Dma specific subclass of PcRtStatusScalars. It will wait until Pcrt is adapted to DMA. At that point writeUpdate will become the default dispatcher
    /// Note: This class assumes that the Status Indicators are polled frequently from trios. If trios is not polling they will be stale.
    /// </summary>
    internal class DMAStatusScalars : IStatusScalars
    {
        /// <summary>
        /// Each value equals its slot in imStat: 0 mode, 1 display flags, 2 point total, 3 current
        /// point, 4 string id, 5 step start, 6 step duration, 7 script bits. Several routines index
        /// imStat with literal numbers for the same slots, so reordering this enum changes
        /// getIntStat callers but not those literal reads.
        /// </summary>
        internal enum Seq1IntStatDef
        {
            StatVectorModeId, StatusWhatToDisplay, NumPoints,
            CurrPoint, StringId, StepStartTime,
            StepDuration, ScriptState
        }
        /// <summary>
        /// Each value equals its slot in fmStat, 0 to 6, which leaves slot 7 of the 8-element
        /// buffer unnamed.
        /// </summary>
        enum Seq1FltStatDef
        {
            // 0 is the accumulated time calculation for slow oscillations
            AcqTimeCalc,
            LoopTime,
            Freq,
            Amplitude,
            CondTime,
            EquilForceTarget,   // code.ET2998 force target during equilibration
            EquilDisplTarget    // code.ET2995 displacement target during equilibration
        }
        /// <summary>
        /// Incoming vectors are copied into buffers of this length. A longer vector makes
        /// Array.CopyTo throw. A shorter one leaves the trailing entries from the previous copy.
        /// </summary>
        const int StatDefLength = 8;
        private ISuperTartDB tart;
        private ITartInstrument tartInstr;

        /// <summary>
        /// The wrapped scalars that keep the values between updates. Every forwarding property
        /// below reads and writes here.
        /// </summary>
        private IStatusScalars statScalars;
        /// <summary>
        /// Serializes the event handlers and RunTime, so the buffers and the per-mode state in
        /// dmaOscTest are never changed by two callbacks at once.
        /// </summary>
        private readonly object statLock = new object();
        int[] imStat = new int[StatDefLength];  // note: trios pads this to length 8 so 8 is hard coded here
        float[] fmStat = new float[StatDefLength];  // note: trios pads this to length 8 so 8 is hard coded here
        /// <summary>
        /// -1 means no point count has been seen yet. It is reset whenever DMAOscTest mode is
        /// entered.
        /// </summary>
        int lastPointsLeft = -1;
        /// <summary>
        /// Time at which the points-left count in dmaOscTest last changed. The remaining-time
        /// estimate counts down from here.
        /// </summary>
        DateTime dtLastPt = DateTime.MinValue;
        /// <summary>
        /// Indexed by the high half of the packed id in getIseStatusString. handleVariableText
        /// rejects index 0, and index 2 maps to the procedure gap pause prompt variable.
        /// </summary>
        private readonly Guid[] variableTextGuidIndex = new[] { Guid.Empty, Guid.Empty, RheologyVariableConstants.ProcedureGapPausePrompt };
        /// <summary>
        /// Armed early in an operation and cleared by doAcqAbort, so the equilibration check aborts
        /// at most once per arming.
        /// </summary>
        private bool abortArmed = false;

        /// <summary>
        /// instr must implement ITartInstrument; otherwise the as-cast yields null and reading
        /// SuperTart throws. LastStatMode is set before events are connected, so the first update
        /// already sees a defined previous mode.
        /// </summary>
        internal DMAStatusScalars(IInstrument instr, IStatusScalars stat)
        {
            statScalars = stat;
            tartInstr = instr as ITartInstrument;
            tart = tartInstr.SuperTart;
            LastStatMode = StatVectorMode.None;
            connectEvents();
        }

        /// <summary>
        ///This method you ensures you get exactly 2 trios updates for seq1:ExpStatMode:
        ///1) ExpStatMode sets after once per point
        ///2) the RealTimeBlock which changes every 250 milliseconds
        /// </summary>
        private void connectEvents()
        {
            // Each value is added to the tart dictionary before its handler is attached. ET2404 is
            // also the source that iRunTime reads.
            tart.TartDic.Add(TocDef.ET2404);
            tart.TartDic[TocDef.ET2404].OnValueChanged += onSeq1TimeChng;
            tart.TartDic.Add(TocDef.ETDMA_StatDef);
            tart.TartDic[TocDef.ETDMA_StatDef].OnValueChanged += onSeq1IntStatChanged;
            //connect to the Float stat
            tart.TartDic.Add(TocDef.ETDMA_MTestParams);
            // The float vector shares the int handler, so a change to either vector re-reads both
            // and keeps the two buffers consistent.
            tart.TartDic[TocDef.ETDMA_MTestParams].OnValueChanged += onSeq1IntStatChanged;
        }

        /// <summary>
        /// Run-time ticks refresh the status only during a test. They reuse the buffers and mode
        /// from the last vector change.
        /// </summary>
        private void onSeq1TimeChng(ITartWrap tw, TocDef tdChng)
        {
            if (tartInstr.RunState == RunState.TestRunning)
                lock (statLock)
                    HandleUpdate();
        }

        private void onSeq1IntStatChanged(ITartWrap tw, TocDef tdChng)
        {
            lock (statLock)
            {
                // Both arrays are fetched fresh whichever one changed. The casts throw if the
                // database returns another type.
                var ints = (int[])tart.GetObject(TocDef.ETDMA_StatDef);
                var flts = (float[])tart.GetObject(TocDef.ETDMA_MTestParams);

                ints.CopyTo(imStat, 0);
                flts.CopyTo(fmStat, 0);
                // StatMode must be set before HandleUpdate, because the dispatch reads it.
                StatMode = (StatVectorMode)getIntStat(Seq1IntStatDef.StatVectorModeId);
                StatusWhatToDisplay = getIntStat(Seq1IntStatDef.StatusWhatToDisplay);
                // Reads slot 7 from the fresh array rather than the buffer; the value is the same
                // after the copy above.
                InstrScriptState.ScriptBits = (uint)ints[7];
                HandleUpdate();
            }
        }

        /// <summary>
        /// Convenience from the ITartInstr
        /// </summary>
        private ScriptState InstrScriptState
        {
            get
            {
                // The as-cast yields null when the instrument holds a state of another type.
                return tartInstr.InstrScriptState as ScriptState;
            }

            set
            {
                tartInstr.InstrScriptState = value as ScriptState;
            }
        }

        /// <summary>
        /// Returns false only for modes not listed in the switch. Listed modes with no routine,
        /// such as RSA and CalOptions, return true. An exception in a routine is caught before
        /// LastStatMode is set, so the next update treats the mode as newly entered.
        /// </summary>
        internal bool HandleUpdate()
        {
            var RetVal = true;
            try
            {
                switch (StatMode)
                {
                    case StatVectorMode.None:
                        // iRunTime is read once here and passed in, so a routine uses a single
                        // run-time value throughout.
                        triosStatNone(iRunTime);
                        break;
                    case StatVectorMode.TriosStat:
                        triosStat(iRunTime);
                        break;
                    case StatVectorMode.TriosStatAcqTime:
                        triosStatAcqTime();
                        break;
                    case StatVectorMode.TriosStatOscTime:
                        triosStatOscTime();
                        break;
                    case StatVectorMode.TriosStatStdyTime:
                        triosStatStdyTime();
                        break;
                    case StatVectorMode.ScriptStateChng:
                    case StatVectorMode.ScriptStrDisp:
                        triosScriptStateChng();
                        break;
                    case StatVectorMode.IseDelay:
                    case StatVectorMode.PreShearDelay:
                        triosDelay();
                        break;

                    case StatVectorMode.DMAOscTest:
                        dmaOscTest(iRunTime, imStat, fmStat);
                        break;

                    case StatVectorMode.DMAOscTimeTest:
                        dmaOscTimeTest(iRunTime, imStat, fmStat);
                        break;

                    case StatVectorMode.DMAStepTest:
                        dmaStepTest(iRunTime, imStat, fmStat);
                        break;

                    // Both RSA_MagTemp and RSA_Def modes will use Manual Oscillation Controls.
                    case StatVectorMode.RSAMagTemp:
                    case StatVectorMode.RSADeflection:
                        break;

                    case StatVectorMode.DMAManualOsc:
                        dmaManualOscTest();
                        break;

                    case StatVectorMode.DMAWaitEquil:
                        triosStatWaitEquil();
                        break;

                    case StatVectorMode.DMAMSEquil:
                        triosStatMSEquil();
                        break;

                    case StatVectorMode.DMAMotorCond:
                        dmaMotorCond();
                        break;

                    case StatVectorMode.CalOptions:
                        break;

                    default:
                        RetVal = false;
                        break;
                }
                // Recorded after the routine runs, so each routine compares StatMode against the
                // mode of the previous update.
                LastStatMode = StatMode;
            }
            catch (Exception)
            {
            }
            return RetVal;
        }

        private void triosStatNone(int runTime)
        {
            // Clears all display flags and reports the run time as the step time.
            StatusWhatToDisplay = 0;
            StepTime = runTime;
        }

        private void triosStat(int runTime)
        {
            // Copies the vector slots straight into the status values. Example: total 10, current
            // 3 gives 8 points left, counting the current point. Current 11 gives 0. Duration 600
            // and start 120 give 480 seconds left.
            StatusWhatToDisplay = imStat[1];
            StatusPointTotal = imStat[2];
            StatusPointNumber = imStat[3];
            StatusText1 = (imStat[4] != 0) ? tartInstr.TartUI.GetStatusStringText(imStat[4]) : "";
            StepTime = runTime;
            StatusTimeTaken = imStat[5];
            StatusTotalTime = imStat[6];
            StatusTimeLeft = imStat[6] - imStat[5];
            StatusPointsLeft = (StatusPointNumber > StatusPointTotal) ? 0 : StatusPointTotal - StatusPointNumber + 1;
        }

        private void triosScriptStateChng()
        {
            // Flags are assigned before the text is built. getIseStatusString may OR the warning
            // flag onto them, and reversing the order would drop that bit.
            StatusWhatToDisplay = (int)WhatToDisplay.SetNoTime;
            StatusText1 = getIseStatusString(imStat);
        }

        private void triosDelay()
        {
            // Same text source as the script-state case, but it shows step time without timing
            // out.
            StatusWhatToDisplay = (int)(WhatToDisplay.ThisStepTime | WhatToDisplay.DontTimeOut);
            StatusText1 = getIseStatusString(imStat);
        }

        private void triosStatAcqTime()
        {
            StatusText1 = tartInstr.TartUI.GetStatusStringText(400);
            StatusWhatToDisplay = (int)(WhatToDisplay.ThisStepTime | WhatToDisplay.DontTimeOut);
            // Both times are floats truncated to whole seconds.
            StatusTimeTaken = (int)GetTV(TocDef.ET3203).GetFloat();
            StatusTotalTime = (int)GetTV(TocDef.ET3237).GetFloat();
            StatusTimeLeft = StatusTotalTime - StatusTimeTaken;
        }

        private void triosStatOscTime()
        {
            // Point count comes from the vector, without the +1 that triosStat adds for the
            // current point. Example: total 10, current 3 gives 7.
            StatusText1 = tartInstr.TartUI.GetStatusStringText(402);

            // oscillation time in seconds
            var stepTime = (int)GetTV(TocDef.ET3203).GetFloat();
            // elapsed oscillation time in seconds
            var elapsedTime = getIntStat(Seq1IntStatDef.StepStartTime) + stepTime;
            // oscillation time in seconds
            var tstepDuration = getIntStat(Seq1IntStatDef.StepDuration);
            StatusPointNumber = getIntStat(Seq1IntStatDef.CurrPoint);
            StatusPointTotal = getIntStat(Seq1IntStatDef.NumPoints);
            StatusPointsLeft = StatusPointTotal - StatusPointNumber;

            // fixed duration is tstepDuration. 0 means unlimited time
            if (tstepDuration != 0)
            {
                StatusWhatToDisplay = (int)(WhatToDisplay.ThisStepTime | WhatToDisplay.DontTimeOut); // Elapsed Time/Step Time
                StatusTimeTaken = elapsedTime;
                StatusTotalTime = tstepDuration;
                StatusTimeLeft = StatusTotalTime - StatusTimeTaken; //this will cause clicking to end of range
            }
            else
            {
                // The cast throws if ET2414 does not hold a ValueList.
                var oscLimitTime = (int)((ValueList)GetTV(TocDef.ET2414)).GetFloat(0);
                StatusWhatToDisplay = (oscLimitTime > 200) ? (int)(WhatToDisplay.ThisStepTime | WhatToDisplay.DontTimeOut) : (int)WhatToDisplay.TotalTime;
                StatusTimeTaken = stepTime;
                StatusTotalTime = oscLimitTime;
                StatusTimeLeft = StatusTotalTime - StatusTimeTaken; //this will cause clicking to end of range
            }
        }

        /// <summary>
        /// The shown time spans conditioning plus test time, and the text switches once elapsed
        /// passes the conditioning time. Example: condition 60 and test 240 give 300. Elapsed 350
        /// is clamped to 300 taken and 0 left.
        /// </summary>
        private void triosStatStdyTime()
        {
            // Elapsed Sequence Time in seconds
            var elapsedTime = (int)GetTV(TocDef.ET3203).GetFloat();
            // Total Sequence Study Time in seconds
            var totalTime = imStat[5] + elapsedTime;
            // end Sequence Study time in seconds
            var totalStudyTime = imStat[6];
            StatusPointNumber = imStat[3];
            StatusPointTotal = imStat[2];
            var condTime = (int)GetTV(TocDef.ET3235).GetFloat();
            var testTime = (int)GetTV(TocDef.ET3240).GetFloat();
            var fullCondTime = condTime + testTime;

            StatusText1 = (elapsedTime > condTime)
              ? tartInstr.TartUI.GetStatusStringText(406)
              : tartInstr.TartUI.GetStatusStringText(407);

            StatusTimeTaken = (elapsedTime > fullCondTime) ? fullCondTime : elapsedTime;
            StatusTotalTime = fullCondTime;
            StatusTimeLeft = StatusTotalTime - StatusTimeTaken;
            // Adds 1 so the current point is counted as still to do.
            StatusPointsLeft = StatusPointTotal - StatusPointNumber + 1;    //already done one
            StatusWhatToDisplay = (int)WhatToDisplay.TotalTime;
        }

        /// <summary>
        /// Estimates time left from loop time times points left, minus the seconds since the count
        /// last changed. Example: loop 2.5 s, total 20, current 12 gives 8 left, total time 50, and
        /// 20 − 3 = 17 seconds left three seconds after the change.
        /// </summary>
        private void dmaOscTest(int runTime, int[] iStat, float[] fStat)
        {
            StatusWhatToDisplay = (int)WhatToDisplay.TotalTime;
            StatusText1 = (imStat[4] != 0) ? tartInstr.TartUI.GetStatusStringText(imStat[4]) : "";
            StatusPointNumber = getIntStat(Seq1IntStatDef.CurrPoint);
            StatusPointTotal = getIntStat(Seq1IntStatDef.NumPoints);
            // start of the oscillation step in seconds
            var stepTime = getIntStat(Seq1IntStatDef.StepStartTime);
            StatusPointsLeft = StatusPointTotal - getIntStat(Seq1IntStatDef.CurrPoint);
            // On entering this mode the timer restarts, so seconds from an earlier mode do not
            // reduce the first estimate.
            if (LastStatMode != StatVectorMode.DMAOscTest)
            {
                lastPointsLeft = -1;
                dtLastPt = DateTime.Now;
            }
            if (lastPointsLeft != StatusPointsLeft)
            {
                lastPointsLeft = StatusPointsLeft;
                dtLastPt = DateTime.Now;
            }
            // Adding 0.5 before the int cast rounds a non-negative interval to the nearest second.
            var secondsSinceLastPoint = (int)((DateTime.Now - dtLastPt).TotalSeconds + 0.5);
            double fLoopTime = getFltStat(Seq1FltStatDef.LoopTime);
            StatusTotalTime = (int)(fLoopTime * StatusPointTotal);
            StatusTimeLeft = (((int)(fLoopTime * StatusPointsLeft)) - secondsSinceLastPoint);
            StatusTimeTaken = runTime;
            StepTime = (runTime - stepTime);
        }

        /// <summary>
        /// End time is start plus duration. Example: start 100, duration 300, run 250 gives total
        /// 400, step time 150 and 150 seconds left.
        /// </summary>
        private void dmaOscTimeTest(int runTime, int[] iStat, float[] fStat)
        {
            StatusWhatToDisplay = (int)(WhatToDisplay.ThisStepTime | WhatToDisplay.DontTimeOut);
            StatusText1 = (imStat[4] != 0) ? tartInstr.TartUI.GetStatusStringText(imStat[4]) : "";
            var stepstart = getIntStat(Seq1IntStatDef.StepStartTime);
            var stepdur = getIntStat(Seq1IntStatDef.StepDuration);
            StatusTimeTaken = runTime;
            StatusTotalTime = stepdur + stepstart;
            StepTime = (runTime - stepstart);
            StatusTimeLeft = (StatusTotalTime - runTime);
        }

        /// <summary>
        /// Same arithmetic as dmaOscTimeTest, so the step and oscillation-time modes report
        /// identically.
        /// </summary>
        private void dmaStepTest(int runTime, int[] iStat, float[] fStat)
        {
            StatusWhatToDisplay = (int)(WhatToDisplay.ThisStepTime | WhatToDisplay.DontTimeOut);
            StatusText1 = (imStat[4] != 0) ? tartInstr.TartUI.GetStatusStringText(imStat[4]) : "";
            var stepstart = getIntStat(Seq1IntStatDef.StepStartTime);
            var stepdur = getIntStat(Seq1IntStatDef.StepDuration);
            StatusTimeTaken = runTime;
            StatusTotalTime = stepdur + stepstart;
            StepTime = (runTime - stepstart);
            StatusTimeLeft = (StatusTotalTime - runTime);
        }

        private void dmaMotorCond()
        {
            // The equilibration check runs first and may abort the operation before the text is
            // built.
            handleCondEquilibration();
            var stepTime = getIntStat(Seq1IntStatDef.StepDuration);
            double amplitude = getFltStat(Seq1FltStatDef.Amplitude);
            var id = imStat[(int)Seq1IntStatDef.StringId];
            var paramStr = (id != 0) ? tartInstr.TartUI.GetStatusStringText(id) : "";
            // The text combines the looked-up string for the id with the amplitude from the float
            // vector.
            StatusText1 = DMAStatusScalarHelpers.buildMotorConditioningString(tartInstr, id, amplitude, paramStr);
        }

        private void triosStatWaitEquil()
        {
            // Elapsed Sequence Time in seconds
            var elapsedTime = (int)GetTV(TocDef.ET4999).GetFloat();
            // Uses the flags from the vector but removes DontTimeOut while the elapsed time is
            // still 0. Time left is the duration slot minus the ET4999 elapsed time.
            StatusWhatToDisplay = imStat[1];
            if (elapsedTime == 0) StatusWhatToDisplay &= ~(int)WhatToDisplay.DontTimeOut;
            StatusPointTotal = imStat[2];
            StatusPointNumber = imStat[3];
            StatusText1 = (imStat[4] != 0) ? tartInstr.TartUI.GetStatusStringText(imStat[4]) : "";
            StatusTimeTaken = elapsedTime;
            StatusTotalTime = imStat[6];
            StatusTimeLeft = imStat[6] - elapsedTime;
            StatusPointsLeft = (StatusPointNumber > StatusPointTotal) ? 0 : StatusPointTotal - StatusPointNumber + 1;
        }

        /// <summary>
        /// Here slot 5 carries a string id, and that id picks both the elapsed-time source and the
        /// default resource text.
        /// </summary>
        private void triosStatMSEquil()
        {
            var rheoEquilTime = (int)GetTV(TocDef.ET4999).GetFloat();
            var humdCondTime = (int)GetTV(TocDef.ETDMA_HumdEquTime).GetFloat();
            StepTime = (int)getFltStat(Seq1FltStatDef.CondTime);
            var stringId = imStat[5]; //may be 0
            var isHumidityConditioning = imStat[5] == 304;
            var isGCAfill = imStat[5] == 309;
            // When the humidity id comes with zero conditioning time, string id 314 is used
            // instead.
            if (isHumidityConditioning && StepTime == 0) stringId = 314; // this line is a silly HACK
            var elapsedTime = isHumidityConditioning ? humdCondTime : rheoEquilTime;
            var dmaMSEquilStr = Properties.Resources.DMAStatScalar_TempEq;
            if (isHumidityConditioning) dmaMSEquilStr = Properties.Resources.DMAStatScalar_HumidityEq;
            else if (isGCAfill) dmaMSEquilStr = Properties.Resources.DMAStatScalar_GCAFill;

            StatusWhatToDisplay = (elapsedTime > 0) ? (int)(WhatToDisplay.ThisStepTime | WhatToDisplay.DontTimeOut) : (int)WhatToDisplay.SetNoTime;
            StatusPointTotal = imStat[2];
            StatusPointNumber = imStat[3];
            // The looked-up string is shown only before any elapsed time is reported. Afterwards
            // the resource text for the equilibration kind is shown.
            StatusText1 = (stringId != 0 && elapsedTime == 0) ? tartInstr.TartUI.GetStatusStringText(stringId) : dmaMSEquilStr;
            StatusTimeTaken = elapsedTime;
            StatusTotalTime = imStat[6];
            StatusTimeLeft = imStat[6] - elapsedTime;
            StatusPointsLeft = (StatusPointNumber > StatusPointTotal) ? 0 : StatusPointTotal - StatusPointNumber + 1;
        }

        private void dmaManualOscTest()
        {
            // Only the flags are cleared; every other status value keeps what the last update set.
            StatusWhatToDisplay = 0;
        }

        /// <summary>
        /// Kept locally and not forwarded to statScalars.
        /// </summary>
        public int StepTime { get; set; }

        public int RunTime
        {
            get
            {
                lock (statLock)
                {
                    return iRunTime;
                }
            }
        }

        /// <summary>
        /// StatMode lives in the wrapped scalars, so a mode set elsewhere is what HandleUpdate
        /// dispatches on.
        /// </summary>
        public StatVectorMode StatMode
        {
            get
            {
                return statScalars.StatMode;
            }
            set
            {
                statScalars.StatMode = value;
            }
        }

        /// <summary>
        /// used internally to auto generate some status on a change of mode
        /// </summary>
        private StatVectorMode LastStatMode { get; set; }

        /// <summary>
        /// This and the properties below forward to statScalars, so a value a routine does not set
        /// keeps its previous content.
        /// </summary>
        public int StatusWhatToDisplay
        {
            get
            {
                return statScalars.StatusWhatToDisplay;
            }
            set
            {
                statScalars.StatusWhatToDisplay = value;
            }
        }

        public int StatusPointTotal
        {
            get
            {
                return statScalars.StatusPointTotal;
            }
            set
            {
                statScalars.StatusPointTotal = value;
            }
        }

        public string StatusText1
        {
            get
            {
                return statScalars.StatusText1;
            }
            set
            {
                statScalars.StatusText1 = value;
            }
        }

        public int StatusTimeTaken
        {
            get
            {
                return statScalars.StatusTimeTaken;
            }
            set
            {
                statScalars.StatusTimeTaken = value;
            }
        }

        public int StatusTotalTime
        {
            get
            {
                return statScalars.StatusTotalTime;
            }
            set
            {
                statScalars.StatusTotalTime = value;
            }
        }

        public int StatusTimeLeft
        {
            get
            {
                return statScalars.StatusTimeLeft;
            }
            set
            {
                statScalars.StatusTimeLeft = value;
            }
        }

        public int StatusPointsLeft
        {
            get
            {
                return statScalars.StatusPointsLeft;
            }
            set
            {
                statScalars.StatusPointsLeft = value;
            }
        }

        public int StatusPointNumber
        {
            get
            {
                return statScalars.StatusPointNumber;
            }
            set
            {
                statScalars.StatusPointNumber = value;
            }
        }

        private int iRunTime
        {
            get
            {
                // Fetched on every read, and the float is truncated to whole seconds.
                return (int)GetTV(TocDef.ET2404).GetFloat();
            }
        }

        private int getIntStat(Seq1IntStatDef statDef)
        {
            // The enum value is used directly as the array index.
            return imStat[(int)statDef];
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
            // Lets optional signals be checked for presence before they are read.
            return tart.TartDic.HasKey(td);
        }

        private string getIseStatusString(int[] istat)
        {
            var strText = "";

            // In this path slot 3 holds a string id. When it is 0, slot 4 may name a register to
            // read, or else slot 5 packs a variable id and a text index.
            int iStringId = istat[3];

            if (iStringId == 0)
            {
                // handled no string Id sent from Trios
                int vSrcReg = istat[4];
                // Unpacked as an unsigned value. Example: 0x00020003 gives variable id 2 and text
                // index 3.
                uint sd = (uint)istat[5];

                // note: this is used TO send us a source or an id
                if (vSrcReg != 0) //read the source
                {
                    // Reads one value from the named register. Only a string-typed result is
                    // shown; anything else shows its cast type.
                    var src = new RegValue(vSrcReg, 1, tart); //the Seq1:ExpStatStirng
                    src.FromTart();
                    if (src.TC == TartCast.STRING)
                        strText = src.GetString();
                    else
                        strText = "Bad MsgReg: " + src.TC;
                }
                else if (sd != 0) //this is the alt: "ExpDefId", "ExpDefIndex")
                {
                    var expDefId = (int)((sd & 0xffff0000) >> 16);
                    var index = (int)(sd & 0x0000ffff);

                    // Variable text is always flagged to flash.
                    setFlashText(true);
                    // handle Variable text
                    strText = handleVariableText(expDefId, index);
                }
            }
            else
            {
                strText = tartInstr.TartUI.GetStatusStringText(iStringId);
            }

            return strText;
        }

        private string handleVariableText(int iVarIndex, int iTextIndex)
        {
            // Index 0 and out-of-range ids fall through to the fixed fallback text. So does a text
            // index outside the variable's switch texts.
            if (iVarIndex > 0 && iVarIndex < variableTextGuidIndex.Length)
            {
                var varId = variableTextGuidIndex[iVarIndex];
                // ReSharper disable once PossibleNullReferenceException
                var varDisplay = VariablesManager.Instance.FindVariable(varId);
                var varHandler = (MainApp.App as IVariablesApp).VariablesHandler;
                string[] texts = varDisplay.GetSwitchText(varHandler.VariablePreferences, null);
                if (iTextIndex >= 0 && iTextIndex < texts.Length)
                    return texts[iTextIndex];
            }
            return "Unresolved Variable Text";
        }

        private void setFlashText(bool bFlash)
        {
            // Sets or clears only the WarningFlags bits and keeps the other display flags.
            if (bFlash)
                StatusWhatToDisplay |= (int)WhatToDisplay.WarningFlags;
            else
                StatusWhatToDisplay &= ~(int)WhatToDisplay.WarningFlags;
        }

        private void dumpTimeStatus()
        {
        }

        private void dumpPointStatus()
        {
        }

        private void handleCondEquilibration()
        {
            // ET3203 is the time since the operation started. Below 5 the check arms; after that
            // it can fire while the current operation is onRamp.
            double runParam = GetTV(TocDef.ET3203).GetFloat();
            OpId currentOpId = (OpId)GetTV(TocDef.ET3201).GetInt();

            if (runParam < 5)
            {
                // after operation start time set ready to terminate operation upon time out
                abortArmed = true;
            }
            else
            {
                if (currentOpId == OpId.onRamp && abortArmed)
                {
                    double forceTarget = getFltStat(Seq1FltStatDef.EquilForceTarget);
                    double displTarget = getFltStat(Seq1FltStatDef.EquilDisplTarget);

                    // A target of 0 disables that check. Example: target 0.05 and reading −0.03
                    // give 0.03 < 0.05, so the operation is aborted.
                    if (displTarget != 0 && HasTV(TocDef.ET2995))
                    {
                        // code.D2995 - displacement in mm
                        double currentDispl = Math.Abs(GetTV(TocDef.ET2995).GetFloat());
                        if (currentDispl < displTarget)
                            doAcqAbort();
                    }

                    // abortArmed is tested again, so an abort from the displacement check stops
                    // the force check from aborting a second time.
                    if (abortArmed && forceTarget != 0 && HasTV(TocDef.ET2998))
                    {
                        // code.D2998 - normal force in newtons
                        double currentForce = Math.Abs(GetTV(TocDef.ET2998).GetFloat());
                        if (currentForce < forceTarget)
                            doAcqAbort();
                    }
                }
            }
        }

        private void doAcqAbort()
        {
            // terminate operation and activate condidtioning"
            abortArmed = false;
            // Disarms first, then sends setIdleRun, waits for ET1201 to be transmitted and shows a
            // warning without a dialog.
            tart.SetCmdOpRemote(OpId.setIdleRun, new UVar(1u));
            tart.WaitTx(TocDef.ET1201);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 29286, Properties.Resources.DMAStatScalar_EquilibriumAbort, null, false);
        }
    }
}
