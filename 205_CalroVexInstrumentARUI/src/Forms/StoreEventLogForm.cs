using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Forms
{
    /// <summary>
    /// Dialog that asks for the file, stores the whole instrument event log to it and shows the
    /// handler's progress (Reading, Storing, Completed). PerformAll blocks, so it runs on a worker
    /// thread; the button cancels the read while it runs and closes the dialog afterwards.
    /// </summary>
    internal class StoreEventLogForm : Form
    {
        private readonly IStoreEventLog _handler;

        private readonly Label _statusLabel;

        private readonly Button _button;

        private readonly System.Windows.Forms.Timer _timer;

        private Thread _worker;

        public StoreEventLogForm(IStoreEventLog handler)
        {
            _handler = handler;

            _statusLabel = new Label();
            _button = new Button();
            _timer = new System.Windows.Forms.Timer();
            SuspendLayout();

            _statusLabel.Location = new Point(12, 12);
            _statusLabel.Size = new Size(296, 40);
            _statusLabel.TextAlign = ContentAlignment.MiddleLeft;

            _button.Location = new Point(233, 60);
            _button.Size = new Size(75, 23);
            _button.Text = "Cancel";
            _button.Click += ButtonClick;

            _timer.Interval = 250;
            _timer.Tick += TimerTick;

            ClientSize = new Size(320, 95);
            Controls.Add(_statusLabel);
            Controls.Add(_button);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "StoreEventLogForm";
            Text = "Store Event Log";
            Shown += FormShown;
            ResumeLayout(false);
        }

        private void FormShown(object sender, EventArgs e)
        {
            // Nothing is read when there is no handler or the user cancels the file prompt.
            if (_handler == null || !_handler.PromptFileName())
            {
                Close();
                return;
            }

            _statusLabel.Text = _handler.FileName;
            _worker = new Thread(_handler.PerformAll) { Name = "AR Store Event Log", IsBackground = true };
            _worker.Start();
            _timer.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            _statusLabel.Text = _handler.Status + Environment.NewLine + _handler.FileName;
            if (_worker != null && !_worker.IsAlive)
            {
                _timer.Stop();
                _button.Text = "Close";
            }
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            if (_worker != null && _worker.IsAlive)
            {
                _handler.Cancel();
            }
            else
            {
                Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog stays open until the worker has stopped; closing it asks the handler to
            // cancel instead.
            if (_worker != null && _worker.IsAlive)
            {
                _handler.Cancel();
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
