/*
 * Shows every guardian user as a row with three columns: account name, group name and a
 * comma-joined list of signature meanings. The rows can be edited in place, added and removed, and
 * nothing is written back until the user presses OK. OK runs ValidateUsers first and then
 * SaveDataChanges, which turns each row into a user object, applies group and signature changes,
 * removes users with no row, and writes then re-reads the guardian file. Background threads
 * started by ResolveIconsInUserListWorker set a status icon on each row and post those updates to
 * the UI thread through BeginInvoke. lightListDataLock serialises every access to the list data
 * between those threads and the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.Guardian;
using CalroVex.Common.Guardian.Events;
using CalroVex.Common.LightListView;
using System.DirectoryServices;
using CalroVex.Utils;
using AppDefaults = CalroVex.Common.Guardian.AppDefaults;

namespace CalroVex.Common.GuardianUI
{
    /// <summary>
    /// Dialog for adding and removing guardian users.
    /// </summary>
    public partial class GuardianUserAddRemove : Form
    {
        #region Members
        private readonly string _currentUserName;
        private readonly IGuardian _guardian;
        private readonly LightListViewHeader userLevelHeader;
        /// <summary>
        /// Filled in the constructor with one entry per loaded user, mapping the user object to the
        /// row built for it.
        /// </summary>
        private readonly Dictionary<IGuardianUser, LightListObjectArrayItem> _initalDictionary = new Dictionary<IGuardianUser, LightListObjectArrayItem>();
        /// <summary>
        /// In-place editor for the name column, built from the domains of the loaded users. Its
        /// DomainUpdated event restarts icon resolution, and it is unsubscribed and disposed on
        /// Cancel and on a successful OK.
        /// </summary>
        private readonly InplaceNetworkUserNameEdit _usersEdit;
        private readonly LightListViewHeader usersHeader;
        private readonly LightListViewHeader userSignatureHeader;
        /// <summary>
        /// Checked editor for the signature column. OnListViewEditStarted sets its checks from the
        /// cell text, and OnListViewEditCompleted reads them back into the cell.
        /// </summary>
        private CheckedComboBox _userSignatureEdit;
        /// <summary>
        /// Set by any edit, add or delete. While it is false, SaveDataChanges skips all work and
        /// returns true.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// Guards userlistView.LightData and the view's row operations, because worker threads read
        /// the rows while the UI thread edits them.
        /// </summary>
        private object lightListDataLock = new object();
        #endregion

        #region Constructors
        public GuardianUserAddRemove(IGuardian guardian)
            : base()
        {
            _guardian = guardian;
            // Read before InitializeComponent, so the guardian passed in must not be null and must
            // have a current user.
            _currentUserName = _guardian.CurrentUser.Name;
            InitializeComponent();
            // Handlers are attached as soon as InitializeComponent has created the controls.
            // cancelButton_Click and okButton_Click pass false to detach them again.
            AttachEventHandlers(true);
            Text = GuardianUI.Properties.Resources.UsersConfiguration;

            // Users column
            usersHeader = userlistView.AddColumn(GuardianUI.Properties.Resources.GuardianPanelColumn1Name, 250, true, 0, LightListViewControl.StringComparer, LightListViewControl.StringFormat, null, StringAlignment.Near);
            // The group column offers only existing group names. The cell stores the name, not the
            // id, so SaveDataChanges later finds the group id by an exact name match.
            InplaceComboBoxEditor userLevelCombo = new InplaceComboBoxEditor { DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (IGuardianGroup group in guardian.GroupManager.Groups)
            {
                userLevelCombo.Items.Add(group.Name);
            }

            //User Level column
            userLevelHeader = userlistView.AddColumn(GuardianUI.Properties.Resources.GuardianPanelColumn2Name, 150, true, 1, LightListViewControl.StringComparer,
                LightListViewControl.StringFormat, null, StringAlignment.Near);

            //Signature level column
            userSignatureHeader = userlistView.AddColumn(GuardianUI.Properties.Resources.GuardianPanelColumn3Name, 10, true, 2, LightListViewControl.StringComparer,
                LightListViewControl.StringFormat, null, StringAlignment.Near);

            // Collects the distinct domain parts of the existing user names. For example,
            // "LAB\ann", "LAB\bob" and "CORP\cy" give ["LAB", "CORP"]. Contains compares
            // case-sensitively, so "lab" and "LAB" would both be kept.
            List<string> _domains = new List<String>();
            foreach(IGuardianUser user in _guardian.UserManager.Users)
            {
                string name;
                string domain;
                InplaceNetworkUserNameEdit.UserDomainFromString(user.Name, out name, out domain);
                if(!_domains.Contains(domain))
                {
                    _domains.Add(domain);
                }
            }

            //Signature level checkbox
            _userSignatureEdit = new CheckedComboBox();
            // Signature levels whose UniqueIdentifier also appears in the default list start
            // checked. OnListViewEditStarted resets the checks from the cell whenever a non-empty
            // signature cell is edited.
            List<IGuardianSignatureLevel> _defaultSignList = AppDefaults.DefaultGroupsSettings.DefaultSignatureLevels;
            foreach (IGuardianSignatureLevel sign in _guardian.ElectronicSignatureManager.Levels)
            {
                if (_defaultSignList.Any(x => { return x.UniqueIdentifier == sign.UniqueIdentifier; }))
                {
                    _userSignatureEdit.Items.Add(sign.MeaningOfSignature, true);
                }
                else
                {
                    _userSignatureEdit.Items.Add(sign.MeaningOfSignature);
                }
            }
          
            _usersEdit = new InplaceNetworkUserNameEdit(_domains);
            usersHeader.Editor = _usersEdit;
            userLevelHeader.Editor = userLevelCombo;
            userSignatureHeader.Editor = _userSignatureEdit;

            userlistView.ContextMenuStrip = contextMenuLightListView;
            userlistView.HideSelection = false;
            userlistView.ICE_enabled = true;    //"Inplace Cell Edit - Enable F2, DoubleClick for editing"
            // Without the modify-users permission the Save button and the list are disabled, so
            // the dialog can only display data and be cancelled.
            if (!_guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
            {
                okButton.Enabled = false;
                userlistView.Enabled = false;
            }

            // Column 1 gets the name of the group whose Id equals the user's GroupId, or the
            // NotAssigned text when no group matches. Column 2 gets the joined signature meanings,
            // or NotAssigned when the user has no levels. If the levels exist but are all null,
            // the joined text is empty and column 2 is left unset.
            foreach (IGuardianUser user in _guardian.UserManager.Users)
            {
                // Create light list data
                LightListObjectArrayItem newItem = new LightListObjectArrayItem(3);
                newItem.SetData(0, user.Name);
                if (_guardian.GroupManager.Groups.FirstOrDefault(x => x.Id == user.GroupId) != null)
                {
                    newItem.SetData(1, _guardian.GroupManager.Groups.FirstOrDefault(x => x.Id == user.GroupId).Name);
                }
                else
                {
                    newItem.SetData(1, GuardianUI.Properties.Resources.NotAssigned);
                }

                List<IGuardianSignatureLevel> tempSignatureList = user.SignatureLevels;
                if (tempSignatureList.Count > 0)
                {
                    string tempSignatureString = SignatureStringCreation(tempSignatureList);

                    if (!string.IsNullOrEmpty(tempSignatureString))
                    {
                        newItem.SetData(2, tempSignatureString);
                    }
                }
                else
                {
                    newItem.SetData(2, GuardianUI.Properties.Resources.NotAssigned);
                }

                // Worker threads started below also read LightData, so rows are added under the
                // shared lock.
                lock (lightListDataLock)
                {
                    userlistView.AddRowItemScrollTo(newItem);
                }
                _initalDictionary.Add(user, newItem);
                
                // Every row starts with icon 1. ResolveIconsInUserListWorker later replaces it
                // with 0, 1, 2 or 3 once the name has been checked, and these numbers index
                // imageList1.
                if(InvokeRequired)
                {
                    BeginInvoke(new IconUpdateDelegate(OnSetEntryConnectionIcon), new object[] { user.Name, 1 });
                }
                else
                {
                    OnSetEntryConnectionIcon(user.Name, 1);
                }
                _usersEdit.DomainUpdated += _usersEdit_DomainUpdated;
                _usersEdit_DomainUpdated(null, null);
            }
        }

        /// <summary>
        /// Starts a new thread for ResolveIconsInUserListWorker so the lookups run off the UI
        /// thread. Neither argument is read, which is why the constructor can call it with nulls.
        /// </summary>
        void _usersEdit_DomainUpdated(object sender, EventArgs e)
        {
            Thread setIconsOnUserlistThread = new Thread(ResolveIconsInUserListWorker);
            setIconsOnUserlistThread.Start();
        }
        #endregion

        #region Properties
        public string PanelName
        {
            get { return "Guardian"; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Save changed data
        /// </summary>
        public bool SaveDataChanges()
        {
            // Stays true when there is nothing to save. It turns false only if Form.Validate
            // fails, and is set back to true once the file has been written. This Validate is the
            // container's control validation, not ValidateUsers, which okButton_Click runs
            // beforehand.
            bool rc = true;
            if (_dirty)
            {
                rc = false;
                if (Validate())
                {
                    // Save user list to file
                    if (userlistView != null && userlistView.LightData.Count > 0)
                    {                        
                        List<IGuardianUser> users = new List<IGuardianUser>();
                        lock(lightListDataLock)
                        {
                            // Splits the signature cell on commas and drops one leading space from
                            // each piece, so "Review, Approve" becomes ["Review", "Approve"]. Each
                            // piece is then matched to a level by MeaningOfSignature. A piece that
                            // matches no level, such as the NotAssigned text, adds null to
                            // signList.
                            foreach (IObjectList selectedItem in userlistView.LightData)
                            {
                                string columnValue = selectedItem.GetColumnObjectData(0).ToString();
                                string[] signatureString = (selectedItem.GetColumnObjectData(2).ToString()).Split(',');
                                List<string> signatureList = new List<string>();
                                foreach(string s in signatureString)
                                {
                                    string removeSpace = "";
                                    if(s[0].ToString().Equals(" "))
                                    {
                                        removeSpace = s.Remove(0, 1);
                                    }
                                    else
                                    {
                                        removeSpace = s;
                                    }
                                    signatureList.Add(removeSpace);
                                }

                                List<IGuardianSignatureLevel> signList = new List<IGuardianSignatureLevel>();

                                foreach(string eachSign in signatureList)
                                {
                                    signList.Add(_guardian.ElectronicSignatureManager.Levels.FirstOrDefault(x=>x.MeaningOfSignature == eachSign));
                                }
                                IsNameAGroup(columnValue);
                                
                                // Finds the group id by matching column 1 to a group Name. When
                                // nothing matches, for example on the NotAssigned text, the user
                                // gets Guid.Empty.
                                bool isAGroup = _guardian.GroupManager.Groups.Any(x => x.Name == selectedItem.GetColumnObjectData(1).ToString());
                                users.Add(InterfaceToClassFactory.CreateUser(columnValue, isAGroup ? _guardian.GroupManager.Groups.FirstOrDefault(x => x.Name == selectedItem.GetColumnObjectData(1).ToString()).Id : Guid.Empty, signList));
                            }
                        }
                       
                        // The current user's entry is applied after all other users. If the
                        // current user has no row, addMoveUser is null and ModifyUsers returns at
                        // its null-item check.
                        IGuardianUser addMoveUser = users.FirstOrDefault(x => x.Name == _guardian.CurrentUser.Name);
                        List<IGuardianUser> sansSelfUsers = users.Where(x => x.Name != _guardian.CurrentUser.Name).ToList();
                        ModifyUsers(sansSelfUsers);
                        ModifyUsers(new List<IGuardianUser>() { addMoveUser });
                        

                        //Delete users not in user context menu
                        int userCount = _guardian.UserManager.Users.Count();
                        List<string> removeUsers = new List<string>();
                        for(int i = 0; i < userCount; i++)
                        {
                            if(!users.Any(x => x.Name.ToLower() == _guardian.UserManager.Users[i].Name.ToLower()))
                            {
                                removeUsers.Add(_guardian.UserManager.Users[i].Name);
                            }
                        }

                        foreach(string name in removeUsers)
                        {
                            _guardian.UserManager.RemoveUser(name);
                        }
                       
                    }
                    //Save users to guardian file
                    _guardian.WriteFile("");
                    rc = true;
                    _guardian.ReadFile("", null);
                }
            }
            return rc;
        }

        /// <summary>
        /// Applies each user object to the guardian. A user whose exact-case name already exists
        /// has its group and signature levels updated, and any other name is added through AddUser.
        /// A null list is ignored, and a null item ends the loop, so items after it are not
        /// applied.
        /// </summary>
        private void ModifyUsers(List<IGuardianUser> users)
        {
            if (users == null) return;

            foreach (IGuardianUser item in users)
            {
                if (item == null) return;

                IGuardianUser existingUser = _guardian.UserManager.Users.FirstOrDefault(x => x.Name == item.Name);

                Guid itemGroupId = item.GroupId;

                if (existingUser != null)
                {
                    // When the group changes, the user is first removed from the old group if that
                    // group id was non-empty and still exists. GroupId is then set and the user is
                    // added to the new group.
                    if (existingUser.GroupId != itemGroupId)
                    {
                        var existingGroupId = existingUser.GroupId;
                        existingUser.GroupId = itemGroupId;

                        //Check to see if they had been in a group before and take them out of that group.
                        if (existingGroupId != Guid.Empty && existingGroupId != existingUser.GroupId)
                        {
                            IGuardianGroup group;
                            if (TryFindGroup(existingGroupId, out group))
                            {
                                group.RemoveUser(existingUser.Name);
                            }
                        }

                        AddUserToGroupIfNecessary(existingUser, itemGroupId);
                    }


                    // Compares the two sets of levels by UniqueIdentifier in both directions and
                    // logs each association and removal. For example, existing {A, B} against new
                    // {B, C} logs C as associated and A as removed, then replaces the list. If the
                    // sets match in a different order, nothing is logged and the stored order is
                    // kept.
                    bool changeMade = false;

                    foreach (IGuardianSignatureLevel signature in item.SignatureLevels)
                    {
                        if (!(existingUser.SignatureLevels.Any(x => { return x.UniqueIdentifier == signature.UniqueIdentifier; })))
                        {
                            changeMade = true;
                            _guardian.LogMessage(new GuardianEventArg(NotificationMessageEnum.UserAssociatedToSignatureLevel, new KeyValuePair<string, IGuardianSignatureLevel>(existingUser.Name, signature)));
                        }
                    }
                    foreach(IGuardianSignatureLevel signature in existingUser.SignatureLevels)
                    {
                        if (!(item.SignatureLevels.Any(x => { return x.UniqueIdentifier == signature.UniqueIdentifier; })))
                        {
                            changeMade = true;
                            _guardian.LogMessage(new GuardianEventArg(NotificationMessageEnum.UserRemovedFromSignatureLevel, new KeyValuePair<string, IGuardianSignatureLevel>(existingUser.Name, signature)));
                        }
                    }
                    if(changeMade == true)
                    {
                        existingUser.SignatureLevels = item.SignatureLevels;
                    }
                    

                }
                else
                {
                    // The object added to the group is the one built from the row, not the one
                    // AddUser registered.
                    _guardian.UserManager.AddUser(item.Name, itemGroupId, item.SignatureLevels);
                    AddUserToGroupIfNecessary(item, itemGroupId);
                }
            }
           
        }

        /// <summary>
        /// Does nothing when no group has the given id, which covers Guid.Empty for users left
        /// without a group.
        /// </summary>
        private void AddUserToGroupIfNecessary(IGuardianUser user, Guid itemGroupId)
        {
            IGuardianGroup group;
            if (TryFindGroup(itemGroupId, out group))
            {
                group.AddUser(user);
            }
        }

        /// <summary>
        /// Returns the first group whose Id equals groupId, and false with a null group when there
        /// is none.
        /// </summary>
        private bool TryFindGroup(Guid groupId, out IGuardianGroup group)
        {
            group = _guardian.GroupManager.Groups.FirstOrDefault(x => x.Id == groupId);
            return group != null;
        }

        /* Verifys if the name entered is a group. If not assume the user is trying to enter a user.
         */
        public bool IsNameAGroup(string nameAndDomain)
        {
            // Returns false when UserInDomainList rejects the full name. Otherwise it returns the
            // bool stored with the first pair in UserLists[domain] whose Key equals the account
            // part exactly, or false when no key matches.
            string credentials, domain;
            InplaceNetworkUserNameEdit.UserDomainFromString(nameAndDomain, out credentials, out domain);
            if (!InplaceNetworkUserNameEdit.UserInDomainList(nameAndDomain)) { return false; }

            var domainUserLists = InplaceNetworkUserNameEdit.UserLists;
            if (domainUserLists[domain].Any(x => x.Key == credentials))
            {
                return domainUserLists[domain].FirstOrDefault(x => x.Key == credentials).Value;
            }

            return false;
        }

        /// <summary>
        /// Validate users list
        /// </summary>
        /// <returns>True if users list validate. False if validations fail and doesn't pass.</returns>
        public bool ValidateUsers()
        {
            //Validate there is at least one administrator
            bool adminFound = false;
            // The checks run in a fixed order, and the first one that fails shows its message and
            // returns false. The order is: an individual administrator, duplicate names, demotion
            // of the current user (which the user can confirm), and a missing signature. An empty
            // list fails the first check with the AdministratorMissing message.
            bool userValidationFails = false;
            bool groupLevelAdjustedForUser = false;
            bool userNameValidated = true;
            bool usersHaveSignatures = false;
            List<string> administratorList = new List<string>();
            if (userlistView.LightData != null && userlistView.LightData.Count > 0)
            {
                //The name column. Check for duplicates
                List<string> users = new List<string>();
                string signName = string.Empty;
                lock (lightListDataLock)
                {
                    foreach (IObjectList selectedItem in userlistView.LightData)
                    {
                        string columnValue = selectedItem.GetColumnObjectData(0).ToString();
                        users.Add(columnValue);
                        // A row counts as an administrator row only when its group text equals the
                        // Administrator resource string exactly.
                        if (selectedItem.GetColumnObjectData(1).ToString().Equals(GuardianUI.Properties.Resources.Administrator))
                        {
                            administratorList.Add(columnValue);
                        }
                    }
                    //Check administartor level for a group membership
                    if (administratorList.Count > 0)
                    {
                        // Only a row that IsNameAGroup reports as not a group satisfies this
                        // check. If every administrator row is a group, or there is none, the
                        // OnlyAdministratorGroup warning is shown and validation stops.
                        foreach (string eachUserName in administratorList)
                        {
                            if (!IsNameAGroup(eachUserName))
                            {
                                adminFound = true;
                                userNameValidated = false;
                                break;
                            }
                        }
                    }
                    if (!adminFound && userNameValidated)
                    {
                        TAMessageBox.Show(this, GuardianUI.Properties.Resources.NoAdmin, GuardianUI.Properties.Resources.OnlyAdministratorGroup, MessageBoxIcon.Warning);
                        return false;
                    }
                    foreach (IObjectList selectedItem in userlistView.LightData)
                    {
                        string columnValue = selectedItem.GetColumnObjectData(0).ToString();
                        string groupValue = selectedItem.GetColumnObjectData(1).ToString();
                        signName = selectedItem.GetColumnObjectData(2).ToString();
                        // Flags the case where the current user now belongs to the default
                        // Administrator group but this row gives them a different group. The user
                        // is asked to confirm this later instead of being blocked.
                        if (columnValue == _guardian.CurrentUser.Name && _guardian.CurrentUser.GroupId == AppDefaults.DefaultGroupId.Administrator && groupValue != _guardian.GroupManager.Groups.FirstOrDefault(x => x.Id == AppDefaults.DefaultGroupId.Administrator).Name)
                        {
                            groupLevelAdjustedForUser = true;
                        }
                        //Validate there is at least one administrator
                        if (groupValue == _guardian.GroupManager.Groups.FirstOrDefault(x => x.Id == AppDefaults.DefaultGroupId.Administrator).Name && !adminFound)
                        {
                            adminFound = InplaceNetworkUserNameEdit.UserInDomainList(columnValue);
                            if (!adminFound)
                            {
                                string userName, domain;
                                InplaceNetworkUserNameEdit.UserDomainFromString(columnValue, out userName, out domain);
                                string userGroupString = string.Format(@"WinNT://{0}/{1},user", domain, userName);
                                try
                                {
                                    if (DirectoryEntry.Exists(userGroupString))
                                    {
                                        adminFound = true;
                                        break;
                                    }
                                }
                                catch
                                {
                                    string userGroupGroupString = string.Format(@"WinNT://{0}/{1},group", domain, userName);
                                    try
                                    {
                                        if (DirectoryEntry.Exists(userGroupGroupString))
                                        {
                                            adminFound = true;
                                            break;
                                        }
                                    }
                                    catch(Exception error)
                                    {
                                        adminFound = false;
                                        Trace.Write("Exception when checking for group for user\\domain: " + userName + "\\" + domain + 
                                            " keeping setting of: " + adminFound.ToString() + " message: " + error.Message);
                                    }
                                }
                            }
                        }
                        // A row whose signature cell is empty or shows NotAssigned ends the loop
                        // and fails validation later. The break also means rows after it are not
                        // checked for the current-user demotion.
                        if (signName.Length == 0 || signName == GuardianUI.Properties.Resources.NotAssigned)
                        {
                            usersHaveSignatures = true;
                            break;
                        }
                    }
                }
                //duplciate user entered
                if (users.Distinct().Count() != users.Count)
                {
                    userValidationFails = true;
                }
            }
            bool result = true; ;
            if (!adminFound)
            {
                TAMessageBox.Show(this, GuardianUI.Properties.Resources.NoAdmin, GuardianUI.Properties.Resources.AdministratorMissing, MessageBoxIcon.Warning);
                return false;
            }

            if (userValidationFails)
            {
                TAMessageBox.Show(this, GuardianUI.Properties.Resources.GuardianPanel_Validate_Duplicate_Users, GuardianUI.Properties.Resources.DuplicateUserDetetectonOKText, MessageBoxIcon.Warning);
                return false;
            }

            if (groupLevelAdjustedForUser)
            {
                if (TAMessageBox.Show(this, GuardianUI.Properties.Resources.UserLevel, GuardianUI.Properties.Resources.CurrentAccountNoAdminAccessIsThisOKText, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                    () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Common.GuardianUI.ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GetCurrentAccountNoAdminAccessIsThisOK()) == DialogResult.No)
                {
                    return false;
                }
            }
            if (usersHaveSignatures)
            {
                TAMessageBox.Show(this, GuardianUI.Properties.Resources.GuardianUserNoSignature, GuardianUI.Properties.Resources.MustHaveAtleastOneSignature, MessageBoxIcon.Warning);
                return false;
            }

          
            return result;
        }

        private void AddUserContextMenuClick(object sender, EventArgs e)
        {
            CreateNewEntery();

        }

        /// <summary>
        /// Adds a row and opens it for editing. The domain comes from the first row's text before
        /// its backslash, or from DefaultDomainName when the list is empty or that text has no
        /// backslash. The group is the first group, and the signatures are the default levels that
        /// still exist, or all levels when none of the defaults do.
        /// </summary>
        private void CreateNewEntery()
        {
            _dirty = true;

            // Create map data
            LightListObjectArrayItem newItem = new LightListObjectArrayItem(3);
            string domainName = GuardianUI.Properties.Resources.DefaultDomainName;

            lock (lightListDataLock)
            {
                //If there are items in the list, use the same domain for the first entry.
                if (userlistView.LightData != null && userlistView.LightData.Count > 0 && userlistView.LightData[0] is LightListObjectArrayItem)
                {
                    LightListObjectArrayItem data = userlistView.LightData[0] as LightListObjectArrayItem;
                    if (data != null)
                    {
                        String dataString = data.GetColumnObjectData(0).ToString();
                        if (dataString.Contains('\\'))
                        {
                            domainName = dataString.Split('\\')[0];
                        }
                    }
                }
                var defaultUserName = GuardianUI.Properties.Resources.NewUser;
                newItem.SetData(0, domainName + @"\" + defaultUserName); // Data String
                newItem.SetData(1, _guardian.GroupManager.Groups.First().Name); // Combo box

                List<IGuardianSignatureLevel> defaultSignature = AppDefaults.DefaultGroupsSettings.DefaultSignatureLevels;
                List<IGuardianSignatureLevel> levels = _guardian.ElectronicSignatureManager.Levels;
                List<IGuardianSignatureLevel> sansDefaultLevels = new List<IGuardianSignatureLevel>();
                //remove any defaults that may not  be valid.
                foreach (IGuardianSignatureLevel level in levels)
                {
                    if (defaultSignature.Any(d => { return d.UniqueIdentifier == level.UniqueIdentifier; }))
                    {
                        sansDefaultLevels.Add(level);
                    }
                }

                if (sansDefaultLevels.Count == 0)
                {
                    sansDefaultLevels = levels;
                }

                string levelString = SignatureStringCreation(sansDefaultLevels);

                newItem.SetData(2, string.IsNullOrEmpty(levelString) ? GuardianUI.Properties.Resources.NotAssigned : levelString);

                userlistView.AddRowItemScrollToAndEdit(newItem); // arraylist
                // Selects only the account part after the backslash so typing replaces it. With
                // domain "LAB" the selection starts at 4 and spans the NewUser text.
                _usersEdit.Select(domainName.Length + 1, defaultUserName.Length);
            }
        }

        /// <summary>
        /// Joins the meanings with ", " and cuts the trailing separator when it reaches the list's
        /// last element by reference. For example, [Review, Approve] gives "Review, Approve". If
        /// the last element is null, no cut happens, so [Review, null] gives "Review, ". An empty
        /// list gives "".
        /// </summary>
        private string SignatureStringCreation(List<IGuardianSignatureLevel> signatureList)
        {
            string tempString = "";
            if (signatureList.Count > 0)
            {
                foreach (IGuardianSignatureLevel signItem in signatureList)
                {
                    if (signItem != null)
                    {
                        tempString += signItem.MeaningOfSignature + ", ";

                        if (signItem == signatureList[signatureList.Count - 1])
                        {
                            tempString = tempString.Substring(0, tempString.Length - 2);
                        }
                    }
                }
            }
            return tempString;
        }

        private void OnListViewEditCompleted(IObjectList item, int columnChanged, int itemIndex)
        {
            _dirty = true;

            if (item != null && columnChanged == 0) //Assume the event happens for the name item.
            {
                // Removes the selected row when the name is empty, does not split into exactly two
                // parts on a backslash, or has a blank account part. This covers inputs such as
                // "ann", "LAB\" and "a\b\c".
                if (string.IsNullOrEmpty(item.GetColumnObjectData(0).ToString()) || item.GetColumnObjectData(0).ToString().Split('\\').Count() != 2 || String.IsNullOrWhiteSpace(item.GetColumnObjectData(0).ToString().Split('\\')[1]))
                {
                    lock (lightListDataLock)
                    {
                        userlistView.RemoveSelectedRow();
                    }
                    _dirty = true;
                    return;
                }
              
                // Compares against every other row by reference, ignoring case. A duplicate keeps
                // its row, gets icon 2 and shows a warning, and icon resolution is skipped for
                // this edit.
                lock (lightListDataLock)
                {
                    //If user entered a duplicate user, remove the duplicate and select the original.
                    if (userlistView.LightData.Cast<LightListObjectArrayItem>().Where(curItem => item != curItem).Any(curItem => item.GetColumnObjectData(0).ToString().ToLower() == curItem.GetColumnObjectData(0).ToString().ToLower()))
                    {
                        TAMessageBox.Show(this, GuardianUI.Properties.Resources.DuplicateUserEnteredErrorTitleText, String.Format(GuardianUI.Properties.Resources.DuplicateUserEnteredErrorText, item.GetColumnObjectData(0)), MessageBoxIcon.Warning);
                        item.ImageIndex = 2;
                        userlistView.Refresh();
                        return;
                    }
                }
               

                Thread setIconsOnUserlistThread = new Thread(ResolveIconsInUserListWorker);
                setIconsOnUserlistThread.Start();
            }

            if (item != null && columnChanged == 2)
            {
                lock (lightListDataLock)
                {
                    // Rebuilds the cell text from the ticked items with the same trim-at-last-item
                    // joining as SignatureStringCreation. OnSetSignatureText locks again, which
                    // does not deadlock because Monitor locks are re-entrant on the same thread.
                    CheckedListBox.CheckedItemCollection checkedCollection = _userSignatureEdit.CheckedItems;
                    string checkString = "";

                    if (checkedCollection.Count > 0)
                    {

                        foreach (var checkItem in checkedCollection)
                        {
                            checkString += checkItem + ", ";

                            if (checkItem == checkedCollection[checkedCollection.Count - 1])
                            {
                                checkString = checkString.Substring(0, checkString.Length - 2);
                            }
                        }
                    }

                    if (InvokeRequired)
                    {
                        BeginInvoke(new SignatureUpdateDelegate(OnSetSignatureText), new object[] { item.GetColumnObjectData(0).ToString(), checkString });
                    }
                    else
                    {
                        OnSetSignatureText(item.GetColumnObjectData(0).ToString(), checkString);
                    }

                }
            }
        }


        private void OnListViewEditStarted(IObjectList item, int columnChanged, int itemIndex)
        {
            // Before the signature editor opens, it ticks each item whose text appears in the cell
            // after splitting on commas and dropping one leading space. An empty cell returns
            // early and leaves the previous checks as they were. A NotAssigned cell matches no
            // item, so everything is unticked.
            if (item != null && columnChanged == 2)
            {
                _dirty = true;
                lock (lightListDataLock)
                {
                    string[] userSignArray = item.GetColumnObjectData(2).ToString().Split(',');

                    List<string> userSignList = new List<string>();

                    if (userSignArray.Length == 1 && userSignArray[0].Equals(""))
                        return;

                    foreach (string sign in userSignArray)
                    {
                        string removeSpace = "";
                        if (sign[0].ToString().Equals(" "))
                        {
                            removeSpace = sign.Remove(0, 1);
                        }
                        else
                        {
                            removeSpace = sign;
                        }
                        userSignList.Add(removeSpace);
                    }

                    for (int k = 0; k < _userSignatureEdit.Items.Count; k++)
                    {
                        var checkItem = _userSignatureEdit.Items[k];
                        bool checkBoxStatus = userSignList.Contains(checkItem.ToString());

                        _userSignatureEdit.SetItemChecked(k, checkBoxStatus);
                    }

                }
            }
        }
        /// <summary>
        /// Updates the first row whose name matches ignoring case, and stores NotAssigned for empty
        /// text. The view is refreshed only when a row was found.
        /// </summary>
        private void OnSetSignatureText(string user, string signText)
        {
            bool changeMade = false;
            lock (lightListDataLock)
            {
                foreach (LightListObjectArrayItem item in userlistView.LightData)
                {
                    if (item.GetColumnObjectData(0).ToString().ToLower() == user.ToLower())
                    {
                        item.SetData(2, signText.Equals("") ? GuardianUI.Properties.Resources.NotAssigned : signText);
                        changeMade = true;
                        break;
                    }
                }
            }
            if (changeMade)
            {
                lock (lightListDataLock)
                {
                    userlistView.Refresh();
                }
            }
        }

        /// <summary>
        /// Skips the repaint when the first matching row already shows this icon. This keeps
        /// repeated worker results from refreshing the view for nothing.
        /// </summary>
        private void OnSetEntryConnectionIcon(string user, int iconNumber)
        {
            bool changeMade = false;
            lock (lightListDataLock)
            {
                foreach (LightListObjectArrayItem item in userlistView.LightData)
                {
                    if (item.GetColumnObjectData(0).ToString().ToLower() == user.ToLower())
                    {
                        if (item.ImageIndex == iconNumber)
                        {
                            break;
                        }
                        item.ImageIndex = iconNumber;
                        changeMade = true;
                        break;
                    }
                }
            }
            if (changeMade)
            {
                lock (lightListDataLock)
                {
                    userlistView.Refresh();
                }
            }
        }

        /// <summary>
        /// Remove is enabled only when the list has rows and one is selected. Add stays available
        /// either way.
        /// </summary>
        private void OnUserListViewContextOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            deleteUserContextMenuItem.Enabled = false;
            if (userlistView.LightData.Count > 0 && userlistView.SelectedRowObject() != null)
            {
                deleteUserContextMenuItem.Enabled = true;
            }
        }


        private void RemoveUserContextMenuClick(object sender, System.EventArgs e)
        {
            UserlistViewRequestDeleteRow(sender, e);
        }

        /// <summary>
        /// Copies the names under the lock and then works without holding it, so edits on the UI
        /// thread are not held up by the domain lookups. A name that occurs more than once (exact
        /// case) gets 2. Otherwise it gets 1 when unknown to the domain list, 0 when known, and 3
        /// when known and IsNameAGroup is true.
        /// </summary>
        private void ResolveIconsInUserListWorker()
        {
            List<String> users = new List<string>();
            lock (lightListDataLock)
            {
                foreach (IObjectList guardianUser in userlistView.LightData)
                {
                    string columnValue = guardianUser.GetColumnObjectData(0).ToString();
                    users.Add(columnValue);
                }
            }

            if (users.Count > 0)
            {
                foreach (string name in users)
                {
                    int connectionIcon = 0;
                    if (users.Count(x=>x == name) > 1)
                    {
                        connectionIcon = 2;
                    }
                    if (connectionIcon == 0)
                    {
                        connectionIcon = InplaceNetworkUserNameEdit.UserInDomainList(name) ? 0 : 1;
                    }
                    if(connectionIcon == 0 && IsNameAGroup(name))
                    {
                        connectionIcon = 3;
                    }

                    // When InvokeRequired is true, each result is posted to the UI thread so the
                    // rows and the view are only changed there.
                    if (InvokeRequired)
                    {
                        BeginInvoke(new IconUpdateDelegate(OnSetEntryConnectionIcon), new object[] { name, connectionIcon });
                    }
                    else
                    {
                        OnSetEntryConnectionIcon(name, connectionIcon);
                    }
                }
            }

        }

        #endregion

        #region Events
        private void UserlistViewRequestDeleteRow(object sender, EventArgs e)
        {
            // Removal requires the modify-users permission and an OK answer to the confirmation.
            // Only then is the selected row dropped and the dialog marked dirty.
            if (_guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
            {
                // First verify with the user
                DialogResult rc = TAMessageBox.Show(this, GuardianUI.Properties.Resources.TitleForConfirmDeleteOfUser,
                    GuardianUI.Properties.Resources.DeleteUserConfirmText, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,  
                    () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Common.GuardianUI.ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GetLightListDeleteUserConfirmation());
                if (rc == DialogResult.OK)
                {
                    lock (lightListDataLock)
                    { userlistView.RemoveSelectedRow(); }
                    _dirty = true;
                }
            }
        }

        private void UserlistViewRequestNewRow(object sender, EventArgs e)
        {
            // Without the modify-users permission a request for a new row does nothing.
            if (_guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
            {
                CreateNewEntery();
            }
        }

        /// <summary>
        /// Call with true once after InitializeComponent and with false before closing. That way no
        /// list or menu event reaches these handlers while saving or disposing.
        /// </summary>
        private void AttachEventHandlers(bool attach)
        {
            if (attach)
            {
                userlistView.RequestNewRow += UserlistViewRequestNewRow; 
                userlistView.RequestDeleteRow += UserlistViewRequestDeleteRow; 
                userlistView.EditCompleted += OnListViewEditCompleted; 
                userlistView.EditStarted += OnListViewEditStarted; 
                contextMenuLightListView.Opening += OnUserListViewContextOpening;
                toolStripMenuItem1.Click += AddUserContextMenuClick;
                deleteUserContextMenuItem.Click += RemoveUserContextMenuClick;
            }
            else
            {
                userlistView.RequestNewRow -= UserlistViewRequestNewRow; 
                userlistView.RequestDeleteRow -= UserlistViewRequestDeleteRow; 
                userlistView.EditCompleted -= OnListViewEditCompleted; 
                userlistView.EditStarted -= OnListViewEditStarted; 
                contextMenuLightListView.Opening -= OnUserListViewContextOpening;
                toolStripMenuItem1.Click -= AddUserContextMenuClick;
                deleteUserContextMenuItem.Click -= RemoveUserContextMenuClick;
            }
        }
        #endregion

        #region delegates
        /// <summary>
        /// Used with BeginInvoke to carry a row name and its new signature text to
        /// OnSetSignatureText.
        /// </summary>
        private delegate void SignatureUpdateDelegate(string user, string signatureText);

        /// <summary>
        /// Used with BeginInvoke to carry a row name and its imageList1 index to
        /// OnSetEntryConnectionIcon.
        /// </summary>
        private delegate void IconUpdateDelegate(string user, int iconNumber);

        #endregion

        /// <summary>
        /// Closes without saving, after detaching the handlers and disposing the name editor.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            AttachEventHandlers(false);

            //Unattach domain events
            if (_usersEdit != null)
            {
                _usersEdit.DomainUpdated -= _usersEdit_DomainUpdated;
                _usersEdit.Dispose();
            }

            Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Nothing happens while ValidateUsers fails, so the dialog stays open for corrections.
            // Once it passes, the dialog closes whatever SaveDataChanges returns.
            if (ValidateUsers())
            {
                AttachEventHandlers(false);
                SaveDataChanges();

                //Unattach domain events
                if (_usersEdit != null)
                {
                    _usersEdit.DomainUpdated -= _usersEdit_DomainUpdated;
                    _usersEdit.Dispose();
                }

                Close();
            }
        }

      
    }
}
