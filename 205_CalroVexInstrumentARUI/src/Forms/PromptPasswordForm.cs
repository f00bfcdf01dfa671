/*
 * Shows a small modal dialog with one masked text box and OK and Cancel buttons, and exposes the
 * typed text through Password once it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI
{
    /// <summary>
    /// Asks the user for the instrument password. The form only collects the text; the caller
    /// passes it on to the instrument, which does the check.
    /// </summary>
    internal class PromptPasswordForm : Form
    {
        private readonly TextBox _passwordTextBox;

        public PromptPasswordForm()
        {
            var promptLabel = new Label();
            _passwordTextBox = new TextBox();
            var okButton = new Button();
            var cancelButton = new Button();
            SuspendLayout();

            promptLabel.Location = new Point(12, 12);
            promptLabel.Size = new Size(296, 20);
            promptLabel.Text = "Enter the instrument password:";

            _passwordTextBox.Location = new Point(12, 36);
            _passwordTextBox.Size = new Size(296, 20);
            // Characters show as the system's password mask character while typing.
            _passwordTextBox.UseSystemPasswordChar = true;

            okButton.Location = new Point(152, 68);
            okButton.Size = new Size(75, 23);
            okButton.Text = "OK";
            // Both buttons close the dialog through their DialogResult with no check, so OK is
            // returned even for an empty box.
            okButton.DialogResult = DialogResult.OK;

            cancelButton.Location = new Point(233, 68);
            cancelButton.Size = new Size(75, 23);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;

            ClientSize = new Size(320, 103);
            Controls.Add(promptLabel);
            Controls.Add(_passwordTextBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            // Enter acts as OK and Escape as Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PromptPasswordForm";
            Text = "Instrument Password";
            ResumeLayout(false);
        }

        /// <summary>
        /// The text the user typed.
        /// </summary>
        public string Password
        {
            // Returned exactly as typed, without trimming, and it can be empty.
            get { return _passwordTextBox.Text; }
        }
    }
}
