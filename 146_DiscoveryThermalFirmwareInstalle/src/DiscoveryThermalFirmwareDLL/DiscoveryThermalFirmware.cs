/*
 * Drives a firmware install or upgrade on a remote Linux controller over SSH and SFTP, reporting
 * progress through a status field and event and writing a timestamped local log. A caller first
 * calls Connect, which opens both sessions and records the address that retries and the reboot
 * checks reuse; CheckUpgrade, InstallFirmware or UpgradeFirmware may then run, and Disconnect
 * closes the sessions. Installed versions are read by shell commands into a static dictionary
 * shared by all instances, while each file's version is parsed from its name; both are reduced to
 * digits and dots and compared as Version values. An install validates the files, uploads the ones
 * that qualify, runs the remote installers, reboots the box, waits for it to return and checks the
 * versions again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Renci.SshNet;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DiscoveryThermalFirmwareDLL
{
    public class DiscoveryThermalFirmware
    {
        public DiscoveryThermalFirmware()
        {

        }
        /// <summary>
        /// The index order matters: index 0 (.sh), 1 (.gz) and 2 (.air) are tested separately in
        /// SFTPFirmware to choose the upload folder. Checks use Contains on the extension, so an
        /// extension that merely includes one of these strings also passes.
        /// </summary>
        public string[] fileFilters = { ".sh", ".gz", ".air" };
        /// <summary>
        /// Holds the latest message set by UpdateStatus; StatusUpdated listeners read it, since the
        /// event itself carries only empty EventArgs.
        /// </summary>
        public string status;
        /// <summary>
        /// Local folder for install logs under the common application data directory; BeginLogFile
        /// creates it if it does not exist.
        /// </summary>
        public string logFileLocation = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CalroVex\\TRIOS\\Thermal Install Logs";
        /// <summary>
        /// Set to true by MainGetAllVersions when the installed bootscript version is below 3.0.0.
        /// GetFlashVersion tests this flag before it runs its query.
        /// </summary>
        public bool singleSystemVersion = false;
        /// <summary>
        /// Static, so every instance reads and writes the same cache. Values stay null until
        /// MainGetAllVersions runs, then hold a dotted version or the marker "Not Installed", which
        /// the comparison code maps to 0.0.0. Version parsing elsewhere indexes this dictionary by
        /// the keys FileNameKey returns, so those keys must stay in step with it.
        /// </summary>
        public static Dictionary<string, string> firmwareVersions = new Dictionary<string, string>() {   {"bootscript", null },
                                                                                                           {"rtp", null },
                                                                                                           {"usbsvr", null },
                                                                                                           {"flash", null },
                                                                                                           {"dsc", null },
                                                                                                           {"tga", null },
                                                                                                           {"sa", null },
                                                                                                           {"sdt", null }};
        /// <summary>
        /// Created by Connect and replaced by SshComm whenever a command throws.
        /// RebootCommonCabinet disconnects and reconnects it while the box restarts.
        /// </summary>
        public SshClient ssh;
        /// <summary>
        /// Created by Connect and replaced by SFTPFirmware when an upload throws.
        /// </summary>
        public SftpClient sftp;
        /// <summary>
        /// Set by Connect and reused to rebuild the SSH and SFTP clients after a failure, to ping
        /// the box during reboot and to name the log file.
        /// </summary>
        public string ipAddress;
        /// <summary>
        /// Stays null until BeginLogFile runs, and Log writes nothing while it is null. Commands
        /// sent during Connect or a CheckUpgrade that comes before any install are therefore not
        /// logged by this instance.
        /// </summary>
        public string logFileName;

        // Event stuff to update the main form with GUI actions as the class runs
        public delegate void StatusUpdateEventHandler(object source, EventArgs e);
        /// <summary>
        /// Raised through UpdateStatus on the thread that is running the install, so handlers run
        /// there too, between the blocking sleeps and SSH calls.
        /// </summary>
        public event StatusUpdateEventHandler StatusUpdated;
        /// <summary>
        /// Raises StatusUpdated only when at least one handler is attached; with no subscribers the
        /// call does nothing.
        /// </summary>
        public virtual void OnStatusChange(EventArgs e)
        {
            if (StatusUpdated != null)
                StatusUpdated(this, e);
        }
        

        /// <summary>
        /// Result codes returned by the public methods; None means success. Only some members are
        /// returned by the code in this class.
        /// </summary>
        public enum InstallationErrors
        {
            None,
            UpgradeBootscriptFailed,
            UpgradeUSBsvrFailed,
            UpgradeRTPFailed,
            UpgradeFlashFailed,
            UpgradeDSCInstFailed,
            UpgradeTGAInstFailed,
            UpgradeSDTInstFailed,
            UpgradeSAFailed,
            FirmwareDirectoryMissing,
            SSHFailedConnect,
            SFTPFailedConnect,
            RequestedFileMissing,
            InvalidFileExtension,
            ArmUpgradeFailure,
            CommonCabinetFailedBoot,
            InstFailedStart,
            UpgradeNotNeeded,
            CouldNotCreateLogFile,
            BootscriptNotDowngraded,
            CommonCabinetFailedReboot,
            ExceptionOccurred,
            Error,
            Boot_module_upgrade_failed,
            Cannot_find_Port,
            Destination_Host_not_reachable,
            FWE_Failed,
            FWE_Incompat,
            File_not_found,
            Header_not_found,
            Installation_Failed,
            InstrumentMismatch,
            Invalid_file,
            Module_Version_Incompat,
            Module_not_found,
            RTM_Failed,
            RTM_Incompat,
            StartApp_Failed,
            TAVersion_Incompat,
            Transfer_Failed,
            Verification_Failed,
            /// <summary>
            /// An alias with the same underlying value as None, so a comparison with either name
            /// gives the same result.
            /// </summary>
            NONE = None
        }
        /// <summary>
        /// Connects to the Common Cabinet PC at the given IP, uses a default login
        /// </summary>
        /// <param name="IPEntry">Common Cabinet IP Address</param>
        /// <returns></returns>
        public InstallationErrors Connect(string IPEntry)
        {
            // This status is not written to a log, because no log file exists until an install
            // begins.
            UpdateStatus("Connecting to Common Cabinet");
            ipAddress = IPEntry; //ipAddress is needed for more generic functions, having to pass it in the service interface would be tedious
            try
            {
                ssh = new SshClient(IPEntry, "rdeng", "YOUR_PASSWORD");
                ssh.Connect();
                // RunCommand's Result is the command's standard output, trailing newline included,
                // so a working session must echo back exactly "test connect" followed by "\n".
                if ( SshComm("echo test connect") != "test connect\n" ) 
                {
                    return InstallationErrors.SSHFailedConnect;
                }
            }
            catch        
            {
                UpdateStatus("SSH Connection Failed");
                return InstallationErrors.SSHFailedConnect;                
            }
            // If the SFTP connection fails, the SSH session opened above stays connected, and the
            // method returns SFTPFailedConnect.
            try
            {
                sftp = new SftpClient(IPEntry, "rdeng", "YOUR_PASSWORD");
                sftp.Connect();
            }
            catch       
            {
                UpdateStatus("SFTP Connection Failed");
                return InstallationErrors.SFTPFailedConnect;
            }
            UpdateStatus("Connected to " + IPEntry);
            return InstallationErrors.None;
        }
        /// <summary>
        /// Creates new log file on the instrument PC, appends log text with each call of "Log(string log) within this class
        /// </summary>
        /// <returns></returns>
        private InstallationErrors BeginLogFile()
        {            
            try
            {
                if (!Directory.Exists(logFileLocation))
                {
                    Directory.CreateDirectory(logFileLocation);
                }

                // Names follow the pattern address_Log_N.txt. The loop looks for the first N that
                // has no file yet: if _Log_0 exists, the first pass rebuilds the same name with
                // count 0, and the next pass tries _Log_1, then _Log_2, and so on.
                logFileName = logFileLocation + "\\" + ipAddress + "_Log_0.txt";
                int count = 0;
                while (File.Exists(logFileName))
                {
                    logFileName = logFileName.Remove(logFileName.Length - 4, 4);
                    int intIndex = logFileName.LastIndexOf("_");
                    var textAfterIndex = logFileName.Substring(intIndex + 1);
                    var textBeforeIndex = logFileName.Substring(0, intIndex + 1);
                    int newTextAfterIndex = Convert.ToInt32(textAfterIndex) + 1;
                    logFileName = textBeforeIndex + count.ToString() + ".txt";
                    count++;
                }

                // File.Create starts the file fresh and writes a first line holding today's
                // month-day-year; Log appends every later line.
                using (FileStream fs = File.Create(logFileName))
                {
                    byte[] logFileStart = new UTF8Encoding(true).GetBytes(DateTime.Today.Month.ToString() + "-" + DateTime.Today.Day.ToString() + "-" + DateTime.Today.Year.ToString() + Environment.NewLine);
                    fs.Write(logFileStart, 0, logFileStart.Length);
                }
            }
            catch        
            {
                UpdateStatus("Firmware Install Failed");
                return InstallationErrors.CouldNotCreateLogFile;
            }
            return InstallationErrors.None;
        }
        /// <summary>
        /// Gets a dictionary of firmware version legible by the Discovery
        /// </summary>
        /// <returns>Dictionary of Discovery FW Versions</returns>
        public Dictionary<string, string> FirmwareVersions()
        {
            // Returns the shared static dictionary itself rather than a copy, so the caller sees
            // values refreshed by later reads and any change the caller makes affects this class.
            return firmwareVersions;
        }
        /// <summary>
        /// Installs firmware onto common cabinet, any files not a valid part of the install
        /// process will be ignored and logged in the LogFile
        /// </summary>
        /// <param name="folderPath">Firmware Directory Path</param>
        /// <returns>InstallationError</returns>
        public InstallationErrors InstallFirmware(string folderPath)
        {
            List<string> requestedFileNames = new List<string>();

            if (!Directory.Exists(folderPath))
            {
                UpdateStatus("Firmware Install Failed");
                return InstallationErrors.FirmwareDirectoryMissing;
            }

            // Only the top level of the folder is searched. Names are reduced to the bare file
            // name because MainInstallProcess rebuilds each full path as folderPath + "\\" + name.
            var files = Directory.GetFiles(folderPath).Select(f => Path.GetFileName(f));
            foreach (var file in files)
            {
                if (Path.GetExtension(file).Contains(fileFilters[0]) ||
                    Path.GetExtension(file).Contains(fileFilters[1]) ||
                    Path.GetExtension(file).Contains(fileFilters[2]))
                {
                    requestedFileNames.Add(file);
                }
            }


            // Every file with a matching extension is passed on, including ones whose names match
            // no firmware key; MainInstallProcess logs and skips those.
            return MainInstallProcess(folderPath, requestedFileNames, "Install");
        }
        /// <summary>
        /// Installs firmware onto common cabinet, will install specified files in order,
        /// any files not a valid part of the install process will return an error and nothing will be installed
        /// </summary>
        /// <param name="folderPath">Firmware Directory Path</param>
        /// <param name="requestedFileNames">Desired firmware to install</param>
        /// <returns>InstallationError</returns>
        public InstallationErrors InstallFirmware(string folderPath, List<string> requestedFileNames)
        {

            if (!Directory.Exists(folderPath))
            {
                UpdateStatus("Firmware Install Failed");
                return InstallationErrors.FirmwareDirectoryMissing;
            }

            // The caller's list is used as given. MainInstallProcess stops the whole run on the
            // first name that is missing or has a bad extension, before anything is uploaded.
            return MainInstallProcess(folderPath, requestedFileNames, "Install");
        }
        /// <summary>
        /// Upgrades firmware on common cabinet if new file versions are present,
        /// any files not a valid part of the install process will be ignored and logged in the LogFile
        /// </summary>
        /// <param name="folderPath">Firmware Directory Path</param>
        /// <returns>InstallationError</returns>
        public InstallationErrors UpgradeFirmware(string folderPath)
        {
            List<string> requestedFileNames = new List<string>();

            if (!Directory.Exists(folderPath))
            {
                UpdateStatus("Firmware Install Failed");
                return InstallationErrors.FirmwareDirectoryMissing;
            }

            var files = Directory.GetFiles(folderPath).Select(f => Path.GetFileName(f));
            foreach (var file in files)
            {
                if (Path.GetExtension(file).Contains(fileFilters[0]) ||
                    Path.GetExtension(file).Contains(fileFilters[1]) ||
                    Path.GetExtension(file).Contains(fileFilters[2]))
                {
                    requestedFileNames.Add(file);
                }
            }
            // Same selection as the one-argument InstallFirmware; only the "Upgrade" mode differs,
            // and that mode uploads a file only when it is newer than the installed version.
            return MainInstallProcess(folderPath, requestedFileNames, "Upgrade");
        }
        /// <summary>
        /// Upgrades firmware on common cabinet if new file versions are present,
        /// will upgrade specified files in order, any files not a valid part of the install process
        /// will return an error and nothing will be installed
        /// </summary>
        /// <param name="folderPath">Firmware Directory Path</param>
        /// <param name="requestedFileNames">Desired firmware to upgrade</param>
        /// <returns>InstallationError</returns>
        public InstallationErrors UpgradeFirmware(string folderPath, List<string> requestedFileNames)
        {

            if (!Directory.Exists(folderPath))
            {
                UpdateStatus("Firmware Install Failed");
                return InstallationErrors.FirmwareDirectoryMissing;
            }

            return MainInstallProcess(folderPath, requestedFileNames, "Upgrade");
        }        

        /// <summary>
        /// Checks the common cabinet FW versions for firmware to upgrade, new FW with a greater version will need to be upgraded, included the rest of the return values since they are available and
        /// might be useful to return to the end user
        /// </summary>
        /// <param name="folderPath">Path to project folder on instrument with Firmware upgrades</param>
        /// <param name="error">Error enum output</param>
        /// <returns></returns>
        public List<string> CheckUpgrade(string folderPath, out InstallationErrors error)
        {
            // Reads the installed versions before the folder is checked, so an open SSH session
            // from Connect is needed even when the folder is missing.
            MainGetAllVersions();
            List<string> firmwareInFolder = new List<string>();
            List<string> requiredUpgrades = new List<string>();
            if (!Directory.Exists(folderPath))
            {
                error = InstallationErrors.FirmwareDirectoryMissing;
                return requiredUpgrades;
            }
            var files = Directory.GetFiles(folderPath).Select(f => Path.GetFileName(f));
            foreach (var file in files)
            {
                if (  Path.GetExtension(file).Contains(fileFilters[0]) ||
                      Path.GetExtension(file).Contains(fileFilters[1]) ||
                      Path.GetExtension(file).Contains(fileFilters[2]) )
                {
                    firmwareInFolder.Add(file);
                }                
            }
            
            // Files whose names match no key are skipped. A key is added once for each newer file,
            // so two newer files that map to the same key list that key twice. Example: usbsvr
            // file version 2.1.0 against an installed 2.0.5 adds "usbsvr"; against an installed
            // 2.1.0 it adds nothing.
            foreach (string file in firmwareInFolder)
            {
                if ( FileNameKey(file) != null)
                {
                    var fileVersion = new Version(fileNameVersion(file));
                    Version instVersion;
                    // The "Not Installed" marker cannot be parsed by Version, so it is treated as
                    // 0.0.0, which makes any file version count as newer.
                    if ( firmwareVersions[FileNameKey(file)] == "Not Installed" )
                    {
                        instVersion = new Version("0.0.0");
                    }
                    else
                    {
                        instVersion = new Version(firmwareVersions[FileNameKey(file)]);
                    }                    

                    if (fileVersion > instVersion)
                    {
                        requiredUpgrades.Add(FileNameKey(file));
                    }
                }
            }
            error = InstallationErrors.None;
            return requiredUpgrades;
        }
        /// <summary>
        /// Checks the common cabinet FW versions against specified firmware, newer firmware with greater versions will need upgrades
        /// </summary>
        /// <param name="folderPath">Project folder with firmware upgrades</param>
        /// <param name="requestedFileNames">List of names of desired firmware upgrades</param>
        /// <param name="error">Error enum</param>
        /// <returns></returns>
        public List<string> CheckUpgrade(string folderPath, List<string> requestedFileNames, out InstallationErrors error)
        {
            List<string> requiredUpgrades = new List<string>();
            MainGetAllVersions();
            if (!Directory.Exists(folderPath))
            {
                error = InstallationErrors.FirmwareDirectoryMissing;
                return requiredUpgrades;
            }

            // Validation runs in passes: every name must exist in the folder before any extension
            // is checked. The first failure in either pass returns an empty list along with its
            // error.
            foreach (string name in requestedFileNames)
            {
                if (!File.Exists(folderPath + "\\" + name))
                {
                    error = InstallationErrors.RequestedFileMissing;
                    return requiredUpgrades;
                }
            }
            
            foreach (string name in requestedFileNames)
            {
                if (!Path.GetExtension(name).Contains(fileFilters[0]) &&
                    !Path.GetExtension(name).Contains(fileFilters[1]) &&
                    !Path.GetExtension(name).Contains(fileFilters[2]))
                {
                    // Written only if an install in this instance has already opened a log file.
                    Log("Debug: Invalid extension requested at " + name);
                    error = InstallationErrors.InvalidFileExtension;
                    return requiredUpgrades;
                }
            }

            // Names with a valid extension but no recognised key are skipped here without being
            // logged.
            foreach (string file in requestedFileNames)
            {
                if (FileNameKey(file) != null)
                {
                    var fileVersion = new Version(fileNameVersion(file));
                    Version instVersion;
                    if (firmwareVersions[FileNameKey(file)] == "Not Installed")
                    {
                        instVersion = new Version("0.0.0");
                    }
                    else
                    {
                        instVersion = new Version(firmwareVersions[FileNameKey(file)]);
                    }                    

                    if (fileVersion > instVersion)
                    {
                        requiredUpgrades.Add(FileNameKey(file));
                    }
                }                
            }
            error = InstallationErrors.None;
            return requiredUpgrades;
        }
        /// <summary>
        /// Disconnects instance of Common Cabinet
        /// </summary>
        public void Disconnect()
        {
            // Requires a prior successful Connect; both clients are used without a null check.
            ssh.Disconnect();
            sftp.Disconnect();
        }
        private void MainGetAllVersions()
        {
            string output;
            var bootscriptLimit = new Version("3.0.0");
            // The keys are copied into a list so that the loop can replace dictionary values while
            // it walks the copy.
            var keys = firmwareVersions.Keys.ToList();
            foreach (string key in keys)
            {
                if (key.Contains("boot") || key.Contains("usb") || key.Contains("rtp"))
                {
                    firmwareVersions[key] = GetCommonVersion(key);
                    // This relies on "bootscript" being reached before "flash" in the key order,
                    // so that singleSystemVersion is already set when GetFlashVersion runs.
                    if (key.Contains("boot") && firmwareVersions["bootscript"] != "Not Installed")
                    {
                        // Skipped if the bootscript reads "Not Installed", because Version cannot
                        // parse that string.
                        var bootVersion = new Version(firmwareVersions["bootscript"]);
                        if (bootVersion < bootscriptLimit)
                            singleSystemVersion = true;
                    }
                }
                else if (key.Contains("flash"))
                {
                    firmwareVersions[key] = GetFlashVersion();
                }
                else
                {
                    // For the remaining keys the installed version is taken from the target of the
                    // module's src symlink, reduced to digits and dots. An empty reply, as when
                    // the link does not exist, is recorded as "Not Installed".
                    output = SshComm("readlink /TABin/" + key + "/src");
                    if (output == "")
                    {
                        firmwareVersions[key] = "Not Installed";
                    }
                    else
                    {
                        firmwareVersions[key] = StripVersion(output);
                    }
                }
            }
        }

        private string GetCommonVersion(string module)
        {
            string output;
            // The first substring that matches picks which version file is read with cat; a module
            // that matches none gives empty output.
            if (module.Contains("boot"))
            {
                output = SshComm("cat /TAStart/version");
            }
            else if (module.Contains("usb"))
            {
                output = SshComm("cat /TABin/usbsvr/version");
            }
            else if (module.Contains("rtp"))
            {
                output = SshComm("cat /TABin/realtimeplotsvr/version");
            }
            else
                output = "";

            if (output != "")
            {
                // Drops the trailing newline that cat output ends with; any other whitespace stays
                // in the string.
                return output.Remove(output.Length - 1, 1);
            }
            else
            {
                return "Not Installed";
            }
        }
        private string GetFlashVersion()
        {
            string output;
            if (singleSystemVersion)
            {
                output = SshComm("grep -i \"<version>\" /TABin/Flash/NGUIDSC/share/config.xml");
            }
            else
            {
                output = SshComm("grep -i \"<version>\" /TABin/Flash/NGUIDSC/share/config.xml");
            }
            // The matching <version> line is reduced to digits and dots. Output with no digits
            // becomes "Not Installed", so it never reaches Version parsing as an empty string.
            if (output != null)
            {
                output = StripVersion(output);
                return output != "" ? output : "Not Installed";
            }
            return null;
        }
        private InstallationErrors MainInstallProcess(string folderPath, List<string> requestedFileNames, string upgradeOrInstall)
        {

            List<string> usedFileNames = new List<string>();
            // A new log file is started on every install run, so each run's log lines go to a file
            // of their own.
            InstallationErrors error = BeginLogFile();
            if (error != InstallationErrors.None)
            { return error; }
            // Versions that were never read are read here before they are used.
            if (firmwareVersions.ContainsValue(null))
            {
                MainGetAllVersions();
            }
            Log("Debug: Firmware Versions on the Instrument");
            // Logs the versions cached by the last version read.
            foreach (KeyValuePair<string, string> pair in firmwareVersions)
            {
                Log("Debug: " + pair.Key + " " + pair.Value);
            }
            foreach (string fileName in requestedFileNames)
            {
                // The checks run in order: the file must exist, then its extension must match,
                // then its name must map to a key. A missing file returns RequestedFileMissing
                // without a status update, and a bad extension stops the run. A name with no key
                // is only logged and dropped.
                if (File.Exists(folderPath + "\\" + fileName))
                {
                    if (Path.GetExtension(fileName).Contains(fileFilters[0]) ||
                        Path.GetExtension(fileName).Contains(fileFilters[1]) ||
                        Path.GetExtension(fileName).Contains(fileFilters[2]))
                    {
                        if (FileNameKey(fileName) != null)
                        {
                            usedFileNames.Add(fileName);
                        }
                        else { Log("Debug: Invalid key in filename, file not used " + fileName); }
                    }
                    else
                    {
                        Log("Debug: Invalid extension requested at " + fileName);
                        UpdateStatus("Invalid extension on " + fileName);
                        return InstallationErrors.InvalidFileExtension;
                    }
                }
                else
                {
                    return InstallationErrors.RequestedFileMissing;
                }
            }

            // This also covers an empty request list or a folder with no matching files, in which
            // case nothing has been sent to the box.
            if (usedFileNames.Count == 0)
            {
                UpdateStatus("Firmware Install Not Needed");
                return InstallationErrors.UpgradeNotNeeded;
            }

            Log("Debug: Files asked to be installed");
            foreach (var file in usedFileNames)
            {
                Log("Debug: " + file);
            }
            UpdateStatus("Sending firmware files to the instrument");
          
            // Returns UpgradeNotNeeded when no file qualified for upload, which ends the run
            // before any remote installer or reboot.
            error = SendNewerFirmware(folderPath, usedFileNames, upgradeOrInstall);

            if (error != InstallationErrors.None)
            {
                return error;
            }
            UpdateStatus("Preparing Instrument for Install");
            
                        
            // Waits for the arm devices to report ready, waits 20 seconds, and checks again, so
            // the install starts only after two good readings in a row.
            if (!CheckArmStatus()) { return InstallationErrors.ArmUpgradeFailure; }
            Thread.Sleep(TimeSpan.FromSeconds(20));
            if (!CheckArmStatus()) { return InstallationErrors.ArmUpgradeFailure; }

            // Services are stopped before the installers run. The replies are not checked, so a
            // failure here does not stop the run.
            SshComm("echo \"YOUR_PASSWORD\" | sudo -S /TAStart/ccutil stop all");
            //these two lines arent necessary right now, but have been observed to prevent the module FW from transfering if present.
            SshComm("echo \"YOUR_PASSWORD\" | sudo -S pkill TaUsbServer");
            SshComm("echo \"YOUR_PASSWORD\" | sudo -S pkill TaRealtimeplotsvr");

            UpdateStatus("Installing Firmware");
            InstallCommon();
                        
            // After the script installers run, the remaining uploaded packages are handled by
            // ccutil upgrade, and then the upload folder is emptied.
            SshComm("echo \"YOUR_PASSWORD\" | sudo -S /TAStart/ccutil upgrade");
            SshComm("rm /TAShare/Upgrades/*");
            // This first comparison only logs mismatches and never stops the run. The comparison
            // that decides the result happens after the reboot.
            MainGetAllVersions();
            foreach (var file in usedFileNames)
            {
                error = CompareVersions(file, upgradeOrInstall);
                if (error != InstallationErrors.None)
                {
                    Log("Debug: Upgrade Failure " + error.ToString());
                }
            }

            // Any failure while rebooting or waiting for the box to come back is returned straight
            // to the caller.
            error = RebootCommonCabinet();
            if (error != InstallationErrors.None)
            { return error; }
            UpdateStatus("Verifying Firmware Versions");
            MainGetAllVersions();
            // Returns the error for the first file whose version does not match after the reboot;
            // files later in the list are not checked.
            foreach (var file in usedFileNames)
            {
                error = CompareVersions(file, upgradeOrInstall);
                if (error != InstallationErrors.None)
                {
                    UpdateStatus("Firmware Install Failed");
                    return error;
                }               
            }
            UpdateStatus("Firmware Install Complete");            
            return InstallationErrors.None;

        }
        

        /// <summary>
        /// SFTPs firmware files that the common cabinet PC version is less than.
        /// </summary>
        /// <param name="folderPath">pathway to folder to SFTP</param>
        /// <param name="usedFileNames">File names used to install</param>
        /// <param name="upgradeOrInstall">"Upgrade" or "Install"</param>
        private InstallationErrors SendNewerFirmware(string folderPath, List<string> usedFileNames, string upgradeOrInstall)
        {
            InstallationErrors error;
            int count = 0;
            
            foreach (string fileName in usedFileNames)
            {
                // This method reads from the cache without refreshing it, so it depends on
                // MainInstallProcess having filled the cache just before.
                var fileVersion = new Version(fileNameVersion(fileName));
                Version instVersion;
                if (firmwareVersions[FileNameKey(fileName)] == "Not Installed")
                {
                    instVersion = new Version("0.0.0");
                }
                else
                {
                    instVersion = new Version(firmwareVersions[FileNameKey(fileName)]);
                }
            
                // In Upgrade mode a file is sent only when it is strictly newer. Example: file
                // 1.4.0 against installed 1.3.9 is sent, while 1.3.9 against 1.4.0 is not.
                if (upgradeOrInstall == "Upgrade")
                {
                    if (fileVersion > instVersion)
                    {
                        // SFTPFirmware returns None or throws after its single retry, so an upload
                        // that fails twice surfaces here as an exception rather than as an error
                        // code.
                        error = SFTPFirmware(folderPath, fileName); 
                        if (error != InstallationErrors.None) 
                        { 
                            return error; 
                        }
                        else { count++; }
                    }
                    
                }
                // In Install mode any version that differs is sent, including an older one, so the
                // module can be downgraded. Example: file 1.2.0 against installed 1.3.0 is sent,
                // unless its name contains "boot".
                if (upgradeOrInstall == "Install")
                {
                    if (fileVersion != instVersion) 
                    {
                        if (!fileName.Contains("boot"))
                        {
                            error = SFTPFirmware(folderPath, fileName);
                            if (error != InstallationErrors.None) { return error; }
                            else { count++; }
                        }
                        else
                        {
                            if (fileVersion > instVersion)  //Install the bootscript only if its an upgrade
                            {
                                error = SFTPFirmware(folderPath, fileName);
                                if (error != InstallationErrors.None) { return error; }
                                else { count++; }
                            }
                            else
                            {
                                Log("Debug: Bootscript not sent since " + fileNameVersion(fileName) + " is less than version " + firmwareVersions[FileNameKey(fileName)] + " on the instrument");
                            }
                        }
                    }
                    
                }
            }
            // Zero uploads means nothing needs to change on the box; MainInstallProcess passes
            // this code up without rebooting.
            if (count == 0)
            {
                UpdateStatus("Firmware Install Not Needed");
                Log("Debug: Upgrade Not Needed");
                return InstallationErrors.UpgradeNotNeeded;
            }
            return InstallationErrors.None;

        }
        
        private InstallationErrors CompareVersions(string fileName, string upgradeOrDowngrade)
        {
            var versionToCompare = new Version(fileNameVersion(fileName));
            Version currentVersion;

            // "Not Installed" becomes 0.0.0, so a module that is still missing after the install
            // counts as a mismatch for any file version above 0.0.0.
            if (firmwareVersions[FileNameKey(fileName)] == "Not Installed")
            {
                currentVersion = new Version("0.0.0");
            }
            else
            {
                currentVersion = new Version(firmwareVersions[FileNameKey(fileName)]);
            }
            
            if (currentVersion != versionToCompare)
            {
                // In Upgrade mode, an installed version newer than the file is accepted, because
                // files like that were never sent. Example: file 2.0.0 against installed 2.1.0
                // returns None.
                if (currentVersion > versionToCompare && upgradeOrDowngrade == "Upgrade") 
                {
                    return InstallationErrors.None;
                }
                Log("Debug: Expected " + FileNameKey(fileName) + " Version " + fileNameVersion(fileName) + " but found " + firmwareVersions[FileNameKey(fileName)]);
                // A bootscript that stays newer than the file is accepted in either mode, because
                // SendNewerFirmware never sends an older bootscript.
                if (fileName.Contains("boot"))
                {
                    if (versionToCompare < currentVersion)
                    { 
                        Log("Debug: OK because bootscript cannot be downgraded");
                        return InstallationErrors.None; 
                    }
                    Log("Debug: UpgradeBootscriptFailed");
                    return InstallationErrors.UpgradeBootscriptFailed; 
                }
                // The first substring that matches picks the error. A name that matches none of
                // them still returns None after the mismatch has been logged.
                if (fileName.Contains("real")) { return InstallationErrors.UpgradeRTPFailed; }
                if (fileName.Contains("usb")) { return InstallationErrors.UpgradeUSBsvrFailed; }
                if (fileName.Contains("Flash")) { return InstallationErrors.UpgradeFlashFailed; }
                if (fileName.Contains("DSC")) { return InstallationErrors.UpgradeDSCInstFailed; }
                if (fileName.Contains("TGA")) { return InstallationErrors.UpgradeTGAInstFailed; }
                if (fileName.Contains("SDT")) { return InstallationErrors.UpgradeSDTInstFailed; }
                if (fileName.Contains("SA")) { return InstallationErrors.UpgradeSAFailed; }

            }
            return InstallationErrors.None;
        }

        private string fileNameVersion(string fileName)
        {
            // Keeps only the digits and dots in the name, so the dot before the extension survives
            // and is removed next. Example: "install-usbsvr-1.2.3.sh" becomes "1.2.3." and then
            // "1.2.3".
            string version = StripVersion(fileName);
            version = version.Remove(version.Length - 1, 1);
            if (fileName.Contains("boot") || fileName.Contains("usb") || fileName.Contains("real"))
            {
                return version;
            }
            else if (fileName.Contains("Flash"))
            {
                // For Flash files the first remaining character is dropped as well, so any digit
                // in the name before the version has to be removed too.
                version = version.Remove(0, 1);
                return version;
            }
            else
            {
                // Removes one more trailing character, for names with a second dot-separated
                // suffix. Example: "x-1.2.3.tar.gz" becomes "1.2.3..", then "1.2.3." after the
                // first removal, and "1.2.3" after this one.
                version = version.Remove(version.Length - 1, 1);
                return version;
            }
        }
        private string FileNameKey(string fileName)
        {
            // The tests are case-sensitive and run in order, and the first match wins, so a name
            // that contains "boot" maps to bootscript even if it also contains "usb". A null
            // return marks the file as unusable for the callers.
            if (fileName.Contains("boot")) { return "bootscript"; }
            if (fileName.Contains("usb")) { return "usbsvr"; }
            if (fileName.Contains("real")) { return "rtp"; }
            if (fileName.Contains("Flash")) { return "flash"; }
            if (fileName.Contains("DSC")) { return "dsc"; }
            if (fileName.Contains("TGA")) { return "tga"; }
            if (fileName.Contains("SDT")) { return "sdt"; }
            if (fileName.Contains("SA")) { return "sa"; }
            return null;
        }
        /// <summary>       
        /// Used to SFTP specific firmware, since they go to different folders in the Upgrades folder on the Common Cabinet.  It
        /// assumes the files will be produced by the FW Supplement builder with the expected .air, .sh, or .gz extension.  
        /// - The sh files get sftp'ed to /TAShare/Upgrades
        /// - The air files get sftp'ed to /TAShare/Flash/Upgrades
        /// - The gz files have the first two characters removed and are filtered to only the characters T, G, A, D, S, C and M,
        ///   the lowercase result is then used for the folder, so they upload to /TAShare/(result)/Upgrades
        /// </summary>
        private InstallationErrors SFTPFirmware(string folderPath, string fileName)
        {
            string installFolder;

            if (Path.GetExtension(fileName).Contains(fileFilters[0]))
            {
                  installFolder = "/TAShare/Upgrades";
                  
            }
            else if (Path.GetExtension(fileName).Contains(fileFilters[1]))
            {
                // Example: "xxDSC-Inst-1.0.tar.gz" loses "xx", then keeps only the capitals D, S
                // and C, because every other character is not in the list. Lowercased, that gives
                // the folder /TAShare/dsc/Upgrades.
                string cutName = fileName.Remove(0, 2); //Failed if used "TrimStart", it trimed the M off of MSORTA-A1Inst-Discov-A1 for folder MSORTA, corrected.
                string allowedChars = "TGADSCM";
                cutName = new string(cutName.Where(c => allowedChars.Contains(c)).ToArray()).ToLower();
                installFolder = "/TAShare/" + cutName + "/Upgrades";                
            }
            else 
            {
                installFolder = "/TAShare/Flash/Upgrades";
            }

            try
            {
                // The client's working directory is set first, so the upload goes to installFolder
                // under the bare file name.
                sftp.ChangeDirectory(installFolder);
                using (Stream localFile = File.OpenRead(folderPath + "\\" + fileName))
                {
                    sftp.UploadFile(localFile, fileName);
                }
                Log("SFTP from " + folderPath + "\\" + fileName + " to " + installFolder + "/" + fileName);
            }
            catch      
            {
                Log("Attempt second SFTP");
                sftp.Dispose();
                sftp = new SftpClient(ipAddress, "rdeng", "YOUR_PASSWORD");
                sftp.Connect();
                sftp.ChangeDirectory(installFolder);
                using (Stream localFile = File.OpenRead(folderPath + "\\" + fileName))
                {
                    sftp.UploadFile(localFile, fileName);
                }
                Log("SFTP from " + folderPath + "\\" + fileName + " to " + installFolder + "/" + fileName);
            }
            InstallationErrors error = InstallationErrors.None;
            return error;
        }

        private bool CheckArmStatus()
        {
            string output = null;
            int loopCount = 0;
            Log("Debug: Checking Arm Devices for upgrade status");
            // Polls every 2 seconds until the reply is exactly "Ok\n". A reply naming an
            // unexpected device gives up at once. After 90 polls, about three minutes, it returns
            // false.
            while (output != "Ok\n")
            {
                Thread.Sleep(TimeSpan.FromSeconds(2));
                output = SshComm("/TABin/usbsvr/usbdbgterm --upgrade-status");                
                if (output == "Unexpected Atmel Device\n") { return false; }
                loopCount++;
                if (loopCount == 90)
                {
                    UpdateStatus("Cannot Reboot, Stuck Upgrading Arm");
                    return false;
                }
            }       
            return true;
        }
        private void InstallCommon()
        {

            string output;
            string fileList;
            // The listing is taken once, and each installer runs only if its name fragment appears
            // in it. The order boot, usb, realtime is fixed.
            fileList = SshComm("ls /TAShare/Upgrades");
            
            if (fileList.Contains("boot"))
            {
                SshComm("echo \"YOUR_PASSWORD\" | sudo -S chmod 777 -R /TAShare/Upgrades/boot*");
                output = SshComm("ls /TAShare/Upgrades/boot*");
                // The trailing newline is removed from the ls output so that the full path can be
                // run as a command under sudo.
                output = output.Remove(output.Length - 1, 1);
                SshComm("echo \"YOUR_PASSWORD\" | sudo -S " + output);
            }
            if (fileList.Contains("usb"))
            {
                SshComm("echo \"YOUR_PASSWORD\" | sudo -S chmod 777 -R /TAShare/Upgrades/install-usb*");
                output = SshComm("ls /TAShare/Upgrades/install-usb*");
                output = output.Remove(output.Length - 1, 1);
                SshComm("echo \"YOUR_PASSWORD\" | sudo -S " + output);
            }
            if (fileList.Contains("real"))
            {
                SshComm("echo \"YOUR_PASSWORD\" | sudo -S chmod 777 -R /TAShare/Upgrades/install-real*");
                output = SshComm("ls /TAShare/Upgrades/install-real*");
                output = output.Remove(output.Length - 1, 1);
                SshComm("echo \"YOUR_PASSWORD\" | sudo -S " + output);
            }
        }
        /// <summary>
        /// Sends the reboot command to the common cabinet, it will constantly ping the common cabinet until the inst process acknowledges a solid connection, will timeout
        /// if the inst is not connected
        /// </summary>
        /// <returns></returns>
        private InstallationErrors RebootCommonCabinet()
        {
            
            string response;
            int loopCount = 0;
            // The arm devices must report ready before the reboot command is sent. The SSH session
            // is then closed, because the box is going down.
            if (!CheckArmStatus()) { return InstallationErrors.ArmUpgradeFailure; }
            UpdateStatus("Rebooting Common Cabinet");
            SshComm("echo \"YOUR_PASSWORD\" | sudo -S reboot");
            ssh.Disconnect();
            string instStatus = "Unknown";
            Log("Debug: Checking for Box to go offline");
            // First phase: pings about once a second until one fails, meaning the box has gone
            // down. A ping that throws leaves the status unchanged, and the run gives up after 60
            // tries.
            while (instStatus != "Offline")
            {
                loopCount++;
                Thread.Sleep(TimeSpan.FromSeconds(1));
                PingOptions pingOptions = new PingOptions(128, true);
                Ping pingSender = new Ping();
                byte[] data = new byte[32];
                
                try
                {
                    var reply = pingSender.Send(ipAddress, 1000, data, pingOptions);
                    if (reply != null && reply.Status == IPStatus.Success)
                    {
                        instStatus = "Online";
                    }
                    else
                    {
                        instStatus = "Offline";
                    }
                }
                catch
                { }
                pingSender.Dispose();
                
                if (loopCount == 60)
                {
                    UpdateStatus("Firmware Install Failed");
                    Log("Common Cabinet never rebooted");
                    return InstallationErrors.CommonCabinetFailedReboot;
                }                          
            }
            loopCount = 0;
            UpdateStatus("Waiting for OS");
            // Second phase: pings every 5 seconds until one succeeds, meaning the OS is back up,
            // giving up after 40 tries, about 200 seconds.
            while (instStatus != "Waiting for Inst")
            {
                Log("Debug: Attempting to ping Common Cabinet");
                loopCount++;
                Thread.Sleep(TimeSpan.FromSeconds(5));
                PingOptions pingOptions = new PingOptions(128, true);
                Ping pingSender = new Ping();
                byte[] data = new byte[32];

                try
                {
                    var reply = pingSender.Send(ipAddress, 1000, data, pingOptions);
                    if (reply != null && reply.Status == IPStatus.Success)
                    {
                        instStatus = "Waiting for Inst";
                    }
                    else
                    {
                        instStatus = "Waiting for OS";
                    }
                }
                catch
                { }
                pingSender.Dispose();
                if (loopCount == 40)
                {
                    UpdateStatus("Firmware Install Failed");
                    Log("Common Cabinet failed to boot");
                    return InstallationErrors.CommonCabinetFailedBoot;
                }
            }
            UpdateStatus("Waiting for Instrument");
            loopCount = 0;
            // Third phase: every 5 seconds, opens SSH and runs pgrep for a process matching
            // "Inst". Any non-empty output, or a reply that comes back after SshComm's own retry,
            // counts as started; the run gives up after 60 tries.
            while (instStatus != "Online")
            {
                Log("Debug: Attempting to find Inst");
                loopCount++;
                Thread.Sleep(TimeSpan.FromSeconds(5));
                try
                {
                    ssh.Connect();
                    response = SshComm("pgrep Inst");

                }
                catch { response = ""; }

                if (response != "")
                {
                    instStatus = "Online";
                }
                ssh.Disconnect();
                if (loopCount == 60)
                {
                    UpdateStatus("Firmware Install Failed");
                    Log("Instrument Software Failed to Start");
                    return InstallationErrors.InstFailedStart;
                }
            }
            UpdateStatus("Waiting for Instrument Modules");
            // Both sessions are reopened for the version checks that follow. The module installs
            // are then given time, and two good arm-status readings 20 seconds apart are required.
            ssh.Connect();
            sftp.Connect();
            Thread.Sleep(TimeSpan.FromSeconds(20));
            UpdateStatus("Installing Instrument Modules");
            if (!CheckArmStatus()) { return InstallationErrors.ArmUpgradeFailure; }
            Thread.Sleep(TimeSpan.FromSeconds(20));
            if (!CheckArmStatus()) { return InstallationErrors.ArmUpgradeFailure; }
            return InstallationErrors.None;
        }

        private void Log(string Entry)
        {
            if (logFileName != null)
            {
                // Each line is prefixed with the local time in 24-hour HH:mm:ss format; the date
                // appears only in the header line that BeginLogFile writes.
                File.AppendAllText(logFileName, DateTime.Now.ToString("HH:mm:ss ") + Entry + Environment.NewLine);
            }
        }
        private string SshComm(string input)
        {
            try
            {
                // The password is masked before the command is logged. The returned text is the
                // command's standard output, unchanged, including any trailing newline that
                // callers strip or compare against.
                Log("SSH Command = " + input.Replace("YOUR_PASSWORD", "*****"));
                SshCommand sshComm = ssh.RunCommand(input);
                string returnString = sshComm.Result;
                Log("SSH Return = " + returnString);
                return returnString;
            }
            catch         
            {
                Log("Trying Second Time to send SSH command");
                ssh.Dispose();
                ssh = new SshClient(ipAddress, "rdeng", "YOUR_PASSWORD");
                ssh.Connect();
                Log("SSH Command = " + input.Replace("YOUR_PASSWORD", "*****"));
                SshCommand sshComm = ssh.RunCommand(input);
                string returnString = sshComm.Result;
                Log("SSH Return = " + returnString);
                return returnString;
            }
         
        }

        private string StripVersion(string version)
        {
            // Only digits and dots are kept, so letters, dashes, spaces and newlines all
            // disappear. Example: "src-4.10.2\n" becomes "4.10.2".
            string allowedChars = ".01234567890";
            return new string(version.Where(c => allowedChars.Contains(c)).ToArray());
        }

        private void UpdateStatus(string newstatus)
        {
            // The field is set before the event is raised, so handlers that read status see the
            // new message.
            status = newstatus;
            Log("Status: " + status);
            OnStatusChange(new System.EventArgs());
        }

    }
}
