/*
 * Runs a mode switch started from the PC as soon as the dialog is first shown. FormShown
 * subscribes to the handler's state events, starts a half-second timer that fills the progress bar
 * with elapsed seconds, and awaits SwitchModeAsync. State events are marshalled to the UI thread,
 * where they set the status text, revert the local mode when confirmation fails, and close with OK
 * on Complete. _running blocks closing until the await ends; after that, Close is enabled and
 * returns Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Runs a RheoGuide/TRIOS mode switch started from the PC: asks the touchscreen for
    /// authorization and waits for its confirmation, showing each state. The dialog closes with OK
    /// when the switch completes; on failure it shows the reason and the user closes it (Cancel).
    /// A failure after the local side has switched restores the mode from before the switch.
    /// </summary>
    internal class RheoGuideSwitchModeForm : Form
    {
        private readonly RheoGuideModeSwitchHandler _handler;

        private readonly Label _statusLabel;

        private readonly ProgressBar _progressBar;

        private readonly Button _closeButton;

        /// <summary>
        /// This is a WinForms timer, so its ticks run on the UI thread; it only refreshes the
        /// progress bar.
        /// </summary>
        private readonly Timer _timer;

        /// <summary>
        /// Set when the switch starts; the bar measures whole seconds from this moment.
        /// </summary>
        private DateTime _startTime;

        /// <summary>
        /// True only while SwitchModeAsync is being awaited.
        /// </summary>
        private bool _running;

        public RheoGuideSwitchModeForm(RheoGuideModeSwitchHandler handler)
        {
            _handler = handler;

            _statusLabel = new Label();
            _progressBar = new ProgressBar();
            _closeButton = new Button();
            _timer = new Timer();
            SuspendLayout();

            _statusLabel.Location = new Point(12, 12);
            _statusLabel.Size = new Size(296, 40);

            _progressBar.Location = new Point(12, 56);
            _progressBar.Size = new Size(296, 18);
            // Math.Max keeps the maximum at least 1 even when TotalTimeSec is zero or negative.
            // For example, a value of 30 fills the bar after 30 seconds.
            _progressBar.Maximum = Math.Max(1, _handler.TotalTimeSec);

            _closeButton.Location = new Point(233, 84);
            _closeButton.Size = new Size(75, 23);
            _closeButton.Text = "Close";
            _closeButton.Enabled = false;
            _closeButton.Click += CloseButtonClick;

            _timer.Interval = 500;
            _timer.Tick += TimerTick;

            ClientSize = new Size(320, 119);
            Controls.Add(_statusLabel);
            Controls.Add(_progressBar);
            Controls.Add(_closeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "RheoGuideSwitchModeForm";
            Text = _handler.TargetMode == RheoGuideControlMode.RheoGuide
                       ? "Switching to RheoGuide Mode"
                       : "Switching to TRIOS Mode";
            Shown += FormShown;
            ResumeLayout(false);
        }

        private async void FormShown(object sender, EventArgs e)
        {
            // The subscription is made just before the switch starts, so every state it reports is
            // received; Dispose removes it.
            _handler.SwitchModeStateChanged += HandlerSwitchModeStateChanged;
            _running = true;
            _startTime = DateTime.Now;
            _timer.Start();
            try
            {
                // Complete arrives through the state event and closes the dialog with OK while
                // _running is still true.
                await _handler.SwitchModeAsync();
            }
            catch (Exception ex)
            {
                // FormShown is async void, so an exception from the switch must be caught here.
                // Its message replaces whatever status a state event last showed.
                _statusLabel.Text = "The mode switch failed: " + ex.Message;
            }
            finally
            {
                _running = false;
                // The timer stops in every outcome, so the bar stays at the last elapsed value.
                _timer.Stop();
                // The form may already be disposed when the await resumes, for example after the
                // OK close.
                if (!IsDisposed)
                {
                    _closeButton.Enabled = true;
                }
            }
        }

        private void HandlerSwitchModeStateChanged(object sender, RheoGuideSwitchModeState state)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<RheoGuideSwitchModeState>(HandlerSwitchModeStateChanged), sender, state);
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            // Any state not listed leaves the status text unchanged.
            switch (state)
            {
                case RheoGuideSwitchModeState.WaitingForAuthorization:
                    _statusLabel.Text = "Waiting for authorization from the instrument touchscreen...";
                    break;
                case RheoGuideSwitchModeState.Accepted:
                    _statusLabel.Text = "The switch was accepted. Waiting for confirmation...";
                    break;
                case RheoGuideSwitchModeState.Complete:
                    _statusLabel.Text = "The mode switch is complete.";
                    // This is the only place OK is set.
                    DialogResult = DialogResult.OK;
                    break;
                case RheoGuideSwitchModeState.RequestRejected:
                    _statusLabel.Text = "The switch request was rejected at the instrument.";
                    break;
                case RheoGuideSwitchModeState.FailedToSwitchMode:
                    _statusLabel.Text = "The instrument failed to switch mode.";
                    break;
                case RheoGuideSwitchModeState.RequestTimeout:
                case RheoGuideSwitchModeState.RequestUnpairedReply:
                    _statusLabel.Text = "No reply to the switch request was received from the instrument.";
                    break;
                case RheoGuideSwitchModeState.CheckModeTimeout:
                case RheoGuideSwitchModeState.CheckModeUnpairedReply:
                case RheoGuideSwitchModeState.CheckModeMismatch:
                    // The local side had already switched: it goes back to the mode it had before.
                    _handler.RevertLocalControlMode();
                    _statusLabel.Text = "The instrument did not confirm the new mode. The previous mode has been restored.";
                    break;
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // The cast truncates to whole seconds, so 2.7 s gives 2.
            var elapsed = (int)(DateTime.Now - _startTime).TotalSeconds;
            // Clamped because ProgressBar throws when Value exceeds Maximum, and the switch can
            // take longer than TotalTimeSec.
            _progressBar.Value = Math.Min(_progressBar.Maximum, elapsed);
        }

        private void CloseButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog stays open until the switch has finished.
            if (_running && DialogResult != DialogResult.OK)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _handler.SwitchModeStateChanged -= HandlerSwitchModeStateChanged;
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
