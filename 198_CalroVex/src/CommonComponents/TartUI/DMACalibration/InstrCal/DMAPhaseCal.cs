/*
 * Runs the phase-angle calibration as a state machine driven through PushCalState. CalStart runs a
 * script and enters Calibrate, while UpdateUI advances a progress count. When the instrument
 * reports run complete, CalDone is posted on the UI thread, and CalDone builds phaseCalc and
 * computes the phase fit. CalCommit then logs the fit statistics, stores them as constants,
 * commits through the cal file worker, saves the phase file and returns to Idle; CalReset stops
 * the test. phaseCalc exists only after CalDone, so text updates and commit depend on that order.
 * updateCalStateFlag, set at commit, defers a tab and text refresh to the next UpdateUI.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using CalroVex.CommonComponents.TartUI;
using CalroVex.AresLink;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    public class DMAPhaseCal : InstrCalBase
    {
        /// <summary>
        /// Counts UpdateUI calls while in Calibrate and is reset to zero at CalStart.
        /// </summary>
        int iTimerTicks;
        DMAPhaseCalc phaseCalc;
        CalFileWorker calFileWorker1;

        /// <summary>
        /// Set at commit and cleared by updateCalStateUI on the next UI update.
        /// </summary>
        bool updateCalStateFlag = false;
        /// <summary>
        /// The denominator for the progress display. It grows while the run continues past it.
        /// </summary>
        int TotalTicks = 1300;
        private System.ComponentModel.IContainer components = null;

        public DMAPhaseCal()
        {
            InitializeComponent();
        }

        public DMAPhaseCal(IDMACalSection calSection)
            : base(calSection)
        {
            InitializeComponent();
            
            // The image and the completion summary are set only when a section is supplied.
            SetImage(DMACalResources.Dual_Cantilever_PhaseCalShim);
            //for commit
            CalDoneSummary = DMACalResources.PhaseCal_Completed;
        }
        
        public override void HandleCalSectionEvents(bool bHandle)
        {
            base.HandleCalSectionEvents(bHandle);
            // When events are unhooked in the middle of a run, the calibration is reset, which
            // stops the test and returns to Idle.
            if (!bHandle && calSection.RunState != CalRunState.None && 
                calSection.RunState != CalRunState.Idle)
            {
                PushCalState(CalRunState.CalReset);
            }
        }
        // Can be overridden by the child class to set other text
        public override void InitCalibrationText()
        {
            // Only Calibration Time label needs changing....
            CalPrompt = DMACalResources.PhasePrompt;
            CalTimeLabelTwo = DMACalResources.PhaseCal_time;
            CalTimeLabel = DMACalResources.PhaseCal_time;
        }
        // Can be overridden by the child class to set other text
        public override void SetCalibrationText()
        {
            // phaseCalc must already exist, so this runs only after CalDone.
            double avgStiff = phaseCalc.AverageStiffness;
            string s_avgStiff = DoubleFormatter.Format(avgStiff, DoubleFormatter.DoubleFormat.Scientific, 12, 0);

            // We don't do a current row
            HideCurrentSummaryRow = true;
            setCalculated(DMACalResources.DMAPhaseCalc_AverageStiffness, s_avgStiff, "");
            CalDoneSummary = DMACalResources.PhaseCal_CalSummary;
            if (calSection.RunState == CalRunState.CalComplete)
                CalDoneSummary = DMACalResources.PhaseCal_CalCommitted;
        }
        protected override bool PushCalState(CalRunState runState)
        {
            // The state given to the base is pushed only when bPass is true. errState then chains
            // a follow-up push. For example, a failed CalDone pushes CalFailed, then CalReset,
            // whose own errState pushes Idle, so the states run CalFailed, CalReset, Idle. A
            // failed CalStart script pushes CalFailed with no follow-up.
            bool bPass = false;
            CalRunState errState = CalRunState.None;
            switch (runState)
            {
                case CalRunState.Idle:
                    bPass = true;
                    break;
                case CalRunState.CalStart:
                    HandleInstrRunStateEvents(true);
                    bPass = doScript("SteelCalDMA");
                    iTimerTicks = 0;
                    TotalTicks = 1300;
                    runState = bPass ? CalRunState.Calibrate : CalRunState.CalFailed;

                    break;
                case CalRunState.CalDone:
                    bool bPhase = doPhaseAngleCalc();
                    SetCalibrationText();
                    runState = bPhase ? CalRunState.CalDone : CalRunState.CalFailed;
                    // If we've failed stay here...
                    if (!bPhase)
                        errState = CalRunState.CalReset;
                    bPass = true;
                    break;
                case CalRunState.CalCommit:
                    // The file worker is initialized here, so doPhaseAngleCommit must come after
                    // this line. The base receives CalCommit at once, and after the switch it
                    // receives Idle or CalFailed.
                    calFileWorker1.Init(calSection.DmaInstr.SuperTart, CalModeTypes.DMAPhase);
                    bPass = doPhaseAngleCommit();
                    // If it's committed, lets write the file
                    if (bPass)
                        doFileSave();
                    updateCalStateFlag = true;
                    calSection.ShowCurrentValueInHeader();
                    base.PushCalState(runState);
                    runState = bPass ? CalRunState.Idle : CalRunState.CalFailed;
                    bPass = true;
                    HandleInstrRunStateEvents(false);
                    break;
                case CalRunState.CalReset:
                    // Yup hit stop 
                    stopTest();
                    // HandleInstrRunStateEvents returns true on every call, so a reset always
                    // passes.
                    bPass = HandleInstrRunStateEvents(false);
                    errState = CalRunState.Idle;
                    // Let's even reset the status....
                    PokeDMAStatus(DMAStatus.TEST_COMPLETE);
                    break;
                default:
                    break;
            }
            TweakFlag = true;
            if (bPass)
            {
                base.PushCalState(runState);
                if (errState != CalRunState.None)
                    PushCalState(errState);
            }

            return bPass;
        }
        protected override void UpdateUI()
        {
            base.UpdateUI();

            // Suppress stop button for certain states...
            switch (calSection.RunState)
            {
                case CalRunState.None:
                case CalRunState.Idle:
                    CanCancelButton = false;
                    break;
                default:
                    CanCancelButton = CalStartFlag;
                    break;
            }

            if (calSection.RunState == CalRunState.Calibrate)
            {
                // The count passed is taken before the increment. When it reaches TotalTicks, the
                // limit moves up by 5: at 1300 the limit becomes 1305, so the display stays just
                // short of full until CalDone.
                UpdateTicks(iTimerTicks++, TotalTicks);
                if (iTimerTicks >= TotalTicks)
                    TotalTicks += 5;
            }

            if (updateCalStateFlag)
                updateCalStateUI();
        }
        private void updateCalStateUI()
        {
            // Calculated results are shown only in states where phaseCalc has been filled. Other
            // states fall back to the prompt text.
            updateCalStateFlag = false;
            if (calSection.RunState == CalRunState.CalWaiting ||
                calSection.RunState == CalRunState.CalDone ||
                calSection.RunState == CalRunState.CalComplete)
                SetCalibrationText();
            else
                InitCalibrationText();

            SetCalTab(calSection.RunState);
        }

        protected override void PushRunState(RunState pushRunState)
        {
            TweakFlag = true;
            base.PushRunState(pushRunState);
            // Only a completion that arrives during Calibrate advances to CalDone. The push is
            // posted through BeginInvokeForUI so that the calculation and UI updates run on the UI
            // thread.
            if (pushRunState == RunState.RUN_STATE_COMPLETE)
                if (calSection.RunState == CalRunState.Calibrate)
                    MainApp.App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), CalRunState.CalDone);
        }

        protected override bool HandleInstrRunStateEvents(bool bHandle)
        {
            // Supress phase angle display during cal
            SupressDisplay = bHandle;
            base.HandleInstrRunStateEvents(bHandle);
            // If abort go back to dma mode
            if (!bHandle && calSection.RunState != CalRunState.Idle)
                PokeDMAStatus(DMAStatus.TEST_COMPLETE);
            return true;
        }
        protected bool stopTest()
        {
            // Issue stop
            return calSection.DmaInstr.StopTest(false);
        }
        protected override void HandleTouchscreenStop()
        {
            // A stop from the touchscreen returns the section to Idle through a push posted to the
            // UI thread.
            base.HandleTouchscreenStop();
            // Ok Drop the status to complete
            PokeDMAStatus(DMAStatus.TEST_COMPLETE);
            MainApp.App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), CalRunState.Idle);

        }

        private double RSqr
        {
            get { return phaseCalc.RSqrPhase; }
        }

        private double RSqrOld
        {
            get { return phaseCalc.RSqrPhaseOld; }
        }
        bool doPhaseAngleCalc()
        {
            // prepare the data for the calibration
            phaseCalc = new DMAPhaseCalc(calSection.DmaInstr);

            // We should get 32 lines 
            int points = 32; // Based on the 75 us
            bool bOK = phaseCalc.DoCalculate(points, FreqCalcType.DMATable);

            return bOK;
        }
        bool doPhaseAngleCommit()
        {
            // The statistics are formatted for the log note, then written as constants before
            // DoCommit. The commit result alone decides whether the file is saved.
            string chisqr = DoubleFormatter.Format(phaseCalc.ChiSqr, DoubleFormatter.DoubleFormat.Scientific, 12, 5);
            string devmax = DoubleFormatter.Format(phaseCalc.DevMax, DoubleFormatter.DoubleFormat.Scientific, 12, 5);
            string note = String.Format(DMACalResources.DMAPhaseCal_Commit,
                chisqr, devmax);
            // Log Toc09 ASCII Chisquari, Rsquared, Maximum deviation (Note)
            calSection.DmaInstr.Notify(NotificationLevel.Information, TartInstrError.DMAPhaseCalComplete,
                note);
            phaseCalc.UpdateCalStamp();
            ISuperTartDB tart = calSection.DmaInstr.SuperTart;
            DMACalibrationConsts.SetDouble(tart, FloatConst.CONST_PHASE_CHISQR,
                phaseCalc.ChiSqr);
            DMACalibrationConsts.SetDouble(tart,FloatConst.CONST_PHASE_RMSQR,
                phaseCalc.RSqrPhase);
            DMACalibrationConsts.SetDouble(tart, FloatConst.CONST_PHASE_MAXDEV,
                phaseCalc.DevMax);
            DMACalibrationConsts.SetDouble(tart, FloatConst.CONST_PHASE_AVERAGE_STIFFNESS,
                phaseCalc.AverageStiffness);
            DMACalibrationConsts.DumpDoubles(tart);

            return phaseCalc.DoCommit(calFileWorker1);
        }
        private bool doFileSave()
        {
            // The result is true regardless of what SavePhaseAngleFile does.
            phaseCalc.SavePhaseAngleFile();
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.calFileWorker1 = new CalroVex.AresLink.TartDBWrapper.CalFileWorker();
            this.SuspendLayout();
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = CalroVex.AresLink.TartDBWrapper.CalStateTypes.None;
            // 
            // DMAPhaseCal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CombinedPhaseCal";
            this.ResumeLayout(false);
        }
    }
}
