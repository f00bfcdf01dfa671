/*
 * Builds a shared dialog for submersion-clamp activities, plus two subclasses that only supply
 * their texts and form name. The base subscribes to the handler's state events in its constructor.
 * Start calls Perform, and every state change, marshalled to the UI thread, goes through
 * UpdateControls. UpdateControls derives the message and the Cancel/Close button from the
 * handler's flags. Both the button and closing the form request a cancel while the activity runs
 * and AllowCancel is true; closing stays blocked until IsRunning is false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;

namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Runs one submersion-clamp activity: the user starts it, the form shows the handler's state
    /// while it runs and offers Cancel where the handler allows it, then Close once it has ended.
    /// </summary>
    internal class SubmersionClampsWizardFormBase : Form
    {
        private readonly CalroVex.CommonComponents.InstrumentAR.IActivityHandler _handler;

        /// <summary>
        /// Replaces the "Running..." text once the handler reports success.
        /// </summary>
        private readonly string _finishText;

        private readonly Label _textLabel;

        private readonly Button _startButton;

        private readonly Button _cancelButton;

        protected SubmersionClampsWizardFormBase(IInstrumentAr instrument,
                                                 CalroVex.CommonComponents.InstrumentAR.IActivityHandler handler,
                                                 string welcomeText, string finishText)
        {
            _handler = handler;
            _finishText = finishText;

            _textLabel = new Label();
            _startButton = new Button();
            _cancelButton = new Button();
            SuspendLayout();

            _textLabel.Location = new Point(12, 12);
            _textLabel.Size = new Size(376, 90);
            _textLabel.Text = welcomeText;

            _startButton.Location = new Point(232, 112);
            _startButton.Size = new Size(75, 23);
            _startButton.Text = "Start";
            _startButton.Click += StartButtonClick;

            _cancelButton.Location = new Point(313, 112);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += CancelButtonClick;

            ClientSize = new Size(400, 147);
            Controls.Add(_textLabel);
            Controls.Add(_startButton);
            Controls.Add(_cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);

            // The subscription stays in place until Dispose removes it.
            _handler.ActivityStateChanged += HandlerActivityStateChanged;
        }

        private void StartButtonClick(object sender, EventArgs e)
        {
            // Start is never re-enabled, so a finished activity cannot be rerun from the same
            // dialog.
            _startButton.Enabled = false;
            _textLabel.Text = "Running...";
            _handler.Perform();
            // Called right after Perform, so the button reflects the handler's state even if no
            // state event has arrived yet.
            UpdateControls();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            // While the activity runs without AllowCancel, a click does nothing; UpdateControls
            // also disables the button in that case.
            if (_handler.IsRunning)
            {
                if (_handler.AllowCancel)
                {
                    _handler.Cancel();
                }
            }
            else
            {
                // When the activity is not running, the button closes the dialog, both before
                // Start (when it still reads Cancel) and after the end.
                Close();
            }
        }

        private void HandlerActivityStateChanged(object sender, ActivityStateChangedEventArgs e)
        {
            // The handler may report from a worker thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<ActivityStateChangedEventArgs>(HandlerActivityStateChanged), sender, e);
                return;
            }

            if (!IsDisposed)
            {
                UpdateControls();
            }
        }

        private void UpdateControls()
        {
            // While the activity is still running, none of these checks match and the text stays
            // "Running...".
            if (_handler.IsCompletedSuccessfully)
            {
                _textLabel.Text = _finishText;
            }
            else if (_handler.IsAborted)
            {
                _textLabel.Text = "The operation was cancelled.";
            }
            else if (_handler.IsFailed)
            {
                _textLabel.Text = "The operation failed: " + _handler.FailReason.DisplayText;
            }

            // For example, running with AllowCancel false gives a disabled Cancel button, and a
            // finished activity gives an enabled Close.
            _cancelButton.Text = _handler.IsRunning ? "Cancel" : "Close";
            _cancelButton.Enabled = !_handler.IsRunning || _handler.AllowCancel;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The activity is cancelled where possible; the dialog stays open until it stops.
            if (_handler.IsRunning)
            {
                if (_handler.AllowCancel)
                {
                    _handler.Cancel();
                }
                // Closing is refused even when cancelling is not allowed, so a non-cancellable
                // activity keeps the dialog open until it ends.
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _handler.ActivityStateChanged -= HandlerActivityStateChanged;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Zeroes the gap with the submersion clamps fitted.
    /// </summary>
    internal class SubmersionClampsZeroGapWizardForm : SubmersionClampsWizardFormBase
    {
        /// <summary>
        /// Supplies only the zero-gap texts; the base class runs the handler.
        /// </summary>
        public SubmersionClampsZeroGapWizardForm(IInstrumentAr instrument,
                                                 CalroVex.CommonComponents.InstrumentAR.IActivityHandler handler)
            : base(instrument, handler,
                   "This wizard zeroes the gap with the submersion clamps fitted. Press Start to begin.",
                   "The zero gap has completed.")
        {
            Name = "SubmersionClampsZeroGapWizardForm";
        }
    }

    /// <summary>
    /// Loads a sample into the submersion clamps.
    /// </summary>
    internal class SubmersionClampsSampleLoadWizardForm : SubmersionClampsWizardFormBase
    {
        /// <summary>
        /// The sample-load handler is passed to the base as its IActivityHandler, so it follows the
        /// same Start, Cancel and Close flow.
        /// </summary>
        public SubmersionClampsSampleLoadWizardForm(IInstrumentAr instrument, ISubmersionClampsSampleLoadHandler handler)
            : base(instrument, handler,
                   "This wizard loads the sample into the submersion clamps. Press Start to begin.",
                   "The sample has been loaded.")
        {
            Name = "SubmersionClampsSampleLoadWizardForm";
        }
    }
}
