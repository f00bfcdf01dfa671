/*
 * Introductory dialog for a time-temperature superposition session, with a check box to stop
 * showing it. It exposes only the check box state, which the caller reads after the dialog closes
 * with either OK or Cancel. What the caller does with that state is up to the caller.
 */
using System.Windows.Forms;

namespace Trios.Analysis.TTS
{
    /// <summary>
    /// Introduces a time-temperature superposition session; the user may ask not to see it again.
    /// </summary>
    public class TTSWizardForm : Form
    {
        private readonly CheckBox _checkSuppress;

        public TTSWizardForm()
        {
            Text = "Time-Temperature Superposition";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            // A maximum width of 360 with height 0 wraps the text at 360 pixels and lets the label
            // grow as tall as it needs.
            layout.Controls.Add(new Label
            {
                Text = "Choose the reference curve, then shift the other curves onto it to build the master curve.",
                AutoSize = true,
                MaximumSize = new System.Drawing.Size(360, 0)
            });
            _checkSuppress = new CheckBox { Text = "Do not show this again", AutoSize = true };
            layout.Controls.Add(_checkSuppress);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons);
            Controls.Add(layout);

            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Whether the user asked not to be shown this form again.</summary>
        public bool SuppressDialog => _checkSuppress.Checked;
    }
}
