/*
 * Collects the local reply to a touchscreen mode-switch request in a modal dialog. A one-second
 * timer starts on Shown and counts down. Accept, Reject, or the countdown reaching zero calls
 * Reply, which runs once: it disables both answer buttons and awaits the handler. The handler's
 * state events are marshalled to the UI thread, where they update the prompt and close with OK on
 * Complete. _running and the Accept button's Enabled flag together tell OnFormClosing whether the
 * dialog may close. Because ControlBox is off, Close becomes the way out once the reply has
 * finished.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Asks the local user to accept or reject a mode switch requested at the instrument
    /// touchscreen. Without an answer within the decision time the request is accepted, so the
    /// user at the instrument gets the mode asked for. The reply is sent through the handler, which
    /// then waits for the touchscreen to confirm; the dialog closes with OK once that completes.
    /// When the confirmation times out or the modes differ, the local mode from before the request
    /// is restored and the user closes the dialog.
    /// </summary>
    internal class RheoGuideReplySwitchModeRequestForm : Form
    {
        private readonly RheoGuideModeSwitchRequestHandler _handler;

        private readonly Label _promptLabel;

        private readonly Label _countdownLabel;

        private readonly Button _acceptButton;

        private readonly Button _rejectButton;

        private readonly Button _closeButton;

        /// <summary>
        /// This is a WinForms timer, so Tick runs on the UI thread and can touch controls. A 1000
        /// ms interval makes each tick one second of the countdown.
        /// </summary>
        private readonly Timer _timer;

        /// <summary>
        /// Seconds left before the request is accepted automatically. For example, 10 shows "10
        /// seconds" on Shown; the ninth tick shows 1 and the tenth tick reaches 0 and accepts.
        /// </summary>
        private int _secondsLeft;

        /// <summary>
        /// True only while HandleSwitchModeRequestAsync is being awaited.
        /// </summary>
        private bool _running;

        public RheoGuideReplySwitchModeRequestForm(RheoGuideModeSwitchRequestHandler handler, int waitForLocalUserDecisionSec)
        {
            _handler = handler;
            _secondsLeft = waitForLocalUserDecisionSec;

            // Any target mode other than RheoGuide is shown as TRIOS.
            var modeName = _handler.TargetMode == RheoGuideControlMode.RheoGuide ? "RheoGuide" : "TRIOS";

            _promptLabel = new Label();
            _countdownLabel = new Label();
            _acceptButton = new Button();
            _rejectButton = new Button();
            _closeButton = new Button();
            _timer = new Timer();
            SuspendLayout();

            _promptLabel.Location = new Point(12, 12);
            _promptLabel.Size = new Size(296, 40);
            _promptLabel.Text = "The instrument touchscreen asks to switch to " + modeName + " mode. Do you accept?";

            _countdownLabel.Location = new Point(12, 56);
            _countdownLabel.Size = new Size(296, 20);

            _acceptButton.Location = new Point(71, 84);
            _acceptButton.Size = new Size(75, 23);
            _acceptButton.Text = "Accept";
            _acceptButton.Click += AcceptButtonClick;

            _rejectButton.Location = new Point(152, 84);
            _rejectButton.Size = new Size(75, 23);
            _rejectButton.Text = "Reject";
            _rejectButton.Click += RejectButtonClick;

            _closeButton.Location = new Point(233, 84);
            _closeButton.Size = new Size(75, 23);
            _closeButton.Text = "Close";
            // Close is enabled only when Reply finishes, whatever its outcome.
            _closeButton.Enabled = false;
            _closeButton.Click += CloseButtonClick;

            _timer.Interval = 1000;
            _timer.Tick += TimerTick;

            ClientSize = new Size(320, 119);
            Controls.Add(_promptLabel);
            Controls.Add(_countdownLabel);
            Controls.Add(_acceptButton);
            Controls.Add(_rejectButton);
            Controls.Add(_closeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // There is no title-bar close box, so the buttons are the only way out.
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "RheoGuideReplySwitchModeRequestForm";
            Text = "Switch to " + modeName + " Mode";
            Shown += FormShown;
            ResumeLayout(false);

            // Subscribed here rather than on Shown, so state reports are received for the whole
            // life of the form; Dispose removes the handler.
            _handler.HandleSwitchModeRequestStateChanged += HandlerStateChanged;
        }

        private void FormShown(object sender, EventArgs e)
        {
            UpdateCountdown();
            // The countdown starts only once the dialog is visible.
            _timer.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            _secondsLeft--;
            // Using <= also catches a starting value of zero or less, which then accepts on the
            // first tick.
            if (_secondsLeft <= 0)
            {
                // Reply stops the timer first, so the automatic accept happens only once.
                Reply(RheoGuideModeSwitchResponseType.Accepted);
            }
            else
            {
                UpdateCountdown();
            }
        }

        private void UpdateCountdown()
        {
            _countdownLabel.Text = "The request is accepted in " + _secondsLeft + " seconds.";
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            Reply(RheoGuideModeSwitchResponseType.Accepted);
        }

        private void RejectButtonClick(object sender, EventArgs e)
        {
            Reply(RheoGuideModeSwitchResponseType.Rejected);
        }

        private async void Reply(RheoGuideModeSwitchResponseType responseType)
        {
            // Stopping the timer and disabling both buttons before the await means no pending tick
            // or second click can start another reply. Reply is async void, so its exceptions must
            // be caught here.
            _timer.Stop();
            _acceptButton.Enabled = false;
            _rejectButton.Enabled = false;
            _countdownLabel.Text = string.Empty;
            _running = true;
            try
            {
                // State events can arrive during this await. On Complete they close the dialog
                // with OK, which OnFormClosing lets through even though _running is still true.
                await _handler.HandleSwitchModeRequestAsync(responseType);
            }
            catch (Exception ex)
            {
                // The form may already be disposed when the await resumes, so controls are touched
                // only if it is not.
                if (!IsDisposed)
                {
                    _promptLabel.Text = "The reply could not be sent: " + ex.Message;
                }
            }
            finally
            {
                _running = false;
                if (!IsDisposed)
                {
                    // After a timeout, a mismatch or an exception, Close becomes the exit. On
                    // Complete the dialog has already closed.
                    _closeButton.Enabled = true;
                }
            }
        }

        private void HandlerStateChanged(object sender, RheoGuideHandleSwitchModeRequestState state)
        {
            // The handler reports from a worker thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<RheoGuideHandleSwitchModeRequestState>(HandlerStateChanged), sender, state);
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            switch (state)
            {
                case RheoGuideHandleSwitchModeRequestState.WaitingForRemoteConfirmation:
                    _promptLabel.Text = "Waiting for the instrument touchscreen to confirm the mode...";
                    break;
                case RheoGuideHandleSwitchModeRequestState.Complete:
                    _promptLabel.Text = "The mode switch is complete.";
                    DialogResult = DialogResult.OK;
                    break;
                case RheoGuideHandleSwitchModeRequestState.WaitingForRemoteConfirmationTimeout:
                    // The local mode is put back before the message reports it; the dialog then
                    // waits for Close.
                    _handler.RevertLocalControlMode();
                    _promptLabel.Text = "The instrument touchscreen did not confirm the mode. The previous mode has been restored.";
                    break;
                case RheoGuideHandleSwitchModeRequestState.WaitingForRemoteConfirmationModeMismatch:
                    _handler.RevertLocalControlMode();
                    _promptLabel.Text = "The instrument touchscreen reports a different mode. The previous mode has been restored.";
                    break;
            }
        }

        private void CloseButtonClick(object sender, EventArgs e)
        {
            // Cancel tells the caller the switch did not complete.
            DialogResult = DialogResult.Cancel;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog stays open until the user has answered and the reply has finished.
            if ((_running || _acceptButton.Enabled) && DialogResult != DialogResult.OK)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _handler.HandleSwitchModeRequestStateChanged -= HandlerStateChanged;
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
