/*
 * Runs an axial force calibration through a handler fetched from the connected instrument.
 * OnConnected passes the handler to the embedded calibration control and subscribes to its state
 * changes. Each change is moved onto the UI thread and re-evaluates which of the calibrate,
 * accept, continue and cancel buttons are enabled. The buttons call into the handler or the base
 * section's start, accept and cancel methods. A failed run is reported once, hides the section and
 * is cancelled, and Disconnect drops the subscription.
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

    public class AxialForceCalibrationSection : ArCalibrationSectionBase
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
        private AxialForceCalibrationControl torqueCalibrationControl;
        private Button acceptButton;
        /// <summary>
        /// Container that owns the error provider; it is handed to InitializePanelHelper and
        /// disposed in Dispose.
        /// </summary>
        private IContainer components = null;

        #endregion

        #region Constructor

        public AxialForceCalibrationSection()
        {
            InitializeComponent();
            // Hands the designer-created expander to the base class, so this must come after
            // InitializeComponent, which creates it.
            Expander = controlExpander;
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Parameterless delegate used to marshal OnCalibrationStateChanged onto the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void NoParametersDelegate();

        #endregion

        #region Properties

        /// <summary>
        /// Keeps the section open while the handler waits for acceptance. Otherwise it is true only
        /// when the instrument is running something other than a calibration, and false when the
        /// instrument is idle or calibrating.
        /// </summary>
        [Browsable(false)]
        public override bool DoCloseExpander
        {
            get
            {
                if (CalibrationHandler != null && CalibrationHandler.IsWaitingForAccept)
                {
                    return false;
                }

                return Instrument != null && Instrument.IsRunning && InstrumentActivity != RheologyInstrumentActivity.Calibrating;
            }
        }

        /// <summary>
        /// Latches once the failure message has been shown, so repeated Failed notifications show
        /// it only once; any other state clears it for the next run.
        /// </summary>
        private bool FailureShown { get; set; }

        #endregion

        #region Inherited methods

        protected override void OnConnected()
        {
            base.OnConnected();

            // The as-cast leaves the handler null when the registered handler is not an
            // ICalibrationBase. The check below then skips the wiring, and UpdateControls keeps
            // the buttons disabled.
            CalibrationHandler = ArInstrument.GetHandler("ARCalibrateAxialForce") as ICalibrationBase;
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
            var axialForceCalibration = CalibrationHandler as IAxialForceCalibration;
            // Buttons follow handler state only for an axial force handler on the master
            // instrument. Otherwise all four are disabled and the expander keeps its last
            // visibility.
            if (axialForceCalibration != null && Instrument.IsMaster)
            {
                var instrumentIsBusyOrRunning = Instrument.IsBusy || Instrument.IsRunning;

                cancelButton.Enabled = (CalibrationHandler.IsCalibrating || CalibrationHandler.IsWaitingForAccept);

                // Calibrate needs an idle or finished handler, an instrument that is neither busy
                // nor running, and App.GuardianCanCalibrate.
                calibrateButton.Enabled = (((CalibrationHandler.IsIdle) || (CalibrationHandler.IsCompleted)) &&
                    !instrumentIsBusyOrRunning &&
                    App.GuardianCanCalibrate);

                acceptButton.Enabled = CalibrationHandler.IsWaitingForAccept;
                // Enabled at the accept stage of a running calibration and after success or
                // failure. In those two end states the caption becomes Close, and
                // ContinueButtonClick then closes instead of advancing.
                continueButton.Enabled = ((CalibrationHandler.IsCalibrating) && (axialForceCalibration.Stage == AxialForceCalibrationStage.AcceptCalibrationStage)) || CalibrationHandler.IsCompletedSuccessfully || (CalibrationHandler.IsFailed);
                continueButton.Text = ((CalibrationHandler.IsCompletedSuccessfully) || (CalibrationHandler.IsFailed)) ? Resources.CloseButtonText : Resources.ContinueButtonText;
                controlExpander.Visible = App.GuardianCanCalibrate;
            }
            else
            {
                cancelButton.Enabled = false;
                calibrateButton.Enabled = false;
                continueButton.Enabled = false;
                acceptButton.Enabled = false;
            }

            // State is refreshed from CalibrationState on both branches.
            State = CalibrationState;
        }

        #endregion Inherited methods

        #region Event Handlers

        private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // The handler may raise its event on another thread. BeginInvoke queues the update on
            // the UI thread and returns at once, while the direct call runs it synchronously.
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
            // A failed run skips the shared state update and is handled by the failure branch
            // below.
            if (CalibrationHandler.CalibratingState != CalibratingState.Failed)
            {
                UpdateOnCalibrationStateChanged();
            }

            UpdateControls();

            if (CalibrationHandler != null)
            {
                // Hides the calibration section once the run waits for acceptance; UpdateControls
                // has already enabled Accept and Cancel for that state.
                if (CalibrationHandler.CalibratingState == CalibratingState.WaitingForAccept)
                    ShowCalibration = false;

                if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
                {
                    if (!FailureShown)
                    {
                        // The flag is set before the calls below, so a state event raised again
                        // during Cancel while still Failed finds it set and does not repeat the
                        // message.
                        FailureShown = true;

                        InformCalibrationFailed(Resources.AxialForceCalibrationTitle, false);
                        ShowCalibration = false;
                        CalibrationHandler.Cancel();
                    }
                }
                else
                {
                    FailureShown = false;
                }
            }
        }

        private void AxialForceCalibrationSectionLoad(object sender, EventArgs e)
        {
            // Skipped in the designer. At run time the expander opens or closes to match
            // ShowCalibration, overriding the designer's expanded default.
            if (!DesignMode)
            {
                controlExpander.ExpandedState = ShowCalibration;
                UpdateControls();
            }
        }

        private void CalibrateButtonClick(object sender, EventArgs e)
        {
            PerformCalibration();
        }

        private void PerformCalibration()
        {
            var axialForceCalibration = CalibrationHandler as IAxialForceCalibration;
            if (axialForceCalibration != null)
            {
                // If BeforeCalibration returns false, no run is started.
                if (axialForceCalibration.BeforeCalibration())
                {
                    StartCalibration(false);
                }
            }
        }

        private void ContinueButtonClick(object sender, EventArgs e)
        {
            // A finished run closes the section. A running one advances to its next stage, or is
            // accepted when the handler lacks the axial force interface. The buttons are refreshed
            // in every case.
            if (CalibrationHandler.IsCompletedSuccessfully || CalibrationHandler.IsFailed)
            {
                CloseCalibration();
            }
            else
            {
                var axialForceCalibration = CalibrationHandler as IAxialForceCalibration;
                if (axialForceCalibration != null)
                {
                    axialForceCalibration.ContinueCalibration();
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
            // Hides the section before asking the handler to close its run.
            ShowCalibration = false;

            var axialForceCalibration = CalibrationHandler as IAxialForceCalibration;
            if (axialForceCalibration != null)
            {
                axialForceCalibration.CloseCalibration();
            }
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            AcceptCalibration();
        }

        #endregion Event Handlers

        #region Protected methods

        protected override void Disconnect()
        {
            // Only unsubscribes: the handler stays referenced, and OnConnected subscribes again on
            // reconnect.
            if (CalibrationHandler != null)
            {
                CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;
            }
        }

        #endregion Protected methods

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The container, and with it the error provider, is disposed only on an explicit
            // dispose, not from a finalizer.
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
        /// panelCalibration, and panelCalibration holds the calibration control followed by the
        /// button row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxialForceCalibrationSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.torqueCalibrationControl = new CalroVex.InstrumentARUI.Panels.AxialForceCalibrationControl();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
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
            this.buttonsPanel.Controls.Add(this.acceptButton);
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
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.AcceptButtonClick);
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
            // AxialForceCalibrationSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "AxialForceCalibrationSection";
            this.Load += new System.EventHandler(this.AxialForceCalibrationSectionLoad);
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
