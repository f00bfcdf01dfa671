/*
 * Turns command-line entries into startup state and hands files to an already running copy of this
 * program when one exists. OpenFileList sorts each entry: an IP address sets the instrument
 * address, an openable file is forwarded or queued, and a key file is loaded.
 * GetInstrumentTypeFromFirstFileToLoad then reads the first queued file's header and sets an
 * offline serial number and instrument type in the shared EuphylliaAppWrap.StartupParameters.
 * Forwarding goes through TryGetPriorProcess and IsMatchingTriosProcess, and the path is sent to
 * the other process's main window as a WM_COPYDATA message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.Utils;

namespace Trios
{
    /// <summary>
    /// Static helpers only; every method reads or writes the shared StartupParameters rather than
    /// returning its state.
    /// </summary>
    class EuphylliaHelpers
    {
        internal const string TriosFileExtension = ".tri";
        internal const string ElectroForceDmaFileExtension = ".efd"; //Dma FileExtension
        private const string ElectroForceTimedDataExtension = ".tdf";
        private const string ElectroForceScopeDataExtension = ".sco";
        private const string ElectroForceLevelCrossingDataExtension = ".lcd";
        private const string ElectroForcePeakValleyDataExtension = ".pvf";
        internal const string ReportViewFileExtension = ".tdoc";
        internal const string AutoPilotFileExtension = ".tpy";
        internal const string PythonFileExtension = ".py";
        /// <summary>
        /// Win32 values passed to ShowWindow and SendMessage in SendMessageToRunningTrios.
        /// </summary>
        private const int SW_RESTORE = 9;
        private const int WM_COPYDATA = 74;
        /// <summary>
        /// Uses the default case-sensitive string comparer, so callers must lowercase extensions
        /// before looking them up here; OpenFileList passes file.ToLower() to AllowedToOpen for
        /// this reason.
        /// </summary>
        private static readonly HashSet<string> _validFileExtensions = new HashSet<string>()
        {TriosFileExtension, ReportViewFileExtension, AutoPilotFileExtension };
        /// <summary>
        /// Also used by GetInstrumentTypeFromFirstFileToLoad to pick an instrument family from the
        /// file name alone when the header does not name one.
        /// </summary>
        private static readonly HashSet<string> _electroForceFileExtensions = new HashSet<string>()
        {ElectroForceDmaFileExtension, ElectroForceTimedDataExtension, ElectroForceScopeDataExtension, ElectroForceLevelCrossingDataExtension, ElectroForcePeakValleyDataExtension };

        /// <summary>
        /// process each entry in the list: IP addresses set the instrument address, allowed files are passed
        /// to a running instance or queued for loading, key files are loaded.
        /// returns true if a file was passed to a running instance or an unlicensed AutoPilot file was given.
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        internal static bool OpenFileList(IList<string> files)
        {
            // Set only when a file went to another instance or the AutoPilot licence check failed.
            var runningAlready = false;

            //process all the files
            if (files == null || !(files.Count > 0))
            {
                return runningAlready;
            }

            // Entries are handled in order, so when several IP addresses are given, the last one
            // wins.
            foreach (var file in files)
            {
                // Check if this is an IP address
                if (!File.Exists(file))
                {
                    // An entry that is not an existing file is either an address or silently
                    // ignored.
                    if (IPAddress.TryParse(file, out _))
                    {
                        EuphylliaAppWrap.StartupParameters.InstDotIP = file;
                    }
                    continue;
                }

                // Returns at once, so any entries after an unlicensed AutoPilot file are never
                // processed.
                if (file.ToLower().EndsWith(AutoPilotFileExtension) && !EuphylliaAppWrap.Instance.AutoPilotSettings.AutoPilotEnabled)
                {
                    TAMessageBox.Show(Properties.Resources.AutoPilot_NotLicensed, Properties.Resources.CalroVexTRIOS, System.Windows.Forms.MessageBoxIcon.Warning);
                    runningAlready = true;
                    return runningAlready;
                }

                // A path such as "Run.TRI" is lowercased here so that it matches the lowercase
                // extension sets.
                if (AllowedToOpen(file.ToLower()))
                {
                    // A forwarded file is not also queued; this instance only queues files when no
                    // matching instance was found.
                    if (SendMessageToRunningTrios(file))
                    {
                        runningAlready = true;
                        continue;
                    }

                    EuphylliaAppWrap.StartupParameters.FilesToLoad.Add(file);
                    continue;
                }

                // Key files are only checked after the openable extensions, and no other extension
                // is acted on.
                if (file.ToLower().EndsWith(".takey"))
                {
                    LoadKeyFile(file);
                }
            }

            return runningAlready;
        }

        /// <summary>
        /// is the filename allowed?
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool AllowedToOpen(string fileName)
        {

            // Path.GetExtension returns the extension with its leading dot, matching the stored
            // constants, or an empty string when there is none.
            var ext = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(ext))
            {
                return false;
            }

            // Comparison is case-sensitive, so "a.TRI" is rejected unless the caller lowercases it
            // first.
            return _validFileExtensions.Contains(ext) || _electroForceFileExtensions.Contains(ext);
        }

        /// <summary>
        /// look at the first file in the list, determine the appropriate instrument type.
        /// </summary>
        internal static void GetInstrumentTypeFromFirstFileToLoad()
        {
            // Only the first queued file decides the instrument; later files have no effect on it.
            if (EuphylliaAppWrap.StartupParameters.FilesToLoad.Count > 0)
            {
                var file = EuphylliaAppWrap.StartupParameters.FilesToLoad[0];
                GetInstrumentTypeFromFirstFileToLoad(file);
            }
        }

        /// <summary>
        /// Reads only the file's header and maps its instrument-type text to an offline serial
        /// number and instrument type. Nothing changes if the file does not exist. Families are
        /// tested in a fixed order (ElectroForce, Discovery, Mercury, HPTGA, DMA, ARES-G3,
        /// undefined), and the first that matches returns; anything else falls through to a generic
        /// "Offline-" name built from the raw text.
        /// </summary>
        internal static void GetInstrumentTypeFromFirstFileToLoad(string fileName)
        {
            if (File.Exists(fileName))
            {
                var doc = new ResultsDocHeaderOnly();
                doc.ReadFile(fileName);

                // Only the header is read here, which is enough to get InstrumentType.
                string insType = doc.InstrumentType;
                if (fileName.ToLower().EndsWith(AutoPilotFileExtension))
                    insType = "DHR3"; //No instrument type in this doc so default to DHR3.
                else if (string.IsNullOrEmpty(insType) || insType == "ThermalGeneral")
                {
                    // An empty or "ThermalGeneral" type becomes "Discovery", which matches no
                    // sub-type test below and so ends as NGDSC.
                    insType = "Discovery";
                }

                // Overwrites any address set earlier by OpenFileList, so calling this after
                // OpenFileList always leaves a local offline connection on port 8080.
                EuphylliaAppWrap.StartupParameters.InstDotIP = "localhost";
                EuphylliaAppWrap.StartupParameters.InstPortNo = 8080;

                // Turns a null serial number into an empty string; every branch below then
                // replaces it anyway.
                if (string.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.InstSerialNo))
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = "";

                // Lowercased so that the extension set and the ChooseElectroForceTypeNames switch,
                // both holding lowercase constants, can match.
                var fileExtension = Path.GetExtension(fileName).ToLower();

                // The ElectroForce check runs before the other families, so an ElectroForce header
                // or extension overrides every name-based rule below. The extension here is
                // compared after lowercasing.
                if (insType.ToLower().StartsWith("electroforce") || //From doc.
                    _electroForceFileExtensions.Contains(fileExtension)) //From filename.
                {
                    (var serialNumber, var instType) = ChooseElectroForceTypeNames(fileExtension);

                    EuphylliaAppWrap.StartupParameters.InstSerialNo = serialNumber;
                    EuphylliaAppWrap.StartupParameters.InstrumentType = instType;
                    return;
                }

                // The sub-type tests run on the lowercased text and the first match wins;
                // "Discovery TGA" becomes NGTGA before the "sa" test is reached, and "Discovery
                // HR-2" passes the tga and sa tests to become DHR2.
                if (insType.ToLower().StartsWith("discovery"))
                {
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-NGDSC";
                    EuphylliaAppWrap.StartupParameters.InstrumentType = "NGDSC";

                    // A plain "Discovery" name matches none of these and keeps the NGDSC values
                    // set just above.
                    if (insType.ToLower().Contains("tga"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-NGTGA";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "NGTGA";
                    }
                    else if (insType.ToLower().Contains("sa"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-NGSA";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "NGSA";
                    }
                    else if (insType.ToLower().Contains("hr-1"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-DHR";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "DHR1";
                    }
                    else if (insType.ToLower().Contains("hr-2"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-DHR2";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "DHR2";
                    }
                    else if (insType.ToLower().Contains("hr-3"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-DHR3";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "DHR3";
                    }
                    else if (insType.ToLower().Contains("hr10"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-HR10";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "HR10";
                    }
                    else if (insType.ToLower().Contains("hr20"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-HR20";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "HR20";
                    }
                    else if (insType.ToLower().Contains("hr30"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-HR30";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "HR30";
                    }
                    return;
                }

                // Same pattern as Discovery: MercuryDSC is the default and the first matching
                // substring replaces it.
                if (insType.ToLower().StartsWith("mercury"))
                {
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-MercuryDSC";
                    EuphylliaAppWrap.StartupParameters.InstrumentType = "MercuryDSC";

                    // This test heads the else-if chain below, so a multisample name is not
                    // replaced by a later match in that chain.
                    if (insType.ToLower().Contains("multisample"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-MercuryDSCMultiSample";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "MercuryDSCMultiSample";
                    }
                    else if (insType.ToLower().Contains("tga"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-MercuryTGA";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "MercuryTGA";
                    }
                    else if (insType.ToLower().Contains("sdt"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-MercurySDT";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "MercurySDT";
                    }
                    else if (insType.ToLower().Contains("sa"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-MercurySA";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "MercurySA";
                    }
                    else if (insType.ToLower().Contains("tma"))
                    {
                        EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-MercuryTMA";
                        EuphylliaAppWrap.StartupParameters.InstrumentType = "MercuryTMA";
                    }
                    return;
                }

                // Two header prefixes map to the same HPTGA instrument.
                if (insType.ToLower().StartsWith("rubo") || insType.ToLower().StartsWith("hptga"))
                {
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-HPTGA";
                    EuphylliaAppWrap.StartupParameters.InstrumentType = "HPTGA";
                    return;
                }

                if (insType.ToLower().StartsWith("dma"))
                {
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-DMA";
                    EuphylliaAppWrap.StartupParameters.InstrumentType = "NGDMA";
                    return;
                }

                // Unlike the prefix tests, these are whole-string matches that ignore case, so
                // "ARES-G3 Extra" would fall through to the generic case.
                if (string.Equals(insType, "ARES-G3", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(insType, "AresG3", StringComparison.OrdinalIgnoreCase))
                {
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-AresG3";
                    EuphylliaAppWrap.StartupParameters.InstrumentType = "AresG3";
                    return;
                }

                // Matched by prefix and mapped to an analysis-only instrument type.
                if (insType.ToLower().StartsWith("undefined"))
                {
                    EuphylliaAppWrap.StartupParameters.InstSerialNo = "Offline-Analysis";
                    EuphylliaAppWrap.StartupParameters.InstrumentType = "Analysis";
                    return;
                }

                // Keeps the header's original casing; for example an AutoPilot file, forced to
                // "DHR3" above, matches no family and ends here as "Offline-DHR3" with type
                // "DHR3".
                EuphylliaAppWrap.StartupParameters.InstSerialNo = string.Format("Offline-{0}", insType);
                EuphylliaAppWrap.StartupParameters.InstrumentType = insType;
            }
        }

        /// <summary>
        /// Picks names from the extension only, so an ElectroForce header in a file with another
        /// extension, such as .tri, gets the default pair.
        /// </summary>
        private static (string serialNumber, string instrumentType) ChooseElectroForceTypeNames(string fileExtension)
        {
            // The case labels are lowercase constants, so the argument must already be lowercased,
            // as the caller does.
            switch (fileExtension)
            {
                case ElectroForceTimedDataExtension:
                case ElectroForceDmaFileExtension:
                    return ("Offline-APEX 1", "LS1");
                default:
                    return ("Offline-ElectroForce DMA", "ElectroForce");
            }
        }

        /// <summary>
        /// Reads a key file, validates it against the all-users "Keys" data folder, and saves it
        /// there when it is valid.
        /// </summary>
        internal static void LoadKeyFile(string currentfile)
        {
            string kName;
            string kAuthcode;
            string kHashCode;
            // Stays the failed-load text when ReadKeyFile itself returns false, because the switch
            // below is then skipped.
            var error = Properties.Resources.KeyAddFileErrorFailedLoadText;

            var keySaved = false;

            if (Zuul.ReadKeyFile(currentfile, out kName, out kAuthcode, out kHashCode))
            {
                // Each non-valid result only chooses the text of the error dialog; nothing is
                // written for them.
                switch (Zuul.ValidKey(kName, kAuthcode, kHashCode, EuphylliaAppWrap.Instance.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, new string[] { "Keys" })))
                {
                    case Zuul.ValidationResult.Valid:
                        // A valid key can still fail here, and then the error reports that access
                        // was denied.
                        if (Zuul.WriteKeyToFile(kName, kAuthcode, kHashCode, EuphylliaAppWrap.Instance.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, new string[] { "Keys" })))
                            keySaved = true;
                        else error = Properties.Resources.KeySaveErrorAccessDenied;
                        break;
                    case Zuul.ValidationResult.InvalidUserNameOrCompanyCode:
                        error = Properties.Resources.KeyEnterDialogExistsText;
                        break;
                    case Zuul.ValidationResult.KeyExpired:
                        error = Properties.Resources.KeyLoadDialogExpiredText;
                        break;
                    default:
                        error = Properties.Resources.KeyLoadDialogInvalidKeyText;
                        break;
                }
            }

            // Success shows no message; every other path shows one error dialog with the chosen
            // text.
            if (!keySaved)
                TAMessageBox.Show(MainApp.App.MainForm,
                                    Properties.Resources.KeyEnterDialogErrorKeyTitle, error, System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns false when no matching instance exists, and the caller then opens the file
        /// itself. Otherwise it sends the text to the other instance's main window, brings that
        /// window forward and returns true. The result of SendMessage is not checked.
        /// </summary>
        internal static bool SendMessageToRunningTrios(string message, bool matchInstrumentName = false)
        {
            using(var existing = TryGetPriorProcess(matchInstrumentName))
            {
                if (existing == null)
                {
                    return false;
                }

                // The byte count is taken from the system default encoding, and that length sets
                // the size reported in the structure.
                var stringData = System.Text.Encoding.Default.GetBytes(message);
                var stringLength = stringData.Length;

                //copy the message to pass to the other instance via WM_COPYDATA message.
                NativeMethods.COPYDATASTRUCT cds;
                // The target process's own id is put in DwData and also passed as the message's
                // wParam.
                cds.DwData = new IntPtr(existing.Id);
                cds.LpString = message;
                // One extra byte is counted for the terminating null after the string.
                cds.CbData = stringLength + 1;
                NativeMethods.SendMessage(existing.MainWindowHandle, WM_COPYDATA, existing.Id, ref cds);

                //check if instance is minimized and restore it
                int isIconic = NativeMethods.IsIconic(existing.MainWindowHandle);
                // IsIconic returns nonzero for a minimized window; only then is it restored before
                // being brought to the foreground.
                if (isIconic != 0)
                {
                    NativeMethods.ShowWindow(existing.MainWindowHandle, SW_RESTORE);
                }
                NativeMethods.SetForegroundWindow(existing.MainWindowHandle);

                return true;
            }
        }

        /// <summary>
        /// returns null if we are the only program running. 
        /// </summary>
        /// <param name="matchInstrumentName"></param>
        /// <returns></returns>
        public static Process TryGetPriorProcess(bool matchInstrumentName)
        {
            // The current process is disposed on exit, but its name, id and executable path are
            // read while it is still open.
            using (var curr = Process.GetCurrentProcess())
            {
                // Every process with the same name is fetched; the candidates are then narrowed by
                // full executable path and id.
                Process[] processes = Process.GetProcessesByName(curr.ProcessName);
                
                //get the Trios process with an ID different than the one currently executing.
                var result = processes.FirstOrDefault(candidate =>
                    IsMatchingTriosProcess(matchInstrumentName, candidate, MainApp.App as INotifyable2, curr.Id, curr.MainModule.FileName));

                // Every Process object other than the one returned is disposed here, so the caller
                // owns the result and must dispose it, as SendMessageToRunningTrios does with
                // using.
                foreach (var proc in processes.Where(p => p != result))
                {
                    proc.Dispose();
                }

                // When several instances match, the first one in the enumeration is returned.
                return result;
            }
        }

        /// <summary>
        /// Decides whether a candidate is another live copy of this executable; with
        /// matchInstrumentName it must also be running for the same instrument.
        /// </summary>
        private static bool IsMatchingTriosProcess(bool matchInstrumentName, Process processToCheck, INotifyable2 logger, int ourProcessId, string ourFileName)
        {
            try
            {
                // Rejects this process itself and any process started from a different executable
                // path, compared without regard to case.
                if ((processToCheck.Id == ourProcessId) ||
                    !processToCheck.MainModule.FileName.Equals(ourFileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return false;
                }

                // A hung instance is skipped, since a message sent to its window would not be
                // handled.
                if (!processToCheck.Responding)
                {
                    logger?.NotifyNoDialogDebug($"{nameof(IsMatchingTriosProcess)}: candidate process {processToCheck.Id} matches file name, but is not responding.");
                    return false;
                }

                if (matchInstrumentName)
                {
                    var instrumentName = processToCheck.MainWindowTitle;

                    // The match uses the window title; for an instrument name "Rheo1", the
                    // candidate's title must begin with "Rheo1 :".
                    var ourName = EuphylliaAppWrap.StartupParameters.InstName + " :";

                    if (instrumentName.StartsWith(ourName))
                    {
                        return true;
                    }

                    logger?.NotifyNoDialogDebug(
                        $"{nameof(IsMatchingTriosProcess)}: candidate process {processToCheck.Id} matches file name, but not instrument. Them: {instrumentName}. Us: {ourName}.");
                
                    return false;
                }

                // Without instrument matching, any responding copy of the same executable is
                // accepted.
                return true;
            }
            catch (System.ComponentModel.Win32Exception ex)when (ex.ErrorCode == unchecked((int)0x80004005))
            {
                // this means we failed to access the process, so skip it.
                logger?.NotifyNoDialogDebug($"{nameof(IsMatchingTriosProcess)}: failed to access process.", ex);
                
                // Only a Win32Exception with this error code is caught; any other exception
                // reaches FirstOrDefault in TryGetPriorProcess and its caller.
                return false;
            }
        }
    }
}
