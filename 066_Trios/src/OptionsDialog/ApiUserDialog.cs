/*
 * Collects a username, password and enabled flag in a fixed-size modal form and turns them into an
 * ApiUser. The parameterless constructor leaves the form empty for a new user. The other
 * constructor fills the form from an existing user and locks the username. The OK button's handler
 * only validates, keeping the dialog open on bad input. The User property is where the form values
 * are actually applied, so callers read it after the dialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.TriosRestApi;

namespace Trios.OptionsDialog
{
    /// <summary>
    /// Dialog for adding or editing API users
    /// </summary>
    public class ApiUserDialog : Form
    {
        /// <summary>
        /// Null in add mode until User is first read, which creates it; in edit mode it is the user
        /// passed in, and User writes the form's changes onto that same object.
        /// </summary>
        private ApiUser _user;
        /// <summary>
        /// Decides whether ButtonOK_Click rejects an empty password.
        /// </summary>
        private bool _isEditMode;

        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.CheckBox checkBoxEnabled;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Constructor for adding a new user
        /// </summary>
        public ApiUserDialog()
        {
            InitializeComponent();
            _isEditMode = false;
        }

        /// <summary>
        /// Constructor for editing an existing user
        /// </summary>
        /// <param name="user">User to edit</param>
        public ApiUserDialog(ApiUser user)
            : this()
        {
            _user = user;
            _isEditMode = true;
            // Needed because InitializeComponent ran inside this() while _isEditMode was still
            // false, so it had set the add title.
            this.Text = Properties.Resources.ApiUserDialog_EditTitle;
            // Must follow the assignment of _user, since LoadUserData does nothing while _user is
            // null.
            LoadUserData();
        }

        /// <summary>
        /// Gets the configured user
        /// </summary>
        public ApiUser User
        {
            get
            {
                // Reading User twice in add mode creates the user only once; the second read takes
                // the else branch and reapplies the form values to it.
                if (_user == null)
                {
                    // Only an empty string is rejected here; the OK handler has already stopped
                    // empty or whitespace passwords in add mode before the dialog closes.
                    if (string.IsNullOrEmpty(textBoxPassword.Text))
                    {
                        throw new InvalidOperationException("Password is required for new users");
                    }
                    _user = ApiUser.Create(
                        textBoxUsername.Text.Trim(),
                        textBoxPassword.Text,
                        checkBoxEnabled.Checked);
                }
                else
                {
                    // The username box is read-only in edit mode, so this normally writes back the
                    // loaded name, trimmed.
                    _user.Username = textBoxUsername.Text.Trim();
                    _user.Enabled = checkBoxEnabled.Checked;

                    // Only update password if a new one was entered
                    if (!string.IsNullOrEmpty(textBoxPassword.Text))
                    {
                        _user.UpdatePassword(textBoxPassword.Text);
                    }
                }

                return _user;
            }
        }

        /// <summary>
        /// Loads user data into the form fields
        /// </summary>
        private void LoadUserData()
        {
            if (_user != null)
            {
                textBoxUsername.Text = _user.Username;
                textBoxUsername.ReadOnly = true;  // Username cannot be changed in edit mode
                checkBoxEnabled.Checked = _user.Enabled;
                // The label changes because in edit mode an empty password keeps the existing one
                // (see User).
                labelPassword.Text = Properties.Resources.ApiUserDialog_NewPassword;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Initialize the form components
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // labelUsername
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(20, 20);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(58, 13);
            this.labelUsername.TabIndex = 0;
            this.labelUsername.Text = Properties.Resources.ApiUserDialog_Username;

            // textBoxUsername
            this.textBoxUsername.Location = new System.Drawing.Point(100, 17);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(250, 20);
            this.textBoxUsername.TabIndex = 1;

            // labelPassword
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(20, 50);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(56, 13);
            this.labelPassword.TabIndex = 2;
            this.labelPassword.Text = Properties.Resources.ApiUserDialog_Password;

            // textBoxPassword
            this.textBoxPassword.Location = new System.Drawing.Point(100, 47);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(250, 20);
            this.textBoxPassword.TabIndex = 3;
            this.textBoxPassword.UseSystemPasswordChar = true;

            // checkBoxEnabled
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Checked = true;
            this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnabled.Location = new System.Drawing.Point(100, 80);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxEnabled.TabIndex = 4;
            this.checkBoxEnabled.Text = Properties.Resources.ApiUserDialog_Enabled;

            // buttonOK
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(194, 120);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = Properties.Resources.ApiUserDialog_OK;
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOK_Click);

            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(275, 120);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = Properties.Resources.ApiUserDialog_Cancel;
            this.buttonCancel.UseVisualStyleBackColor = true;

            // ApiUserDialog
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(370, 160);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxEnabled);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelUsername);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ApiUserDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = _isEditMode ? Properties.Resources.ApiUserDialog_EditTitle : Properties.Resources.ApiUserDialog_AddTitle;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// OK button click handler
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Validate input
            if (string.IsNullOrWhiteSpace(textBoxUsername.Text))
            {
                MessageBox.Show(Properties.Resources.ApiUserDialog_UsernameRequired, Properties.Resources.ApiUserDialog_ValidationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxUsername.Focus();
                // Setting None replaces the OK result that buttonOK assigns, so the form stays
                // open for correction.
                this.DialogResult = DialogResult.None;
                return;
            }

            // In add mode, password is required
            if (!_isEditMode && string.IsNullOrWhiteSpace(textBoxPassword.Text))
            {
                MessageBox.Show(Properties.Resources.ApiUserDialog_PasswordRequired, Properties.Resources.ApiUserDialog_ValidationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxPassword.Focus();
                this.DialogResult = DialogResult.None;
                return;
            }
        }
    }
}
