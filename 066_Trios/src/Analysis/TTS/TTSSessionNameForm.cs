/*
 * Dialog that asks for a session name, starting from the given default (empty when null). OK is
 * enabled only while the text holds something other than blanks. For example, "   " disables OK,
 * while "  Run 1 " is allowed and read back as "Run 1".
 */
using System.Windows.Forms;

namespace Trios.Analysis.TTS
{
    /// <summary>Asks for the name of a new time-temperature superposition session.</summary>
    public class TTSSessionNameForm : Form
    {
        private readonly TextBox _textName;

        public TTSSessionNameForm(string defaultSessionName)
        {
            Text = "TTS Session";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Session name:", AutoSize = true });
            _textName = new TextBox { Text = defaultSessionName ?? string.Empty, Width = 300 };
            layout.Controls.Add(_textName);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons);
            Controls.Add(layout);

            AcceptButton = ok;
            CancelButton = cancel;
            // Blank-only text counts as empty, so a name made only of spaces cannot be confirmed.
            _textName.TextChanged += (s, e) => ok.Enabled = _textName.Text.Trim().Length > 0;
            // Sets the starting state for the default text, which was assigned before the change
            // handler was hooked.
            ok.Enabled = _textName.Text.Trim().Length > 0;
        }

        /// <summary>The name entered, without surrounding blanks.</summary>
        public string SessionName => _textName.Text.Trim();
    }
}
