/*
 * Starts the Navigator program for an instrument the user picks. Main confirms the install through
 * registry markers, creates a connection listener, and opens the instrument view prefilled with
 * the serial number saved from the last run. It then starts Navigator with the chosen dotted IP
 * address and saves that selection to a semicolon-separated text file. Both the install check and
 * the launch build their registry paths from GetProcessorRegistryText, so they follow the same
 * architecture rule. The cache file is read before the view opens, and Main writes it only after a
 * non-empty IP comes back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using QuadaRio;
using TANavigatorLauncher.Properties;
using CalroVex.Utils;
using CalroVex.Common.General.ModalDialogSentinel;

namespace TANavigatorLauncher
{
    static class NavigatorLauncher
    {
        //Last accessed file name is kept in TA's Application Specific Folder
        public static string LastAccessedFileName = Environment.GetFolderPath(
            Environment.SpecialFolder.ApplicationData) + @"\CalroVex\InstrumentAccessCache\NavigatorLastAccess.Txt";

        /// <summary>
        /// Navigator Launcher Main function: 
        /// 1) Call TAConnnect to Access Instrument and get its IP Address and 
        /// other specific information.
        /// 2) Pass the IP string and other specific data to Navigator.
        /// 3) Store the last accessed information.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The launcher has no main program: it sets the dialog sentinel as the main program's
            // start does, and a main application for its message boxes.
            ModalDialogSentinelSingleton.Sentinel.Reset(CalroVex.Common.General.ModalDialogSentinel.ModalDialogSentinel.Sentinel);
            MainApp.App = new StandaloneApp();
            // The install check runs before any listener exists, so a failed check ends the
            // program without touching the cache file.
            if (!GetIsNavigatorInstalled())
            {
                TAMessageBox.Show(Resources.NavigatorNotInstalled, Resources.ApplicationTitle, MessageBoxIcon.Error);
                return;
            }
            try
            {
                ConnectionHelper.CreateListener(true);
            }
            catch (Exception listenerCreationException)
            {
                // Only this one message stops the launch. Any other exception from CreateListener
                // is swallowed, and startup goes on.
                if (listenerCreationException.Message == Resources.NavigatorLauncher_Main_Singleton_violation) // we rely on a fixed string here, because the exception listed is used in multiple languages
                {
                    TAMessageBox.Show(Resources.FailedCreateListener, Resources.ApplicationTitle, MessageBoxIcon.Error);
                    return;
                }
            }
            
            var tempSerialNo = string.Empty;
            var tempInstrumentType = string.Empty;
            var tempInstrumentVersion = string.Empty;
            // The returned IP is discarded, and only the serial number reaches the view below. If
            // the file is missing or unreadable, or has fewer than four fields, all three strings
            // stay empty.
            GetLastAccessedParameters(ref tempSerialNo, ref tempInstrumentType, ref tempInstrumentVersion);
            var instAccess = ConnectionHelper.ShowInstrumentView(tempSerialNo, Resources.FormTitle,
               "DHR1;DHR2;DHR3;ARG2;AR1500EX;AR2000EX", true, "Navigator", false, Resources.NavigatorLauncher);
            // The listening threads are stopped once the view returns, before Navigator is
            // started.
            ConnectionHelper.StopListeningThreads();
            // When the view returns no IP, nothing is launched and the cache keeps its previous
            // contents. If CreateNavigatorProcess rethrows, StoreLastAccessParameters is not
            // reached.
            if (!string.IsNullOrEmpty(instAccess.dotIP))
            {
                CreateNavigatorProcess(instAccess.dotIP);
                //Store the last access
                StoreLastAccessParameters(instAccess);
            }
        }


        public static bool CreateNavigatorProcess(string ipAddress)
        {
            var retVal = false;
            // We need first to check if the Navigator is even installed on this machine.
            var registryText = GetProcessorRegistryText();
            //Start with a null string 
            var strKey = string.Empty;
            //            Microsoft moved things around under 64 bit windows. So modified as
            //            follows.
            if (!string.IsNullOrEmpty(registryText))
            {
                // On AMD64 the key becomes "Wow6432Node\CLSID\{...}\LocalServer32" under
                // HKEY_CLASSES_ROOT. A null or empty prefix leaves only
                // "CLSID\{...}\LocalServer32".
                strKey += registryText + "\\";
            }
            strKey += "CLSID\\{A6A5C2E1-ACAB-11CF-99DD-0080C822D763}\\LocalServer32";

            var localMachCls = Registry.ClassesRoot.OpenSubKey(strKey);

            if (localMachCls != null)
            {
                // The key's unnamed default value is taken as the executable path. A value that is
                // not a string becomes null through "as" and is reported as not found.
                var navigatorPath = localMachCls.GetValue(string.Empty, string.Empty) as string;
                if (!string.IsNullOrEmpty(navigatorPath))
                {
                    var strParams = "/IP " + ipAddress;
                    try
                    {
                        Process.Start(navigatorPath, strParams);
                        retVal = true;
                    }
                    catch (Exception ex)
                    {
                        TAMessageBox.Show(String.Format(Resources.FailedLaunchNavigator, ex), Resources.ApplicationTitle, MessageBoxIcon.Error);
                        // The user sees the error first, and then the exception propagates to
                        // Main, which ends without storing the access.
                        throw;
                    }
                }
                else
                {
                    TAMessageBox.Show(Resources.CannotFindNavigator, Resources.ApplicationTitle, MessageBoxIcon.Error);
                }
            }
            else
            {
                TAMessageBox.Show(Resources.CannotFindNavigatorClassId, Resources.ApplicationTitle, MessageBoxIcon.Error);
            }
            return retVal;
        }

        /// <summary>
        /// Returns true only when both registry markers hold their expected values. A missing key
        /// or value at any step leaves the result false.
        /// </summary>
        private static bool GetIsNavigatorInstalled()
        {
            var isInstalled = false;
            var registryText = GetProcessorRegistryText();
            var strKey = "Software";
            if (!string.IsNullOrEmpty(registryText))
            {
                // On AMD64 the base becomes "Software\Wow6432Node"; otherwise it stays "Software".
                strKey +=  "\\" + registryText;
            }

            if (!string.IsNullOrEmpty(strKey))
            {
                var localMachCls = Registry.LocalMachine.OpenSubKey(strKey + "\\CalroVex\\Rheology Advantage\\Navigator");
                if (localMachCls == null)
                {
                    // When the first Navigator key is absent, a second path is tried, with the
                    // Wow6432Node segment placed after CalroVex instead.
                    localMachCls = Registry.LocalMachine.OpenSubKey(strKey + "\\CalroVex\\WOW6432Node\\Rheology Advantage\\Navigator");
                }
                if (localMachCls != null)
                {
                    var switchVal = localMachCls.GetValue("InstalledVer") as string;
                    if (!string.IsNullOrEmpty(switchVal) && String.Compare(switchVal, "ProductEnabled", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The second marker is read only after InstalledVer matches
                        // "ProductEnabled" ignoring case. Its Format value must likewise equal
                        // "unconditional" ignoring case.
                        localMachCls = Registry.LocalMachine.OpenSubKey(strKey + "\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\DiskNumber2");
                        if(localMachCls != null)
                        {
                            switchVal = localMachCls.GetValue("Format") as string;
                            if (!string.IsNullOrEmpty(switchVal) && String.Compare(switchVal, "unconditional", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                isInstalled = true;
                            }
                        }
                    }
                }
            }
            return isInstalled;
        }

        private static string GetLastAccessedParameters(ref string serialNumber, ref string instrumentType, ref string instrumentVersion)
        {
            var ipAddress = string.Empty;
            if (File.Exists(LastAccessedFileName))
            {
                try
                {
                    using (TextReader txtIn = new StreamReader(LastAccessedFileName))
                    {
                        var inString = txtIn.ReadToEnd();
                        txtIn.Close();
                        var tempArray = inString.Split(new[] { ';' });
                        if (tempArray.Length > 3)
                        {
                            ipAddress = tempArray[0];
                            serialNumber = tempArray[1];
                            instrumentType = tempArray[2];
                            instrumentVersion = tempArray[3];
                        }
                    }
                }
                catch (Exception)
                {
                    // A read or split failure returns an empty IP instead of letting the exception
                    // reach Main.
                    ipAddress = string.Empty; // If there is any exception during this process, then just return default IP address - fail safe.
                }
            }
            return ipAddress;
        }

        public static void StoreLastAccessParameters(INST_ACCESS iA)
        {
            try
            {
                // The field order must match the indexes that GetLastAccessedParameters reads. A
                // semicolon inside any field would shift the fields when the file is read back.
                var tempStr = iA.dotIP + ";" + iA.instSerialNo + ";" +
                              iA.InstTypeName + ";" + iA.instVersion;
                var dirPath = Path.GetDirectoryName(LastAccessedFileName);
                // The missing directory chain is created first, because StreamWriter cannot create
                // the file in a folder that does not exist.
                if (!string.IsNullOrEmpty(dirPath) && !Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }
                // StreamWriter replaces any previous contents, so the file only ever holds the
                // latest access.
                using (TextWriter txtOut = new StreamWriter(LastAccessedFileName))
                {
                    txtOut.Write(tempStr);
                }
            }
            catch (Exception)
            {
                //If there is any exception during this process just leave it 
                //for the next time.
            }
        }

        /// <summary>
        /// Returns null when PROCESSOR_ARCHITECTURE is unset, "Wow6432Node" for AMD64, and an empty
        /// string for any other value. Both callers treat null and empty alike and add no segment.
        /// </summary>
        private static string GetProcessorRegistryText()
        {
            string retVal = null;
            var procType = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            if (!string.IsNullOrEmpty(procType))
            {
                retVal = procType == "AMD64" ? "Wow6432Node" : string.Empty;
            }
            return retVal;
        }
    }
}
