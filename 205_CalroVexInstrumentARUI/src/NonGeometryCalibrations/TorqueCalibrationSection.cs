/*
 * Runs torque calibrations, in calibrate or check mode, through a handler fetched from the
 * connected instrument. OnConnected binds the handler to the embedded control and subscribes to
 * its state changes, which are moved onto the UI thread to refresh the buttons. Calibrate and
 * Check share one start path that differs only in the mode set on the handler. A completed run
 * hides the section, and a failed one is reported once and left for the user to close. Disconnect
 * drops the subscription.
 */
namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.InstrumentAR.Calibrations;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.InstrumentARUI.Panels;
    using CalroVex.Misc.CustomControls;
    using CalroVex.Rheology.AR.InstrumentARUI.Properties;
    using static CalroVex.Utils.MainApp;

    public class TorqueCalibrationSection : ArCalibrationSectionBase
    {
        #region Designer fields

        private ControlExpander controlExpander;
        private FlowLayoutPanel buttonsPanel;
        private Button continueButton;
        private Button cancelButton;
        private Button calibrateButton;
        private ErrorProvider errorProvider1;
        private FlowLayoutPanel panelCalibration;
        private FlowLayoutPanel panelMain;
        private TorqueCalibrationControl torqueCalibrationControl;
        private Button checkButton;
        /// <summary>
        /// Container that owns the error provider; it is passed to InitializePanelHelper and
        /// disposed in Dispose.
        /// </summary>
        private IContainer components = null;

        #endregion

        #region Constructor

        public TorqueCalibrationSection()
        {
            InitializeComponent();
            // The base class receives the designer's expander, which exists only after
            // InitializeComponent.
            Expander = controlExpander;
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Lets BeginInvoke queue OnCalibrationStateChanged on the UI thread.
        /// </summary>
        private delegate void NoParametersDelegate();

        #endregion

        #region Properties

        /// <summary>
        /// A successfully completed run keeps the section open. Otherwise it is true only while the
        /// instrument runs something other than a calibration.
        /// </summary>
        [Browsable(false)]
        public override bool DoCloseExpander
        {
            get
            {
                if (CalibrationHandler != null && CalibrationHandler.IsCompletedSuccessfully)
                {
                    return false;
                }

                return Instrument != null && Instrument.IsRunning && InstrumentActivity != RheologyInstrumentActivity.Calibrating;
            }
        }

        /// <summary>
        /// Ensures the failure message appears once per failed run; leaving the Failed state resets
        /// it.
        /// </summary>
        private bool FailureShown { get; set; }
        #endregion

        #region Inherited methods

        protected override void OnConnected()
        {
            base.OnConnected();

            // A handler that is not an ICalibrationBase becomes null here, so nothing is wired and
            // UpdateControls leaves every button disabled.
            CalibrationHandler = ArInstrument.GetHandler("ARCalibrateTorque") as ICalibrationBase;
            CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");

            if (CalibrationHandler != null)
            {
                torqueCalibrationControl.CalibrationHandler = CalibrationHandler;
                CalibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;
            }

            InitializePanelHelper(Instrument, components, InstrumentSettings.InstrumentSettingsScalars);
            UpdateControls();
        }

        protected override void UpdateControls()
        {
            var torqueCalibration = CalibrationHandler as ITorqueCalibration;
            // Only a torque handler on the master instrument drives the buttons; otherwise all
            // four are disabled and the expander's visibility is left unchanged.
            if (torqueCalibration != null && Instrument.IsMaster)
            {
                var instrumentIsBusyOrRunning = Instrument.IsBusy || Instrument.IsRunning;

                cancelButton.Enabled = (CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept);

                // Starting a run requires an idle or finished handler, an instrument neither busy
                // nor running, and App.GuardianCanCalibrate.
                calibrateButton.Enabled = ((CalibrationHandler.IsIdle || (CalibrationHandler.IsCompleted)) &&
                    !instrumentIsBusyOrRunning &&
                    App.GuardianCanCalibrate);

                // Check shares the calibrate conditions because both start the same run, only in a
                // different mode.
                checkButton.Enabled = calibrateButton.Enabled;
                // Continue is live at the accept stage of a run or after a run has ended. After
                // a run has ended, whether it succeeded or failed, a click closes the panel.
                continueButton.Enabled = (CalibrationHandler.IsCalibrating && (torqueCalibration.Stage == TorqueCalibrationStage.AcceptCalibrationStage)) || CalibrationHandler.IsCompletedSuccessfully || (CalibrationHandler.IsFailed);
                continueButton.Text = ((CalibrationHandler.IsCompletedSuccessfully) || (CalibrationHandler.IsFailed)) ? Resources.CloseButtonText : Resources.ContinueButtonText;
                controlExpander.Visible = App.GuardianCanCalibrate;
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                continueButton.Enabled = false;
                checkButton.Enabled = false;
            }

            // State is copied from CalibrationState whichever branch ran.
            State = CalibrationState;
        }

        #endregion Inherited methods

        #region Event Handlers

        private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // Events from another thread are posted to the UI thread and handled later, while on
            // the UI thread they are handled at once.
            if (InvokeRequired)
            {
                BeginInvoke(new NoParametersDelegate(OnCalibrationStateChanged));
            }
            else
            {
                OnCalibrationStateChanged();
            }
        }

        private void OnCalibrationStateChanged()
        {
            // The shared state update runs for every state, including Failed.
            UpdateOnCalibrationStateChanged();

            UpdateControls();

            if (CalibrationHandler != null)
            {
                // A completed run hides the section. A failed one stays shown, and the handler is
                // not cancelled here.
                if (CalibrationHandler.CalibratingState == CalibratingState.Completed)
                    ShowCalibration = false;

                if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
                {
                    if (!FailureShown)
                    {
                        // Setting the flag before informing keeps a repeated Failed event from
                        // showing the message a second time.
                        FailureShown = true;
                        InformCalibrationFailed(Resources.TorqueCalibrationTitle, false);
                    }
                }
                else
                {
                    FailureShown = false;
                }
            }
        }

        private void TorqueCalibrationSectionLoad(object sender, EventArgs e)
        {
            // Outside the designer, the expander state is taken from ShowCalibration instead of
            // the designer's expanded default.
            if (!DesignMode)
            {
                controlExpander.ExpandedState = ShowCalibration;
                UpdateControls();
            }
        }

        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            PerformCalibration(TorqueCalibrationMode.Calibrate);
        }

        private void PerformCalibration(TorqueCalibrationMode mode)
        {
            var torqueCalibration = CalibrationHandler as ITorqueCalibration;
            if (torqueCalibration != null)
            {
                if (torqueCalibration.BeforeCalibration())
                {
                    // The mode is set only after BeforeCalibration agrees, so a refused start
                    // leaves the handler's previous mode in place.
                    torqueCalibration.Mode = mode;
                    StartCalibration(false);
                }
            }
        }

        private void ContinueButtonClick(object sender, EventArgs e)
        {
            // After success or failure the click closes the section; during a run it advances the
            // torque handler, or accepts a handler of another type. The buttons are then
            // refreshed.
            if (CalibrationHandler.IsCompletedSuccessfully || CalibrationHandler.IsFailed)
            {
                CloseCalibration();
            }
            else
            {
                var torqueCalibration = CalibrationHandler as ITorqueCalibration;
                if (torqueCalibration != null)
                {
                    torqueCalibration.ContinueCalibration();
                }
                else
                {
                    CalibrationHandler.Accept();
                }
            }

            UpdateControls();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            CancelCalibration();
        }

        private void CloseCalibration()
        {
            // The section is hidden before the handler is told to close.
            ShowCalibration = false;

            var torqueCalibration = CalibrationHandler as ITorqueCalibration;
            if (torqueCalibration != null)
            {
                torqueCalibration.CloseCalibration();
            }
        }

        private void CheckButtonClick(object sender, EventArgs e)
        {
            PerformCalibration(TorqueCalibrationMode.Check);
        }

        #endregion Event Handlers

        #region Protected methods

        protected override void Disconnect()
        {
            // Removes only the event subscription; the handler reference remains until OnConnected
            // replaces it.
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;
            }
        }

        #endregion Protected methods

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The error provider's container is released only when disposing explicitly.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: panelMain holds the expander and panelCalibration, the expander toggles
        /// panelCalibration, and panelCalibration holds the torque control followed by the four
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TorqueCalibrationSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.torqueCalibrationControl = new CalroVex.InstrumentARUI.Panels.TorqueCalibrationControl();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.checkButton = new System.Windows.Forms.Button();
            this.continueButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCalibration.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelCalibration;
            resources.ApplyResources(this.controlExpander, "controlExpander");
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = true;
            this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            // 
            // panelCalibration
            // 
            resources.ApplyResources(this.panelCalibration, "panelCalibration");
            this.panelCalibration.Controls.Add(this.torqueCalibrationControl);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // torqueCalibrationControl
            // 
            resources.ApplyResources(this.torqueCalibrationControl, "torqueCalibrationControl");
            this.torqueCalibrationControl.CalibrationHandler = null;
            this.torqueCalibrationControl.Name = "torqueCalibrationControl";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Controls.Add(this.checkButton);
            this.buttonsPanel.Controls.Add(this.continueButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // calibrateButton
            // 
            resources.ApplyResources(this.calibrateButton, "calibrateButton");
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.UseVisualStyleBackColor = true;
            this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
            // 
            // checkButton
            // 
            resources.ApplyResources(this.checkButton, "checkButton");
            this.checkButton.Name = "checkButton";
            this.checkButton.UseVisualStyleBackColor = true;
            this.checkButton.Click += new System.EventHandler(this.CheckButtonClick);
            // 
            // continueButton
            // 
            resources.ApplyResources(this.continueButton, "continueButton");
            this.continueButton.Name = "continueButton";
            this.continueButton.UseVisualStyleBackColor = true;
            this.continueButton.Click += new System.EventHandler(this.ContinueButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelCalibration);
            this.panelMain.Name = "panelMain";
            // 
            // TorqueCalibrationSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "TorqueCalibrationSection";
            this.Load += new System.EventHandler(this.TorqueCalibrationSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
