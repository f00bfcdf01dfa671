/*
 * Yes/No dialog asking whether to remove the shift zone the TTS session created; the caller reads
 * its DialogResult. Enter answers Yes and Esc answers No. In the right-to-left row, No is added
 * first, so it sits at the far right with Yes to its left.
 */
using System.Windows.Forms;

namespace Trios.Analysis.TTS
{
    /// <summary>
    /// Asks whether the shift zone made by the session is removed when the session ends: Yes
    /// removes it, No keeps it.
    /// </summary>
    public class TTSRemoveShiftZonePromptForm : Form
    {
        public TTSRemoveShiftZonePromptForm()
        {
            Text = "End TTS Session";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Remove the shift zone created by this session?", AutoSize = true });

            var yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes };
            var no = new Button { Text = "No", DialogResult = DialogResult.No };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(no);
            buttons.Controls.Add(yes);
            layout.Controls.Add(buttons);
            Controls.Add(layout);

            AcceptButton = yes;
            CancelButton = no;
        }
    }
}
