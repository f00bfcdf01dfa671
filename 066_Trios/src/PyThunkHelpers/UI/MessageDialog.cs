using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.UI;

namespace Trios.PyThunkHelpers.UI
{
    /// <summary>
    /// Modeless window a script uses to show a message while it keeps running. The text can be
    /// replaced while the window is open. Ctrl+C in the window stops the running script, as in the
    /// other script windows, and raises ScriptForceTerminated.
    /// </summary>
    public class MessageDialog : Form
    {
        private readonly TextBox _messageText = new TextBox();

        /// <summary>
        /// Raised after Ctrl+C has stopped the running script.
        /// </summary>
        public event EventHandler ScriptForceTerminated;

        public MessageDialog(string title, string text)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            KeyPreview = true;
            ClientSize = new Size(400, 160);

            _messageText.Multiline = true;
            _messageText.ReadOnly = true;
            _messageText.BorderStyle = BorderStyle.None;
            _messageText.BackColor = SystemColors.Control;
            _messageText.ScrollBars = ScrollBars.Vertical;
            _messageText.Dock = DockStyle.Fill;
            _messageText.TabStop = false;
            Padding = new Padding(12);
            Controls.Add(_messageText);

            SetMessageText(text);
            KeyPress += MessageDialog_KeyPress;
        }

        /// <summary>
        /// Replaces the shown text; callable from any thread.
        /// </summary>
        public void SetMessageText(string text)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => SetMessageText(text)));
                return;
            }
            _messageText.Text = text ?? string.Empty;
        }

        private void MessageDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Ctrl+C
            if (e.KeyChar == (char)3)
            {
                e.Handled = true;
                ScriptKiller.SendStop();
                ScriptForceTerminated?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
