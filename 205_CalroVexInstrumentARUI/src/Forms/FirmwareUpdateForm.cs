/*
 * Fills a drop-down with the handler's available versions, starts either a firmware or a
 * touchscreen update on the handler, and follows its progress through StatusChanged events. Two
 * flags tie the steps together: _busy is set when an update starts and cleared when the handler
 * reports Completed or Idle, and while it is set all inputs are disabled and the form refuses to
 * close. _updateStarted is set on the first start, never cleared, and decides the dialog result.
 * The event subscription made in the constructor is removed in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Lets the user pick one of the available firmware versions and sends it to the instrument
    /// (and the touchscreen update when the handler has one), showing the handler's progress. The
    /// handler runs the transfer on its own thread and reports through StatusChanged. The dialog
    /// returns Cancel when nothing was sent, and OK once an update has been started.
    /// </summary>
    internal class FirmwareUpdateForm : Form
    {
        private readonly IFirmwareUpdateHandler _handler;

        private readonly ComboBox _versionComboBox;

        private readonly Label _statusLabel;

        private readonly ProgressBar _progressBar;

        private readonly Button _updateButton;

        private readonly Button _touchscreenButton;

        private readonly Button _closeButton;

        /// <summary>
        /// Set by Start and never reset, so a failed update still makes the dialog return OK.
        /// </summary>
        private bool _updateStarted;

        /// <summary>
        /// True from Start until the handler reports Completed or Idle.
        /// </summary>
        private bool _busy;

        public FirmwareUpdateForm(IFirmwareUpdateHandler handler)
        {
            _handler = handler;

            var versionLabel = new Label();
            _versionComboBox = new ComboBox();
            _statusLabel = new Label();
            _progressBar = new ProgressBar();
            _updateButton = new Button();
            _touchscreenButton = new Button();
            _closeButton = new Button();
            SuspendLayout();

            versionLabel.Location = new Point(12, 15);
            versionLabel.Size = new Size(110, 20);
            versionLabel.Text = "Firmware version:";

            _versionComboBox.Location = new Point(128, 12);
            _versionComboBox.Size = new Size(180, 21);
            _versionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            _statusLabel.Location = new Point(12, 44);
            _statusLabel.Size = new Size(296, 40);

            _progressBar.Location = new Point(12, 88);
            _progressBar.Size = new Size(296, 18);

            _updateButton.Location = new Point(12, 118);
            _updateButton.Size = new Size(90, 23);
            _updateButton.Text = "Update";
            _updateButton.Click += UpdateButtonClick;

            _touchscreenButton.Location = new Point(108, 118);
            _touchscreenButton.Size = new Size(119, 23);
            _touchscreenButton.Text = "Update Touchscreen";
            _touchscreenButton.Click += TouchscreenButtonClick;

            _closeButton.Location = new Point(233, 118);
            _closeButton.Size = new Size(75, 23);
            _closeButton.Text = "Close";
            _closeButton.Click += CloseButtonClick;

            ClientSize = new Size(320, 153);
            Controls.Add(versionLabel);
            Controls.Add(_versionComboBox);
            Controls.Add(_statusLabel);
            Controls.Add(_progressBar);
            Controls.Add(_updateButton);
            Controls.Add(_touchscreenButton);
            Controls.Add(_closeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FirmwareUpdateForm";
            Text = "Firmware Update";
            ResumeLayout(false);

            foreach (var version in _handler.GetAvailableVersions())
            {
                _versionComboBox.Items.Add(version);
            }
            // The desired version is preselected when it is one of the available ones.
            var desiredIndex = _versionComboBox.Items.IndexOf(_handler.DesiredFirmwareVersion);
            // IndexOf matches with Equals on the boxed items, so the desired version must equal an
            // item of the same type; when it is absent the last item is selected, and with no
            // items nothing is.
            if (desiredIndex >= 0)
            {
                _versionComboBox.SelectedIndex = desiredIndex;
            }
            else if (_versionComboBox.Items.Count > 0)
            {
                _versionComboBox.SelectedIndex = _versionComboBox.Items.Count - 1;
            }

            _touchscreenButton.Visible = _handler.HasTouchscreenUpdate;
            _statusLabel.Text = _handler.HasTouchscreenUpdate
                                    ? "Touchscreen version available: " + _handler.NewTouchscreenVersion
                                    : string.Empty;
            _handler.StatusChanged += HandlerStatusChanged;
            UpdateButtons();
        }

        private void UpdateButtonClick(object sender, EventArgs e)
        {
            // The list can be empty, in which case UpdateButtons has already disabled the Update
            // button.
            if (_versionComboBox.SelectedItem == null)
            {
                return;
            }

            // Start runs before the handler call so the inputs are disabled before the handler can
            // report any status.
            Start();
            // The cast requires the items returned by GetAvailableVersions to be boxed int values.
            _handler.Update((int)_versionComboBox.SelectedItem);
        }

        private void TouchscreenButtonClick(object sender, EventArgs e)
        {
            Start();
            _handler.UpdateTouchscreen();
        }

        private void Start()
        {
            _updateStarted = true;
            _busy = true;
            _statusLabel.Text = string.Empty;
            UpdateButtons();
        }

        private void CloseButtonClick(object sender, EventArgs e)
        {
            DialogResult = _updateStarted ? DialogResult.OK : DialogResult.Cancel;
        }

        private void HandlerStatusChanged(object sender, FirmwareUpdateEventArgs e)
        {
            // The handler reports from its own thread.
            if (InvokeRequired)
            {
                // Re-posts the same call onto the form's thread without waiting, and the rest of
                // the method then runs there.
                BeginInvoke(new EventHandler<FirmwareUpdateEventArgs>(HandlerStatusChanged), sender, e);
                return;
            }

            // A posted call can arrive after the form has closed and been disposed, so it does
            // nothing then.
            if (IsDisposed)
            {
                return;
            }

            if (!string.IsNullOrEmpty(e.TextToDisplay))
            {
                _statusLabel.Text = e.TextToDisplay;
            }
            // Progress in percent, capped at 100 and skipped when the total is zero or less, so
            // there is no division by zero; for example 512 of 2048 bytes gives 512 * 100 / 2048 =
            // 25.
            if (e.TotalBytes > 0)
            {
                _progressBar.Value = (int)Math.Min(100, e.BytesSent * 100 / e.TotalBytes);
            }

            // Completed ends a successful update; Idle after a start means the update stopped
            // and the fail reason is shown.
            if (e.Status == FirmwareUpdateState.Completed)
            {
                _busy = false;
                _progressBar.Value = 100;
            }
            else if (e.Status == FirmwareUpdateState.Idle)
            {
                _busy = false;
                // Idle with no error leaves the last status text in place.
                if (!_handler.FailReason.IsNoError)
                {
                    _statusLabel.Text = "Update failed: " + _handler.FailReason.DisplayText;
                }
            }

            UpdateButtons();
        }

        /// <summary>
        /// Every input is locked while busy; Update also needs at least one version in the list.
        /// </summary>
        private void UpdateButtons()
        {
            _versionComboBox.Enabled = !_busy;
            _updateButton.Enabled = !_busy && _versionComboBox.Items.Count > 0;
            _touchscreenButton.Enabled = !_busy;
            _closeButton.Enabled = !_busy;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog stays open while the transfer runs.
            if (_busy)
            {
                // Cancelling here blocks every way of closing, including the title bar button.
                e.Cancel = true;
            }
            else if (DialogResult != DialogResult.OK && _updateStarted)
            {
                // Closing by the title bar after an update has started still returns OK, the same
                // as the Close button.
                DialogResult = DialogResult.OK;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the subscription made in the constructor so the handler no longer calls
                // into this form.
                _handler.StatusChanged -= HandlerStatusChanged;
            }
            base.Dispose(disposing);
        }
    }
}
