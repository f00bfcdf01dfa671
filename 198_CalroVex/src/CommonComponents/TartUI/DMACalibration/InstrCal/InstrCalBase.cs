/*
 * Drives a three-tab calibration wizard (instructions, progress, accept summary) for a DMA
 * instrument and keeps its buttons in step with the calibration section and the instrument. Start,
 * Accept and Cancel push CalStart, CalCommit and CalReset through PushCalState, which switches
 * tabs and the instrument's LCD status for the states it recognises and then forwards every state
 * to the calibration section. Progress arrives through UpdateTicks, which stores the counts under
 * lockObj and raises TweakFlag; the 500 ms timer sees the flag on the UI thread and calls
 * UpdateUI, which refreshes the buttons and the progress bar. HandleInstrRunStateEvents(true)
 * takes over the instrument's touchscreen buttons and run-state events, and Dispose hands them
 * back.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using DMACommand = CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    /// <summary>
    /// base class for instrument specific calibration forms
    /// </summary>
    public partial class InstrCalBase : CalBase
    {
        //volatile methods
        bool _tweakFlag = false;
        /// <summary>
        /// Set from UpdateTicks and cleared by onTick; reads and writes go through lockObj so a
        /// raised flag cannot be lost between threads.
        /// </summary>
        protected bool TweakFlag
        {
            get
            {
                lock (lockObj)
                {
                    return _tweakFlag;
                }
            }
            set
            {
                lock (lockObj)
                {
                    _tweakFlag = value;
                }
            }
        }

        /// <summary>
        /// Disabling the timer stops onTick, so UI updates queued by UpdateTicks stay pending until
        /// it is enabled again.
        /// </summary>
        public override bool TimerOn
        {
            get
            {
                return timer1.Enabled;
            }
            set
            {
                timer1.Enabled = value;
            }
        }
        /// <summary>
        /// used to check if calibration just started.
        /// </summary>
        protected bool CalStartFlag
        {
            // True after PushCalState handles Calibrate; false after construction and after
            // PushCalState handles Idle.
            get;
            private set;
        }

        /// <summary>
        /// Called from onTick only when TweakFlag was raised, so button and progress changes appear
        /// at most once per 500 ms tick.
        /// </summary>
        protected override void UpdateUI()
        {
            DMACalSection.CalRunState runState = calSection.RunState;

            //enable and disable buttons
            #region buttons

            //update summary panel and accept and cancel buttons
            CanAcceptButton = (runState == DMACalSection.CalRunState.CalWaiting);

            cancelBtn.Enabled = true;
            // The cancel button aborts a running calibration; in every other state the same button
            // restarts the wizard.
            if (runState == DMACalSection.CalRunState.Calibrate)
                cancelBtn.Text = DMACalResources.BtnAbort;
            else
                cancelBtn.Text = DMACalResources.BtnRestart;
            #endregion

            #region progress bar
            updateProgressBar();
            #endregion
        }

      
        /// <summary>
        /// Maximum is assigned before Value so that a larger Value is not checked against the old
        /// Maximum, e.g. moving from 40/100 to 150/200 sets Maximum to 200 first; iTickCnt must
        /// still lie between Minimum and iTotalTicks or the Value assignment throws.
        /// </summary>
        protected void updateProgressBar()
        {
            //update progress bar
            if (progressBar1.Maximum != iTotalTicks)
                progressBar1.Maximum = iTotalTicks;
            if (progressBar1.Value != iTickCnt)
                progressBar1.Value = iTickCnt;
        }

        protected bool ShowHideProgressBar
        {
            get
            {
                return progressBar1.Visible;
            }
            set
            {
                progressBar1.Visible = value;
            }
        }

        protected string CalibrationButtonText
        {
            get
            {
                return calibrateBtn.Text;
            }
            set
            {
                calibrateBtn.Text = value;
            }
        }

        protected string CancelBtnText
        {
            set
            {
                cancelBtn.Text = value;
            }
        }



        protected bool ShowAcceptButton
        {
            get
            {
                return acceptBtn.Visible;
            }
            set
            {
                acceptBtn.Visible = value;
            }
        }

        protected bool CanAcceptButton
        {
            get
            {
                return acceptBtn.Enabled;
            }
            set
            {
                acceptBtn.Enabled = value;
            }
        }

        protected bool CanCancelButton
        {
            get
            {
                return cancelBtn.Enabled;
            }
            set
            {
                cancelBtn.Enabled = value;
            }
        }

        protected bool CanStartButton
        {
            get
            {
                return calibrateBtn.Enabled;
            }
            set
            {
                calibrateBtn.Enabled = value;
            }
        }

        public override void InitCalibrationText()
        {
            
        }

        public override void SetCalibrationText()
        {

        }

        /// <summary>
        /// Does not change visibility, so a row hidden by SetCurrentText or HideCurrentSummaryRow
        /// stays hidden.
        /// </summary>
        protected void setCurrent(string label, string value, string units)
        {
            currValLbl.Text = label;
            textBox1.Text = value;
            currUnitsLbl.Text = units;

        }

        /// <summary>
        /// Shows only a caption in the current-value row by hiding its text box and units label.
        /// </summary>
        protected void SetCurrentText(string label)
        {
            currValLbl.Text = label;
            textBox1.Visible = false;
            currUnitsLbl.Visible = false;
        }

        /// <summary>
        /// Does not change visibility, so a row hidden by SetCalculatedText stays hidden.
        /// </summary>
        protected void setCalculated(string label, string value, string units)
        {
            newValLbl.Text = label;
            textBox2.Text = value;
            newUnitsLbl.Text = units;

        }

        protected void SetCalculatedText(string label)
        {
            newValLbl.Text = label;
            textBox2.Visible = false;
            newUnitsLbl.Visible = false;

        }


        /// <summary>
        /// Puts the same image on all three tabs.
        /// </summary>
        protected void SetImage(Image img)
        {
            pictureBox1.Image = img;
            pictureBox2.Image = img;
            pictureBox3.Image = img;
        }

        protected string CalPrompt
        {
            get
            {
                return calPrompt.Text;
            }
            set
            {
                calPrompt.Text = value;
            }
        }

        protected string CalTimeLabel
        {
            get
            {
                return calTimeLabel.Text;
            }
            set
            {
                calTimeLabel.Text = value;
            }
        }

        protected string CalTimeLabelTwo
        {
            get
            {
                return calTimeLblTwo.Text;
            }
            set
            {
                calTimeLblTwo.Text = value;
            }
        }

        protected string CalibratingString
        {
            get
            {
                return CalibratingStrLbl.Text;
            }
            set
            {
                CalibratingStrLbl.Text = value;
            }
        }

        protected string CalDoneSummary
        {
            get
            {
                return calDoneSummaryLbl.Text;
            }
            set
            {
                calDoneSummaryLbl.Text = value;
            }
        }

        protected bool ShowCalSummaryPanel
        {
            get
            {
                return calSummaryPanel.Visible;
            }
            set
            {
                calSummaryPanel.Visible = value;
            }
        }

        /// <summary>
        /// Write-only; true hides the whole current-value row (caption, value box and units), false
        /// shows all three again.
        /// </summary>
        protected bool HideCurrentSummaryRow
        {
            set
            {
                currValLbl.Visible = !value;
                textBox1.Visible = !value;
                currUnitsLbl.Visible = !value;
            }
        }


        /// <summary>
        /// Runs on the UI thread every 500 ms; it stops quietly in the designer and whenever there
        /// is no section or instrument to read.
        /// </summary>
        private void onTick(object sender, EventArgs e)
        {
            if (DesignMode || calSection == null || calSection.DmaInstr == null)
                return;

            //update ui if queued
            if (TweakFlag)
            {
                TweakFlag = false;
                UpdateUI();
            }
            //ok, this is a hack, we should use events to update button status
            if (calSection.RunState == DMACalSection.CalRunState.Idle)
            {
                // While the section is Idle, the start button follows the instrument: disabled
                // while it runs, enabled once it is idle and IsDMAReady, and disabled again if it
                // is enabled but the DMA is not ready.
                if (calSection.DmaInstr.RunState == RunState.RUNNING && calibrateBtn.Enabled)
                    calibrateBtn.Enabled = false;
                else if (calSection.DmaInstr.RunState == RunState.IDLE && !calibrateBtn.Enabled && IsDMAReady)
                    calibrateBtn.Enabled = true;

                //make sure if the button is enabled and the dma is not ready, then disable the button
                else if (calibrateBtn.Enabled && !IsDMAReady)
                    calibrateBtn.Enabled = false;

            }

            //check if DMA is online
            if (!calSection.DmaInstr.IsOnline)
                calibrateBtn.Enabled = false;
        }

        /// <summary>
        /// Update Calibrate counter. Used to update updateProgressBar.
        /// Note: do not updateProgressBar directly in the tick as that
        /// can cause a deadlock when fetching data from the DM4.
        /// </summary>
        /// <param name="tickCnt"></param>
        /// <param name="totalTicks"></param>
        protected void UpdateTicks(int tickCnt, int totalTicks )
        {
            // Both counts and the flag are written under one lock so onTick never sees a new total
            // with an old count; setting TweakFlag inside this lock is allowed because Monitor
            // locks re-enter on the same thread.
            lock(lockObj)
            {
                iTickCnt = tickCnt;
                iTotalTicks = totalTicks;
                TweakFlag = true;
            }
        }

        /// <summary>
        /// Runs the named script on the section's instrument through a new wrapper; it returns true
        /// whatever the script does.
        /// </summary>
        protected bool doScript(string scriptName)
        {
            AresG2CodeWrapper awrap = new AresG2CodeWrapper(calSection.DmaInstr);
            awrap.DoScript(scriptName);
            return true;
        }

        /// <summary>
        /// Returns false without touching anything when there is no section or instrument;
        /// otherwise true. Subscribe with true and unsubscribe with false in matched pairs.
        /// </summary>
        protected virtual bool HandleInstrRunStateEvents(bool bHandle)
        {
            if (calSection == null || calSection.DmaInstr == null)
                return false;
            
            ISuperTartDB stab = calSection.DmaInstr.SuperTart;
            if (bHandle)
            {
                // Takes the touchscreen buttons away from the instrument's own control while this
                // form listens to the LCD button value.
                calSection.DmaInstr.DMAControl.HandleLCDButtons = false;
                stab.TartDic[TocDef.INFO_LCD_BUTTON].OnValueChanged += new AresLink.TartDBWrapper.TartValue.ValueChanged(onDMATouchscreenButton);

                calSection.DmaInstr.RunStateChanged += new EventHandler<RunStateEventArgs>(DmaInstr_RunStateChanged);
            }
            else
            {
                calSection.DmaInstr.DMAControl.HandleLCDButtons = true;

                // Removing a newly built delegate works because delegates compare equal by target
                // and method.
                calSection.DmaInstr.RunStateChanged -= new EventHandler<RunStateEventArgs>(DmaInstr_RunStateChanged);
                stab.TartDic[TocDef.INFO_LCD_BUTTON].OnValueChanged -= new AresLink.TartDBWrapper.TartValue.ValueChanged(onDMATouchscreenButton);
                
            }
            return true;
        }

        /// <summary>
        /// Reads the changed LCD button value as an integer; only value 4 triggers
        /// HandleTouchscreenStop, other values are ignored.
        /// </summary>
        private void onDMATouchscreenButton(ITartWrap tw, TocDef tdChng)
        {
            ISuperTartDB stab = calSection.DmaInstr.SuperTart;
            int lcdButton = stab.PullIntObject(tdChng);
            if (lcdButton == 4) ///Stop button
                HandleTouchscreenStop();
        }

        /// <summary>
        /// this is the primary action this button needs to take
        /// override and add more as necessary
        /// </summary>
        protected virtual void HandleTouchscreenStop()
        {
            // Writes 0 back to the LCD button entry so the stop press is cleared, then returns the
            // LCD status to Idle.
            ISuperTartDB stab = calSection.DmaInstr.SuperTart;
            stab.PushIntObject(TocDef.INFO_LCD_BUTTON, 0);
            calSection.DmaInstr.DMAControl.LCDStatus = DMACommand.DMAStatus.Idle;

            //let firmware know
            stab.PullIntObject(TocDef.STD_CALIBRATION_STATUS);
        }

        /// <summary>
        /// Passes through to the instrument's SuppressData; with no section or instrument the
        /// getter returns false and the setter does nothing.
        /// </summary>
        protected bool SupressDisplay
        {
            get
            {
                if (calSection!=null &&
                    calSection.DmaInstr != null)
                {
                    return calSection.DmaInstr.SuppressData;
                }
                return false;
            }
            set
            {
                if (calSection != null &&
                    calSection.DmaInstr != null)
                {
                    calSection.DmaInstr.SuppressData = value;
                }
            }
        }

        /// <summary>
        /// Empty hook called with every run state the instrument reports; derived forms override it
        /// to react.
        /// </summary>
        protected virtual void PushRunState(RunState pushState)
        {
           
        }

        /// <summary>
        /// Forwards only the new run state to PushRunState.
        /// </summary>
        private void DmaInstr_RunStateChanged(object sender, RunStateEventArgs e)
        {
            PushRunState(e.NewRunState);


        }

        /// <summary>
        /// Has the same signature as PushCalState.
        /// </summary>
        protected delegate bool PushCalStateDelagete(DMACalSection.CalRunState runState);

        #region State Tracking
        /// <summary>
        /// Builds only the controls, with no section and no event subscriptions.
        /// </summary>
        public InstrCalBase()
        {
            InitializeComponent();
        }

        public InstrCalBase(IDMACalSection calSection)
        {
            #region init for cal system

            // The section is stored before InitializeComponent, then section events are subscribed
            // and CalStartFlag is cleared.
            this.calSection = calSection;

            InitializeComponent();

            HandleCalSectionEvents(true);
            CalStartFlag = false;

            #endregion
        }



        private void onCalButton(object sender, EventArgs e)
        {
            PushCalState(DMACalSection.CalRunState.CalStart);
        }


        private void onAcceptButton(object sender, EventArgs e)
        {
            PushCalState(DMACalSection.CalRunState.CalCommit);
        }

        private void onCancelButton(object sender, EventArgs e)
        {
            PushCalState(DMACalSection.CalRunState.CalReset);
        }

        /// <summary>
        /// Idle shows the instructions tab and clears CalStartFlag; Calibrate shows the progress
        /// tab, sets the LCD status to Calibrating and sets CalStartFlag; CalWaiting hands the LCD
        /// buttons back to the instrument, sets Waiting and shows the summary tab; CalComplete sets
        /// Idle and shows the summary tab. Other states, including the CalStart, CalCommit and
        /// CalReset sent by the buttons, change nothing here before being forwarded.
        /// </summary>
        protected virtual bool PushCalState(DMACalSection.CalRunState runState)
        {
            if (runState == DMACalSection.CalRunState.Idle)      //restart
            {
                tabControl1.SelectedIndex = 0;
                CalStartFlag = false;
            }
            else if (runState == DMACalSection.CalRunState.Calibrate)
            {
                ///TART_TOUCHSCREEN_WAITING....Showing instructions, waiting for his acknowledgement
                PokeDMAStatus(DMACommand.DMAStatus.Calibrating);
                tabControl1.SelectedIndex = 1;
                CalStartFlag = true;
            }
            else if (runState == DMACalSection.CalRunState.CalWaiting)  //done - waits for ack
            {
                calSection.DmaInstr.DMAControl.HandleLCDButtons = true;
                ///TART_TOUCHSCREEN_CALCOMPLETE....Waiting for his acknowledgement
                PokeDMAStatus(DMACommand.DMAStatus.Waiting);
                tabControl1.SelectedIndex = 2;
                
            }
            else if(runState == DMACalSection.CalRunState.CalComplete)  //done - resets
            {
                PokeDMAStatus(DMACommand.DMAStatus.Idle);
                tabControl1.SelectedIndex = 2;
            }

            // Forwarding happens after the UI and LCD changes, so the section acts on a form that
            // already shows the new state.
            if (calSection != null)
                calSection.PushCalState(runState);   //need to do stuff before pushing

            return true;
        }

        /// <summary>
        /// Only selects a tab, with no LCD status, flag or section change: Idle gives the
        /// instructions tab, CalStart the progress tab, CalDone and CalWaiting the summary tab;
        /// other states keep the current tab.
        /// </summary>
        protected void SetCalTab(DMACalSection.CalRunState runState)
        {
            //set correct tab
            if (runState == DMACalSection.CalRunState.Idle)     //restart
            {
                tabControl1.SelectedIndex = 0;

            }
            else if (runState == DMACalSection.CalRunState.CalStart)
            {
                tabControl1.SelectedIndex = 1;
            }
            else if (runState == DMACalSection.CalRunState.CalDone || runState == DMACalSection.CalRunState.CalWaiting)  //done - waits for ack
            {
                tabControl1.SelectedIndex = 2;
            }
        }

        /// <summary>
        /// Added controls go after the prompt and time labels in the top-down flow of the
        /// instructions tab.
        /// </summary>
        public void AddPanelTabOne(Control c)
        {
            calInstrPanel.Controls.Add(c);
        }

        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent, so an explicit Dispose unsubscribes
            // from the instrument and returns the LCD buttons to it before the base class
            // disposes.
            if (disposing && (components != null))
            {
                HandleInstrRunStateEvents(false);
                
                components.Dispose();
            }
            base.Dispose(disposing);
        }

     
        #endregion 
    }
}
