/*
 * Both public constructors choose a guardian and an account and pass them to the private
 * constructor, which does the shared setup. One takes the guardian's current user; the other takes
 * the named account and the app-wide guardian. The account is shown read-only, so only the
 * password is entered. The OK handler counts failures on this instance: a valid password closes
 * with OK, and the third failure closes with Abort without a message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.GuardianUI.Properties;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Utils;

namespace CalroVex.Common.GuardianUI
{
    /// <summary>
    /// Asks for the password of an account and checks it through the Guardian's user manager.
    /// OK closes the dialog when the password is valid; after three invalid passwords the dialog
    /// closes with Abort; Cancel closes it with Cancel.
    /// </summary>
    public class GuardianPasswordForm : Form
    {
        /// <summary>
        /// Example: failures one and two show a message and keep the dialog open; the third closes
        /// it with Abort.
        /// </summary>
        private const int MaximumAttempts = 3;

        private readonly IGuardian _guardian;
        private readonly string _accountName;
        private int _failedAttempts;

        private Label _promptLabel;
        private Label _userLabel;
        private TextBox _userTextBox;
        private Label _passwordLabel;
        private TextBox _passwordTextBox;
        private Button _okButton;
        private Button _cancelButton;

        /// <summary>
        /// Asks for the password of the Guardian's current user.
        /// </summary>
        public GuardianPasswordForm(IGuardian guardian)
            : this(guardian, guardian?.CurrentUser?.Name, Resources.PleaseEnterThePasswordForTheCurrentlyLoggedInUser)
        {
        }

        /// <summary>
        /// Asks for the password of the given account; title names who is asked.
        /// </summary>
        public GuardianPasswordForm(string title, string accountName)
            : this(MainApp.App?.Guardian, accountName, Resources.PleaseEnterPassword)
        {
            // Runs after the private constructor, replacing the default title set in
            // InitializeComponent.
            Text = title;
        }

        private GuardianPasswordForm(IGuardian guardian, string accountName, string prompt)
        {
            _guardian = guardian;
            // A null account becomes an empty string, and that is the name the password is checked
            // against.
            _accountName = accountName ?? string.Empty;
            InitializeComponent();
            _promptLabel.Text = prompt;
            _userTextBox.Text = _accountName;
        }

        /// <summary>
        /// The account whose password is asked for.
        /// </summary>
        public string UserName => _accountName;

        private void OkButton_Click(object sender, EventArgs e)
        {
            // A missing guardian or user manager counts as a failed attempt, so three OK clicks
            // then end with Abort.
            if (_guardian != null && _guardian.UserManager != null &&
                _guardian.UserManager.IsValidCredentials(_accountName, _passwordTextBox.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            _failedAttempts++;
            _passwordTextBox.Clear();
            if (_failedAttempts >= MaximumAttempts)
            {
                DialogResult = DialogResult.Abort;
                Close();
                return;
            }
            // Shown only for failures before the last one; the password box takes focus again for
            // the next try.
            MessageBox.Show(this, Resources.UnrecognisedUserNameOrPassword, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            _passwordTextBox.Focus();
        }

        private void InitializeComponent()
        {
            _promptLabel = new Label { Location = new Point(12, 12), Size = new Size(360, 34) };
            _userLabel = new Label { Text = Resources.UserName, Location = new Point(12, 56), Size = new Size(100, 20) };
            _userTextBox = new TextBox { Location = new Point(120, 53), Size = new Size(252, 20), ReadOnly = true, TabStop = false };
            _passwordLabel = new Label { Text = Resources.Password, Location = new Point(12, 86), Size = new Size(100, 20) };
            _passwordTextBox = new TextBox { Location = new Point(120, 83), Size = new Size(252, 20), UseSystemPasswordChar = true, TabIndex = 0 };
            _okButton = new Button { Text = Resources.OK, Location = new Point(216, 118), Size = new Size(75, 25), TabIndex = 1 };
            _cancelButton = new Button { Text = Resources.Cancel, Location = new Point(297, 118), Size = new Size(75, 25), TabIndex = 2, DialogResult = DialogResult.Cancel };
            _okButton.Click += OkButton_Click;

            Text = Resources.GuardianString;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(384, 155);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            Controls.AddRange(new Control[] { _promptLabel, _userLabel, _userTextBox, _passwordLabel, _passwordTextBox, _okButton, _cancelButton });
        }
    }
}
