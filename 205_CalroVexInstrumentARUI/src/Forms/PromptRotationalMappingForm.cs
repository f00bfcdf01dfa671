/*
 * Shows a modal dialog that offers to rotationally map the current geometry. If the instrument
 * supplies no ICalibrationBase handler, Map stays disabled and Skip closes with No. With a
 * handler, Map starts the mapping through the embedded control. The handler's state events,
 * marshalled to the UI thread, decide what happens next: Completed closes the dialog with Yes, and
 * Failed or either abort state re-enables Map. While a mapping runs, Skip and any close attempt
 * only cancel it and keep the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.InstrumentARUI.Panels;

namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Tells the user the current geometry has no rotational mapping and offers to run it now. The
    /// dialog returns Yes only when the mapping completed; Skip returns No.
    /// </summary>
    internal class PromptRotationalMappingForm : Form
    {
        /// <summary>
        /// Null when the instrument returns no handler or one that is not an ICalibrationBase, so
        /// every later use checks it first.
        /// </summary>
        private readonly ICalibrationBase _handler;

        private readonly RotationalMappingControl _mappingControl;

        private readonly Button _mapButton;

        private readonly Button _skipButton;

        public PromptRotationalMappingForm(IInstrumentAr instrument)
        {
            // The instrument shares one rotational mapping handler, so this form never disposes it.
            _handler = instrument.GetHandler(ArMenuCommands.ArRotationalMapping) as ICalibrationBase;

            var promptLabel = new Label();
            _mappingControl = new RotationalMappingControl { DoHideOptions = true };
            _mapButton = new Button();
            _skipButton = new Button();
            SuspendLayout();

            promptLabel.Location = new Point(12, 12);
            promptLabel.Size = new Size(416, 36);
            promptLabel.Text = "The current geometry has not been rotationally mapped. Press Map to map it now, or Skip to continue without mapping.";

            _mappingControl.Location = new Point(12, 52);
            _mappingControl.Size = new Size(416, 200);

            _mapButton.Location = new Point(272, 262);
            _mapButton.Size = new Size(75, 23);
            _mapButton.Text = "Map";
            _mapButton.Click += MapButtonClick;

            _skipButton.Location = new Point(353, 262);
            _skipButton.Size = new Size(75, 23);
            _skipButton.Text = "Skip";
            _skipButton.Click += SkipButtonClick;

            ClientSize = new Size(440, 297);
            Controls.Add(promptLabel);
            Controls.Add(_mappingControl);
            Controls.Add(_mapButton);
            Controls.Add(_skipButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PromptRotationalMappingForm";
            ResumeLayout(false);

            // The control runs the mapping through this handler, while the form only listens for
            // state changes to choose the dialog result.
            if (_handler != null)
            {
                _mappingControl.CalibrationHandler = _handler;
                _handler.CalibrationStateChanged += HandlerCalibrationStateChanged;
            }
            // Without a handler Map never becomes enabled, so Skip is the only way out.
            _mapButton.Enabled = _handler != null;
        }

        private void MapButtonClick(object sender, EventArgs e)
        {
            // Map stays disabled until the handler reports Failed, UserAborted or Aborted, so a
            // second click cannot start a second mapping while one runs.
            _mapButton.Enabled = false;
            _mappingControl.StartCalibration();
        }

        private void SkipButtonClick(object sender, EventArgs e)
        {
            // While mapping runs, Skip only cancels and leaves DialogResult unset, so the dialog
            // stays open. Once the handler has stopped, the user presses Skip again to close with
            // No.
            if (_handler != null && _handler.IsCalibrating)
            {
                _mappingControl.CancelCalibration();
            }
            else
            {
                DialogResult = DialogResult.No;
            }
        }

        private void HandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
        {
            // The handler may report from a worker thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<CalibrationStateChangedEventArgs>(HandlerCalibrationStateChanged), sender, e);
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            // Any other state leaves the buttons and the result unchanged.
            switch (e.NewState)
            {
                case CalibratingState.Completed:
                    // Setting DialogResult on a modal form closes it, so this is the only place
                    // Yes is returned.
                    DialogResult = DialogResult.Yes;
                    break;
                case CalibratingState.Failed:
                case CalibratingState.UserAborted:
                case CalibratingState.Aborted:
                    // The user may try again or skip.
                    _mapButton.Enabled = true;
                    break;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A running mapping is cancelled first; the dialog closes once it has stopped.
            if (_handler != null && _handler.IsCalibrating)
            {
                _mappingControl.CancelCalibration();
                // The caller never gets the dialog back while a mapping is still running. After
                // the cancel, the handler reports an abort state and a second close attempt goes
                // through.
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _handler != null)
            {
                // Unsubscribes and detaches the control so the shared handler, which outlives this
                // form, stops calling into it.
                _handler.CalibrationStateChanged -= HandlerCalibrationStateChanged;
                _mappingControl.CalibrationHandler = null;
            }
            base.Dispose(disposing);
        }
    }
}
