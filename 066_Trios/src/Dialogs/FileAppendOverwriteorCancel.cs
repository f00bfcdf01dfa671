/*
 * The answer comes back only through the form's DialogResult, set by whichever button is clicked;
 * the form keeps no other state.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Trios
{
    /// <summary>
    /// Asks what is done with a file that exists already: Yes appends to it, No overwrites it,
    /// Cancel stops.
    /// </summary>
    public class FileAppendOverwriteorCancel : Form
    {
        public FileAppendOverwriteorCancel()
        {
            Text = "TRIOS";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 110);

            var messageLabel = new Label { Text = "The file already exists. Append to it or overwrite it?", Location = new Point(12, 12), Size = new Size(396, 50) };

            // Append is returned as Yes and Overwrite as No, so the caller tests those values, not
            // OK.
            var append = new Button { Text = "Append", DialogResult = DialogResult.Yes };
            append.SetBounds(171, 76, 75, 23);
            var overwrite = new Button { Text = "Overwrite", DialogResult = DialogResult.No };
            overwrite.SetBounds(252, 76, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(333, 76, 75, 23);
            // Enter appends and Escape cancels; Overwrite has no key of its own.
            AcceptButton = append;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { messageLabel, append, overwrite, cancel });
        }
    }
}
