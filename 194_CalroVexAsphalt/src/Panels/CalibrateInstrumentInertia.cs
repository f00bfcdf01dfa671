/*
 * Runs one instrument-inertia calibration inside a panel. When the control loads, it gets the
 * calibration wrapper from the AsphaltCalibrate handler and connects it to the embedded
 * calibration control, the main form's instrument status panel and a scalar panel helper. The
 * wrapper's state changes and the instrument's run-state changes may arrive off the UI thread, so
 * both are posted with BeginInvoke before they touch the buttons. UpdateControls and CenterButtons
 * read the wrapper's state flags to choose which of cancel, continue and accept to show, and which
 * action button sits beside cancel. DisposeMain, called from Dispose, undoes the subscriptions and
 * references that OnThisLoad set up.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler;
using System.Windows.Forms;
using CalroVex.Asphalt.ClonedComponents;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Asphalt;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels
{
    /// <summary>
    /// Control for calibration of instrument inertia.
    /// </summary>
    public partial class CalibrateInstrumentInertia : UserControl
    {
        /// <summary>
        /// Starts at int.MaxValue and is passed by ref to PanelHelper.CenterActionAndCancelButtons,
        /// so the value it holds carries over from one centring call to the next.
        /// </summary>
        private int _spaceBetweenButtons;

        /// <summary>
        /// Sent to the handler with each state change that does not close the panel.
        /// </summary>
        private readonly string _titleText;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrateInstrumentInertia"/> class.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <param name="title">The title.</param>
        public CalibrateInstrumentInertia(AsphaltCalibrate handler, string title)
        {
            _spaceBetweenButtons = int.MaxValue;
            Handler = handler;
            _titleText = title;
            InitializeComponent();
            BackColor = System.Drawing.Color.Transparent;
            // Must follow InitializeComponent, because inertiaCalibrationControl only exists after
            // that call.
            AsphaltUtilities.SetGroupBoxForeColor(inertiaCalibrationControl, MainAsphaltForm.PrimaryButtonColor);
        }

        private AsphaltCalibrate Handler { get; set; }

        /// <summary>
        /// Null until OnThisLoad gets it from Handler, and null again after DisposeMain; each
        /// method here that reads its state checks it for null first.
        /// </summary>
        private AsphaltCalibrationWrapper InstrumentInertiaCalibrationHandler { get; set; }
        protected IInstrument Instrument
        {
            get
            {
                // Null when the application object does not implement IHasInstrument.
                return (MainApp.App as IHasInstrument)?.Instrument;
            }
        }

        protected IInstrumentAr InstrumentAr
        {
            get { return Instrument as IInstrumentAr; }
        }

        protected WinFormScalarFormControlHelper ScalarPanelHelper
        {
            get;
            private set;
        }

        /// <summary>
        /// Raises the <see cref="UserControl.Layout"/> event.
        /// </summary>
        /// <param name="e">A <see cref="LayoutEventArgs"/> that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Runs after the base layout, so centring uses the panel's final size.
            CenterButtons();
        }

        protected void UpdateControls()
        {
            if (InstrumentInertiaCalibrationHandler != null)
            {
                // A busy or running instrument hides continue even when the calibration is idle or
                // completed.
                var isBusy = Instrument.IsBusy || Instrument.IsRunning;
                // For example, while waiting for acceptance, cancel and accept are shown and
                // continue is hidden unless the wrapper also reports idle or completed.
                cancelButton.Visible = InstrumentInertiaCalibrationHandler.IsWaitingForAccept || InstrumentInertiaCalibrationHandler.IsIdle;
                continueButton.Visible = (InstrumentInertiaCalibrationHandler.IsIdle || InstrumentInertiaCalibrationHandler.IsCompleted) && !isBusy;
                acceptButton.Visible = InstrumentInertiaCalibrationHandler.IsWaitingForAccept;
                CenterButtons();
            }
            else
            {
                // Before a wrapper is obtained, or after disposal, no button is offered.
                cancelButton.Visible = false;
                continueButton.Visible = false;
                acceptButton.Visible = false;
            }
        }

        private void CenterButtons()
        {
            if (InstrumentInertiaCalibrationHandler != null)
            {
                // Accept takes the action slot while acceptance is pending; otherwise continue
                // does.
                PanelHelper.CenterActionAndCancelButtons(
                    InstrumentInertiaCalibrationHandler.IsWaitingForAccept ? acceptButton : continueButton, cancelButton,
                    buttonsPanel, ref _spaceBetweenButtons);
            }
        }

        private void DisposeMain()
        {
            if (InstrumentInertiaCalibrationHandler != null)
            {
                // Unsubscribes before the reference is dropped, so later state changes no longer
                // reach this control.
                InstrumentInertiaCalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
                InstrumentInertiaCalibrationHandler = null;
            }

            if (Instrument != null)
            {
                Instrument.RunStateChanged -= Instrument_RunStateChanged;
            }

            if (ScalarPanelHelper != null)
            {
                ScalarPanelHelper.Dispose();
                ScalarPanelHelper = null;
            }

            Handler = null;

            // Clears the status panel reference that OnThisLoad set.
            AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = null;
        }

        private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // Notifications that leave the state unchanged are ignored.
            if (e.OldState != e.NewState)
            {
                if (InvokeRequired)
                {
                    // Posts the work to the UI thread with the two states taken from the event
                    // arguments.
                    BeginInvoke(new MethodInvoker(() => ProcessCalibrationStateChanged(e.OldState, e.NewState)));
                }
                else
                {
                    ProcessCalibrationStateChanged(e.OldState, e.NewState);
                }
            }
        }
        private void ProcessCalibrationStateChanged(CalibratingState oldState, CalibratingState newState)
        {
            // Reads Handler once, so the null check and the calls below use the same reference.
            var handler = Handler;
            if (handler != null)
            {
                // Returning to NotCalibrating from any other state (for example Completed to
                // NotCalibrating), or reaching Aborted, closes the panel without updating buttons
                // or reporting to the handler.
                if ((oldState != CalibratingState.NotCalibrating && newState == CalibratingState.NotCalibrating) ||
                    newState == CalibratingState.Aborted)
                {
                    handler.PopPanel();
                }
                else
                {
                    UpdateControls();
                    // The handler receives the previous state together with the title.
                    handler.HandleStateChanged(_titleText, oldState);

                    if (newState == CalibratingState.Completed)
                    {
                        // A completed calibration is reported first and only then closes the
                        // panel.
                        handler.PopPanel();
                    }
                }
            }
        }

        private void OnThisLoad(object sender, System.EventArgs e)
        {
            // Drawing stays suspended while handlers and helpers are connected, and resumes at the
            // end of the method.
            AsphaltUtilities.SuspendDrawing(this);
            if (Handler != null)
            {
                InstrumentInertiaCalibrationHandler = Handler.GetCalibrationHandler();
                CheckParameter.ForAsFailure(InstrumentInertiaCalibrationHandler, $"{nameof(InstrumentInertiaCalibrationHandler)} as {nameof(ICalibrationBase)}");

                if (InstrumentInertiaCalibrationHandler != null)
                {
                    InstrumentInertiaCalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
                    inertiaCalibrationControl.CalibrationHandler = InstrumentInertiaCalibrationHandler;
                    AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.CalibrationBase = InstrumentInertiaCalibrationHandler;

                    ScalarPanelHelper = PanelHelper.InitializePanelHelper(tableLayoutPanel1, InstrumentInertiaCalibrationHandler.ScalarPool, this, null, false, true);
                }

                // Subscribed even when no wrapper was obtained, so run-state changes still refresh
                // the buttons.
                Instrument.RunStateChanged += Instrument_RunStateChanged;
            }

            // Runs whether or not Handler is set, so the buttons match the starting state.
            UpdateControls();
            AsphaltUtilities.ResumeDrawing(this);
        }

        private void continueButton_Click(object sender, System.EventArgs e)
        {
            if (Handler != null)
            {
                // The control's timer starts before the handler is asked to continue.
                inertiaCalibrationControl.StartTimer();
                Handler.Continue();
            }
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            Handler?.Cancel();
        }

        private void acceptButton_Click(object sender, System.EventArgs e)
        {
            Handler?.AcceptCalibration();
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            var button = sender as Button;
            // Only a visible Button sender changes colour; any other sender is ignored.
            if (button != null && button.Visible)
                button.ForeColor = MainAsphaltForm.HoverButtonColor;
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            var button = sender as Button;
            if (button != null && button.Visible)
                button.ForeColor = MainAsphaltForm.PrimaryButtonColor;
        }

        private void Instrument_RunStateChanged(object sender, RunStateEventArgs e)
        {
            if (InvokeRequired)
            {
                // Calls itself again on the UI thread with the same arguments.
                BeginInvoke(new MethodInvoker(() => Instrument_RunStateChanged(sender, e)));
            }
            else
            {
                // Handler is null after DisposeMain, so run-state events that arrive late do
                // nothing.
                if (Handler != null)
                {
                    UpdateControls();
                }
            }
        }

        private void PanelSizeChanged(object sender, EventArgs e)
        {
            CenterButtons();
        }
    }
}
