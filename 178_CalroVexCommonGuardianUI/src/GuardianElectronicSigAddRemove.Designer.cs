namespace CalroVex.Common.GuardianUI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using General.ModalDialogSentinel;
    using Guardian;
    using LightListView;
    using PublicInterfaces.Guardian;
    using Utils;
    using System.Windows.Forms;

    public class GuardianElectronicSigAddRemove : Form
    {
        #region Private constants

        private delegate void IconUpdateDelegate(string user, int iconNumber);
        private readonly IGuardian _guardian;
        private readonly Dictionary<string, LightListObjectArrayItem> _initalDictionary = new Dictionary<string, LightListObjectArrayItem>();
        private readonly LightListViewHeader _signatureNameHeader;
        private readonly InplaceTextEditor _signatureNameEdit;
        private readonly InplaceTextEditor _signatureLevelEdit;
        private readonly LightListViewHeader _signatureLevelHeader;
        #endregion

        #region Private data

        private bool _dirty;

        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        private ImageList imageList1;
        private ContextMenuStrip contextMenuLightListView;
        private ToolStripMenuItem addUserToolStripMenuItem;
        private ToolStripMenuItem removeUserToolStripMenuItem;
        private PrintableLightListView signatureListView;
        private ContextMenuStrip contextMenuStripSignatureLevels;
        private ToolStripMenuItem insertLevelToolStripMenuItem;
        private ToolStripMenuItem removeLevelToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem editNameToolStripMenuItem;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button cancelButton;
        private Button okButton;

        #endregion

        #region public

        public GuardianElectronicSigAddRemove(IGuardian guardian, string title)
        {
            _guardian = guardian;
            OkPressed = false;

            InitializeComponent();

            Text = title;

            AttachEventHandlers(true);

            _signatureLevelHeader = signatureListView.AddColumn(Properties.Resources.MeaningOfSignature, 250, true, (int)UserListViewColumnId.SignatureLevel, LightListViewControl.StringComparer, LightListViewControl.StringFormat);
            _signatureNameHeader = signatureListView.AddColumn(Properties.Resources.Level, 250, true, (int)UserListViewColumnId.Level, LightListViewControl.StringComparer, LightListViewControl.StringFormat);

            //Allow editing if users role rights allows
            if (_guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings))
            {
                _signatureNameEdit = new InplaceTextEditor();
                _signatureLevelEdit = new InplaceTextEditor();
                _signatureNameHeader.Editor = _signatureNameEdit;
                _signatureLevelHeader.Editor = _signatureLevelEdit;

                signatureListView.HideSelection = false;
                signatureListView.ContextMenuStrip = contextMenuStripSignatureLevels;
                signatureListView.ICE_enabled = true;
            }
            else
            {
                okButton.Enabled = false;
                signatureListView.Enabled = false;
            }

            foreach (var level in _guardian.ElectronicSignatureManager.Levels)
            {
                var userItemArray = new LightListObjectArrayItem(3);

                userItemArray.SetData((int)UserListViewColumnId.SignatureLevel, level.MeaningOfSignature);
                userItemArray.SetData((int)UserListViewColumnId.Level, level.SignatureLevel);     
                userItemArray.SetData((int)UserListViewColumnId.UserId, level.UniqueIdentifier);     

             
                signatureListView.AddRowItemScrollTo(userItemArray);
            }

            if (signatureListView.RowCount <= 1)
            {
                removeLevelToolStripMenuItem.Enabled = false;
            }
        }

        #endregion

        #region properties

        public string PanelName => "Guardian";

        public bool OkPressed { get; set; }

        #endregion

        #region methods

        public bool SaveDataChanges()
        {
            var ret = true;

            if (_dirty)
            {
                ret = false;

                if (Validate())
                {
                    if (ValidateSignatures())
                    {
                        if (signatureListView != null && signatureListView.LightData.Count > 0)
                        {
                            var usernames = new List<string>();

                            var newDictionary = new List<IGuardianSignatureLevel>();

                            foreach (IObjectList l in signatureListView.LightData)
                            {
                                var signatureLevel = l.GetColumnObjectData((int)UserListViewColumnId.SignatureLevel).ToString();
                                usernames.Add(signatureLevel);

                                var level = l.GetColumnObjectData((int)UserListViewColumnId.Level).ToString();
                                if (!int.TryParse(level, out var number))
                                {
                                    number = 1;
                                }

                                newDictionary.Add(InterfaceToClassFactory.CreateSignatureLevel(new Guid(l.GetColumnObjectData((int)UserListViewColumnId.UserId).ToString()), signatureLevel, number));
                            }

                            foreach (var signature in newDictionary)
                            {
                                _guardian.ElectronicSignatureManager.SetSignatureLevel(InterfaceToClassFactory.CreateSignatureLevel(signature.UniqueIdentifier,signature.MeaningOfSignature,signature.SignatureLevel));
                            }
                            foreach (var level in _guardian.ElectronicSignatureManager.Levels)
                            {
                                if (!usernames.Any(x => x == level.MeaningOfSignature))
                                {
                                    _guardian.ElectronicSignatureManager.RemoveSignatureLevel(level.UniqueIdentifier);
                                }
                            }
                        }

                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        }

        private bool ValidateSignatures()
        {
            var valid = true;
            var showInvalidEntryMessageBox = false;
            var canNotParseAsInteger = false;
            var outsideRange = false;
            var duplicateSignature = false;

            var signatureNames = new HashSet<string>();
            if (signatureListView.LightData != null && signatureListView.LightData.Count > 0)
            {
                foreach (IObjectList l in signatureListView.LightData)
                {
                    var signatureLevel = l.GetColumnObjectData((int) UserListViewColumnId.SignatureLevel).ToString();
                    var level = l.GetColumnObjectData((int)UserListViewColumnId.Level).ToString();

                    if (string.IsNullOrEmpty(signatureLevel) || string.IsNullOrEmpty(level))
                    {
                        showInvalidEntryMessageBox = true;
                        valid = false;
                        break;
                    }

                    if (!int.TryParse(level, out var number))
                    {
                        canNotParseAsInteger = true;
                        valid = false;
                        break;
                    }

                    if (number < 1 || number > 99)
                    {
                        outsideRange = true;
                        valid = false;
                        break;
                    }

                    if (signatureNames.Contains(signatureLevel))
                    {
                        duplicateSignature = true;
                        valid = false;
                        break;
                    }

                    signatureNames.Add(signatureLevel);
                }

                string errorMessage = null;

                if (showInvalidEntryMessageBox)
                {
                    errorMessage = Properties.Resources.SignatureParseEmptyEntries;
                }
                else if (canNotParseAsInteger || outsideRange)
                {
                    errorMessage = Properties.Resources.SignatureParseInvalidLevel;
                }
                else if (duplicateSignature)
                {
                    errorMessage = Properties.Resources.GuardianDuplicateSignature;
                }

                if (!string.IsNullOrEmpty(errorMessage))
                {
                    TAMessageBox.Show(this, Properties.Resources.SignatureInvalidEntry, errorMessage, MessageBoxIcon.Exclamation);
                }

            }
            return valid;
        }

        private void OnSignatureListViewEditCompleted(IObjectList item, int columnChanged, int itemIndex)
        {
            _dirty = true;
        }

        #endregion

        #region private methods

        private void AttachEventHandlers(bool attach)
        {
            if (attach)
            {
                signatureListView.RequestNewRow += UserlistViewRequestNewRow;
                signatureListView.RequestDeleteRow += UserlistViewRequestDeleteRow;
                signatureListView.EditCompleted += OnSignatureListViewEditCompleted;
                contextMenuLightListView.Opening += OnUserListViewContextOpening;

                addUserToolStripMenuItem.Click += AddUserContextMenuClick;
                removeUserToolStripMenuItem.Click += RemoveUserContextMenuClick;

            }
            else
            {
                signatureListView.RequestNewRow -= UserlistViewRequestNewRow;
                signatureListView.RequestDeleteRow -= UserlistViewRequestDeleteRow;
                signatureListView.EditCompleted -= OnSignatureListViewEditCompleted;
                contextMenuLightListView.Opening -= OnUserListViewContextOpening;

                addUserToolStripMenuItem.Click -= AddUserContextMenuClick;
                removeUserToolStripMenuItem.Click -= RemoveUserContextMenuClick;
            }
        }
        private void UserlistViewRequestDeleteRow(object sender, EventArgs e)
        {
            if (_guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
            {
                if (TAMessageBox.Show(this, Properties.Resources.TitleForConfirmDeleteOfUser,
                        Properties.Resources.DeleteUserConfirmText, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().
                            Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().
                            Common_GuardianUI_GetDeleteUserConfirmation()) == DialogResult.OK)
                {
                    signatureListView.RemoveSelectedRow();
                    _dirty = true;
                }
            }
        }

        private void UserlistViewRequestNewRow(object sender, EventArgs e)
        {
            if (_guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid))
            {
                CreateNewEntery();
            }
        }

        private void OnUserListViewContextOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            removeUserToolStripMenuItem.Enabled = false;
            if (signatureListView.LightData.Count > 0 && signatureListView.SelectedRowObject() != null)
            {
                removeUserToolStripMenuItem.Enabled = true;
            }
        }
        private void RemoveUserContextMenuClick(object sender, EventArgs e)
        {
            UserlistViewRequestDeleteRow(sender, e);
        }

        private void AddUserContextMenuClick(object sender, EventArgs e)
        {
            CreateNewEntery();
        }
        private void CreateNewEntery()
        {
            var userItemArray = new LightListObjectArrayItem(3);

            userItemArray.SetData((int)UserListViewColumnId.SignatureLevel, Properties.Resources.NewSignature);

            userItemArray.SetData((int)UserListViewColumnId.Level, 1);

            userItemArray.SetData((int)UserListViewColumnId.UserId, Guid.NewGuid());


            signatureListView.AddRowItemScrollToAndEdit(userItemArray);
            if (signatureListView.RowCount > 1)
            {
                removeLevelToolStripMenuItem.Enabled = true;
            }

            _dirty = true;
        }

        private void insertLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var userItemArray = new LightListObjectArrayItem(3);
            userItemArray.SetData((int)UserListViewColumnId.SignatureLevel, Properties.Resources.NewSignature);
            userItemArray.SetData((int)UserListViewColumnId.Level, 1);
            userItemArray.SetData((int)UserListViewColumnId.UserId, Guid.NewGuid());


            signatureListView.AddRowItemScrollToAndEdit(userItemArray);
            if (signatureListView.RowCount > 1)
            {
                removeLevelToolStripMenuItem.Enabled = true;
            }

            _dirty = true;
        }

        private void removeLevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (signatureListView.RowCount >= 2)
            {
                if (TAMessageBox.Show(this, Properties.Resources.ConfirmSignatureDelete,
                        Properties.Resources.AreYouSureSignatureDelete, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().
                            Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().
                            Common_GuardianUI_GetSignatureDeleteConfirmation()) == DialogResult.OK)
                {
                    signatureListView.RemoveSelectedRow();
                    if (signatureListView.RowCount == 1)
                    {
                        removeLevelToolStripMenuItem.Enabled = false;
                    }
                    _dirty = true;
                }
            }
        }
        private void editNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            signatureListView.StartEdit(false);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (ValidateSignatures())
            {
                if (SaveDataChanges())
                {
                    _guardian.WriteFile("");
                    OkPressed = true;
                    Close();
                }
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            AttachEventHandlers(false);
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(GuardianElectronicSigAddRemove));
            imageList1 = new ImageList(components);
            contextMenuLightListView = new ContextMenuStrip(components);
            addUserToolStripMenuItem = new ToolStripMenuItem();
            removeUserToolStripMenuItem = new ToolStripMenuItem();
            signatureListView = new PrintableLightListView();
            contextMenuStripSignatureLevels = new ContextMenuStrip(components);
            insertLevelToolStripMenuItem = new ToolStripMenuItem();
            removeLevelToolStripMenuItem = new ToolStripMenuItem();
            editNameToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip1 = new ContextMenuStrip(components);
            flowLayoutPanel1 = new FlowLayoutPanel();
            cancelButton = new Button();
            okButton = new Button();
            contextMenuLightListView.SuspendLayout();
            contextMenuStripSignatureLevels.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "user_preferences.png");
            imageList1.Images.SetKeyName(1, "flash_yellow.png");
            imageList1.Images.SetKeyName(2, "user_delete.png");
            // 
            // contextMenuLightListView
            // 
            contextMenuLightListView.Items.AddRange(new ToolStripItem[] { addUserToolStripMenuItem, removeUserToolStripMenuItem });
            contextMenuLightListView.Name = "contextMenuLightListView";
            resources.ApplyResources(contextMenuLightListView, "contextMenuLightListView");
            // 
            // addUserToolStripMenuItem
            // 
            addUserToolStripMenuItem.Name = "toolStripMenuItem1";
            resources.ApplyResources(addUserToolStripMenuItem, "toolStripMenuItem1");
            // 
            // removeUserToolStripMenuItem
            // 
            removeUserToolStripMenuItem.Name = "deleteUserContextMenuItem";
            resources.ApplyResources(removeUserToolStripMenuItem, "deleteUserContextMenuItem");
            // 
            // signatureListView
            // 
            signatureListView.AlternateDataColor = false;
            resources.ApplyResources(signatureListView, "signatureListView");
            signatureListView.AutoValidate = AutoValidate.EnablePreventFocusChange;
            signatureListView.CellSelected = new System.Drawing.Point(-1, -1);
            signatureListView.ColumnSorted = 0;
            signatureListView.ColumnsRearrangable = false;
            signatureListView.ColumnsSizable = true;
            signatureListView.ColumnsSortable = true;
            signatureListView.ColumnWidths = null;
            signatureListView.CustomDrawFilter = null;
            signatureListView.DisableMouseSelection = false;
            signatureListView.EmptyRowMarker = "DO NOT TRANSLATE";
            signatureListView.FrozenView = null;
            signatureListView.HasHyperLinkColumn = false;
            signatureListView.HideSelection = true;
            signatureListView.HotTracking = false;
            signatureListView.HyperLinkColumnID = 0;
            signatureListView.ICE_enabled = false;
            signatureListView.LightData = (System.Collections.ArrayList)resources.GetObject("signatureListView.LightData");
            signatureListView.LightHeaders = (System.Collections.ArrayList)resources.GetObject("signatureListView.LightHeaders");
            signatureListView.LockPaintingToImage = false;
            signatureListView.MasterTitle = false;
            signatureListView.MasterTitleColor = System.Drawing.Color.FromArgb(21, 66, 139);
            signatureListView.Name = "signatureListView";
            signatureListView.PromptClickInFirstBlankRow = false;
            signatureListView.ShowIcons = true;
            signatureListView.SmallImageList = imageList1;
            signatureListView.StretchLast = true;
            signatureListView.Title = "";
            signatureListView.UseTreeExpanders = false;
            // 
            // contextMenuStripSignatureLevels
            // 
            contextMenuStripSignatureLevels.Items.AddRange(new ToolStripItem[] { insertLevelToolStripMenuItem, removeLevelToolStripMenuItem, editNameToolStripMenuItem });
            contextMenuStripSignatureLevels.Name = "contextMenuStripSignatureLevels";
            resources.ApplyResources(contextMenuStripSignatureLevels, "contextMenuStripSignatureLevels");
            // 
            // insertLevelToolStripMenuItem
            // 
            insertLevelToolStripMenuItem.Name = "insertLevelToolStripMenuItem";
            resources.ApplyResources(insertLevelToolStripMenuItem, "insertLevelToolStripMenuItem");
            insertLevelToolStripMenuItem.Click += insertLevelToolStripMenuItem_Click;
            // 
            // removeLevelToolStripMenuItem
            // 
            removeLevelToolStripMenuItem.Name = "removeLevelToolStripMenuItem";
            resources.ApplyResources(removeLevelToolStripMenuItem, "removeLevelToolStripMenuItem");
            removeLevelToolStripMenuItem.Click += removeLevelToolStripMenuItem_Click;
            // 
            // editNameToolStripMenuItem
            // 
            editNameToolStripMenuItem.Name = "editNameToolStripMenuItem";
            resources.ApplyResources(editNameToolStripMenuItem, "editNameToolStripMenuItem");
            editNameToolStripMenuItem.Click += editNameToolStripMenuItem_Click;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            flowLayoutPanel1.Controls.Add(cancelButton);
            flowLayoutPanel1.Controls.Add(okButton);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cancelButton
            // 
            resources.ApplyResources(cancelButton, "cancelButton");
            cancelButton.Name = "cancelButton";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += cancelButton_Click;
            // 
            // okButton
            // 
            resources.ApplyResources(okButton, "okButton");
            okButton.Name = "okButton";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;
            // 
            // GuardianElectronicSigAddRemove
            // 
            BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(flowLayoutPanel1);
            Controls.Add(signatureListView);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GuardianElectronicSigAddRemove";
            contextMenuLightListView.ResumeLayout(false);
            contextMenuStripSignatureLevels.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
