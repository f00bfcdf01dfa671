/*
 * Windows Forms panel that manages auto-sampler configuration and calibration files on an
 * instrument over SSH and SFTP. The constructor derives a folder name from the instrument type,
 * connects both clients to iiAccessor.InstrumentIP and fills the combo box with calibration files
 * listed through SSHComm. If connecting throws, it shows an error and leaves the list empty. One
 * button uploads a chosen local .conf file as DefaultAutoSampler.conf, another copies the selected
 * calibration file to a local folder through the instrument's TAShare share, and a third makes the
 * newest calibration file the default.
 */
namespace CalroVex.ThermalGeneral.ThermalControls
{
    using System;
    using System.Collections.Generic;

    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO;
    using System.Text.RegularExpressions;
    using Renci.SshNet;
    using Renci.SshNet.Sftp;
    using Renci.SshNet.Common;
    using CalroVex;
    using CalroVex.Common.General.ModalDialogSentinel;
    using CalroVex.Common.General.ModalDialogSentinel.WinForms;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.UIComponents;

    /// <summary>
    /// The auto sampler.
    /// </summary>
    public class AutoSampler : UserControl
    {
        #region Instance Methods and overrides

        #region Constructors and Destructors

        /// <summary>Pane form used by the instrument panes; the connection uses the instrument's address.</summary>
        public AutoSampler(iiAccessor accessor) : this() { }

        /// <summary>Initializes a new instance of the <see cref="AutoSampler"/> class.</summary>
        public AutoSampler()
        {
            // The controls must exist before file names are added to commonCabinetFiles below.
            this.InitializeComponent();

            CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument ihasinst = CalroVex.Utils.MainApp.App as CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument;
            if (ihasinst != null)
            {
                // Drops the first two characters of the enum name and lowercases the rest, e.g. a
                // name "AbCde" gives "cde". If the app is not an IHasInstrument, the field stays
                // null, which string concatenation later renders as empty.
                this.instrumentType = ihasinst.Instrument.InstrumentType.ToString().Remove(0, 2).ToLower();
            }

            try
            {
                // ssh and sftp are initialized. if catch one or more are not connecting correctly
                this.sftp = new SftpClient(iiAccessor.InstrumentIP, "<ssh-user>", "<ssh-password>");
                // A failure in either Connect jumps to the catch. If the SFTP connect fails, ssh
                // is never created.
                this.sftp.Connect();

                this.ssh = new SshClient(iiAccessor.InstrumentIP, "<ssh-user>", "<ssh-password>");
                this.ssh.Connect();

                // Recorded only once both clients have connected.
                this.ipAddress = iiAccessor.InstrumentIP;
            }
            catch
            {
                // No message box is shown when there is no main application.
                if (CalroVex.Utils.MainApp.App != null)
                {
                    CalroVex.Utils.TAMessageBox.Show(
                        CalroVex.Utils.MainApp.App.MainForm,
                        CalroVex.ThermalResources.Properties.Resources.ErrorTitle,
                        CalroVex.ThermalResources.Properties.Resources.AutoSampler_AutoSampler_Could_not_Connect_,
                        MessageBoxIcon.Exclamation,
                        CalroVex.ThermalResources.Properties.Resources.AutoSampler_AutoSampler_);
                }

                // Returning here skips GetASFiles, so the combo box stays empty and
                // setCurrentCalBtn_Click then does nothing.
                return;
            }

            List<string> files = this.GetASFiles();

            // if no issues connecting. proceed.
            foreach (var file in files)
            {
                this.commonCabinetFiles.Items.Add(file);
                // Setting the index on every pass leaves the first item, the newest file in the ls
                // ordering, selected. With no files, nothing is selected.
                this.commonCabinetFiles.SelectedIndex = 0;
            }
        }
        #endregion

        #region Methods and overrides
        // select file from hard drive
        private void selectFile_Click(object sender, EventArgs e)
        {
            using (var wrapper = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog()))
            {
                var dialogResult = wrapper.ShowDialog<string>(
                    openFileDialog =>
                        {
                            openFileDialog.Filter = CalroVex.ThermalResources.Properties.Resources.AutoSampler_selectFile_Click_A_S_File___conf;
                            openFileDialog.Multiselect = false;
                        },
                    (result, openFileDialog) => openFileDialog.FileName,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ElsaFen_ThermalGeneral_ThermalControls_AutoSampler_PromptOpenFileDialog());

                // Item1 is the dialog result and Item2 is the file name taken from the dialog by
                // the second lambda.
                if (dialogResult.Item1 == DialogResult.OK)
                {
                    // The upload button becomes usable only once a file has been picked, and the
                    // label carries the full local path that the upload opens.
                    this.setMFGButton.Enabled = true;
                    this.fileSelectionLabel.Text = dialogResult.Item2;
                }
            }
        }

        // set remote machine file system where you are writing the new file.
        // triggered by 'use this common cabinet file

        private void setMFGButton_Click(object sender, EventArgs e)
        {
            string path = null;
            // Does nothing while the label still shows the None Selected resource text.
            if (this.fileSelectionLabel.Text != null && this.fileSelectionLabel.Text != Resources.AutoSampler_setMFGButton_Click_None_Selected)
            {
                // Target directory, e.g. instrumentType "cde" gives /TABin/cde/src/linux/cde.
                path = @"/TABin/" + this.instrumentType + "/src/linux/" + this.instrumentType;
                try
                {
                    // Needed because a successful upload disconnects the client at the end of this
                    // method.
                    if (!this.sftp.IsConnected)
                    {
                        this.sftp.Connect();
                    }

                    this.sftp.ChangeDirectory(path);
                    using (var stream = File.OpenRead(fileSelectionLabel.Text.ToString()))
                    {
                        // The remote name is fixed, so whichever local file was chosen arrives as
                        // DefaultAutoSampler.conf in that directory.
                        this.sftp.UploadFile(stream, "DefaultAutoSampler.conf");
                        stream.Close();
                    }

                    // The SFTP client is disconnected after a successful upload and is connected
                    // again before the next upload in the same panel.
                    this.sftp.Disconnect();
                    CalroVex.Utils.TAMessageBox.Show(
                        CalroVex.Utils.MainApp.App.MainForm,
                        Resources.String_Success, 
                        string.Format(Resources.AutoSampler_setMFGButton_Click__0__was_successfully_sent_to_the__1__instrument_, fileSelectionLabel.Text, this.instrumentType), 
                        MessageBoxIcon.Information);
                }
                catch
                {
                    // Any failure in connecting, changing directory, opening the local file or
                    // uploading shows this same network message.
                    CalroVex.Utils.TAMessageBox.Show(
                        CalroVex.Utils.MainApp.App.MainForm,
                        Resources.ErrorTitle,
                        Resources.AutoSampler_setMFGButton_Click_SFTP_Connection_failed__check_network_connection,
                        MessageBoxIcon.Exclamation);
                    return;
                }
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Default root for saved calibration files, under the machine-wide application data
            // folder.
            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\Thermal AutoSampler Calibration";

            if (!Directory.Exists(localAppData))
            {
                // directory gets created if it does not exist
                Directory.CreateDirectory(localAppData);
            }

            var folderBrowserDialog = new TAFolderBrowser(localAppData);
            var result = folderBrowserDialog.ShowDialogTAFolderBrowser(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_ThermalControls_AutoSampler_GetDefaultDirectory(folderBrowserDialog.InitialDirectory));

            // Nothing happens unless the folder dialog returns OK and a calibration file is
            // selected.
            if (result == DialogResult.OK && this.commonCabinetFiles.SelectedItem != null)
            {
                try 
                {
                    // Stages the calibration file in the instrument's /TAShare directory so it can
                    // be copied over the network share below. QuoteForShell keeps spaces or quotes
                    // in the name inside one shell argument.
                    SSHComm(@"cp " + QuoteForShell(@"/TABin/" + this.instrumentType + @"/calibration/AutoSampler_" + this.commonCabinetFiles.SelectedItem?.ToString()) + @" /TAShare");
                }
                catch 
                {
                    CalroVex.Utils.TAMessageBox.Show(
                        CalroVex.Utils.MainApp.App.MainForm,
                        CalroVex.ThermalResources.Properties.Resources.ErrorTitle,
                        CalroVex.ThermalResources.Properties.Resources.AutoSampler_saveButton_Click_Could_not_complete_SSH_communication,
                        MessageBoxIcon.Exclamation,
                        CalroVex.ThermalResources.Properties.Resources.AutoSampler_saveButton_Click__Check_the_windows_firewall_and_make_sure_Port_22_is_not_blocked);
                    return;
                }

                if (!Directory.Exists(folderBrowserDialog.SelectedDirectory))
                {
                    // directory gets created if it does not exist
                    Directory.CreateDirectory(folderBrowserDialog.SelectedDirectory);
                }

                // Creating and then deleting the destination leaves no file at that path, so the
                // File.Copy below, which does not overwrite, can create it.
                using (var file = File.Create(
                    folderBrowserDialog.SelectedDirectory + "\\AutoSampler_" +
                    this.commonCabinetFiles.SelectedItem?.ToString()))
                {
                    file.Close();
                }

                File.Delete(
                    folderBrowserDialog.SelectedDirectory + "\\AutoSampler_" +
                    this.commonCabinetFiles.SelectedItem?.ToString());

                try
                {
                    // Copies from the UNC share \\<InstrumentIP>\TAShare, then deletes the staged
                    // copy so the share does not keep it.
                    File.Copy(
                        @"\\" + CalroVex.ThermalGeneral.iiAccessor.InstrumentIP + @"\TAShare\AutoSampler_" +
                        this.commonCabinetFiles.SelectedItem?.ToString(),
                        folderBrowserDialog.SelectedDirectory + "\\AutoSampler_" +
                        this.commonCabinetFiles.SelectedItem?.ToString());
                    File.Delete(
                        @"\\" + CalroVex.ThermalGeneral.iiAccessor.InstrumentIP + @"\TAShare\AutoSampler_" +
                        this.commonCabinetFiles.SelectedItem?.ToString());
                }
                catch
                {
                    CalroVex.Utils.TAMessageBox.Show(
                        CalroVex.Utils.MainApp.App.MainForm,
                        CalroVex.ThermalResources.Properties.Resources.ErrorTitle,
                        CalroVex.ThermalResources.Properties.Resources.AutoSampler_saveButton_Click_Could_not_save_the_file__try_again,
                        MessageBoxIcon.Error);
                    return;
                }

                // Reached only after both the copy and the delete of the staged file have
                // succeeded.
                CalroVex.Utils.TAMessageBox.Show(
                    CalroVex.Utils.MainApp.App.MainForm,
                    CalroVex.ThermalResources.Properties.Resources.String_Success,
                    string.Format(CalroVex.ThermalResources.Properties.Resources.AutoSampler_saveButton_Click_AutoSampler__0__was_successfully_saved_to__1_, this.commonCabinetFiles.SelectedItem, folderBrowserDialog.SelectedDirectory),
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Promotes Items[0], the newest file in the ls ordering, by copying it into the active
        /// source directory and renaming it to DefaultAutoSampler.conf. The mv runs even if the cp
        /// failed, and SSHComm reports each failure itself.
        /// </summary>
        private void setCurrentCalBtn_Click(object sender, EventArgs e)
        {
            if (this.commonCabinetFiles.Items.Count == 0)
            {
                return;
            }

            // copy most current cal file to the active folder
            this.SSHComm(@"cp " + QuoteForShell(@"/TABin/" + this.instrumentType + @"/calibration/AutoSampler_" + this.commonCabinetFiles.Items[0].ToString()) + @" " + QuoteForShell(@"/TABin/" + this.instrumentType + @"/src/linux/" + this.instrumentType));
            // rename it to default.conf
            this.SSHComm(@"mv " + QuoteForShell(@"/TABin/" + this.instrumentType + @"/src/linux/" + this.instrumentType + @"/AutoSampler_" + this.commonCabinetFiles.Items[0].ToString()) + @" " + QuoteForShell(@"/TABin/" + this.instrumentType + @"/src/linux/" + this.instrumentType + @"/DefaultAutoSampler.conf"));
        }

        private static string QuoteForShell(string argument)
        {
            // Wraps the argument in single quotes and turns each embedded quote into '\'' (close,
            // escaped quote, reopen), e.g. a'b becomes 'a'\''b'. A null argument becomes ''.
            return "'" + (argument ?? string.Empty).Replace("'", "'\\''") + "'";
        }

        private List<string> GetASFiles()
        {
            List<string> currentCommonCabinetFiles = new List<string>();

            string value = null;
            // -l gives one long-format line per entry, and -t with -c sorts by status-change time,
            // newest first. That is why index 0 is treated as the most recent calibration.
            value = this.SSHComm(@"ls -c -lt /TABin/" + this.instrumentType + @"/calibration/");

            // Lines without "AutoSampler", such as the total line or the empty string after the
            // final newline, are skipped below.
            string[] lines = Regex.Split(value, "\n");

            foreach (string line in lines)
            {
                if (line.Contains("AutoSampler"))
                {
                    string[] columns = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    // The file name is taken as the last space-separated column, so a name
                    // containing spaces keeps only its final word.
                    currentCommonCabinetFiles.Add(columns[columns.Length - 1]);
                }
            }

            return currentCommonCabinetFiles;
        }

        private string SSHComm(string command)
        {
            string result = null;

            try
            {
                var commandResult = this.ssh.RunCommand(command);
                // Result is the command's standard output; error output is not returned.
                result = commandResult.Result;

                return result;
            }
            catch
            {
                // Any exception is shown to the user here, and the method returns null, so callers
                // receive null instead of an exception.
                CalroVex.Utils.TAMessageBox.Show(
                    CalroVex.Utils.MainApp.App.MainForm,
                    CalroVex.ThermalResources.Properties.Resources.ErrorTitle, 
                    CalroVex.ThermalResources.Properties.Resources.AutoSampler_SSHComm_Failure_occured_while_communicating_to_the_common_cabinet_,
                    MessageBoxIcon.Exclamation,
                    CalroVex.ThermalResources.Properties.Resources.AutoSampler_SSHComm_Dropped_SSH_comm);
            }

            return result;
        }
        #endregion

        #endregion

        #region Fields and Properties


        /// <summary>
        /// Null when the constructor's connection attempt failed before this client was created.
        /// </summary>
        public SshClient ssh;

        public SftpClient sftp;

        public string ipAddress;

        public string instrumentType;

        public Dictionary<string, string> fileNameAndDate;

        #endregion

        /// <summary>Clean up any resources being used.</summary>
        /// <param name="disposing">The disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed first, then the SSH and SFTP clients, and only on
            // an explicit dispose.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing)
            {
                // Null-conditional calls, because the constructor can leave either client unset
                // when connecting fails.
                this.sftp?.Dispose();
                this.ssh?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoSampler));
            this.saveButton = new Button();
            this.selectFile = new Button();
            this.setMFGButton = new Button();
            this.label1 = new Label();
            this.fileSelectionLabel = new Label();
            this.loadMFGGroupBox = new GroupBox();
            this.setCurrentCalBtn = new Button();
            this.groupBox1 = new GroupBox();
            this.commonCabinetFiles = new ComboBox();
            this.loadMFGGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            
            // this.saveButton
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new EventHandler(this.saveButton_Click);
           
            // this.selectFile
            resources.ApplyResources(this.selectFile, "selectFile");
            this.selectFile.Name = "selectFile";
            this.selectFile.UseVisualStyleBackColor = true;
            this.selectFile.Click += new EventHandler(this.selectFile_Click);
            
            // this.setMFGButton
            resources.ApplyResources(this.setMFGButton, "setMFGButton");
            this.setMFGButton.Name = "setMFGButton";
            this.setMFGButton.UseVisualStyleBackColor = true;
            this.setMFGButton.Click += new EventHandler(this.setMFGButton_Click);
            
            // this.label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            
            // this.fileSelectionLabel
            resources.ApplyResources(this.fileSelectionLabel, "fileSelectionLabel");
            this.fileSelectionLabel.Name = "fileSelectionLabel";
            
            // this.loadMFGGroupBox
            this.loadMFGGroupBox.Controls.Add(this.setCurrentCalBtn);
            this.loadMFGGroupBox.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.loadMFGGroupBox, "loadMFGGroupBox");
            this.loadMFGGroupBox.Name = "loadMFGGroupBox";
            this.loadMFGGroupBox.TabStop = false;
            
            // this.setCurrentCalBtn
            resources.ApplyResources(this.setCurrentCalBtn, "setCurrentCalBtn");
            this.setCurrentCalBtn.Name = "setCurrentCalBtn";
            this.setCurrentCalBtn.UseVisualStyleBackColor = true;
            this.setCurrentCalBtn.Click += new EventHandler(this.setCurrentCalBtn_Click);
            
            // this.groupBox1
            this.groupBox1.Controls.Add(this.selectFile);
            this.groupBox1.Controls.Add(this.setMFGButton);
            this.groupBox1.Controls.Add(this.fileSelectionLabel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            
            // this.commonCabinetFiles
            this.commonCabinetFiles.DropDownStyle = ComboBoxStyle.DropDownList;
            this.commonCabinetFiles.DropDownWidth = 150;
            this.commonCabinetFiles.FormattingEnabled = true;
            resources.ApplyResources(this.commonCabinetFiles, "commonCabinetFiles");
            this.commonCabinetFiles.Name = "commonCabinetFiles";
            
            // AutoSampler
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.commonCabinetFiles);
            this.Controls.Add(this.loadMFGGroupBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.saveButton);
            this.Name = "AutoSampler";
            this.loadMFGGroupBox.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Component Designer generated code

        private Button saveButton;

        private Button selectFile;

        private Button setMFGButton;

        private Label label1;

        private Label fileSelectionLabel;

        private GroupBox loadMFGGroupBox;

        private System.ComponentModel.IContainer components = null;

        private ComboBox commonCabinetFiles;

        private Button setCurrentCalBtn;

        private GroupBox groupBox1;
        #endregion
    }

}
