/*
 * Drives a three-stage force calibration screen: an offset (zero) stage, a tare stage and a
 * weighted stage, followed by review and commit of the new factor. PushCalState turns user
 * run-state requests into commands on a DMAForceCalDaemon, which is created at the first start of
 * a run. The daemon reports progress back through its step-change and tick events. Those callbacks
 * advance calStep and raise updateCalStateFlag, and UpdateUI later sees the flag and rebuilds
 * prompts, images and summary text. Commit or reset stops the daemon, unsubscribes from it and
 * drops it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.CommonComponents.TartUI.Forms;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.AresLink;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    /// <summary>
    /// Summary description for DMAForceCal.
    /// </summary>
    public class DMAForceCal : InstrCalBase
    {

        /// <summary>
        /// Local progress through the run, separate from the section's run state. It is None before
        /// a run, then Offset, Tare and Force as stages are started, and Done once the weighted
        /// stage has finished and the result has been requested.
        /// </summary>
        enum calSteps
        {
            None,
            Offset,
            Tare,
            Force,
            Done
        }

        #region Fields and Properties


        /// <summary>
        /// Advanced only by the daemon callbacks when a stage completes, and set back to None by
        /// commit or reset. It picks both the prompt text and which daemon command a start request
        /// sends.
        /// </summary>
        private calSteps        calStep;
        /// <summary>
        /// Created at the start of a run and set to null on commit or reset. Code reading
        /// ForceCalOld or ForceCalNew, or sending step commands, needs it to be non-null at that
        /// point.
        /// </summary>
        private DMAForceCalDaemon forceDaemon;
        /// <summary>
        /// Holds the calibration mass the user enters. It is seeded from the daemon's applied
        /// weight at start and is visible only for the weighted stage.
        /// </summary>
        private CalibrationWeightPanel weightPanel;
        /// <summary>
        /// Result of the daemon's sanity check, set when a GetResult step is reported. It gates the
        /// Accept button and picks the pass or fail summary.
        /// </summary>
        private bool calSanityCheckPass;

        #endregion Fields and Properties

        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Raised by callbacks and state pushes to ask the next UpdateUI pass to rebuild the
        /// calibration text and tab; cleared when that rebuild runs.
        /// </summary>
        private bool updateCalStateFlag = false;

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Creates the Force Banner Calibration Control.
        /// </summary>
        public DMAForceCal()
            : base()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Creates the Force Banner Calibration Control.
        /// </summary>
        public DMAForceCal(IDMACalSection calSection)
            : base(calSection)
        {

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // The weight panel must exist before InitCalibrationText below, because that method
            // sets the panel's visibility.
            weightPanel = new CalibrationWeightPanel();
            AddPanelTabOne(weightPanel);

            calStep = calSteps.None;
            SetImage(Resources.DMAForceCal);

            InitCalibrationText();

        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            this.SuspendLayout();
            // 
            // DMAForceCal
            // 
            this.Name = "DMAForceCal";
            this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ResumeLayout ( false );

        }
        #endregion Component Designer generated code

        #region Public methods

        #region push Cal state

        /// <summary>
        /// Chooses the image, prompt and button texts for the stage to be run next. In idle-like
        /// states the choice follows calStep: for example, after the offset stage finishes (calStep
        /// is Tare), the prompt asks for the tare step and the button reads Continue.
        /// </summary>
        public override void InitCalibrationText()
        {


            String txtButton = "InitCalibrationText.Invalid";   // text to display on the Start button
            String txtPrompt = "InitCalibrationText.Invalid";   // test to display on the Status line
            CalTimeLabelTwo = DMACalResources.ForceCal_Time;                               // text to display when time is expiring

            switch (calSection.RunState)
            {
                case DMACalSection.CalRunState.None:
                case DMACalSection.CalRunState.Idle:
                case DMACalSection.CalRunState.CalReset:
                    if (calStep == calSteps.None)
                    {
                        SetImage(Resources.DMAForceCalEmpty);
                        txtPrompt = DMACalResources.ForceCal_Prompt1;
                        txtButton = DMACalResources.ForceCal_Step1;
                        CalibrationButtonText = DMACalResources.BtnStart;
                        CalibratingString = DMACalResources.ForceCal_CalibrateOffset;    // text to display when calibration is in process
                        weightPanel.Visible = false;
                    }
                    else if (calStep == calSteps.Tare)
                    {
                        SetImage(Resources.DMAForceCalTare);
                        txtPrompt = DMACalResources.ForceCal_Prompt2;
                        txtButton = DMACalResources.ForceCal_Step2;
                        CalibrationButtonText = DMACalResources.BtnContinue;
                        CalibratingString = DMACalResources.ForceCal_CalibrateTare;      // text to display when calibration is in process
                        weightPanel.Visible = false;
                    }
                    else if (calStep == calSteps.Force)
                    {
                        SetImage(Resources.DMAForceCal);
                        txtPrompt = DMACalResources.ForceCal_Prompt3;
                        txtButton = DMACalResources.ForceCal_Step3;
                        CalibrationButtonText = DMACalResources.BtnContinue;
                        CalibratingString = DMACalResources.ForceCal_CalibrateWeight;    // text to display when calibration is in process
                        weightPanel.Visible = true;
                    }
                    break;
                case DMACalSection.CalRunState.CalStart:
                    txtPrompt = "CalRunState.CalStart";
                    txtButton = "CalRunState.CalStart";
                    break;
                default:
                    txtPrompt = txtButton = calSection.RunState.ToString();
                    break;
            }

            CalPrompt = txtPrompt;
            CalTimeLabel = txtButton;

        }

        /// <summary>
        /// Fills the review view with the old and new force factors read from the daemon, which
        /// must still exist here.
        /// </summary>
        public override void SetCalibrationText()

        {
            setCurrent(DMACalResources.ForceCal_CurrFactor, formatForce(forceDaemon.ForceCalOld), "");
            setCalculated(DMACalResources.ForceCal_NewFactor, formatForce(forceDaemon.ForceCalNew), "");

            CalDoneSummary = calSanityCheckPass ? DMACalResources.ForceCal_Done : DMACalResources.ForceCal_Fail;
            // Once the section reports CalDone, the committed message replaces the pass or fail
            // summary.
            if (calSection.RunState == DMACalSection.CalRunState.CalDone) CalDoneSummary = DMACalResources.ForceCal_Committed;

        }

        protected override void HandleTouchscreenStop()
        {
            // Queues the switch to Idle through the UI dispatch, then stops the daemon if a run is
            // active.
            App.BeginInvokeForUI(new PushCalStateDelagete(PushCalState), DMACalSection.CalRunState.Idle);
            if(forceDaemon != null) forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.JetStop);
        }

        /// <summary>
        /// Translates a requested run state into daemon commands. When rc is true, the base
        /// receives the possibly rewritten runState, and any follow-up in nextCalState goes back
        /// through this method. Example: a CalCommit that stores successfully pushes CalCommit to
        /// the base, then recurses with Idle, which sets no further state.
        /// </summary>
        protected override bool PushCalState( DMACalSection.CalRunState runState )
        {

            bool rc = false;
            DMACalSection.CalRunState nextCalState = DMACalSection.CalRunState.None;

            switch (runState)
            {
                case DMACalSection.CalRunState.Idle:
                case DMACalSection.CalRunState.Error:
                    rc = true;
                    break;
                case DMACalSection.CalRunState.CalStart:
                    // A fresh start, or a start after a finished run, builds and subscribes a new
                    // daemon before the first command. A start in a later stage reuses the
                    // existing daemon.
                    if (calStep == calSteps.None || calStep == calSteps.Done)
                    {
                        forceDaemon = new DMAForceCalDaemon(calSection.DmaInstr);
                        calSection.ZapTestType();
                        weightPanel.CalibrationMass = forceDaemon.AppliedWt;
                        HandleInstrRunStateEvents(true);
                        calStep = calSteps.Offset;
                    }

                    // Each start request runs only the stage recorded in calStep. The callback
                    // that finishes a stage moves calStep on, so the next Continue press issues
                    // the next command.
                    if (calStep == calSteps.Offset)
                        rc = forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.ForceZero);
                    else if (calStep == calSteps.Tare)
                        rc = forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.Tare);
                    else if (calStep == calSteps.Force)
                    {
                        // Copies the user-entered mass to the daemon just before the weighted
                        // step, so that step uses the current panel value.
                        forceDaemon.AppliedWt = weightPanel.CalibrationMass;
                        rc = forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.Calibrate);
                    }

                    // Only a command the daemon accepted moves the section into Calibrate;
                    // otherwise rc stays false and nothing is pushed.
                    if (rc) runState = DMACalSection.CalRunState.Calibrate;
                    break;

                case DMACalSection.CalRunState.CalDone:
                    // CalDone is passed to the base as CalWaiting, so the result waits for Accept.
                    runState = DMACalSection.CalRunState.CalWaiting;
                    rc = true;
                    PokeDMAStatus(DMAStatus.Idle);
                    break;

                case DMACalSection.CalRunState.CalCommit:
                    rc = forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.StoreResult);
                    updateCalStateFlag = true;
                    // The store outcome decides only the follow-up state: Idle on success, Error
                    // on failure. rc is then forced true, so CalCommit itself is always pushed.
                    nextCalState = rc ? DMACalSection.CalRunState.Idle : DMACalSection.CalRunState.Error;
                    rc = true;
                    // Teardown order is stop, then unsubscribe and end the calibration, then drop
                    // the daemon and reset calStep, so the next start begins at the offset stage.
                    forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.JetStop);
                    HandleInstrRunStateEvents(false);
                    forceDaemon = null;
                    calStep = calSteps.None;
                    calSection.ShowCurrentValueInHeader();
                    break;

                case DMACalSection.CalRunState.CalReset:
                    if (forceDaemon != null)
                    {
                        forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.JetStop);
                        rc = HandleInstrRunStateEvents(false);
                        forceDaemon = null;
                    }

                    rc = true;
                    updateCalStateFlag = true;
                    nextCalState = DMACalSection.CalRunState.Idle;
                    calStep = calSteps.None;
                    break;
            }

            TweakFlag = true;
            if (rc)
            {
                base.PushCalState(runState);
                if (nextCalState != DMACalSection.CalRunState.None) PushCalState(nextCalState);
            }

            return rc;

        }

        /// <summary>
        /// Subscribes to or unsubscribes from the daemon around a run, after the base handling.
        /// Entry needs forceDaemon to be non-null, which PushCalState ensures by creating it just
        /// before the call.
        /// </summary>
        protected override bool HandleInstrRunStateEvents(bool bHandle)
        {
            base.HandleInstrRunStateEvents ( bHandle );

            if ( bHandle )
            {

                // Handle entry into the calibration.
                Cursor = System.Windows.Forms.Cursors.WaitCursor;

                forceDaemon.InitCal();
                forceDaemon.OnCalStateChange += new CalroVex.CommonComponents.InstrumentAresG2.DMACommand.DMAForceCalDaemon.ForceCalStepChange(forceDaemon_OnCalStateChange);
                forceDaemon.OnTickChange += new DMAForceCalDaemon.TickChange(forceDaemon_OnTickChange);

                Cursor = System.Windows.Forms.Cursors.Default;

            }
            else
            {

                // Handle exit from the calibration.
                if (forceDaemon != null)
                {
                    forceDaemon.EndCal();
                    // Removing with a new delegate instance works because delegates with the same
                    // target and method compare equal.
                    forceDaemon.OnCalStateChange -= new DMAForceCalDaemon.ForceCalStepChange(forceDaemon_OnCalStateChange);
                    forceDaemon.OnTickChange -= new DMAForceCalDaemon.TickChange(forceDaemon_OnTickChange);

                    // Requests the result unless the daemon already reports that step, so the old
                    // and new factors are available at exit.
                    if (forceDaemon.CalStep != DMAForceCalDaemon.ForceCalSteps.GetResult)
                        forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.GetResult);

                    RemoveWeightForm.HandleCalibrationWeightRemoval();

                    updateCalStateFlag = true;
                }
                else if (calSection.RunState != DMACalSection.CalRunState.None) PokeDMAStatus(DMAStatus.None);

            }

            return true;

        }
        #endregion push Cal state

        private void forceDaemon_OnTickChange(int tickCnt, int totalTicks)
        {
             UpdateTicks ( tickCnt, totalTicks );
        }

        /// <summary>
        /// Runs on each step the daemon reports. Each completion is acted on only if calStep
        /// matches the stage that issued it, so a notification for another stage is ignored. Offset
        /// and tare completion return the section to Idle for the next Continue; weighted
        /// completion moves to CalWaiting and requests the result.
        /// </summary>
        private void forceDaemon_OnCalStateChange(DMAForceCalDaemon.ForceCalSteps state)
        {
            // 
            // Offset Section
            //
            if (state == DMAForceCalDaemon.ForceCalSteps.ForceZeroRamp)
            {
                if (calStep == calSteps.Offset)
                {
                    forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.ForceZeroWait);
                    calStep = calSteps.Offset;
                }
            }

            if (state == DMAForceCalDaemon.ForceCalSteps.ForceZeroDone)
            {
                if (calStep == calSteps.Offset)
                {
                    calSection.RunState = DMACalSection.CalRunState.Idle;
                    updateCalStateFlag = true;
                    PokeDMAStatus(DMAStatus.Idle);
                    calStep = calSteps.Tare;
                }
            }

            // 
            // Tare Section
            //
            if (state == DMAForceCalDaemon.ForceCalSteps.TareDone)
            {
                if (calStep == calSteps.Tare)
                {
                    calSection.RunState = DMACalSection.CalRunState.Idle;
                    updateCalStateFlag = true;
                    PokeDMAStatus(DMAStatus.Idle);
                    calStep = calSteps.Force;
                }
            }

            // 
            // Force CalSection
            //
            if (state == DMAForceCalDaemon.ForceCalSteps.CalibrateDone)
            {
                if (calStep == calSteps.Force)
                {
                    calSection.RunState = DMACalSection.CalRunState.CalWaiting;
                    forceDaemon.DoCmd(DMAForceCalDaemon.ForceCalSteps.GetResult);
                    updateCalStateFlag = true;
                    calStep = calSteps.Done;
                }
            }

            // Not tied to calStep: any GetResult report, including the one requested at exit,
            // refreshes the sanity check.
            if (state == DMAForceCalDaemon.ForceCalSteps.GetResult)
            {
                calSanityCheckPass = forceDaemon.SanityCheck();
                updateCalStateFlag = true;
                PokeDMAStatus(DMAStatus.Idle);
            }

            TweakFlag = true;
        }

        /// <summary>
        /// Recomputes button state on every pass, and rebuilds the texts only when
        /// updateCalStateFlag has been raised.
        /// </summary>
        protected override void UpdateUI()
        {

            DMACalSection.CalRunState calSectionRunState = calSection.RunState;

            // Accept needs both a waiting result and a passing check. For example, CalWaiting with
            // a failed check leaves only Cancel, labelled Restart.
            CanAcceptButton = (calSectionRunState == DMACalSection.CalRunState.CalWaiting) && calSanityCheckPass;
            CanCancelButton = (calSectionRunState != DMACalSection.CalRunState.Idle);

            if (calSectionRunState == DMACalSection.CalRunState.Calibrate)
                CancelBtnText = DMACalResources.ForceCal_Abort;
            else
                CancelBtnText = DMACalResources.ForceCal_Restart;

            updateProgressBar();

            if (updateCalStateFlag) updateCalStateUI();

        }

        private void updateCalStateUI()
        {

            // Cleared before the rebuild, so a flag raised by a callback during the rebuild
            // triggers another pass.
            updateCalStateFlag = false;

            if (calSection.RunState == DMACalSection.CalRunState.CalWaiting ||
                calSection.RunState == DMACalSection.CalRunState.CalDone)
                SetCalibrationText();
            else
                InitCalibrationText();

            SetCalTab(calSection.RunState);
        }

        /// <summary>
        /// NaN yields an empty string, so a factor the daemon has not produced leaves the field
        /// blank.
        /// </summary>
        private string formatForce(double f)
        {
            if (double.IsNaN(f))
                return "";
            else
            return DoubleFormatter.Format(f,
                DoubleFormatter.DoubleFormat.Scientific, 10, 4, false);
        }
        #endregion Public methods
        

    }
}
