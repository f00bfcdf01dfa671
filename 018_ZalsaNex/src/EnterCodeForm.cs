using System;
using System.Globalization;
using System.Windows.Forms;
using ZalsaNex.Properties;

namespace ZalsaNex
{
    /// <summary>
    /// Asks for the access code that allows rows to be deleted. The code is accepted on the same
    /// terms DatabaseViewerForm checks a stored code (the master code, or a date not yet passed);
    /// an accepted code is stored in Settings.EncryptString and the dialog closes with OK.
    /// </summary>
    public class EnterCodeForm : Form
    {
        private readonly TextBox txtCode;
        private readonly Button btnOK;
        private readonly Button btnCancel;

        public EnterCodeForm()
        {
            Text = @"Enter Code";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 90);

            txtCode = new TextBox { Left = 12, Top = 15, Width = 296, UseSystemPasswordChar = true };
            btnOK = new Button { Text = @"OK", Left = 152, Top = 52, Width = 75 };
            btnCancel = new Button { Text = @"Cancel", Left = 233, Top = 52, Width = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;

            Controls.Add(txtCode);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string code = txtCode.Text.Trim();
            if (code.Length == 0 || !IsValidCode(code))
            {
                MessageBox.Show(@"The code is not valid.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Settings.Default.EncryptString = code;
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        private static bool IsValidCode(string code)
        {
            string ss = DatabaseViewerForm.DeScramble(code);
            if (ss == @"YOUR_MASTER_CODE") return true;
            return DateTime.TryParse(ss, CultureInfo.GetCultureInfo("en-US"), DateTimeStyles.None, out DateTime dateT) &&
                   dateT > DateTime.Now;
        }
    }
}
