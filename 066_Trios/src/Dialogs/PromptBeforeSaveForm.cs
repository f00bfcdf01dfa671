using System.Drawing;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// Asks whether a document is saved now (Yes or No), with a check box that keeps the question
    /// turned on for later saves. DoPromptBeforeSave is the check box, whichever button is
    /// pressed.
    /// </summary>
    public class PromptBeforeSaveForm : Form
    {
        private readonly CheckBox _promptCheckBox = new CheckBox();

        public PromptBeforeSaveForm(string message)
        {
            Text = "TRIOS";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 150);

            var messageLabel = new Label { Text = message, Location = new Point(12, 12), Size = new Size(396, 70) };

            _promptCheckBox.Text = "Ask before saving";
            _promptCheckBox.Checked = true;
            _promptCheckBox.SetBounds(12, 88, 300, 20);

            var yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes };
            yes.SetBounds(252, 116, 75, 23);
            var no = new Button { Text = "No", DialogResult = DialogResult.No };
            no.SetBounds(333, 116, 75, 23);
            AcceptButton = yes;
            CancelButton = no;

            Controls.AddRange(new Control[] { messageLabel, _promptCheckBox, yes, no });
        }

        /// <summary>
        /// Whether the question is asked again before later saves.
        /// </summary>
        public bool DoPromptBeforeSave => _promptCheckBox.Checked;
    }
}
