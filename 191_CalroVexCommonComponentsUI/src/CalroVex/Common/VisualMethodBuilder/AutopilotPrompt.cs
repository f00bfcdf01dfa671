namespace CalroVex.Common.VisualMethodBuilder
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog in which a script asks the user for a line of text: the header is the caption, the
    /// prompt is shown above a text box that starts with the initial text. Text is the entered
    /// text.
    /// </summary>
    public class AutopilotPrompt : Form
    {
        private readonly TextBox _textBox;

        public AutopilotPrompt(string header, string initial, string prompt)
        {
            base.Text = header;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 120);

            var promptLabel = new Label
            {
                Text = prompt,
                AutoSize = false,
                Location = new Point(12, 12),
                Size = new Size(376, 32),
            };
            _textBox = new TextBox
            {
                Text = initial,
                Location = new Point(12, 48),
                Size = new Size(376, 20),
            };
            var okButton = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Location = new Point(232, 84),
                Size = new Size(75, 23),
            };
            var cancelButton = new Button
            {
                Text = "Cancel",
                DialogResult = DialogResult.Cancel,
                Location = new Point(313, 84),
                Size = new Size(75, 23),
            };

            Controls.Add(promptLabel);
            Controls.Add(_textBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The text the user entered.
        /// </summary>
        public new string Text
        {
            get { return _textBox.Text; }
        }
    }
}
