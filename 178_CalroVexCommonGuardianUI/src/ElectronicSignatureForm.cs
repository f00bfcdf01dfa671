/*
 * The constructor prefills the user name with the current user, shows who signed before, and lists
 * the signature levels from lowest to highest. The OK handler checks, in order, that a meaning is
 * chosen, that the credentials are valid, and that the chosen level is allowed over the existing
 * one. Each failed check shows a message and returns with the dialog still open. Only after all
 * three checks pass does it build the signature and close with OK. Cancel closes through the
 * button's DialogResult and leaves Signature null.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.Guardian.Signatures;
using CalroVex.Common.GuardianUI.Properties;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.GuardianUI
{
    /// <summary>
    /// Signs a document: the signer's user name and password (checked through the Guardian's user
    /// manager), full name, meaning of signature and comment. The chosen signature level must
    /// equal or exceed that of the document's existing signature. A wrong user name or password
    /// raises IncorrectSignature and leaves the dialog open.
    /// </summary>
    public class ElectronicSignatureForm : Form
    {
        /// <summary>
        /// Raised only for bad credentials, with the trimmed user name, before the message box
        /// shows; a missing meaning or a refused level does not raise it.
        /// </summary>
        public delegate void IncorrectSignatureAttempt(ElectronicSignatureForm form, ElectronicSignatureEventArgs e);

        public event IncorrectSignatureAttempt IncorrectSignature;

        private readonly IGuardian _guardian;
        private readonly IGuardianSignature _existingSignature;

        private Label _currentSignatureLabel;
        private Label _userNameLabel;
        private TextBox _userNameTextBox;
        private Label _passwordLabel;
        private TextBox _passwordTextBox;
        private Label _fullNameLabel;
        private TextBox _fullNameTextBox;
        private Label _meaningLabel;
        private ComboBox _meaningComboBox;
        private Label _commentLabel;
        private TextBox _commentTextBox;
        private Button _okButton;
        private Button _cancelButton;

        public ElectronicSignatureForm(IGuardian guardian, string applicationName, IGuardianSignature existingSignature)
        {
            _guardian = guardian;
            _existingSignature = existingSignature;
            InitializeComponent();

            Text = string.IsNullOrEmpty(applicationName) ? Resources.ElectronicallySignDocument : applicationName + " - " + Resources.ElectronicallySignDocument;
            // Only a prefill: the user can edit it, and the name that is checked and signed is the
            // trimmed text.
            _userNameTextBox.Text = guardian?.CurrentUser?.Name ?? string.Empty;
            _currentSignatureLabel.Text = Resources.CurrentlySignedBy + " " +
                (existingSignature != null ? existingSignature.User + " (" + existingSignature.SignatureLevel?.MeaningOfSignature + ")" : Resources.Nobody);

            var levels = guardian?.ElectronicSignatureManager?.Levels;
            if (levels != null)
            {
                // Levels are sorted ascending and nothing is preselected, so the user must pick
                // one or OK stops at the null check.
                foreach (IGuardianSignatureLevel level in levels.OrderBy(l => l.SignatureLevel))
                {
                    _meaningComboBox.Items.Add(new LevelItem(level));
                }
            }
        }

        /// <summary>
        /// The signature made when the dialog closed with OK, else null.
        /// </summary>
        public IGuardianSignature Signature { get; private set; }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The user name is trimmed, but the password is passed as typed.
            string userName = _userNameTextBox.Text.Trim();
            LevelItem item = _meaningComboBox.SelectedItem as LevelItem;
            if (item == null)
            {
                MessageBox.Show(this, Resources.MeaningOfSignatureRequired, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // A missing guardian or user manager counts as bad credentials, so OK then never
            // succeeds.
            if (_guardian == null || _guardian.UserManager == null ||
                !_guardian.UserManager.IsValidCredentials(userName, _passwordTextBox.Text))
            {
                // The password is cleared on each failed attempt, before the event is raised and
                // the message is shown.
                _passwordTextBox.Clear();
                IncorrectSignature?.Invoke(this, new ElectronicSignatureEventArgs(userName));
                MessageBox.Show(this, Resources.UnrecognisedUserNameOrPassword, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            IGuardianSignatureLevel level = item.Level;
            // The level rule applies only when an existing signature carries a level; otherwise
            // any listed level can sign. _guardian is non-null here because the credential check
            // returned above.
            if (_existingSignature != null && _existingSignature.SignatureLevel != null &&
                !_guardian.ElectronicSignatureManager.CanSign(_existingSignature.SignatureLevel.SignatureLevel, level.SignatureLevel))
            {
                MessageBox.Show(this, Resources.SignatureLevelMustEqualOrExceedExistingSignatureLevel, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Uses local time; the full name is trimmed and the comment is kept as typed.
            Signature = new GuardianSignature(userName, DateTime.Now, level.MeaningOfSignature, _fullNameTextBox.Text.Trim(),
                _commentTextBox.Text, level.SignatureLevel, level.UniqueIdentifier);
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Fixed pixel layout. AcceptButton makes Enter run the OK handler, and CancelButton makes
        /// Esc close with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            _currentSignatureLabel = new Label { Location = new Point(12, 12), Size = new Size(400, 20) };
            _userNameLabel = new Label { Text = Resources.UserName, Location = new Point(12, 44), Size = new Size(130, 20) };
            _userNameTextBox = new TextBox { Location = new Point(150, 41), Size = new Size(262, 20), TabIndex = 0 };
            _passwordLabel = new Label { Text = Resources.Password, Location = new Point(12, 72), Size = new Size(130, 20) };
            _passwordTextBox = new TextBox { Location = new Point(150, 69), Size = new Size(262, 20), UseSystemPasswordChar = true, TabIndex = 1 };
            _fullNameLabel = new Label { Text = Resources.FullName, Location = new Point(12, 100), Size = new Size(130, 20) };
            _fullNameTextBox = new TextBox { Location = new Point(150, 97), Size = new Size(262, 20), TabIndex = 2 };
            _meaningLabel = new Label { Text = Resources.MeaningOfSignature, Location = new Point(12, 128), Size = new Size(130, 20) };
            _meaningComboBox = new ComboBox { Location = new Point(150, 125), Size = new Size(262, 21), DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = 3 };
            _commentLabel = new Label { Text = Resources.Comment, Location = new Point(12, 156), Size = new Size(130, 20) };
            _commentTextBox = new TextBox { Location = new Point(150, 153), Size = new Size(262, 60), Multiline = true, TabIndex = 4 };
            _okButton = new Button { Text = Resources.OK, Location = new Point(256, 226), Size = new Size(75, 25), TabIndex = 5 };
            _cancelButton = new Button { Text = Resources.Cancel, Location = new Point(337, 226), Size = new Size(75, 25), TabIndex = 6, DialogResult = DialogResult.Cancel };
            _okButton.Click += OkButton_Click;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(424, 263);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            Controls.AddRange(new Control[]
            {
                _currentSignatureLabel, _userNameLabel, _userNameTextBox, _passwordLabel, _passwordTextBox,
                _fullNameLabel, _fullNameTextBox, _meaningLabel, _meaningComboBox, _commentLabel, _commentTextBox,
                _okButton, _cancelButton
            });
        }

        /// <summary>
        /// A signature level shown by its meaning.
        /// </summary>
        private class LevelItem
        {
            public LevelItem(IGuardianSignatureLevel level)
            {
                Level = level;
            }

            public IGuardianSignatureLevel Level { get; }

            /// <summary>
            /// The combo box shows each item through ToString, so the list shows the meanings.
            /// </summary>
            public override string ToString() => Level.MeaningOfSignature;
        }
    }
}
