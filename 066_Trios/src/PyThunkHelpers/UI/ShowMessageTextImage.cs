/*
 * Lays out a non-resizable window sized to its content: the prompt rendered by ImageTextPanel,
 * above a strip with OK and Cancel. The form has no show method of its own, so the caller shows it
 * and reads DialogResult.
 */
using System.Windows.Forms;

namespace Trios.PyThunkHelpers.UI
{
    /// <summary>
    /// A script's message box whose prompt may hold images with captions (the markup that
    /// ImageTextPanel reads). OK and Cancel close it with that result.
    /// </summary>
    public class ShowMessageTextImage : Form
    {
        public ShowMessageTextImage(string title, string prompt)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            var content = new ImageTextPanel(prompt) { AutoSize = true };
            layout.Controls.Add(content);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Right-to-left flow puts Cancel, added first, at the far right and OK to its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons);
            Controls.Add(layout);

            // Enter chooses OK and Escape chooses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
