/*
 * Drives one bearing-friction calibration step inside a WinForms panel. On load it gets the
 * calibration wrapper from the AsphaltCalibrate handler. It subscribes to that wrapper's state
 * changes and to the instrument's run-state changes, and passes the wrapper to the embedded
 * calibration control, the status panel and a scalar panel helper. Both kinds of event are moved
 * onto the UI thread and end in UpdateControls, which chooses the visible panels and buttons,
 * while some state transitions make the handler pop this panel. The buttons only forward to the
 * handler, and DisposeMain, called from Dispose, undoes the subscriptions made on load.
 */
namespace CalroVex.Asphalt.Panels
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.FormHelper;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAR;
    using CalroVex.CommonComponents.InstrumentAR.Calibrations;
    using CalroVex.Utils;
    using CalroVex.InstrumentARUI.Panels;

    using CalibrationBase = CalroVex.CommonComponents.InstrumentAR.Calibrations.CalibrationBase;
    using CalibrationStateChangedEventArgs = CalroVex.CommonComponents.InstrumentAR.Calibrations.CalibrationStateChangedEventArgs;

    public partial class CalibratePanelBearingFriction : UserControl
    {
        /// <summary>
        /// Lets BeginInvoke carry the old and new state to ProcessCalibrationStateChanged on the UI
        /// thread.
        /// </summary>
        private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);
        /// <summary>
        /// Passed by ref to every centering call, so the helper can read and change it from one
        /// layout to the next; it starts at int.MaxValue.
        /// </summary>
        int _spaceBetweenButtons = int.MaxValue;
        /// <summary>
        /// Forwarded to Handler.HandleStateChanged on each state change that does not close the
        /// panel.
        /// </summary>
        private readonly string _titleText;

        /// <summary>
        /// SizeChanged is hooked after InitializeComponent, so resizing recenters the buttons.
        /// </summary>
        public CalibratePanelBearingFriction(AsphaltCalibrate handler, string title)
        {
            this.Handler = handler;
            _titleText = title;
            InitializeComponent();
            this.BackColor = Color.Transparent;
            AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);

            this.SizeChanged += new System.EventHandler(this.PanelSizeChanged);
        }

        /// <summary>
        /// When this is null the buttons do nothing and load skips all calibration setup.
        /// </summary>
        private AsphaltCalibrate Handler { get; set; }

        /// <summary>
        /// Stays null until load sets it, and DisposeMain clears it again.
        /// </summary>
        private AsphaltCalibrationWrapper CalibrationHandler { get; set; }

        protected CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument Instrument
        {
            get
            {
                // Null when the running app does not implement IHasInstrument.
                return CalroVex.Utils.MainApp.App is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument m ? m.Instrument : null;
            }
        }

        protected CalroVex.CommonComponents.InstrumentAR.IInstrumentAr InstrumentAr
        {
            get
            {
                return Instrument as CalroVex.CommonComponents.InstrumentAR.IInstrumentAr;
            }
        }

        protected WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Recenters the buttons after every layout pass.
            this.CenterButtons();
        }

        private void CenterButtons()
        {
            // Until load has set the wrapper there is nothing to center against.
            if (this.CalibrationHandler is object)
            {
                // The Accept button is paired with Cancel while waiting for acceptance; otherwise
                // Continue is.
                PanelHelper.CenterActionAndCancelButtons(this.CalibrationHandler.IsWaitingForAccept ? acceptButton : continueButton, cancelButton, buttonsPanel, ref _spaceBetweenButtons);
            }
        }

        private void ContinueButtonClick(object sender, EventArgs e)
        {
            this.Handler?.Continue();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.Handler?.Cancel();
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            this.Handler?.AcceptCalibration();
        }

        private void CalibratePanelLoad(object sender, EventArgs e)
        {
            // Drawing stays suspended during setup and resumes only after UpdateControls has set
            // every control.
            AsphaltUtilities.SuspendDrawing(this);
            if (this.Handler is object)
            {
                this.CalibrationHandler = this.Handler.GetCalibrationHandler();
                CheckParameter.ForAsFailure(this.CalibrationHandler, "CalibrationHandler as ICalibrationBase");
                if (this.CalibrationHandler is object)
                {
                    this.CalibrationHandler.CalibrationStateChanged += this.CalibrationHandlerCalibrationStateChanged;
                    bearingFrictionCalibrationControl.BeforeCalibrationText = Properties.Resources.PromptAttachGeometryGeneral;
                    this.bearingFrictionCalibrationControl.CalibrationHandler = this.CalibrationHandler;
                    AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = this.CalibrationHandler;
                    // Built from the wrapper's ScalarPool over tableLayoutPanel1, and disposed in
                    // DisposeMain.
                    this.ScalarPanelHelper = PanelHelper.InitializePanelHelper(tableLayoutPanel1, this.CalibrationHandler.ScalarPool, this, null, false, true);
                }

                // Subscribed whenever Handler exists, even when no calibration wrapper was
                // returned.
                this.Instrument.RunStateChanged += this.Instrument_RunStateChanged;
            }

            UpdateControls();
            AsphaltUtilities.ResumeDrawing(this);
        }

        protected void UpdateControls()
        {
            // With no wrapper, the else branch leaves Cancel and Continue shown but disabled and
            // hides Accept.
            if (this.CalibrationHandler != null)
            {
                bool isInstrumentActive = Instrument.IsBusy || Instrument.IsRunning;
                // True only when neither the friction state nor the inertia state reports
                // CalibrationRequired; Plate8Friction selects the plate 8 state and any other type
                // selects plate 25. For example, if inertia still reports CalibrationRequired, the
                // value is false, so the information group box shows and the calibrating panel,
                // Continue and Accept are hidden.
                bool calibrationRequired = !Handler.CalibrationMonitor.GetCalibrationState(Handler.CalibrationType == AsphaltCalibrationType.Plate8Friction ? AsphaltCalibrationType.Plate8Friction : AsphaltCalibrationType.Plate25Friction).CalibrationRequired && !Handler.CalibrationMonitor.GetCalibrationState(AsphaltCalibrationType.InstrumentInertia).CalibrationRequired;
                this.beforeCalibrationGroupBox.Visible = !calibrationRequired;
                this.calibratingPanel.Visible = calibrationRequired && (this.CalibrationHandler.IsCalibrating || this.CalibrationHandler.IsIdle || this.CalibrationHandler.IsCompletingCalibration || this.CalibrationHandler.IsWaitingForAccept);
                // Cancel ignores the flag above and depends only on the wrapper being idle or
                // waiting for accept.
                this.cancelButton.Visible = this.CalibrationHandler.IsWaitingForAccept || this.CalibrationHandler.IsIdle;
                // Continue is also hidden while the instrument is busy or running, which is why
                // run-state events refresh the controls.
                this.continueButton.Visible = calibrationRequired && (this.CalibrationHandler.IsIdle || this.CalibrationHandler.IsCompleted) && !isInstrumentActive;
                this.acceptButton.Visible = calibrationRequired && this.CalibrationHandler.IsWaitingForAccept;
                this.CenterButtons();
            }
            else
            {
                this.cancelButton.Enabled = false;
                this.continueButton.Enabled = false;
                this.acceptButton.Visible = false;
            }
        }

        private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // Events that repeat the same state are dropped; events raised off the UI thread are
            // posted to it.
            if (e.OldState != e.NewState)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new CalibrationStateChangedDelegate(ProcessCalibrationStateChanged), e.OldState, e.NewState);
                }
                else
                {
                    ProcessCalibrationStateChanged(e.OldState, e.NewState);
                }
            }
        }

        private void ProcessCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            var h = this.Handler;
            if (h is object)
            {
                // check first that the calibration has completed or been cancelled to move on
                if (oldState != CalibratingState.None && newState == CalibratingState.None || newState == CalibratingState.Accepted)
                {
                    h.PopPanel();
                }
                else
                {
                    // Controls are refreshed before the handler is told of the change, so they
                    // already match the new state when it acts.
                    UpdateControls();
                    h.HandleStateChanged(_titleText, oldState);
                    // Completed is still reported to the handler before the panel is popped.
                    if (newState == CalibratingState.Completed)
                    {
                        h.PopPanel();
                    }
                }
            }
        }

        private void PanelSizeChanged(object sender, EventArgs e)
        {
            CenterButtons();
        }

        private void DisposeMain()
        {
            // Runs on every Dispose, whatever the disposing flag; the status panel is cleared even
            // when load never set it.
            AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = null;
            if (this.CalibrationHandler is object)
            {
                this.CalibrationHandler.CalibrationStateChanged -= this.CalibrationHandlerCalibrationStateChanged;
                this.CalibrationHandler = null;
            }

            // Read again through MainApp, so the unsubscribe targets the instrument current at
            // dispose time.
            var instrument = this.Instrument;
            if (instrument is object)
            {
                instrument.RunStateChanged -= this.Instrument_RunStateChanged;
            }

            if (this.ScalarPanelHelper is object)
            {
                this.ScalarPanelHelper.Dispose();
                this.ScalarPanelHelper = null;
            }
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            Button control = sender as Button;
            // Hover colours apply only to visible buttons.
            if (control is object && control.Visible)
            {
                control.ForeColor = MainAsphaltForm.HoverButtonColor;
            }
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            Button control = sender as Button;
            if (control is object && control.Visible)
            {
                control.ForeColor = Color.White;
            }
        }

        private void Instrument_RunStateChanged(object sender, CalroVex.CommonComponents.ResultsHandler.RunStateEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Calls itself again on the UI thread with the same arguments.
                this.BeginInvoke(new MethodInvoker(() => { this.Instrument_RunStateChanged(sender, e); }));
            }
            else
            {
                // Refreshes only when a handler exists, since UpdateControls reads its calibration
                // monitor.
                if (this.Handler is object)
                {
                    this.UpdateControls();
                }
            }
        }
    }
}
