/*
 * Shows and edits the guardian's global settings as checkboxes plus a file-versioning extension
 * text box, and writes them back through IGuardian when SaveDataChanges is called. The constructor
 * fills the controls from the guardian's global settings before it subscribes the shared
 * CheckBox_CheckedChanged handler, so only later edits raise the _dirty flag, while _isValid
 * caches the last Validate result. Buttons open modal dialogs for users, levels and signatures,
 * print a text report of settings, groups, users and signature levels, and export or import the
 * guardian file. Each modal dialog goes through DialogWrapper with a lambda that fetches a result
 * from the modal-dialog default result provider.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.LightListView;
using System.Collections.Generic;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.GuardianUI.Properties;
using System.Windows.Forms.Design;
using IOptionsPanel = CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel;

namespace CalroVex.Common.GuardianUI
{
    /// <summary>
    /// Options panel for the guardian settings; IOptionsPanel callers use PanelName, Validate and
    /// SaveDataChanges.
    /// </summary>
    public class GuardianPanel : Panel, IOptionsPanel
    {
        private readonly Dictionary<string, LightListObjectArrayItem> _initalDictionary = new Dictionary<string, LightListObjectArrayItem>();
        private readonly string _currentUserName;
        private readonly IGuardian _guardian;
        /// <summary>
        /// Maps a setting's ItemId to its display text; the print report uses it for group
        /// settings, and the levels dialog receives it.
        /// </summary>
        private Dictionary<Guid, string> _settingToDisplayString;
        /// <summary>
        /// Extension without a leading dot, placed into the import and export file filters.
        /// </summary>
        private string _importExportExtension;
        /// <summary>
        /// Owner form for message boxes, also passed to the levels dialog.
        /// </summary>
        private Form _mainForm;
        /// <summary>
        /// Set by any checkbox or extension edit; SaveDataChanges writes nothing while it is false.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// _printFont and _streamToPrint exist only while a print runs: printButtton_Click creates
        /// them, pd_PrintPage reads them page by page, and the finally block releases them.
        /// </summary>
        private Font _printFont;
        private StringReader _streamToPrint;
        /// <summary>
        /// Handed to IGuardian.ReadFile on import.
        /// </summary>
        private readonly IGuardianImportSupport _importChecker;

        /// <summary>
        /// Constructor
        /// </summary>
        public GuardianPanel(IGuardian guardian, Dictionary<Guid, string> settingToDisplayString, string importExportExtension, Form mainFormForPopUps, IGuardianImportSupport importChecker)
        {
            // Fields are stored before InitializeComponent because the steps after it read
            // _guardian.
            _importExportExtension = importExportExtension;
            _settingToDisplayString = settingToDisplayString;
            _guardian = guardian;
            _currentUserName = guardian.CurrentUser.Name.ToLower();
            _mainForm = mainFormForPopUps;
            _importChecker = importChecker;

            InitializeComponent();
            // InitializeStates sets fileVersioningCheckBox.Checked, which runs its designer-wired
            // handler and recomputes _isValid from the still-empty extension box.
            InitializeStates();

            // Runs after InitializeStates because several Enabled states follow the loaded Checked
            // values.
            EnableDisableButtons();

            // Subscribing only now keeps the loading in InitializeStates from marking the panel
            // dirty.
            HookUpEvents(true);

            // If this value differs from the box's current text, the assignment runs
            // versionTextBox_TextChanged, which strips spaces, truncates to three characters,
            // revalidates and sets _dirty.
            this.versionTextBox.Text = guardian.GlobalStringSettings.GetValue(SettingConstants.FileVersioningExtenstionStringSetting);
            // Set after InitializeComponent, so it replaces whatever direction the resources
            // applied.
            this.flowLayoutPanel4.FlowDirection = FlowDirection.TopDown;

        }

        /// <summary>
        /// Name of this instance.
        /// </summary>
        public string PanelName => "Guardian";

        /// <summary>
        /// Shows the invalid-extension message beside versionTextBox without blinking.
        /// </summary>
        private ErrorProvider _errorProvider = new ErrorProvider()
        {
            BlinkStyle = ErrorBlinkStyle.NeverBlink
        };

        /// <summary>
        /// Starts true and is refreshed whenever the extension text or the versioning checkbox
        /// changes.
        /// </summary>
        private bool _isValid = true;
        /// <summary>
        /// Any of these substrings makes the extension invalid; they include the characters Windows
        /// forbids in file names, and square brackets as well.
        /// </summary>
        private string[] _invalidStr = { @"\", @"/", ":", @"*", @"?", "\"", @"<", @">", @"|", "[", "]" };

        /// <summary>
        /// Returns true with no writes when nothing changed, and false with no writes when the
        /// extension is invalid. Otherwise it copies six checkbox states and the extension into the
        /// guardian settings, persists them with WriteFile and returns true.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            bool returnGoodResult = true;

            if (!_dirty)
            {
                return returnGoodResult;
            }

            if (!_isValid)
            {
                return !returnGoodResult;
            }

            if (_dirty)
            {
                _guardian.GlobalSettings.ModifySetting(SettingConstants.IsActive, strictEnforceCheckbox.Checked);
                _guardian.GlobalSettings.ModifySetting(SettingConstants.ResultsLogEnabledSetting, resultsLogActiveCheckBox.Checked);
                _guardian.GlobalSettings.ModifySetting(SettingConstants.AutoFillOperatorNameSetting, autoFillOperatorNameCheckbox.Checked);
                _guardian.GlobalSettings.ModifySetting(SettingConstants.EnforceFileVersioning, fileVersioningCheckBox.Checked);
                _guardian.GlobalSettings.ModifySetting(SettingConstants.ForceCommentOnResultLogEntry, forceCommentsResultLogCheckbox.Checked);
                _guardian.GlobalSettings.ModifySetting(SettingConstants.ForcePasswordOnConnect, forcePasswordCheckbox.Checked);
                // The extension text is stored even when file versioning is unchecked.
                _guardian.GlobalStringSettings.ModifySetting(SettingConstants.FileVersioningExtenstionStringSetting, this.versionTextBox.Text);
                _guardian.WriteFile("");
            }
            return returnGoodResult;
        }

        /// <summary>
        /// Checks the extension only while its box is enabled; a disabled box always passes and
        /// clears any error. For example "bak" passes, while "" and "b*k" fail and set the error
        /// text.
        /// </summary>
        public bool Validate()
        {
            if (versionTextBox.Enabled)
            {
                if (_invalidStr.Any(x => versionTextBox.Text.Contains(x)) || versionTextBox.Text.Length == 0)
                {
                    _errorProvider.SetError(this.versionTextBox, Properties.Resources.InvalidVersionExtensionText);
                    return false;
                }
            }
            _errorProvider.SetError(this.versionTextBox, "");
            return true;
        }

        /// <summary>
        /// Editing checkboxes needs CanUserEnableDisableGuardian, and import or export also needs
        /// CanUserModifyUsersSettings. The users and levels buttons follow the strict-enforcement
        /// checkbox, and the signatures button follows the results-log checkbox.
        /// </summary>
        private void EnableDisableButtons()
        {

            strictEnforceCheckbox.Enabled = _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian);
            fileVersioningCheckBox.Enabled = _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian);
            // The extension box needs both versioning checked and the permission.
            versionTextBox.Enabled = fileVersioningCheckBox.Checked && _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian);
            forceCommentsResultLogCheckbox.Enabled = _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian);
            forcePasswordCheckbox.Enabled = _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian);
            resultsLogActiveCheckBox.Enabled = _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian);

            exportButton.Enabled = _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian) &&  _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings);
            importButton.Enabled = _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserEnableDisableGuardian) && _guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings);

            usersButton.Enabled = strictEnforceCheckbox.Checked;
            levelsButton.Enabled = strictEnforceCheckbox.Checked;
            signaturesButton.Enabled = resultsLogActiveCheckBox.Checked;

        }

        /// <summary>
        /// Unsubscribing with a new delegate works because delegates with the same target and
        /// method compare equal.
        /// </summary>
        private void HookUpEvents(bool connect)
        {
            if (connect)
            {
                this.fileVersioningCheckBox.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
                this.forceCommentsResultLogCheckbox.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
                this.forcePasswordCheckbox.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
                this.resultsLogActiveCheckBox.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
                this.strictEnforceCheckbox.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
                this.autoFillOperatorNameCheckbox.CheckedChanged += new EventHandler(CheckBox_CheckedChanged);
            }
            else
            {
                this.fileVersioningCheckBox.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
                this.forceCommentsResultLogCheckbox.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
                this.forcePasswordCheckbox.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
                this.resultsLogActiveCheckBox.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
                this.strictEnforceCheckbox.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
                this.autoFillOperatorNameCheckbox.CheckedChanged -= new EventHandler(CheckBox_CheckedChanged);
            }

        }

        /// <summary>
        /// Shared by six checkboxes. It identifies the sender by its control Name, so these strings
        /// must match the Name values set in InitializeComponent.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _dirty = true;

            //*******************************************
            // You cannnot uncheck the strictness checkbox and have levels or users
            // turned on, as that could backdoor the entire system
            //********************************************
            if ((sender as CheckBox).Name == "strictEnforceCheckbox")
            {
                usersButton.Enabled = this.strictEnforceCheckbox.Checked;
                levelsButton.Enabled = this.strictEnforceCheckbox.Checked;
            }
            if ((sender as CheckBox).Name == "resultsLogActiveCheckBox")
            {
                signaturesButton.Enabled = resultsLogActiveCheckBox.Checked;
            }
        }

        /// <summary>
        /// Copies the six boolean global settings into the checkboxes; the extension string is
        /// loaded separately. When called after HookUpEvents, as on import, any value that changes
        /// also marks the panel dirty.
        /// </summary>
        private void InitializeStates()
        {
            strictEnforceCheckbox.Checked = _guardian.GlobalSettings.IsEnabled(SettingConstants.IsActive);
            resultsLogActiveCheckBox.Checked = _guardian.GlobalSettings.IsEnabled(SettingConstants.ResultsLogEnabledSetting);
            forceCommentsResultLogCheckbox.Checked = _guardian.GlobalSettings.IsEnabled(SettingConstants.ForceCommentOnResultLogEntry);
            autoFillOperatorNameCheckbox.Checked = _guardian.GlobalSettings.IsEnabled(SettingConstants.AutoFillOperatorNameSetting);
            fileVersioningCheckBox.Checked = _guardian.GlobalSettings.IsEnabled(SettingConstants.EnforceFileVersioning);
            forcePasswordCheckbox.Checked = _guardian.GlobalSettings.IsEnabled(SettingConstants.ForcePasswordOnConnect);
        }

        private void usersButton_Click(object sender, EventArgs e)
        {
            // The dialog edits users through _guardian; afterwards the button states are
            // recomputed so permission checks see the current data.
            using (DialogWrapper<GuardianUserAddRemove> frm = DialogWrapper.CreateFromForm(new GuardianUserAddRemove(_guardian)))
            {
                frm.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GuardianPanel_GetDialogResultForUserButton());
                EnableDisableButtons();
            }
        }

        private void levelsButton_Click(object sender, EventArgs e)
        {
            // The levels dialog also gets the display-string map and the owner form.
            using (DialogWrapper<GuardianGroupSettingsForm> frm = DialogWrapper.CreateFromForm(new GuardianGroupSettingsForm(_guardian, Properties.Resources.UserLevelConfiguration, _settingToDisplayString, _mainForm)))
            {
                frm.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GuardianPanel_GetDialogResultForLevelsButton());
                EnableDisableButtons();
            }
        }

        private void signaturesButton_Click(object sender, EventArgs e)
        {
            using (DialogWrapper<GuardianElectronicSigAddRemove> frm = DialogWrapper.CreateFromForm(new GuardianElectronicSigAddRemove(_guardian, Properties.Resources.SignatureConfiguration)))
            {
                frm.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GuardianPanel_GetDialogResultForSignaturesButton());
            }
        }

        /// <summary>
        /// Saves pending edits first, because the report reads values from _guardian rather than
        /// from the controls. If the extension is invalid, nothing is saved and the stored values
        /// are printed. Any exception is traced and shown in a message box.
        /// </summary>
        private void printButtton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveDataChanges(false);
                // The resource strings hold literal backslash-n sequences, and each one is turned
                // into a real newline.
                StringBuilder stringToPrint = new StringBuilder(Properties.Resources.PrintTitle.Replace("\\n", "\n"));

                stringToPrint.Append(Properties.Resources.PrintGlobalSettings.Replace("\\n", "\n"));

                foreach (IGuardianSetting setting in _guardian.GlobalSettings.AllSettings)
                {

                    // Each known global setting is matched by Guid to the checkbox whose text
                    // labels it; settings that match none of the six are not printed.
                    if (SettingConstants.IsActiveSettingGuid == setting.ItemId)
                    {
                        stringToPrint.AppendFormat(" • {0}: \t{1}\n", strictEnforceCheckbox.Text, boolToStr(setting.IsEnabled));
                    }
                    else if (SettingConstants.ResultsLogEnabledSettingGuid == setting.ItemId)
                    {
                        stringToPrint.AppendFormat(" • {0}: \t{1}\n", resultsLogActiveCheckBox.Text, boolToStr(setting.IsEnabled));
                    }
                    else if (SettingConstants.AutoFillOperatorNameSettingGuid == setting.ItemId)
                    {
                        stringToPrint.AppendFormat(" • {0}: \t{1}\n", autoFillOperatorNameCheckbox.Text, boolToStr(setting.IsEnabled));
                    }
                    else if (SettingConstants.EnforceFileVersioningGuid == setting.ItemId)
                    {
                        stringToPrint.AppendFormat(" • {0}: \t{1}\n", fileVersioningCheckBox.Text, boolToStr(setting.IsEnabled));
                        // The extension line appears only when versioning is enabled, and its text
                        // comes from the box that SaveDataChanges just stored.
                        if (setting.IsEnabled)
                        {
                            stringToPrint.AppendFormat(" • {0}: \t{1}\n", versionLabel.Text, versionTextBox.Text);
                        }
                    }
                    else if (SettingConstants.ForceCommentOnResultLogEntryGuid == setting.ItemId)
                    {
                        stringToPrint.AppendFormat(" • {0}: \t{1}\n", forceCommentsResultLogCheckbox.Text, boolToStr(setting.IsEnabled));
                    }
                    else if (SettingConstants.ForcePasswordOnConnectGuid == setting.ItemId)
                    {
                        stringToPrint.AppendFormat(" • {0}: \t{1}\n", forcePasswordCheckbox.Text, boolToStr(setting.IsEnabled));
                    }


                }

                stringToPrint.Append(Properties.Resources.PrintGroupSettings.Replace("\\n", "\n"));

                // Filled while groups are printed, then used to show each user's group name; a
                // user whose GroupId matches no group prints as Unknown. A repeated group Id makes
                // Add throw, which the outer catch reports.
                Dictionary<Guid, string> userLevelIdToDisplayString = new Dictionary<Guid, string>();
                

                foreach (IGuardianGroup level in _guardian.GroupManager.Groups)
                {
                    stringToPrint.AppendFormat("{0}:\n", level.Name);
                    userLevelIdToDisplayString.Add(level.Id, level.Name);
                    foreach (IGuardianSetting setting in level.Settings.AllSettings)
                    {
                        // Falls back to the setting's InternalDescription when no display string
                        // is mapped.
                        if (_settingToDisplayString.ContainsKey(setting.ItemId))
                        {
                            stringToPrint.AppendFormat(" • {0}: \t{1}\n", _settingToDisplayString[setting.ItemId], boolToStr(setting.IsEnabled));
                        }
                        else
                        {
                            stringToPrint.AppendFormat(" • {0}: \t{1}\n", setting.InternalDescription, boolToStr(setting.IsEnabled));
                        }

                    }

                }

                stringToPrint.Append(Properties.Resources.PrintUsers.Replace("\\n", "\n"));

                foreach (IGuardianUser user in _guardian.UserManager.Users)
                {
                    if (userLevelIdToDisplayString.ContainsKey(user.GroupId))
                    {
                        stringToPrint.AppendFormat("\t{0}: \t{1}\n", user.Name, userLevelIdToDisplayString[user.GroupId]);
                    }
                    else
                    {
                        stringToPrint.AppendFormat("\t{0}: \t{1}\n", user.Name, Properties.Resources.Unknown);
                    }
                }

                stringToPrint.Append(Properties.Resources.PrintSignatures.Replace("\\n", "\n"));
                foreach (IGuardianSignatureLevel signature in _guardian.ElectronicSignatureManager.Levels)
                {
                    stringToPrint.AppendFormat("\t{0} \t{1}\n", signature.MeaningOfSignature, signature.SignatureLevel);
                }

                // pd_PrintPage consumes this reader one line at a time across pages.
                _streamToPrint =
                    new StringReader(stringToPrint.ToString());
                PrintDocument pd = null;
                try
                {
                    pd = new PrintDocument();
                    PrintDialog pdlg = new PrintDialog();
                    pdlg.Document = pd;
                    pdlg.AllowSomePages = false;
                    using (DialogWrapper<PrintDialog> frm = DialogWrapper.CreateFromCommonDialog(pdlg))
                    {
                        // The provider lambda receives the document's PrinterSettings.
                        DialogResult result = frm.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GuardianPanel_GetDialogResult(pd.PrinterSettings));
                        if (result == DialogResult.OK)
                        {
                            // Font and handler are set up only after OK. Print calls pd_PrintPage
                            // once per page until HasMorePages is false, so the finally block can
                            // release the reader and font once Print returns.
                            _printFont = new Font("Arial", 10);
                            pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
                            pd.Print();
                        }
                    }
                }
                finally
                {
                    _streamToPrint.Close();
                    pd?.Dispose();
                    _printFont?.Dispose();
                    _printFont = null;
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLine($"Print failed in guardian Panel: {exp}");
                TAMessageBox.Show(_mainForm, Properties.Resources.GuardianString, exp.Message, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The line count per page is the margin height divided by the font height. For example, a
        /// height of 900 with 15 per line gives 60, and lines are drawn at top, top+15, top+30 and
        /// so on.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            int count = 0;
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            string line = null;

            // Calculate the number of lines per page.
            float linesPerPage = ev.MarginBounds.Height / _printFont.GetHeight(ev.Graphics);

            // Iterate over the file, printing each line.
            while (count < linesPerPage &&
               ((line = _streamToPrint.ReadLine()) != null))
            {
                float yPos = topMargin + (count * _printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(line, _printFont, Brushes.Black, leftMargin,
                   yPos, new StringFormat());
                count++;
            }

            // If more lines exist, print another page.
            if (line != null)
                ev.HasMorePages = true;
            else
                ev.HasMorePages = false;
        }

        /// <summary>
        /// Localized Yes/No text for the report.
        /// </summary>
        private string boolToStr(bool b)
        {
            return b ? Properties.Resources.Yes : Properties.Resources.No;
        }

        private void exportButton_Click(object sender, EventArgs e)
        {
            // With extension "cfg" the filter becomes "Settings File (*.cfg)|*.cfg".
            using (DialogWrapper<SaveFileDialog> frm = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog()))

            {
                var saveTuple = frm.ShowDialog(
                    dlg => dlg.Filter = $"Settings File (*.{this._importExportExtension})|*.{this._importExportExtension}",
                    (res, dlg) => dlg.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GuardianPanel_GetFileName());
                DialogResult dialogResult = saveTuple.Item1;
                string fileName = saveTuple.Item2;

                if (dialogResult == DialogResult.OK)
                {
                    // Pending panel edits are not saved first. WriteFile is called with an empty
                    // argument, as SaveDataChanges does, and then with the chosen path.
                    _guardian.WriteFile("");
                    _guardian.WriteFile(fileName);
                }
            }
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            // ReadFile validates the file with _importChecker, and the success message shows only
            // when it returns true. The host form is disabled while that message is open and
            // enabled again afterwards.
            using (DialogWrapper<OpenFileDialog> frm = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
            {
                var openTuple = frm.ShowDialog(
                    dlg => dlg.Filter = $"Settings File (*.{this._importExportExtension})|*.{this._importExportExtension}",
                    (res, dlg) => dlg.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_GuardianUI_ModalDialogDefaultResultProvider>().Common_GuardianUI_GuardianPanel_GetFileNameToImport());
                DialogResult dialogResult = openTuple.Item1;
                string fileName = openTuple.Item2;

                if (dialogResult == DialogResult.OK)
                {
                    if (_guardian.ReadFile(fileName, _importChecker))
                    {
                        Form frm1 = this.FindForm();
                        if (frm1 != null)
                        {
                            frm1.Enabled = false;
                        }
                        TAMessageBox.Show(_mainForm, Properties.Resources.GuardianString, Properties.Resources.GuardianImportSuccessfull, MessageBoxIcon.Information);
                        if (frm1 != null)
                        {
                            frm1.Enabled = true;
                        }
                    }

                }
            }


            // Runs whatever the dialog result, reloading permissions, checkboxes and the extension
            // from _guardian. Because the handlers are subscribed, changed values mark the panel
            // dirty.
            EnableDisableButtons();
            InitializeStates();

            this.versionTextBox.Text = _guardian.GlobalStringSettings.GetValue(SettingConstants.FileVersioningExtenstionStringSetting);
        }

        /// <summary>
        /// Setting Text here re-enters this handler. For "a b cd", the first pass sets "abcd", the
        /// nested pass cuts it to "abc", and the innermost pass only validates. Select then puts
        /// the caret at the end.
        /// </summary>
        private void versionTextBox_TextChanged(object sender, EventArgs e)
        {
            //Makes sure that extension length does not exceed 3 letters
            if (this.versionTextBox.Text.Contains(" "))
            {
                this.versionTextBox.Text = this.versionTextBox.Text.Replace(" ", "");
                this.versionTextBox.Select(this.versionTextBox.Text.Length, 0);
            }
            if (this.versionTextBox.Text.Count() > 3)
            {
                this.versionTextBox.Text = this.versionTextBox.Text.Remove(3);
                this.versionTextBox.Select(this.versionTextBox.Text.Length, 0);
            }

            _isValid = Validate();
            _dirty = true;
        }

        /// <summary>
        /// Wired by the designer next to CheckBox_CheckedChanged, which handles the dirty flag.
        /// Unchecking disables the box, so Validate clears the error and _isValid becomes true.
        /// </summary>
        private void fileVersioningCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            versionTextBox.Enabled = (sender as CheckBox).Checked;

            _isValid = Validate();
        }
        #region Disposal

        private delegate void IconUpdateDelegate(string user, int iconNumber);

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuardianPanel));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.optionsBorderBox1 = new CalroVex.Utils.OptionsBorderBox();
            this.strictEnforceCheckbox = new System.Windows.Forms.CheckBox();
            this.resultsLogActiveCheckBox = new System.Windows.Forms.CheckBox();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteUserContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsBorderBox3 = new CalroVex.Utils.OptionsBorderBox();
            this.insertLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.usersButton = new System.Windows.Forms.Button();
            this.levelsButton = new System.Windows.Forms.Button();
            this.signaturesButton = new System.Windows.Forms.Button();
            this.printButtton = new System.Windows.Forms.Button();
            this.fileVersioningCheckBox = new System.Windows.Forms.CheckBox();
            this.forcePasswordCheckbox = new System.Windows.Forms.CheckBox();
            this.forceCommentsResultLogCheckbox = new System.Windows.Forms.CheckBox();
            this.optionsBorderBox4 = new CalroVex.Utils.OptionsBorderBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.exportButton = new System.Windows.Forms.Button();
            this.importButton = new System.Windows.Forms.Button();
            this.versionTextBox = new System.Windows.Forms.TextBox();
            this.versionLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.autoFillOperatorNameCheckbox = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "user_preferences.png");
            this.imageList1.Images.SetKeyName(1, "flash_yellow.png");
            this.imageList1.Images.SetKeyName(2, "user_delete.png");
            // 
            // optionsBorderBox1
            // 
            resources.ApplyResources(this.optionsBorderBox1, "optionsBorderBox1");
            this.optionsBorderBox1.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox1.Name = "optionsBorderBox1";
            this.optionsBorderBox1.TabStop = false;
            // 
            // strictEnforceCheckbox
            // 
            resources.ApplyResources(this.strictEnforceCheckbox, "strictEnforceCheckbox");
            this.strictEnforceCheckbox.Name = "strictEnforceCheckbox";
            this.strictEnforceCheckbox.UseVisualStyleBackColor = true;
            // 
            // resultsLogActiveCheckBox
            // 
            resources.ApplyResources(this.resultsLogActiveCheckBox, "resultsLogActiveCheckBox");
            this.resultsLogActiveCheckBox.Name = "resultsLogActiveCheckBox";
            this.resultsLogActiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // deleteUserContextMenuItem
            // 
            this.deleteUserContextMenuItem.Name = "deleteUserContextMenuItem";
            resources.ApplyResources(this.deleteUserContextMenuItem, "deleteUserContextMenuItem");
            // 
            // optionsBorderBox3
            // 
            resources.ApplyResources(this.optionsBorderBox3, "optionsBorderBox3");
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.TabStop = false;
            // 
            // insertLevelToolStripMenuItem
            // 
            this.insertLevelToolStripMenuItem.Name = "insertLevelToolStripMenuItem";
            resources.ApplyResources(this.insertLevelToolStripMenuItem, "insertLevelToolStripMenuItem");
            // 
            // removeLevelToolStripMenuItem
            // 
            this.removeLevelToolStripMenuItem.Name = "removeLevelToolStripMenuItem";
            resources.ApplyResources(this.removeLevelToolStripMenuItem, "removeLevelToolStripMenuItem");
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            resources.ApplyResources(this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            // 
            // editNameToolStripMenuItem
            // 
            this.editNameToolStripMenuItem.Name = "editNameToolStripMenuItem";
            resources.ApplyResources(this.editNameToolStripMenuItem, "editNameToolStripMenuItem");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.usersButton);
            this.flowLayoutPanel1.Controls.Add(this.levelsButton);
            this.flowLayoutPanel1.Controls.Add(this.signaturesButton);
            this.flowLayoutPanel1.Controls.Add(this.printButtton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // usersButton
            // 
            resources.ApplyResources(this.usersButton, "usersButton");
            this.usersButton.Name = "usersButton";
            this.usersButton.UseVisualStyleBackColor = true;
            this.usersButton.Click += new System.EventHandler(this.usersButton_Click);
            // 
            // levelsButton
            // 
            resources.ApplyResources(this.levelsButton, "levelsButton");
            this.levelsButton.Name = "levelsButton";
            this.levelsButton.UseVisualStyleBackColor = true;
            this.levelsButton.Click += new System.EventHandler(this.levelsButton_Click);
            // 
            // signaturesButton
            // 
            resources.ApplyResources(this.signaturesButton, "signaturesButton");
            this.signaturesButton.Name = "signaturesButton";
            this.signaturesButton.UseVisualStyleBackColor = true;
            this.signaturesButton.Click += new System.EventHandler(this.signaturesButton_Click);
            // 
            // printButtton
            // 
            resources.ApplyResources(this.printButtton, "printButtton");
            this.printButtton.Name = "printButtton";
            this.printButtton.UseVisualStyleBackColor = true;
            this.printButtton.Click += new System.EventHandler(this.printButtton_Click);
            // 
            // fileVersioningCheckBox
            // 
            resources.ApplyResources(this.fileVersioningCheckBox, "fileVersioningCheckBox");
            this.fileVersioningCheckBox.Name = "fileVersioningCheckBox";
            this.fileVersioningCheckBox.UseVisualStyleBackColor = true;
            this.fileVersioningCheckBox.CheckedChanged += new System.EventHandler(this.fileVersioningCheckBox_CheckedChanged);
            // 
            // forcePasswordCheckbox
            // 
            resources.ApplyResources(this.forcePasswordCheckbox, "forcePasswordCheckbox");
            this.forcePasswordCheckbox.Name = "forcePasswordCheckbox";
            this.forcePasswordCheckbox.UseVisualStyleBackColor = true;
            // 
            // forceCommentsResultLogCheckbox
            // 
            resources.ApplyResources(this.forceCommentsResultLogCheckbox, "forceCommentsResultLogCheckbox");
            this.forceCommentsResultLogCheckbox.Name = "forceCommentsResultLogCheckbox";
            this.forceCommentsResultLogCheckbox.UseVisualStyleBackColor = true;
            // 
            // optionsBorderBox4
            // 
            resources.ApplyResources(this.optionsBorderBox4, "optionsBorderBox4");
            this.optionsBorderBox4.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox4.Name = "optionsBorderBox4";
            this.optionsBorderBox4.TabStop = false;
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.exportButton);
            this.flowLayoutPanel3.Controls.Add(this.importButton);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // exportButton
            // 
            resources.ApplyResources(this.exportButton, "exportButton");
            this.exportButton.Name = "exportButton";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // importButton
            // 
            resources.ApplyResources(this.importButton, "importButton");
            this.importButton.Name = "importButton";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // versionTextBox
            // 
            resources.ApplyResources(this.versionTextBox, "versionTextBox");
            this.versionTextBox.Name = "versionTextBox";
            this.versionTextBox.TextChanged += new System.EventHandler(this.versionTextBox_TextChanged);
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, "versionLabel");
            this.versionLabel.Name = "versionLabel";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.versionLabel);
            this.flowLayoutPanel2.Controls.Add(this.versionTextBox);
            this.flowLayoutPanel2.Controls.Add(this.panel1);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.optionsBorderBox3);
            this.flowLayoutPanel4.Controls.Add(this.strictEnforceCheckbox);
            this.flowLayoutPanel4.Controls.Add(this.resultsLogActiveCheckBox);
            this.flowLayoutPanel4.Controls.Add(this.autoFillOperatorNameCheckbox);
            this.flowLayoutPanel4.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel4.Controls.Add(this.optionsBorderBox4);
            this.flowLayoutPanel4.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel4.Controls.Add(this.optionsBorderBox1);
            this.flowLayoutPanel4.Controls.Add(this.fileVersioningCheckBox);
            this.flowLayoutPanel4.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel4.Controls.Add(this.forcePasswordCheckbox);
            this.flowLayoutPanel4.Controls.Add(this.forceCommentsResultLogCheckbox);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // autoFillOperatorNameCheckbox
            // 
            resources.ApplyResources(this.autoFillOperatorNameCheckbox, "autoFillOperatorNameCheckbox");
            this.autoFillOperatorNameCheckbox.Name = "autoFillOperatorNameCheckbox";
            this.autoFillOperatorNameCheckbox.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel4);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            
        }

        private System.Windows.Forms.ImageList imageList1;
        private OptionsBorderBox optionsBorderBox1;
        /// <summary>
        /// Its Name must stay equal to the string compared in CheckBox_CheckedChanged, or the users
        /// and levels buttons stop following it; the same holds for resultsLogActiveCheckBox.
        /// </summary>
        private System.Windows.Forms.CheckBox strictEnforceCheckbox;
        private System.Windows.Forms.CheckBox resultsLogActiveCheckBox;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteUserContextMenuItem;
        private OptionsBorderBox optionsBorderBox3;
        private System.Windows.Forms.ToolStripMenuItem insertLevelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeLevelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem editNameToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button usersButton;
        private System.Windows.Forms.Button levelsButton;
        private System.Windows.Forms.Button signaturesButton;
        private System.Windows.Forms.Button printButtton;
        private System.Windows.Forms.CheckBox fileVersioningCheckBox;
        private System.Windows.Forms.CheckBox forcePasswordCheckbox;
        private System.Windows.Forms.CheckBox forceCommentsResultLogCheckbox;
        private OptionsBorderBox optionsBorderBox4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button importButton;
        /// <summary>
        /// Holds the versioning extension without a dot, at most three characters and without
        /// spaces, as enforced in versionTextBox_TextChanged.
        /// </summary>
        private System.Windows.Forms.TextBox versionTextBox;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox autoFillOperatorNameCheckbox;
        #endregion
    }
}
