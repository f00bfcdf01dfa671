using System.Drawing;
using System.Windows.Forms;
using Trios.Properties;

namespace Trios.Dialogs
{
    /// <summary>
    /// Asks whether a changed document is saved before it closes, with Yes to All and No to All
    /// for closing several documents. The dialog result is Yes, No or Cancel; ToAllAction is Yes
    /// or No when the answer is to apply to the remaining documents, and None otherwise.
    /// </summary>
    public class CheckSavedForm : Form
    {
        public CheckSavedForm(string fileName)
        {
            Text = Resources.CheckSavedTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 130);

            var messageLabel = new Label { Text = string.Format(Resources.CheckSavedMessage, fileName), Location = new Point(12, 12), Size = new Size(456, 70) };

            Button yes = MakeButton("Yes", DialogResult.Yes, DialogResult.None, 12);
            Button yesToAll = MakeButton("Yes to All", DialogResult.Yes, DialogResult.Yes, 105);
            Button no = MakeButton("No", DialogResult.No, DialogResult.None, 198);
            Button noToAll = MakeButton("No to All", DialogResult.No, DialogResult.No, 291);
            Button cancel = MakeButton("Cancel", DialogResult.Cancel, DialogResult.None, 384);
            AcceptButton = yes;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { messageLabel, yes, yesToAll, no, noToAll, cancel });
        }

        /// <summary>
        /// Yes or No when the answer applies to every remaining document; None otherwise.
        /// </summary>
        public DialogResult ToAllAction { get; private set; } = DialogResult.None;

        private Button MakeButton(string text, DialogResult result, DialogResult toAll, int left)
        {
            var button = new Button { Text = text };
            button.SetBounds(left, 96, 84, 23);
            button.Click += (s, e) =>
            {
                ToAllAction = toAll;
                DialogResult = result;
                Close();
            };
            return button;
        }
    }
}
