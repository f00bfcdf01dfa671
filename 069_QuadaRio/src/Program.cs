/*
 * Starts the program in one of two modes and gathers helpers that both modes use. With an -i
 * switch on the command line it runs a standalone instrument view: it starts the UDP listener,
 * shows the view as a dialog and, when a tagged picture button is chosen, stops listening and
 * launches Trios.exe for that instrument. Otherwise the QuadaRio singleton runs as a COM local
 * server: it registers a class factory and pumps a Win32 message loop until Unlock posts WM_QUIT
 * because the lock count has dropped to zero. Program also starts, checks and stops the Tama
 * Windows service, logs on to a remote share through net.exe, keeps remote credentials in user
 * settings with the password scrambled, and saves and loads objects as XML.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using QuadaRio.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Utils;

namespace QuadaRio
{
    public static class Program
    {
        /// <summary>
        /// Set only while StartService runs; its finally block closes the controller and sets this
        /// back to null.
        /// </summary>
        internal static ServiceController TamaService = null;
        /// <summary>
        /// MinValue means "not yet set"; the StartTime setter tests for it so that only the first
        /// assignment takes effect.
        /// </summary>
        static DateTime startTime = DateTime.MinValue;
        /// <summary>
        /// Held while a UDP listener is active; Main clears it after stopping the listening threads
        /// and before launching the selected instrument.
        /// </summary>
        public static UDPMessageListener ListeningObj = null;

        #region External C++ method

        /// <summary>
        /// psapi EmptyWorkingSet trims the given process's working set; ResetProcessWorkingset
        /// passes it the current process handle.
        /// </summary>
        [DllImport("psapi.dll", EntryPoint = "EmptyWorkingSet")]
        private static extern int EmptyWorkingSet(IntPtr hwProc);
        #endregion

        #region Member variables

        public static bool TamaServiceInstalled { get; set; }
        public static bool OnlyAccessOnce { get; set; }
        public static bool RemoteHostAccessible { get; set; }

        /// <summary>
        /// Backed by application settings; every set saves the settings at once, so the value
        /// persists between runs.
        /// </summary>
        public static string RemoteHostName
        {
            get
            {
                return Settings.Default.RemoteHostName;
            }
            set
            {
                Settings.Default.RemoteHostName = value;
                Settings.Default.Save();
            }
        }

        public static string RemoteUserName
        {
            get
            {
                return Settings.Default.RemoteUserName;
            }
            set
            {
                Settings.Default.RemoteUserName = value;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The stored form is scrambled by DoScramble. The getter unscrambles it and the setter
        /// scrambles it before saving, so callers only see plain text.
        /// </summary>
        public static string RemotePassword
        {
            get
            {
                return DoScramble(Settings.Default.RemotePassword, false);
            }
            set
            {
                Settings.Default.RemotePassword = DoScramble(value, true);
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Write-once: Main sets it at startup, and any later assignment is ignored because
        /// startTime is no longer MinValue.
        /// </summary>
        public static DateTime StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                if (startTime == DateTime.MinValue)
                {
                    startTime = value;
                }
            }
        }

        public static string LastError { get; set; }

        #endregion

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            StartTime = DateTime.Now;


            // The match is ordinal on the lower-cased command line and must not be at position 0.
            // Any "-i" anywhere after the executable path selects the standalone view.
            if (Environment.CommandLine.ToLower().IndexOf("-i", StringComparison.Ordinal) > 0)
            {
                // Run on its own, the view sets up what the main program's start sets before any
                // dialog: the dialog sentinel, and a main application that holds the view.
                ModalDialogSentinelSingleton.Sentinel.Reset(CalroVex.Common.General.ModalDialogSentinel.ModalDialogSentinel.Sentinel);
                var app = new StandaloneApp();
                MainApp.App = app;
                try
                {
                    // If a listener already exists, this throws with the message "Singleton
                    // violation". That case shows an error and leaves Main. Any other exception is
                    // swallowed, and the view opens anyway.
                    ConnectionHelper.CreateListener(false);
                }
                catch (Exception ex)
                {
                    if (ex.Message == "Singleton violation")
                    {
                        TAMessageBox.Show(Resources.MultipleListener, Resources.FailedToStart, MessageBoxIcon.Error);
                        return;
                    }
                }

                var view = new InstrumentVeiw();
                app.MainForm = view;
                using (var wrapper = DialogWrapper.CreateFromForm(view))
                {
                    // The projection reads the selected picture button and its Tag. The second
                    // delegate yields OK with both values null, which the check below treats as
                    // "nothing chosen".
                    var (result, (instPicButton, tag)) = wrapper.ShowDialog<(TAPictureButton, object)>((res, dlg) => (dlg.SelectedInstPicButton, dlg.SelectedInstPicButton.Tag),
                        () => (DialogResult.OK, (null, null))
                    );
                    if (result == DialogResult.OK && instPicButton != null && tag != null)
                    {
                        // The listener is stopped and ListeningObj is cleared before the
                        // instrument application is launched. A null ListeningObj skips this step.
                        if(ListeningObj != null)
                        {
                            ConnectionHelper.StopListeningThreads();
                            ListeningObj = null;
                        }

                        // The button's Tag must hold an INST_ACCESS. Any other type makes this
                        // cast throw.
                        CreateProcess((INST_ACCESS)tag);
                    }
                }
                // Runs on every exit from the dialog, whether or not an instrument was launched.
                ConnectionHelper.StopListeningThreads();

            }
            else
                QuadaRio.Instance.Run();
        }

        /// <summary>
        /// Returns true once the service reports Running within the timeout. Error 1056 (service
        /// already running) on Start also counts as success. Every other failure, including a
        /// WaitForStatus timeout, is rethrown with the resource message followed by the full
        /// exception text.
        /// </summary>
        public static bool StartService(string serviceName, int timeoutMilliseconds)
        {
            TamaService = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                TamaService.Start();
                TamaService.WaitForStatus(ServiceControllerStatus.Running, timeout);

                return true;
            }
            catch (Exception ex)
            {
                // ServiceController.Start wraps the Win32 error in its own exception, so the
                // native code is read from InnerException.
                if (ex.InnerException is Win32Exception win32Exception 
                    && win32Exception.NativeErrorCode == 1056)
                {
                    return true;
                }

                throw new Exception(Resources.FailedStartTama + "\r\n\r\n" + ex.ToString(), ex);
            }
            finally
            {
                TamaService.Close();
                TamaService = null;
            }
        }

        #region Tama Process related functions

        /// <summary>
        /// Returns true only if a service named TAMA exists (compared case-insensitively) and its
        /// registered image path points to a file that is on disk. The loop stops at the first name
        /// match.
        /// </summary>
        public static bool IsTamaServiceInstalled()
        {
            bool installed = false;
            ServiceController[] services;
            try
            {
                services = ServiceController.GetServices();
            }
            catch (NotImplementedException)
            {
                // Mono has no Windows service manager: there the service is not installed.
                return false;
            }
            foreach (ServiceController sc in services)
            {
                // verify it is Tama service not TAMASR.exe process

                if (sc.ServiceName.ToUpper() == "TAMA")
                {
                    var path = GetTamaImagePath("TAMA");
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        installed = true;
                    }
                    break;
                }
            }

            return installed;
        }

        /// <summary>
        /// Reads ImagePath for the service from HKLM and keeps only the executable part. A quoted
        /// value such as "C:\x\Tama.exe" -s gives C:\x\Tama.exe. An unquoted C:\x\Tama.exe -s is
        /// cut after ".exe" to C:\x\Tama.exe. Returns an empty string if the service key does not
        /// exist.
        /// </summary>
        static string GetTamaImagePath(string serviceName)
        {
            string key = @"SYSTEM\CurrentControlSet\Services\" + serviceName;

            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(key);
            if(regKey != null)
            {
                var objVal = regKey.GetValue("ImagePath");

                string path = objVal.ToString().Trim();
                if (path.StartsWith("\"", StringComparison.Ordinal))
                {
                    int end = path.IndexOf('"', 1);
                    // If there is no closing quote, the surrounding quote characters are trimmed
                    // from the whole value.
                    path = end > 0 ? path.Substring(1, end - 1) : path.Trim('"');
                }
                else
                {
                    int exe = path.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                    if (exe > 0)
                        path = path.Substring(0, exe + 4);
                }
                regKey.Close();
                return path;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns true if a process named Tama is running. Otherwise it makes one start attempt
        /// through the service and reports whether the process is running after that.
        /// </summary>
        internal static bool IsTamaProcessOK()
        {
            if (!IsProcessRunning("Tama"))
            {
                // try to start one 
                StartTama();
                // verify it is really running
                return IsProcessRunning("Tama");
            }

            return true;
        }

        /// <summary>
        /// Waits up to 30 seconds for Running. Every exception is swallowed, so the caller has to
        /// check the process list itself.
        /// </summary>
        static void StartTama()
        {
            ServiceController service = new ServiceController("Tama");
            try
            {
                TimeSpan timeout = TimeSpan.FromSeconds(30);
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                service.Close();
            }
        }

        /// <summary>
        /// Returns true at once if the service is already stopped. Otherwise it asks the service to
        /// stop and waits up to 30 seconds. On a timeout it falls back to killing the processes and
        /// warns the user if that fails. The result is whether the service status reads Stopped at
        /// the end.
        /// </summary>
        static bool EndTamaProcess()
        {
            ServiceController service = new ServiceController("Tama");
            if (service.Status == ServiceControllerStatus.Stopped)
            {
                service.Close();
                return true;
            }

            try
            {
                TimeSpan timeout = TimeSpan.FromSeconds(30);
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                if (!KillProcess("Tama"))
                {
                    TAMessageBox.Show(Resources.FailedToKill, Resources.FailedStopTama, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                service.Close();
            }
            return (service.Status == ServiceControllerStatus.Stopped);
        }

        /// <summary>
        /// Kills processes only when the current identity is in the Administrators role; for anyone
        /// else the loop does nothing. A Win32Exception from Kill returns false at once. After a
        /// one-second pause, the result is whether no process named Tama remains.
        /// </summary>
        private static bool KillProcess([Localizable(false)] string processName)
        {
            bool isAdmin = true;
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            if (identity != null)
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    // The process is not in the admin group, so stopping will fail
                    isAdmin = false;
                }
            }
            else
            {
                isAdmin = false;
            }
            //find all processes with the name
            Process[] processes = Process.GetProcessesByName(processName);
            try
            {
                foreach (Process p in processes)
                {
                    if (isAdmin)
                    {
                        // Only err if we're admin
                        p.Kill();
                    }
                }
            }
            catch (Win32Exception win32Exception)
            {
                Trace.WriteLine(win32Exception.ToString());
                return false;
            }
            catch (Exception)
            {
            }

            Thread.Sleep(1000);

            return (Process.GetProcessesByName("Tama").Length == 0);
        }

        internal static bool IsProcessRunning([Localizable(false)] string processName)
        {
            Process[] pname = Process.GetProcessesByName(processName);
            return (pname.Length != 0);
        }
        #endregion

        #region Remote host function

        /// <summary>
        /// Requires a remote host name, a reachable fixed share directory and a successful net use
        /// logon to \\host\TA. It then opens the host's remote LocalMachine registry and the TAMA
        /// InstInfo key. Success sets OnlyAccessOnce and returns true. A registry failure is shown
        /// to the user and gives false.
        /// </summary>
        public static bool IsRemoteHostAccessible()
        {
            bool quit;
            if (!string.IsNullOrEmpty(RemoteHostName))
            {
                if (Directory.Exists(@"\\fileserver.example\public"))
                {
                    if (LogonRemoteHost(string.Format(@"\\{0}\TA", RemoteHostName), RemoteUserName, RemotePassword, out quit))
                    {
                        try
                        {
                            RegistryKey regRoot = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, RemoteHostName);
                            // A missing subkey returns null and is not treated as an error; only
                            // an exception from the remote registry makes the check fail.
                            RegistryKey regInfo = regRoot.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\TAMA\InstInfo");
                            if (regInfo != null)
                            {
                                regInfo.Close();
                            }

                            regRoot.Close();
                            OnlyAccessOnce = true;
                            return true;
                        }
                        catch (Exception ex)
                        {
                            TAMessageBox.Show(ex.Message, Resources.FailedToConnectToRemote, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs net.exe twice with the same Process object: first to delete any existing mapping of
        /// the share, then to map it with the given credentials. Any text on standard error counts
        /// as failure. If the error text does not contain 1219, it is shown to the user and quit is
        /// set. With 1219, the result is false and quit stays false.
        /// </summary>
        public static bool LogonRemoteHost(string shareFolder, string userName, string passWord, out bool quit)
        {
            quit = false;
            bool logged = false;
            // Try to remove connection to the remote share fist
            // Run the command with parameter /delete
            Process process = new Process();
            process.StartInfo.FileName = "net.exe";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.Arguments = string.Format("use {0} /delete", QuoteArgument(shareFolder));
            process.Start();
            WaitAndCloseStreams(process);
            // Logon onto the remote computer share folder
            process.StartInfo.Arguments = string.Format("use {0} {1} /user:{2}", QuoteArgument(shareFolder), QuoteArgument(passWord), QuoteArgument(userName));
            process.Start();
            // EndOfStream waits until net.exe either writes to standard error or closes it, so an
            // empty stream means the logon succeeded.
            if (!process.StandardError.EndOfStream)
            {
                char[] errMsg = new char[1024];
                // At most 1023 characters of the error text are read and shown.
                int cnt = process.StandardError.Read(errMsg, 0, errMsg.Length - 1);
                string errString = new string(errMsg, 0, cnt);
                // error code 1219, Multiple connections not allowed.
                // If this error happens, meaning the current account already connect to
                // the shared folder with a different folder, in this case, we need to 
                // disconnect from the existing connection, and reconnect with the remote folder.
                if (errString.IndexOf("1219", StringComparison.Ordinal) < 0)
                {
                    TAMessageBox.Show(errString, Resources.FailedToConnectToRemote, MessageBoxIcon.Warning);
                    quit = true;
                }
            }
            else
            {
                logged = true;
            }
            WaitAndCloseStreams(process);
            process.Dispose();
            return logged;
        }

        /// <summary>
        /// Closing standard input first means any prompt from net.exe reads end of input. The
        /// output streams are closed only after the process has exited.
        /// </summary>
        private static void WaitAndCloseStreams(Process process)
        {
            process.StandardInput.Close();
            process.WaitForExit();
            process.StandardOutput.Close();
            process.StandardError.Close();
        }

        /// <summary>
        /// Quotes a value under the Windows command-line parsing rules. Backslashes that precede a
        /// quote are doubled and the quote is escaped, so a"b becomes "a\"b". Trailing backslashes
        /// are doubled so that they do not escape the closing quote, so C:\dir\ becomes "C:\dir\\".
        /// Null becomes "".
        /// </summary>
        private static string QuoteArgument(object value)
        {
            string text = Convert.ToString(value) ?? string.Empty;
            text = Regex.Replace(text, @"(\\*)""", @"$1$1\""");
            text = Regex.Replace(text, @"(\\+)$", "$1$1");
            return "\"" + text + "\"";
        }

        #endregion

        #region Encode and decode account/Password for remote host access

        /// <summary>
        /// Reversibly shifts each character by the difference between a repeated key and the
        /// upper-cased user name plus machine name. A stored value therefore only unscrambles for
        /// the same user on the same machine. The trailing "!~%" marks scrambled text, which makes
        /// both directions idempotent: scrambling marked text, or unscrambling unmarked text,
        /// returns it unchanged. Null or empty input gives an empty string.
        /// </summary>
        public static string DoScramble(string source, bool scramble)
        {
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            string key = "SCRAMBLE_KEY_PLACEHOLDER";
            // Doubling the key until it is at least as long as the source keeps key[i] in range
            // for every index.
            while (key.Length < source.Length)
                key += key;

            string userInfo = (Environment.UserName + Environment.MachineName).ToUpper();
            // When the user and machine names are shorter than the source, copies of the key pad
            // them out to the needed length.
            while (userInfo.Length < source.Length)
                userInfo += key;

            if (scramble)
            {
                if (source.EndsWith("!~%", StringComparison.Ordinal))
                {
                    return source;
                }
            }

            if (!scramble)
            {
                if (!source.EndsWith("!~%", StringComparison.Ordinal))
                {
                    return source;
                }
            }

            string result = "";
            if (!scramble)
            {
                // Stops three characters early so that the "!~%" marker is not decoded.
                for (int i = 0; i < source.Length - 3; i++)
                {
                    int convSource = source[i];
                    // Undoes the wrap-around added when scrambling. If key[i] - userInfo[i] +
                    // source[i] was -5, the stored char is 65530, which is above 0xF000.
                    // Subtracting 65535 gives -5 back, and -5 - key[i] + userInfo[i] gives the
                    // original character.
                    if (convSource > 0xF000)
                        convSource -= 65535;
                    int encode = convSource - key[i] + userInfo[i];
                    result += Convert.ToChar(encode).ToString();
                }
            }
            else
            {
                for (int i = 0; i < source.Length; i++)
                {
                    int encode = key[i] - userInfo[i] + source[i];
                    // A negative shift is wrapped into the char range by adding 65535; the decode
                    // loop reverses this.
                    if (encode < 0)
                        encode += 65535;
                    result += Convert.ToChar(encode).ToString();
                }
                result += "!~%";
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Classifies an instrument type by its position in the TA_ID enum, so the inclusive range
        /// and the open thermal range both depend on the enum's declared order. ID_NULL is always
        /// false.
        /// </summary>
        public static bool isNGInstrument(UDPMessageListener.TA_ID instTypeID)
        {
            if (instTypeID == UDPMessageListener.TA_ID.ID_NULL)
            {
                return false;
            }
            if ((instTypeID >= UDPMessageListener.TA_ID.ID_ARESG2 && instTypeID <= UDPMessageListener.TA_ID.ID_AR1500EX) ||
                instTypeID == UDPMessageListener.TA_ID.ID_AR2000EX ||
                instTypeID == UDPMessageListener.TA_ID.ID_ARG2 ||
                (instTypeID > UDPMessageListener.TA_ID.ID_NGTHERMALOFFSET && instTypeID < UDPMessageListener.TA_ID.ID_NGTHERMALEND)
                || instTypeID == UDPMessageListener.TA_ID.ID_DHR1
                || instTypeID == UDPMessageListener.TA_ID.ID_DHR2
                || instTypeID == UDPMessageListener.TA_ID.ID_DHR3
                || instTypeID == UDPMessageListener.TA_ID.ID_HR10
                || instTypeID == UDPMessageListener.TA_ID.ID_HR20
                || instTypeID == UDPMessageListener.TA_ID.ID_HR30
                || instTypeID == UDPMessageListener.TA_ID.ID_BQR)
            {
                return true;
            }

            // Matching for "/CS true" is case-insensitive, and the text must appear after the
            // start of the command line.
            if (Environment.CommandLine.IndexOf("/CS true", StringComparison.OrdinalIgnoreCase) > 0)
            {
                if (instTypeID == UDPMessageListener.TA_ID.ID_ARG2 ||
                    instTypeID == UDPMessageListener.TA_ID.ID_AR2000EX ||
                    instTypeID == UDPMessageListener.TA_ID.ID_AR1500EX)
                {
                    return true;
                }
            }

            return false;
        }

        public static string ConvertVersionString(INSTRUMENT_DATA iData)
        {
            ushort major = (ushort)((iData.nInstVersion & 0xFFFF0000) >> 16);
            ushort minor = (ushort)(iData.nInstVersion & 0x0000FFFF);
            string strVer;
            if (iData.nInstModuleId > 100 
                && iData.nInstModuleId < 107)
            {
                strVer = string.Format("{0}.{1}.{2}.{3}", ((major & 0xFF00) >> 8), (major & 0x00FF), ((minor & 0xFF00) >> 8), (minor & 0x00FF));
            }
            else
            {
                strVer = string.Format("{0}.{1}", major, minor);
            }
            if (iData.nInstVersion == 0x0000000)
            {
                strVer = iData.InstrumentVersion;
            }
            return strVer;
        }

        public static void ResetProcessWorkingset()
        {
            Process proc = Process.GetCurrentProcess();

            EmptyWorkingSet(proc.Handle);
        }


        /// <summary>
        /// Overwrites the file with UTF-8 XML. Exceptions never reach the caller.
        /// </summary>
        public static void SerializeObjectToXmlFile<T>(string filePath, T obj)
        {
            try
            {
                // The runtime type is used, so derived objects are serialized with all their
                // fields. Failures are traced and shown, and the file may be left incomplete.
                XmlSerializer baseTypeSerializer = new XmlSerializer(obj.GetType());
                using (StreamWriter sw = new StreamWriter(filePath, false, Encoding.UTF8))
                {
                    baseTypeSerializer.Serialize(sw, obj);
                    sw.Close();
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.ToString());
                TAMessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Opening the reader is outside the try, so a missing or unreadable file throws to the
        /// caller. A file that fails to deserialize gives a new T from its parameterless
        /// constructor, and the cause is only traced. The reader is closed in every case.
        /// </summary>
        public static T DeserializeXmlFileToObject<T>(string filePath)
        {
            XmlSerializer baseTypeSerializer = new XmlSerializer(typeof(T));
            var readerFluData = new StreamReader(filePath, Encoding.UTF8);
            try
            {
                return (T)baseTypeSerializer.Deserialize(readerFluData);
                
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message);
                return Activator.CreateInstance<T>();
            }
            finally
            {
                readerFluData.Close();
            }
        }

        /// <summary>
        /// Launches Trios.exe from this assembly's directory for the selected instrument. With a
        /// nonzero port, the IP is followed by ":" and the port. A port of 0 passes the IP alone,
        /// and an IP of "localhost" adds the offline flag.
        /// </summary>
        public static void CreateProcess(INST_ACCESS iA)
        {
            #region Automation for other TA applications.

            string triosPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Trios.exe";
            string args = string.Format("--serial {0} --type {1} --ip {2}:{3} --hideconnform true", 
                    QuoteArgument(iA.instSerialNo), QuoteArgument(iA.type), QuoteArgument(iA.dotIP), iA.portNo);
            if(iA.portNo == 0)
            {
                args = string.Format("--serial {0} --type {1} --ip {2} --hideconnform true",
                        QuoteArgument(iA.instSerialNo), QuoteArgument(iA.type), QuoteArgument(iA.dotIP));
            }
            if(iA.dotIP == "localhost")
            {
                args = args + " --offline true";
            }
            Process.Start(triosPath, args);

            #endregion
        }
    }

    /// <summary>
    /// A process-wide singleton that hosts the COM class objects. Run performs the register, pump
    /// and revoke sequence, and Lock/Unlock count the outstanding server references that keep the
    /// loop alive.
    /// </summary>
    internal sealed class QuadaRio
    {
        #region Singleton Implementation

        private static readonly QuadaRio _instance = new QuadaRio();

        QuadaRio()
        {
        }

        public static QuadaRio Instance
        {
            get { return _instance; }
        }

        #endregion

        #region Garbage Collector Timer

        private static void GarbageCollect(object stateInfo)
        {
            // Runs on a thread-pool timer thread every five seconds while the message loop is
            // active.
            GC.Collect();
        }

        #endregion

        #region Private data members

        readonly object syncRoot = new object();
        /// <summary>
        /// Guarded by syncRoot when set, so only the first of two concurrent Run calls enters the
        /// loop.
        /// </summary>
        private bool _bRunning;
        /// <summary>
        /// Zero until PreMessageLoop records the thread, so Unlock posts nothing before the loop
        /// exists.
        /// </summary>
        private uint _nMainThreadID;
        /// <summary>
        /// Changed only through Interlocked in Lock and Unlock.
        /// </summary>
        private int _nLockCnt;
        private System.Threading.Timer _gcTimer;
        /// <summary>
        /// The registration cookie from CoRegisterClassObject, needed later to revoke the class
        /// factory.
        /// </summary>
        private uint _cookieSimpleObj;
        #endregion

        #region Methods for CommandEventsFactoryObject

        /// <summary>
        /// Registers the SimpleObjectClass factory as a multi-use local server in the suspended
        /// state, then resumes every suspended class object at once. If resuming fails, the
        /// registration is revoked before the exception is thrown. After that it records the thread
        /// ID, resets the lock count and starts the garbage-collection timer with a five-second
        /// delay and period.
        /// </summary>
        private void PreMessageLoop()
        {
            // register all the class objects we're handling
            Guid ciID = new Guid("60F46E9B-7C97-48FD-8679-D15A88A8A0C7"); // SimpleObjectClass
            int err = COMNative.CoRegisterClassObject(ref ciID, new SimpleObjectClassFactory(), CLSCTX.LOCAL_SERVER, REGCLS.MULTIPLEUSE | REGCLS.SUSPENDED, out _cookieSimpleObj);
            if (err != 0)
                throw new ApplicationException(String.Format(Properties.Resources.QuadaRio_PreMessageLoop_CoRegisterClassObject_function_failed_w_err_0x_0_, err.ToString("X")));

            // make class objects available to client applications
            err = COMNative.CoResumeClassObjects();
            if (err != 0)
            {
                // in case of resume fail, revoke all the registered class objects and
                // fail on the routine
                if (_cookieSimpleObj != 0) COMNative.CoRevokeClassObject(_cookieSimpleObj);
                throw new ApplicationException(String.Format(Properties.Resources.QuadaRio_PreMessageLoop_CoResumeClassObjects_failed_w_err_0x_0_, err.ToString("X")));
            }

            // remember main thread ID since we'll have to post a message for WM_QUIT to tell the GetMessage loop to quit..
            _nMainThreadID = NativeMethod.GetCurrentThreadId();

            // have lock count initialized to zero
            _nLockCnt = 0;

            // run garbage collection
            _gcTimer = new System.Threading.Timer(GarbageCollect, null, 5000, 5000);
        }

        /// <summary>
        /// GetMessage returns false on WM_QUIT, which Unlock posts to this thread when the last
        /// lock is released.
        /// </summary>
        private void RunMessageLoop()
        {
            MSG msg;

            while (NativeMethod.GetMessage(out msg, IntPtr.Zero, 0, 0))
            {
                NativeMethod.TranslateMessage(ref msg);
                NativeMethod.DispatchMessage(ref msg);
            }
        }

        /// <summary>
        /// Stops the UDP listeners, revokes the class factory and disposes the GC timer, then
        /// sleeps one second so other threads can finish. It runs even if the message loop throws.
        /// </summary>
        private void PostMessageLoop()
        {
            ConnectionHelper.StopListeningThreads();

            // revoke registered class objects
            if (_cookieSimpleObj != 0) COMNative.CoRevokeClassObject(_cookieSimpleObj);

            //stop the gc timer
            if (_gcTimer != null) _gcTimer.Dispose();

            // sleep to let other threads finish cleanup && GC to kick in
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// A second call while running returns at once. PostMessageLoop only runs if PreMessageLoop
        /// succeeded, and _bRunning is reset however the loop ends, so Run can be entered again
        /// afterwards.
        /// </summary>
        public void Run()
        {
            lock (syncRoot)
            {
                if (_bRunning)
                    return;
                _bRunning = true;
            }

            try
            {
                this.PreMessageLoop();
                try
                {
                    RunMessageLoop();
                }
                finally
                {
                    this.PostMessageLoop();
                }
            }
            finally
            {
                _bRunning = false;
            }
        }

        /// <summary>
        /// Returns the count after the increment. Each Lock needs a matching Unlock for the server
        /// to shut down.
        /// </summary>
        public int Lock()
        {
            // atomically increment the count
            return System.Threading.Interlocked.Increment(ref _nLockCnt);
        }

        public int Unlock()
        {
            const uint WM_QUIT = 0x0012;

            // atomically decrement the count
            int nLockCnt = System.Threading.Interlocked.Decrement(ref _nLockCnt);
            // Only the transition to zero posts the quit, and only to the COM server's message
            // loop: run with -i there is none. A count that is already zero and then decremented
            // goes negative and posts nothing.
            if (nLockCnt == 0 && _nMainThreadID != 0)
            {
                // since the lock count has dropped to zero, we might need to shutdown the app
                NativeMethod.PostThreadMessage(_nMainThreadID, WM_QUIT, new UIntPtr(0), new IntPtr(0));
            }

            return nLockCnt;
        }

        /// <summary>
        /// A plain read that is not synchronized with Lock and Unlock, so it can be out of date by
        /// the time the caller uses it.
        /// </summary>
        public int GetLockCount()
        {
            return _nLockCnt;
        }
        #endregion
    }

}
