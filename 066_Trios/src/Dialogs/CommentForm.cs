/*
 * Modal dialog with one multiline text box and OK and Cancel buttons. The caller may prefill
 * Comment before showing it and reads it back afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Trios.Dialogs
{
    /// <summary>
    /// Asks for the text of a new comment. Comment is the text entered.
    /// </summary>
    public class CommentForm : Form
    {
        private readonly TextBox _commentTextBox = new TextBox();

        public CommentForm()
        {
            Text = "Comment";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 170);

            _commentTextBox.Multiline = true;
            _commentTextBox.ScrollBars = ScrollBars.Vertical;
            _commentTextBox.SetBounds(12, 12, 396, 116);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(252, 136, 75, 23);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(333, 136, 75, 23);
            // Escape cancels. No AcceptButton is set, so Enter does not press OK.
            CancelButton = cancel;

            Controls.AddRange(new Control[] { _commentTextBox, ok, cancel });
        }

        /// <summary>
        /// The comment's text.
        /// </summary>
        public string Comment
        {
            // Returns the box's current text whichever button closed the form, so the caller
            // checks the dialog result before using it.
            get { return _commentTextBox.Text; }
            set { _commentTextBox.Text = value; }
        }
    }
}
