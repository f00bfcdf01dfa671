/*
 * A settings panel for scheduled and manual instrument database backups that also starts restores.
 * InitialBackupSettings loads the stored settings for the instrument's cabinet serial number into
 * the controls. Each control change then rebuilds a BackupSettings from the controls via
 * GetModifiedBackupSettings, marks the panel Modified, and calls UpdateDisplay. UpdateDisplay
 * sends a status line and reason to the parent control's UpdateScheduleBackupTime method. The
 * restore button either restores directly or opens a context menu of the backup files it finds,
 * and FileItemClicked confirms the chosen file before restoring it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.ThermalResources.Properties;
using CalroVex.UIComponents;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    public partial class InstBackupPanel : UserControl
    {
        /// <summary>
        /// The instrument connection used for serial numbers, offline checks and backup or restore
        /// calls; it is fixed at construction.
        /// </summary>
        private readonly iiAccessor accessor;
        /// <summary>
        /// Settings loaded by InitialBackupSettings; it stays null until then or when nothing is
        /// stored, and FileItemClicked compares against it.
        /// </summary>
        private BackupSettings backupSettings;

        public InstBackupPanel()
        {
            InitializeComponent();
            accessor = iiAccessor.GetInstAccessor(null);
        }

        public InstBackupPanel(iiAccessor accessor)
        {
            CheckArgument.EnsureNotNull(accessor);
            this.accessor = accessor;
            InitializeComponent();
        }

        public bool Modified { get; set; }

        public BackupSettings GetModifiedBackupSettings()
        {
            // The last argument is one less than the frequency's selected index, so the first
            // entry yields -1.
            return new BackupSettings(chkBackupInstrument.Checked, chkNoBackupOnThisComputer.Checked,
                cmbBackupFrequency.Text, cmbBackupTime.Text, txtBackupFolder.Text,
                cmbBackupFrequency.SelectedIndex - 1);
        }

        public void InitialBackupSettings()
        {
            // Nothing is loaded without a live instrument connection, so the controls keep their
            // designer defaults.
            if (accessor == null || !accessor.IsInstAccessor() || accessor.Startup.InstOffline)
                return;

            backupSettings = BackupSettings.GetBackupSettings(accessor.Startup.CabinetSerialNumber);
            if (backupSettings != null)
            {
                // A stored day that is not one of the list's entries falls back to the first
                // entry.
                if (cmbBackupFrequency.Items.Contains(backupSettings.BackupDay))
                    cmbBackupFrequency.Text = backupSettings.BackupDay;
                else
                    cmbBackupFrequency.SelectedIndex = 0;

                cmbBackupTime.Text = backupSettings.BackupHour;
                txtBackupFolder.Text = backupSettings.BackupFolder;
                chkBackupInstrument.Checked = backupSettings.BackupThisInstrument;
            }

            // Setting Checked to its current value raises no CheckedChanged, so the handler is
            // called directly instead. Either way the enabled states and status line are applied,
            // and Modified ends up true.
            if (chkNoBackupOnThisComputer.Checked != BackupSettings.NoBackupOnThisComputer)
                chkNoBackupOnThisComputer.Checked = BackupSettings.NoBackupOnThisComputer;
            else
                ChkNoBackupOnThisComputerCheckedChanged(chkNoBackupOnThisComputer, EventArgs.Empty);
        }

        public void UpdateDisplay()
        {
            string status;
            string reason = string.Empty;
            bool disabled;
            BackupSettings settings = GetModifiedBackupSettings();
            // An empty hour means no time is selected yet, so there is nothing to report.
            if (settings == null || settings.BackupHour == string.Empty)
                return;

            // If accessor is null, the first operand is already true and the offline test on the
            // right is never reached.
            if (!(BackupSettings.IsPostgreSqlInstalled && accessor != null) || accessor.Startup.InstOffline)
            {
                status = Resources.InstrumentDatabaseBackupDisabled;
                disabled = true;
                reason = accessor == null || accessor.Startup.InstOffline
                    ? Resources.NotAllowedWhenOffline
                    : Resources.PostgreSqlNotInstalled;
            }
            else
            {
                disabled = false;
                DateTime nextBackup = settings.NextBackupTime;
                // DateTime.MaxValue from NextBackupTime means no backup is scheduled.
                if (nextBackup == DateTime.MaxValue)
                    status = Resources.InstrumentDatabaseNotScheduled;
                else
                    status = string.Format(Resources.InstrumentDatabaseNextBackupTime,
                        nextBackup.ToLongTimeString(), nextBackup.ToLongDateString());
            }

            // The parent is found by method name at run time and receives, in this order, the
            // disabled flag, the status text and the reason.
            iiAccessor.CallObjectMethod("UpdateScheduleBackupTime", Parent, new object[] { disabled, status, reason });
        }

        private void ChkBackupInstrumentCheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            // A null sender counts as unchecked, which disables the schedule controls.
            bool enabled = checkBox != null && checkBox.Checked;
            cmbBackupFrequency.Enabled = enabled;
            cmbBackupTime.Enabled = enabled;
            btnBrowseBackupFolder.Enabled = enabled;
            UpdateDisplay();
            Modified = true;
        }

        private void ChkNoBackupOnThisComputerCheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            bool prohibited = checkBox != null && checkBox.Checked;
            // Unchecking the instrument box fires its own handler first, and the enabled states
            // are then overwritten here.
            if (prohibited && chkBackupInstrument.Checked)
                chkBackupInstrument.Checked = false;

            chkBackupInstrument.Enabled = !prohibited;
            cmbBackupFrequency.Enabled = !prohibited;
            cmbBackupTime.Enabled = !prohibited;
            btnBrowseBackupFolder.Enabled = !prohibited;
            UpdateDisplay();
            Modified = true;
        }

        private void CmbBackupFrequencySelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDisplay();
            Modified = true;
        }

        private void CmbBackupTimeSelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDisplay();
            Modified = true;
        }

        private void BtnBackupNowClick(object sender, EventArgs e)
        {
            Parent.Cursor = Cursors.WaitCursor;
            string fileName = string.Format("{1}\\TADatabaseBackup_{0}_by_{2}@{3}.sql",
                iiAccessor.GetInstAccessor(null).Startup.CabinetSerialNumber, txtBackupFolder.Text,
                Environment.UserName, Environment.UserDomainName);
            BackupSettings.DoBackup(accessor, fileName, true);
        }

        private void BtnBrowseBackupFolderClick(object sender, EventArgs e)
        {
            TAFolderBrowser folderBrowserDialog = new TAFolderBrowser();
            // The current folder is preselected only if it still exists on disk.
            if (Directory.Exists(txtBackupFolder.Text))
                folderBrowserDialog.SelectedDirectory = txtBackupFolder.Text;

            // This default-result provider is passed to the dialog along with the initial
            // directory.
            Func<(DialogResult, string)> defaultResult = () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                .ThermalGeneral_InstBackupPanel_GetDefaultDirectory(folderBrowserDialog.InitialDirectory);
            DialogResult result = folderBrowserDialog.ShowDialogTAFolderBrowser(defaultResult);
            // The folder text box is read-only, so this is the only way its value changes.
            if (result == DialogResult.OK)
                txtBackupFolder.Text = folderBrowserDialog.SelectedDirectory;
        }

        private void BtnViewLogClick(object sender, EventArgs e)
        {
            // The log file is opened with whatever program the shell associates with it.
            if (File.Exists(BackupSettings.LogFileName))
                Process.Start(BackupSettings.LogFileName);
            else
                MessageBox.Show(Resources.TheBackupLogFileNotFound, Resources.OpenBackupLogFile,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }

        private void BtnRestoreClick(object sender, EventArgs e)
        {
            if (accessor.IsInstAccessor() && accessor.Startup.InstOffline)
                return;

            // A restore is refused unless the instrument is idle.
            if (accessor.Startup.InstrumentState != ProcedureState.Idle)
            {
                TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToRestoreInstrumentDatabase,
                    Resources.CannotRestoreWhenInstrumentNotIdle, MessageBoxIcon.Hand);
                return;
            }

            // The click position relative to the button is read before any dialog appears, so it
            // reflects where the user clicked.
            Point clickPoint = btnRestore.PointToClient(Cursor.Position);
            DialogResult answer = TAMessageBox.Show(MainApp.App.MainForm, Resources.Warning,
                Resources.MakeSureInstrumentIdle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                    .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                    .ThermalGeneral_InstBackupPanel_PromptMakeSureInstrumentIdle());
            if (answer != DialogResult.Yes)
                return;

            using (DialogWrapper<RestoreAuthentication> dialog = DialogWrapper.CreateFromForm(new RestoreAuthentication()))
            {
                if (dialog.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                        .ElsaFen_ThermalGeneral_InstBackupPanel_PromptRestoreAuthentication()) != DialogResult.OK)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToRestoreInstrumentDatabase,
                        Resources.IncorrectRestorePassword, MessageBoxIcon.Hand);
                    return;
                }
            }

            string fileName = string.Empty;
            // A click within 24 pixels of the button's right edge, or a missing current backup
            // file, opens the file menu. For example, on a 100-pixel button a click at X = 80
            // exceeds 76 and opens it.
            if (clickPoint.X > btnRestore.Width - 24 || !File.Exists(BackupSettings.CurrentBackupSettings.BackupFileName))
            {
                string currentFile = string.Format("{1}\\TADatabaseBackup_{0}.sql",
                    accessor.Startup.CabinetSerialNumber, BackupSettings.CurrentBackupSettings.BackupFolder);
                // The backup folder is taken from the built path, and all matching backup files in
                // it are listed.
                string folder = Path.GetDirectoryName(currentFile);
                if (folder == null)
                    return;

                string[] files = Directory.GetFiles(folder, "TADatabaseBackup_*.sql");
                // Handlers are detached before clearing, so rebuilt items do not pile up
                // subscriptions from earlier openings.
                foreach (ToolStripItem item in contextMenuStrip1.Items)
                    item.Click -= FileItemClicked;
                contextMenuStrip1.Items.Clear();

                foreach (string file in files)
                {
                    ToolStripMenuItem menuItem = (ToolStripMenuItem)contextMenuStrip1.Items.Add(Path.GetFileName(file));
                    menuItem.Tag = file;
                    menuItem.Click += FileItemClicked;
                    // The entry whose path equals the default file name for this serial number is
                    // shown checked.
                    if (currentFile == file)
                    {
                        menuItem.Select();
                        menuItem.Checked = true;
                    }
                }

                // The menu's right edge is aligned with the button's right edge, and it opens just
                // under the button.
                contextMenuStrip1.Show(this, new Point(btnRestore.Right - contextMenuStrip1.Width, btnRestore.Bottom - 1));
            }
            else
            {
                Cursor = Cursors.WaitCursor;
                BackupSettings.DoRestore(accessor, fileName);
            }
        }

        private void FileItemClicked(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item == null)
                return;

            // Each menu item's Tag holds the full path of its backup file.
            string fileName = item.Tag as string;
            // Any file other than the loaded settings' backup file needs confirmation; with no
            // settings loaded, every file does.
            if (fileName != backupSettings?.BackupFileName)
            {
                DialogResult answer = TAMessageBox.Show(MainApp.App.MainForm, Resources.WarningReplaceCurrentDatabase,
                    Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>()
                        .ThermalGeneral_InstBackupPanel_PromptWarningReplaceCurrentDatabase());
                if (answer != DialogResult.Yes)
                    return;
            }

            Cursor = Cursors.WaitCursor;
            BackupSettings.DoRestore(accessor, fileName);
        }
    }
}
