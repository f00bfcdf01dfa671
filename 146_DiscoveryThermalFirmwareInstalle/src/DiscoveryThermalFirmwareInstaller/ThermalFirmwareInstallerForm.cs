/*
 * Drives a firmware upgrade of an instrument at an entered IP address through a
 * DiscoveryThermalFirmware object, in three steps that the buttons enable in order: connect,
 * select files, upgrade. Connecting creates a fresh DiscoveryThermalFirmware, subscribes to its
 * status events and fills the version labels. Selecting files asks that object which modules the
 * chosen files would upgrade, and enables Upgrade only when that list is non-empty and no error
 * came back. All calls run on the UI thread, so labels are refreshed by hand while work blocks.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DiscoveryThermalFirmwareDLL;

namespace DiscoveryThermalFirmwareInstaller
{
    public partial class ThermalFirmwareInstallerForm : Form
    {
        // Variables
        public string selectedFolder = null;
        /// <summary>
        /// File names only, without paths; they are always paired with selectedFolder when passed
        /// to the firmware object.
        /// </summary>
        public List<string> selectedFiles = new List<string>();
        /// <summary>
        /// Modules that CheckUpgrade reports the selected files can upgrade; an empty list means
        /// Upgrade stays disabled.
        /// </summary>
        public List<string> modulesAvailableUpgrade = new List<string>();
        public bool embeddedUpgradeAvailable = false;
        /// <summary>
        /// Version strings read back from the instrument; DisplayVersions expects keys
        /// "bootscript", "usbsvr", "flash", "dsc", "tga", "sa" and "sdt".
        /// </summary>
        Dictionary<string, string> firmwareVersions;
        DiscoveryThermalFirmware upgrades;
        /// <summary>
        /// Static, so it is shared by every instance of the form and holds the most recent result
        /// of Connect or CheckUpgrade.
        /// </summary>
        public static DiscoveryThermalFirmware.InstallationErrors errorCode;

        // Constructor
        public ThermalFirmwareInstallerForm()
        {
            InitializeComponent();
            // Gives upgrades a non-null value before the first connect; this instance has no
            // status handler attached.
            upgrades = new DiscoveryThermalFirmware();
        }

        // Update Status Textbox
        public void UpdateStatus(object source, EventArgs e)
        {
            // The cast throws InvalidCastException if the event comes from any other type.
            DiscoveryThermalFirmware sourceObj = (DiscoveryThermalFirmware)source;
            statusUpdatesLabel.Text = sourceObj.status;
            // Refresh repaints at once, since the blocking firmware calls keep the message loop
            // from painting.
            statusUpdatesLabel.Refresh();
        }

        // *********************Step 1: Connect to Instrument*****************
        private void connectButton_Click_1(object sender, EventArgs e)
        {
            // Make Connection
            if (connectButton.Text == "Connect")
            {
                // Disable connect button and set Wait cursor
                connectButton.Enabled = false;
                Cursor = Cursors.WaitCursor;

                // Start connection
                upgrades = new DiscoveryThermalFirmware();
                // The new object must be subscribed before Connect so that its status messages
                // during connection reach the label.
                upgrades.StatusUpdated += new DiscoveryThermalFirmware.StatusUpdateEventHandler(UpdateStatus);

                // Connect
                errorCode = upgrades.Connect(IPEntry.Text);

                // Check for an error
                if (errorCode != DiscoveryThermalFirmware.InstallationErrors.None)
                {
                    errorCodesLabel.Text = errorCode.ToString();
                    connectButton.Enabled = true;
                    Cursor = Cursors.Arrow;
                }
                else
                {
                    // At connect time the folder may still be null and the file list empty,
                    // depending on earlier selections.
                    modulesAvailableUpgrade = upgrades.CheckUpgrade(selectedFolder, selectedFiles, out errorCode);
                    // The CheckUpgrade error is discarded, so a successful connect always shows
                    // "None".
                    errorCode = DiscoveryThermalFirmware.InstallationErrors.None;

                    // Obtain Firmware versions

                    firmwareVersions = upgrades.FirmwareVersions();
                    Cursor = Cursors.Arrow;

                    // Display the versions
                    DisplayVersions();
                    errorCodesLabel.Text = errorCode.ToString();

                    // Update buttons and flags
                    connectButton.Enabled = true;
                    connectButton.Text = "Disconnect";
                    statusUpdatesLabel.Text = "Connected";
                    fileButton.Enabled = true;
                    IPEntry.Enabled = false;
                }
            }
            // Disconnect
            else
            {
                // Disconnect leaves the version labels as they were.
                upgrades.Disconnect();
                // Upgrade is disabled along with file selection, so the user must reconnect and
                // reselect before upgrading again.
                fileButton.Enabled = false;
                installButton.Enabled = false;
                connectButton.Text = "Connect";
                IPEntry.Enabled = true;
                statusUpdatesLabel.Text = "Not Connected";
            }
        }

        // ***********************Step 2: Run Firmware Upgrades*************************
        private void installButton_Click_1(object sender, EventArgs e)
        {
            // Clear error state
            errorCodesLabel.Text = "None";
            errorCodesLabel.Refresh();
            // All three buttons are disabled so that no click can start another step while the
            // upgrade runs.
            installButton.Enabled = false;
            connectButton.Enabled = false;
            fileButton.Enabled = false;

            Cursor = Cursors.WaitCursor;

            DiscoveryThermalFirmware.InstallationErrors upgradeError = upgrades.UpgradeFirmware(selectedFolder, selectedFiles);

            // Obtain Firmware versions
            firmwareVersions = upgrades.FirmwareVersions();

            // Display the versions
            DisplayVersions();
            // The upgrade error is shown after the versions are reread, so the labels reflect the
            // instrument even when the upgrade failed.
            errorCodesLabel.Text = upgradeError.ToString();
            connectButton.Enabled = true;
            fileButton.Enabled = true;
            installButton.Enabled = true;
            Cursor = Cursors.Arrow;
        }

        // User selects Files
        private void fileButton_Click_1(object sender, EventArgs e)
        {
            // Clear the selections
            selectedFiles.Clear();
            // Earlier results are cleared first, so a cancelled dialog leaves no files and Upgrade
            // disabled.
            modulesAvailableUpgrade.Clear();
            embeddedUpgradeAvailable = false;

            // Use file browser
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All files|*.*";
            openFileDialog.Multiselect = true;
            var programPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            openFileDialog.InitialDirectory = programPath + @"\CalroVex\TRIOS\Firmware\Discovery";

            // Select Files and get directory
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The folder is taken from the first chosen file; the other names are assumed to
                // be in the same folder.
                selectedFolder = Path.GetDirectoryName(openFileDialog.FileName);

                foreach (string file in openFileDialog.FileNames)
                {
                    selectedFiles.Add(Path.GetFileName(file));
                }
            }

            // Analyze Choices
            if (selectedFiles.Count() == 0)
            {
                fileButton.Text = "Select Individual Files";
            }
            else
            {
                fileButton.Text = "Files Are Selected";
                // For example, if the result is a list with one module and the error is None,
                // embeddedUpgradeAvailable becomes true and Upgrade is enabled.
                modulesAvailableUpgrade = upgrades.CheckUpgrade(selectedFolder, selectedFiles, out errorCode);
                errorCodesLabel.Text = errorCode.ToString();

                if (errorCode == DiscoveryThermalFirmware.InstallationErrors.None)
                {
                    if (modulesAvailableUpgrade.Count != 0)
                    {
                        embeddedUpgradeAvailable = true;
                    }
                }

            }

            // This is false when nothing was selected, when CheckUpgrade returned an error, or
            // when it returned an empty list.
            if (embeddedUpgradeAvailable)
            {
                statusUpdatesLabel.Text = "Upgrade Available";
                statusUpdatesLabel.Refresh();
                installButton.Enabled = true;
            }
            else
            {
                statusUpdatesLabel.Text = "No Upgrade Needed. Firmware versions higher than selected files";
                statusUpdatesLabel.Refresh();
                installButton.Enabled = false;
                installButton.Enabled = false;
            }
        }

        //Display Versions
        private void DisplayVersions()
        {
            // Indexing throws KeyNotFoundException if FirmwareVersions omits any of these keys.
            bootVLabel.Text = firmwareVersions["bootscript"];
            usbVLabel.Text = firmwareVersions["usbsvr"];
            flashVLabel.Text = firmwareVersions["flash"];
            dscVLabel.Text = firmwareVersions["dsc"];
            tgaVLabel.Text = firmwareVersions["tga"];
            saVLabel.Text = firmwareVersions["sa"];
            sdtVLabel.Text = firmwareVersions["sdt"];
        }

        private void helpAboutButton_Click(object sender, EventArgs e)
        {
            // The about panel sits over homePanel at the same size and position, so showing it
            // hides the main controls until Back is pressed.
            homeAboutPanel.Visible = true;
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            homeAboutPanel.Visible = false;
        }
    }
};
