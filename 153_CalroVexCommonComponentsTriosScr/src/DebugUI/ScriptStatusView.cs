using System;
using System.IO;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TriosScripting.DebugUI
{
    /// <summary>
    /// Status strip for the script that is running: shows the script's file name and its run
    /// state as the script status indicator's host reports them, with a button that stops the
    /// script. The host is read again each time the view is shown, so a new script is picked up.
    /// </summary>
    public class ScriptStatusView : UserControl
    {
        private readonly Label _statusLabel = new Label();
        private readonly Button _stopButton = new Button();
        private IPythonScriptHost _host;

        public ScriptStatusView()
        {
            _statusLabel.Dock = DockStyle.Fill;
            _statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            _stopButton.Text = "Stop";
            _stopButton.Dock = DockStyle.Right;
            _stopButton.Click += StopButton_Click;

            Controls.Add(_statusLabel);
            Controls.Add(_stopButton);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                AttachHost(ScriptStatusIndicator.Instance().Host);
        }

        private void AttachHost(IPythonScriptHost host)
        {
            if (_host != null)
                _host.RunStateChanged -= Host_RunStateChanged;
            _host = host;
            if (_host != null)
                _host.RunStateChanged += Host_RunStateChanged;
            ShowState(_host?.DebugState ?? ScriptDebugState.Idle);
        }

        private void Host_RunStateChanged(object sender, ScriptDebugState state)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(new Action(() => ShowState(state)));
            else
                ShowState(state);
        }

        private void ShowState(ScriptDebugState state)
        {
            string name = _host != null && !string.IsNullOrEmpty(_host.FileName) ? Path.GetFileName(_host.FileName) : string.Empty;
            _statusLabel.Text = string.IsNullOrEmpty(name) ? state.ToString() : name + ": " + state;
            _stopButton.Enabled = _host != null && state != ScriptDebugState.Idle && state != ScriptDebugState.Invalid;
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            _host?.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _host != null)
            {
                _host.RunStateChanged -= Host_RunStateChanged;
                _host = null;
            }
            base.Dispose(disposing);
        }
    }
}
