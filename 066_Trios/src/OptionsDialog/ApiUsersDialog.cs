/*
 * A modal WinForms dialog that edits a working copy of the REST API user list held by a
 * RestApiSettings object. The constructor copies each user into _users, and every add, edit or
 * delete changes only that copy, after which LoadUsers rebuilds the list view from it. Only the OK
 * button writes a fresh copy back into the settings and saves them; Cancel leaves the settings
 * untouched. Edit and Delete are enabled only while a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.TriosRestApi;
using static CalroVex.Utils.MainApp;

namespace Trios.OptionsDialog
{
    /// <summary>
    /// Dialog for managing API users
    /// </summary>
    public class ApiUsersDialog : Form
    {
        /// <summary>
        /// Working copy shown in the list; each row's Tag holds a reference to one of these
        /// objects, so rows are found again by comparing Tag with a user.
        /// </summary>
        private List<ApiUser> _users;
        /// <summary>
        /// Snapshot of the users as loaded, built from separate objects so that edits to _users do
        /// not reach it.
        /// </summary>
        private List<ApiUser> _originalUsers;
        private RestApiSettings _settings;
        private ListView listViewUsers;
        private ColumnHeader columnHeaderUsername;
        private ColumnHeader columnHeaderEnabled;
        private Button buttonAdd;
        private Button buttonEdit;
        private Button buttonDelete;
        private Button buttonOK;
        private Button buttonCancel;

        public ApiUsersDialog(RestApiSettings settings)
        {
            // Null settings are rejected at once, since OK later writes back into this object.
            _settings = settings ?? throw new ArgumentNullException("settings");
            // Copies each user field by field, so edits made here do not touch the settings' own
            // objects before OK; a null ApiUsers list gives an empty working list.
            _users = new List<ApiUser>(settings.ApiUsers?.Select(u => new ApiUser
            {
                Username = u.Username,
                PasswordHash = u.PasswordHash,
                Enabled = u.Enabled
            }) ?? new List<ApiUser>());
            _originalUsers = new List<ApiUser>(_users.Select(u => new ApiUser
            {
                Username = u.Username,
                PasswordHash = u.PasswordHash,
                Enabled = u.Enabled
            }));
            
            // InitializeComponent must run before LoadUsers, which fills listViewUsers and sets
            // the buttons created there.
            InitializeComponent();
            LoadUsers();
        }

        private void InitializeComponent()
        {
            listViewUsers = new ListView();
            columnHeaderUsername = new ColumnHeader();
            columnHeaderEnabled = new ColumnHeader();
            buttonAdd = new Button();
            buttonEdit = new Button();
            buttonDelete = new Button();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            
            // listViewUsers
            listViewUsers.Columns.AddRange(new ColumnHeader[] {
                columnHeaderUsername,
                columnHeaderEnabled});
            listViewUsers.FullRowSelect = true;
            listViewUsers.GridLines = true;
            listViewUsers.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listViewUsers.HideSelection = false;
            listViewUsers.Location = new System.Drawing.Point(15, 15);
            listViewUsers.MultiSelect = false;
            listViewUsers.Name = "listViewUsers";
            listViewUsers.Size = new System.Drawing.Size(550, 300);
            listViewUsers.TabIndex = 0;
            listViewUsers.UseCompatibleStateImageBehavior = false;
            listViewUsers.View = View.Details;
            listViewUsers.SelectedIndexChanged += ListViewUsers_SelectedIndexChanged;
            listViewUsers.DoubleClick += ListViewUsers_DoubleClick;
            
            // columnHeaderUsername
            columnHeaderUsername.Text = Properties.Resources.ApiUsersDialog_Username;
            columnHeaderUsername.Width = 350;
            
            // columnHeaderEnabled
            columnHeaderEnabled.Text = Properties.Resources.ApiUsersDialog_Enabled;
            columnHeaderEnabled.Width = 180;
            
            // buttonAdd
            buttonAdd.Location = new System.Drawing.Point(15, 330);
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Size = new System.Drawing.Size(75, 23);
            buttonAdd.TabIndex = 1;
            buttonAdd.Text = Properties.Resources.ApiUsersDialog_Add;
            buttonAdd.UseVisualStyleBackColor = true;
            buttonAdd.Click += ButtonAdd_Click;
            
            // buttonEdit
            buttonEdit.Enabled = false;
            buttonEdit.Location = new System.Drawing.Point(100, 330);
            buttonEdit.Name = "buttonEdit";
            buttonEdit.Size = new System.Drawing.Size(75, 23);
            buttonEdit.TabIndex = 2;
            buttonEdit.Text = Properties.Resources.ApiUsersDialog_Edit;
            buttonEdit.UseVisualStyleBackColor = true;
            buttonEdit.Click += ButtonEdit_Click;
            
            // buttonDelete
            buttonDelete.Enabled = false;
            buttonDelete.Location = new System.Drawing.Point(185, 330);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new System.Drawing.Size(75, 23);
            buttonDelete.TabIndex = 3;
            buttonDelete.Text = Properties.Resources.ApiUsersDialog_Delete;
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += ButtonDelete_Click;
            
            // buttonOK
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(409, 330);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(75, 23);
            buttonOK.TabIndex = 4;
            buttonOK.Text = Properties.Resources.ApiUsersDialog_OK;
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += ButtonOK_Click;
            
            // buttonCancel
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(490, 330);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = Properties.Resources.ApiUsersDialog_Cancel;
            buttonCancel.UseVisualStyleBackColor = true;
            
            // ApiUsersDialog
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(580, 370);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(buttonDelete);
            Controls.Add(buttonEdit);
            Controls.Add(buttonAdd);
            Controls.Add(listViewUsers);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ApiUsersDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = Properties.Resources.ApiUsersDialog_Title;
            ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds every row from _users, which drops any current selection; callers that want a
        /// row selected afterwards find it again by its Tag. With nothing selected at the end, Edit
        /// and Delete end up disabled.
        /// </summary>
        private void LoadUsers()
        {
            listViewUsers.Items.Clear();
            foreach (var user in _users)
            {
                var item = new ListViewItem(user.Username);
                item.SubItems.Add(user.Enabled ? Properties.Resources.ApiUsersDialog_Yes : Properties.Resources.ApiUsersDialog_No);
                item.Tag = user;
                listViewUsers.Items.Add(item);
            }
            UpdateButtonStates();
        }

        private void UpdateButtonStates()
        {
            bool hasSelection = listViewUsers.SelectedItems.Count > 0;
            buttonEdit.Enabled = hasSelection;
            buttonDelete.Enabled = hasSelection;
        }

        private void ListViewUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        /// <summary>
        /// Opens the editor only when a row is selected, so a double-click on empty space does not
        /// bring up the no-selection message.
        /// </summary>
        private void ListViewUsers_DoubleClick(object sender, EventArgs e)
        {
            if (listViewUsers.SelectedItems.Count > 0)
            {
                ButtonEdit_Click(sender, e);
            }
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            using (var dialog = new ApiUserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    var newUser = dialog.User;
                    // The duplicate check ignores case: adding "Admin" is refused when "admin"
                    // exists. Nothing is added in that case.
                    if (_users.Any(u => string.Equals(u.Username, newUser.Username, StringComparison.OrdinalIgnoreCase)))
                    {
                        MessageBox.Show(
                            string.Format(Properties.Resources.ApiUsersDialog_DuplicateUsername, newUser.Username),
                            Properties.Resources.ApiUsersDialog_DuplicateUsernameTitle,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }
                    
                    _users.Add(newUser);
                    LoadUsers();
                    
                    // Select the newly added user
                    foreach (ListViewItem item in listViewUsers.Items)
                    {
                        // A reference comparison is enough because Tag holds the same object that
                        // was just added to _users.
                        if (item.Tag == newUser)
                        {
                            item.Selected = true;
                            item.EnsureVisible();
                            break;
                        }
                    }
                }
            }
        }

        private void ButtonEdit_Click(object sender, EventArgs e)
        {
            if (listViewUsers.SelectedItems.Count == 0)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.ApiUsersDialog_NoSelection, Properties.Resources.ApiUsersDialog_Edit.ToLower()),
                    Properties.Resources.ApiUsersDialog_NoSelectionTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            
            var selectedItem = listViewUsers.SelectedItems[0];
            var user = selectedItem.Tag as ApiUser;
            if (user == null) return;
            
            // The hash is saved before ApiUserDialog opens, since that dialog receives this same
            // user object.
            string originalPasswordHash = user.PasswordHash;
            
            using (var dialog = new ApiUserDialog(user))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    var updatedUser = dialog.User;
                    // Finds the entry by an exact, case-sensitive username match. Only
                    // PasswordHash and Enabled are copied from the dialog's result; the stored
                    // username is kept.
                    var userToUpdate = _users.FirstOrDefault(u => u.Username == user.Username);
                    
                    if (userToUpdate != null)
                    {
                        // Only update password hash if it was changed in the dialog
                        if (updatedUser.PasswordHash != originalPasswordHash)
                        {
                            userToUpdate.PasswordHash = updatedUser.PasswordHash;
                        }
                        
                        userToUpdate.Enabled = updatedUser.Enabled;
                    }
                    
                    LoadUsers();
                    
                    // Keep selection on edited user
                    foreach (ListViewItem item in listViewUsers.Items)
                    {
                        // If no entry matched, userToUpdate is null, no Tag equals it, and no row
                        // ends up selected.
                        if (item.Tag == userToUpdate)
                        {
                            item.Selected = true;
                            item.EnsureVisible();
                            break;
                        }
                    }
                }
            }
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            if (listViewUsers.SelectedItems.Count == 0)
            {
                MessageBox.Show(
                    string.Format(Properties.Resources.ApiUsersDialog_NoSelection, Properties.Resources.ApiUsersDialog_Delete.ToLower()),
                    Properties.Resources.ApiUsersDialog_NoSelectionTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }
            
            var selectedItem = listViewUsers.SelectedItems[0];
            var user = selectedItem.Tag as ApiUser;
            if (user == null) return;
            
            var result = MessageBox.Show(
                string.Format(Properties.Resources.ApiUsersDialog_ConfirmDelete, user.Username),
                Properties.Resources.ApiUsersDialog_ConfirmDeleteTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
                
            if (result == DialogResult.Yes)
            {
                // Removes every entry whose username matches exactly, case included.
                _users.RemoveAll(u => u.Username == user.Username);
                LoadUsers();
            }
        }

        /// <summary>
        /// Runs before the form closes with OK, set through the button's DialogResult. It copies
        /// the users again, so the settings never share objects with this dialog's working list.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Update the settings with the current users list
            _settings.ApiUsers = new List<ApiUser>(_users.Select(u => new ApiUser
            {
                Username = u.Username,
                PasswordHash = u.PasswordHash,
                Enabled = u.Enabled
            }));
            
            // Saves the settings together with the application's preferences from App.Prefs.
            _settings.Save(App.Prefs);
        }
    }
}
