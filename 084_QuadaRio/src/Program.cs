/*
 * Decides at startup between two modes. With "-i" on the command line, it starts the UDP listener,
 * shows the instrument picker, and on OK stops listening and launches a separate executable with
 * the chosen instrument's serial number, type and address; without it, it runs QuadaRio.Instance.
 * The rest starts, stops or kills the background Windows service and checks that its executable
 * exists. It also tests a remote host by mapping a share with net.exe and opening its registry,
 * and keeps remote credentials in application settings, with the password passed through
 * DoScramble. Helpers decode packed instrument versions and read or write objects as UTF-8 XML
 * files.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Security.Principal;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace QuadaRio
{
    public static class Program
    {
        /// <summary>
        /// Set only while StartService runs; its finally block closes the controller and sets this
        /// back to null.
        /// </summary>
        internal static ServiceController TamaService;

        #region Members
        private static DateTime startTime = DateTime.MinValue;
        #endregion

        #region Properties
        /// <summary>
        /// Indicates whether this configuration tool can start the service on this machine
        /// </summary>
        public static bool TamaServiceInstalled { get; set; }

        /// <summary>
        /// Set to true after IsRemoteHostAccessible has connected and opened the remote registry.
        /// </summary>
        public static bool OnlyAccessOnce { get; set; }

        public static bool RemoteHostAccessible { get; set; }

        /// <summary>
        /// Every assignment saves the application settings immediately, so each set writes the
        /// settings file.
        /// </summary>
        static public string RemoteHostName
        {
            get { return Properties.Settings.Default.RemoteHostName; }
            set
            {
                Properties.Settings.Default.RemoteHostName = value;
                Properties.Settings.Default.Save();
            }
        }

        static public string RemoteUserName
        {
            get { return Properties.Settings.Default.RemoteUserName; }
            set
            {
                Properties.Settings.Default.RemoteUserName = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Gets or sets the remote password.  Gets are decrypted.  Sets are encrypted.
        /// </summary>
        static public string RemotePassword
        {
            // DoScramble returns text without the end mark unchanged, so a password stored in
            // plain text reads back as it is.
            get
            {
                return DoScramble(Properties.Settings.Default.RemotePassword, false);
            }
            set
            {
                Properties.Settings.Default.RemotePassword = DoScramble(value, true);
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Only the first assignment after MinValue takes effect, so later writes are ignored. Main
        /// makes that first write at startup.
        /// </summary>
        public static DateTime StartTime
        {
            get { return startTime; }
            set { if (startTime == DateTime.MinValue) { startTime = value; } }
        }

        public static string LastError { get; set; }


        public static UDPMessageListener ListeningObj = null;
        #endregion

        #region Methods

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Check the startTime property
            StartTime = DateTime.Now;

            // The whole lowercased command line is searched. Any "-i" after the first character,
            // including one inside the program path or another argument, selects picker mode.
            if (Environment.CommandLine.ToLower().IndexOf("-i", StringComparison.Ordinal) > 0)
            {
                // Handle appropriate instrument not found errors - actually closes application.
                try
                {
                    ConnectionHelper.CreateListener(false);
                }
                catch (Exception e)
                {
                    // Only the "Singleton violation" message stops the program. Any other
                    // exception is swallowed and the picker still opens.
                    if (e.Message == "Singleton violation")
                    {
                        MessageBox.Show(Properties.Resources.FailedToStart, Properties.Resources.MultipleListener,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            if (Environment.CommandLine.ToLower().IndexOf("-i", StringComparison.Ordinal) > 0)
            {
                InstrumentVeiw go = new InstrumentVeiw();


                // ShowDialog blocks until the picker closes. A launch happens only for OK with a
                // selected button that has a Tag.
                if (go.ShowDialog() == DialogResult.OK)
                {

                    // FORK and exit now:
                    if (go.SelectedInstPicButton != null && go.SelectedInstPicButton.Tag != null)
                    {
                        // The listener is stopped before the launch so that the new process starts
                        // without this one still listening.
                        if(ListeningObj != null)
                        {
                            ConnectionHelper.StopListeningThreads();
                            ListeningObj = null;
                        }
                        // Unboxes the Tag as INST_ACCESS; a Tag of any other type throws
                        // InvalidCastException.
                        INST_ACCESS iaccess = (INST_ACCESS)go.SelectedInstPicButton.Tag;

                        Program.CreateProcess(iaccess);
                    }
                }

                // cleanup this listener before exiting program, otherwise we may end up 
                // with TaskB with the old instDB
                ConnectionHelper.StopListeningThreads();
            }
            else //Task B
                    QuadaRio.Instance.Run();
        }
        /// <summary>
        /// Starts a service using the timeout specified.
        /// </summary>
        /// <param name="serviceName">Name of the service to start.</param>
        /// <param name="timeoutMilliseconds">Time to wait before timing out.</param>
        /// <returns><c>true</c> if service was started successfully.</returns>
        public static bool StartService(string serviceName, int timeoutMilliseconds)
        {
            // Starts the named service and waits up to timeoutMilliseconds for it to reach
            // Running. Returns true on success or when the inner Win32 error is 0x420 (1056, "an
            // instance of the service is already running"). Any other failure, including a wait
            // timeout, is rethrown wrapped with a resource message and the full exception text.
            TamaService = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                TamaService.Start();

                TamaService.WaitForStatus(ServiceControllerStatus.Running, timeout);
                return true;
            }
            catch (Exception x)
            {
                // could also be ok, app might be starting but can not by told to.
                var w = x.InnerException as Win32Exception;
                if (w != null && w.NativeErrorCode == 0x420)
                    return true;

                throw new Exception(Properties.Resources.FailedStartTama + "\r\n\r\n" + x.ToString(), x); //Esitmate the service can't be started as in an unexpected way.
            }
            finally
            {
                TamaService.Close();
                TamaService = null;
            }
        }

        /// <summary>
        /// Looks for a service named TAMA, compared in upper case, and confirms that its registered
        /// executable exists on disk. Only the first match is checked.
        /// </summary>
        public static bool IsTamaServiceInstalled()
        {
            bool ret = false;

            // From current state, check if this machine has a TAMA Service.
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController scTemp in services)
            {
                if (scTemp.ServiceName.ToUpper() == "TAMA")
                {
                    // ImagePath may be quoted and may carry arguments. Stripping the leading quote
                    // and cutting just after ".exe" turns "\"C:\\svc\\x.exe\" -run" into
                    // "C:\\svc\\x.exe", removing the closing quote as well.
                    string strPath = GetTamaImagePath("TAMA").TrimStart('"');
                    int exeEnd = strPath.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
                    // An index of 0 or -1 leaves the path whole, which then has to exist as
                    // written.
                    if (exeEnd > 0)
                        strPath = strPath.Substring(0, exeEnd + 4);

                    if (!string.IsNullOrEmpty(strPath) && File.Exists(strPath))
                    {
                        ret = true;
                    }
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the service's ImagePath from HKLM; a missing service key yields an empty string.
        /// </summary>
        private static string GetTamaImagePath(string serviceName)
        {
            string reg = @"SYSTEM\CurrentControlSet\Services\" + serviceName;
            RegistryKey masterKey = Registry.LocalMachine.OpenSubKey(reg);
            if (masterKey != null)
            {
                string ret = masterKey.GetValue("ImagePath").ToString();
                masterKey.Close();
                return ret;
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// When no Tama process is running, starts the service and checks only once, right after
        /// StartTama returns.
        /// </summary>
        internal static bool IsTamaProcessOK()
        {
            if (!IsProcessRunning("Tama"))
            {
                StartTama();
                return IsProcessRunning("Tama");
            }

            return true;
        }

        /// <summary>
        /// Waits up to 30 seconds for Running. A timeout is ignored, and other errors only assert
        /// in debug builds, so callers learn the outcome from the process check.
        /// </summary>
        private static void StartTama()
        {
            ServiceController Tama = new ServiceController("Tama");

            try
            {
                TimeSpan timeout = TimeSpan.FromSeconds(30);

                Tama.Start();
                Tama.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
            }
            catch (Exception x)
            {
                System.Diagnostics.Debug.Assert(false, x.ToString());
            }
            finally
            {
                Tama.Close();
            }
        }

        /// <summary>
        /// Returns true at once if already stopped. Otherwise asks the service to stop and waits 30
        /// seconds; on timeout it tries KillProcess and shows a message if that fails. Returns
        /// whether Status then reads Stopped.
        /// </summary>
        private static bool EndTamaProcess()
        {
            ServiceController Tama = new ServiceController("Tama");

            if (Tama.Status == ServiceControllerStatus.Stopped)
            {
                Tama.Close();
                return true;
            }

            try
            {
                TimeSpan timeout = TimeSpan.FromSeconds(30);

                Tama.Stop();
                Tama.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                if (!KillProcess("Tama"))
                {
                    MessageBox.Show(Properties.Resources.FailedToKill, Properties.Resources.FailedStopTama);
                }
            }
            catch (Exception x)
            {
                System.Diagnostics.Debug.Assert(false, x.ToString());
            }
            finally
            {
                Tama.Close();
            }

            return Tama.Status == ServiceControllerStatus.Stopped;
        }

        /// <summary>
        /// Process.Kill is called only when the current identity is in the Administrators role.
        /// Without that role the loop kills nothing, and the result comes only from the final
        /// process count.
        /// </summary>
        private static bool KillProcess([Localizable(false)] string processName)
        {
            bool isAdmin = true;

            // Check to see if we are running as elevated administrator.
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            if (identity == null || !new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator))
            {
                isAdmin = false;
            }


            // Kill it!
            Process[] procs = Process.GetProcessesByName(processName);
            try
            {
                foreach (Process p in procs)
                {
                    if (isAdmin)
                    {
                        p.Kill();
                    }
                }
            }
            catch (Win32Exception x)
            {
                // A Win32Exception, such as access denied on one process, ends the loop and
                // returns false without waiting.
                Trace.WriteLine(x.ToString());
                return false;
            }
            catch (Exception x)
            {
                System.Diagnostics.Debug.Assert(false, x.ToString());
            }

            // The one-second pause gives killed processes time to exit before they are counted.
            Thread.Sleep(1000);

            return Process.GetProcessesByName("Tama").Length == 0;
        }

        internal static bool IsProcessRunning([Localizable(false)] string processName)
        {
            return Process.GetProcessesByName(processName).Length != 0;
        }

        /// <summary>
        /// Returns false when no host name is set or a fixed network share directory is missing.
        /// Otherwise it maps the host's TA share with the stored credentials and then opens the
        /// remote HKLM registry. Failure to open the registry shows a message and returns false,
        /// but a missing InstInfo key is not a failure.
        /// </summary>
        public static bool IsRemoteHostAccessible()
        {
            if (string.IsNullOrEmpty(RemoteHostName) || !Directory.Exists(@"\\fileserver.example\public"))
                return false;

            //-- try connect first
            bool quit;
            // RemotePassword's getter decodes the stored value before it goes on the net.exe
            // command line.
            bool connected = LogonRemoteHost(string.Format(@"\\{0}\TA", RemoteHostName), RemoteUserName, RemotePassword, out quit);
            if (connected)
            {
                try
                {
                    //-- check path existency and force connect
                    RegistryKey remoteMachineKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, RemoteHostName);
                    RegistryKey infoKey = remoteMachineKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\TAMA\InstInfo");
                    if (infoKey != null)
                    {
                        infoKey.Close();
                    }
                    remoteMachineKey.Close();

                    OnlyAccessOnce = true;

                    return true;
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message, Properties.Resources.FailedToConnectToRemote);
                }
            }

            return false;
        }

        /// <summary>
        /// Runs "net use /delete" and waits, then reuses the same Process object to map the share.
        /// Any error text sets quit and shows it, except text containing 1219, which is neither
        /// shown nor counted as connected. Returns true only when the error stream is empty.
        /// </summary>
        public static bool LogonRemoteHost(string shareFolder, string userName, string passWord, out bool quit)
        {
            quit = false;
            bool connected = false;

            // Disconnect.  Not a problem here if it fails, user may not have been connected already.
            Process procDel = new Process
            {
                StartInfo =
                 {
                     FileName = "net.exe",
                     UseShellExecute = false,
                     CreateNoWindow = true,
                     RedirectStandardError = true,
                     RedirectStandardInput = true,
                     RedirectStandardOutput = true,
                     Arguments = "use " + QuoteArgument(shareFolder) + " /delete",
                 }
            };
            procDel.Start();
            procDel.WaitForExit();

            // Now connect
            procDel.StartInfo.Arguments = "use " + QuoteArgument(shareFolder) + " " + QuoteArgument(passWord) + " /user:" + QuoteArgument(userName);
            // This second start is not waited on; EndOfStream below blocks until net.exe writes
            // error text or closes its error stream.
            procDel.Start();

            if (!procDel.StandardError.EndOfStream)
            {
                char[] cs = new char[1024];
                // Reads at most 1023 characters of error text, which is enough to test for the
                // code and show the message.
                int n = procDel.StandardError.Read(cs, 0, cs.Length - 1);
                string str = new string(cs, 0, n);

                if (!str.Contains("1219"))
                {
                    MessageBox.Show(str, Properties.Resources.FailedToConnectToRemote, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    quit = true;
                }
            }
            else
                connected = true;

            procDel.Dispose();
            return connected;
        }

        /// <summary>
        /// Quotes a command line argument when it holds blanks or quotes, so that it stays a single argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null, empty and blank-free values are returned untouched, so an empty argument adds
            // nothing to the command line.
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
                return value;

            // Backslashes are buffered and doubled only before a quote or the closing quote, as
            // Windows command-line parsing expects. For example, a b\"c becomes "a b\\\"c" and
            // C:\x y\ becomes "C:\x y\\".
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // A literal quote needs the pending backslashes doubled plus one more to escape
                // the quote itself.
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        /// <summary>
        /// Encrypts or Decrypts a string depending on the second parameter.
        /// Encryption has replaced TaskB's string based approach to password protection of remote access by hiding it
        /// Encryption Algorithm:
        ///  ((Combination of Username and Machine Name / truncated to the length of source) - ("aciosretweisudrgasdhfteksihdrss" - truncated to the length of source)) + source
        ///  Example:
        ///   *(USERNAME+MACHINENAME) - ("aciosretweisudrgasdhfteksihdrss") + "NewUser"
        /// </summary>
        /// <param name="source">The source string to be encrypted or decrypted</param>
        /// <param name="scramble">True if encrypting, False if decrypting. Depends on the encrypter to determine actual condition</param>
        /// <returns>Encryption or Decryption of the parameter source.</returns>
        public static string DoScramble(string source, bool scramble)
        {
            if (string.IsNullOrEmpty(source))
                return string.Empty;

            // The fixed key is doubled until it is at least as long as the source, so indexing by
            // i stays in range.
            string scrambleString = "aciosretweisudrgasdhfteksihdrss";
            //-- stretch scrambleString
            while (scrambleString.Length < source.Length)
                scrambleString += scrambleString;

            //-- combine UserName/PCName to make udpated scrambleString
            string userAndPC = Environment.UserName + Environment.MachineName;
            // The user-and-machine key is extended with the fixed key until it covers the source
            // length.
            userAndPC = userAndPC.ToUpper();
            while (userAndPC.Length < source.Length)
                userAndPC += scrambleString;

            // check "scrambled" status
            if (scramble && source.EndsWith("!~%", StringComparison.Ordinal))
            {
                // already in correct state
                return source;
            }

            // The end mark makes both directions idempotent: scrambling marked text and
            // unscrambling unmarked text both return the input.
            if (!scramble && !source.EndsWith("!~%", StringComparison.Ordinal))
            {
                // already in correct state
                return source;
            }

            string ret = "";
            if (!scramble)
            {
                //-- decode not including the end mark ('~%!');
                for (int i = 0; i < source.Length - 3; i++)
                {
                    // The loop runs to length minus 3, so the three-character end mark is never
                    // decoded.
                    int c = source[i];

                    //-- treat E000-F000 as negative value
                    if (c > 0xF000)
                    {
                        // This undoes the wrap applied while scrambling. Values above 0xF000 go
                        // back to the negative numbers they came from.
                        c -= 0xFFFF;
                    }

                    // Reverses the scramble step. For example, with key char 100, user char 70 and
                    // scrambled 95, the result is 95 - 100 + 70 = 65.
                    ret += Convert.ToChar(c - scrambleString[i] + userAndPC[i]);
                }
            }
            else
            {
                for (int i = 0; i < source.Length; i++)
                {
                    // Adds the key difference to each character. For example, with key char 100,
                    // user char 70 and source 65, the result is 100 - 70 + 65 = 95.
                    int c = scrambleString[i] - userAndPC[i] + source[i];
                    // A negative sum wraps into the top of the 16-bit range. For example, key 60,
                    // user 90 and source 20 give -10, stored as 65525; unscrambling subtracts
                    // 0xFFFF to get -10, then -10 - 60 + 90 = 20.
                    if (c < 0)
                    {
                        c += 0xFFFF;
                    }

                    ret += Convert.ToChar(c);
                }


                // the end mark.
                ret += "!~%";
            }
            return ret;
        }

        #region Changes in core code.

        /// <summary>
        /// ID_NULL is false. Listed IDs and every ID from the Discovery series up to, but not
        /// including, the TestMaster series are true. With "/CS true" on the command line, matched
        /// without case, the three AR IDs are also true.
        /// </summary>
        public static bool isNGInstrument(UDPMessageListener.TA_ID instTypeID)
        {
            if (instTypeID == UDPMessageListener.TA_ID.ID_NULL)
            {
                // Some new instruments were messing this up.
                return false;
            }

            if (instTypeID == UDPMessageListener.TA_ID.ID_AR2000EX || instTypeID == UDPMessageListener.TA_ID.ID_ARG2 ||          // RS-AR
                instTypeID == UDPMessageListener.TA_ID.ID_DSC2500 || instTypeID == UDPMessageListener.TA_ID.ID_DSC25 ||			// RS-DSC	
                instTypeID == UDPMessageListener.TA_ID.ID_SDT2960 ||															// RS-SDT
                instTypeID == UDPMessageListener.TA_ID.ID_TGA2950 ||															// RS-TGA
                instTypeID == UDPMessageListener.TA_ID.ID_DMA2980 ||															// RS-DMA
                instTypeID == UDPMessageListener.TA_ID.ID_DHR1 || instTypeID == UDPMessageListener.TA_ID.ID_DHR2 ||         	// RS-HR Ds
                instTypeID == UDPMessageListener.TA_ID.ID_DHR3 || instTypeID == UDPMessageListener.TA_ID.ID_HR30 ||				// RS-HR Ds
                instTypeID == UDPMessageListener.TA_ID.ID_HR10 || instTypeID == UDPMessageListener.TA_ID.ID_HR20 ||				// RS-HR
                (instTypeID >= UDPMessageListener.TA_ID.ID_DISCOVERY_SERIES_DSC && instTypeID < UDPMessageListener.TA_ID.ID_TESTMASTER_SERIES)) 	// RS-NG, RS-NGMA
            {
                return true;
            }

            // Extra support is needed for AR2000EX, AR1500EX and ARG2 when started with "/CS true".
            if (Environment.CommandLine.IndexOf("/CS true", StringComparison.OrdinalIgnoreCase) > 0)
            {
                if (instTypeID == UDPMessageListener.TA_ID.ID_ARG2 || instTypeID == UDPMessageListener.TA_ID.ID_AR2000EX || instTypeID == UDPMessageListener.TA_ID.ID_AR1500EX)
                    return true;
            }

            return false;
        }

        public static string ConvertVersionString(INSTRUMENT_DATA iData)
        {
            // Splits the packed version into high and low 16-bit halves.
            var HighNibble = (UInt16)((iData.nInstVersion & 0xFFFF0000) >> 16);
            var LowNibble = (UInt16)(iData.nInstVersion & 0x0000FFFF);
            string ret;
            if (iData.nInstModuleId > 100 && iData.nInstModuleId < 107)
            {
                ret = String.Format("{0}.{1}.{2}.{3}", (HighNibble & 0xFF00) >> 8, HighNibble & 0xFF, (LowNibble & 0xFF00) >> 8, LowNibble & 0xFF);
            }
            else
                ret = String.Format("{0}.{1}", HighNibble, LowNibble);

            // A packed version of 0 falls back to the instrument's own version string.
            if (iData.nInstVersion == 0)
                ret = iData.InstrumentVersion;
            return ret;
        }
        #endregion

        [DllImport("psapi.dll")]
        static extern int EmptyWorkingSet(IntPtr hwProc);

        // Trims the working set of this process.
        public static void ResetProcessWorkingset()
        {
            // Asks Windows to trim this process's working set; the returned status is ignored.
            EmptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle);
        }

        public static void SerializeObjectToXmlFile<T>(string filePath, T obj)
        {
            try
            {
                // Uses the runtime type, not T, so a derived object writes its own fields. A null
                // obj throws here and reaches the general catch.
                Type objType = obj.GetType();
                System.Xml.Serialization.XmlSerializer xmlSer = new XmlSerializer(objType);
                // Overwrites any existing file and writes UTF-8. Errors are shown in a message box
                // and not rethrown, so the caller cannot tell whether the write succeeded.
                using (StreamWriter writer = new StreamWriter(filePath, false, System.Text.Encoding.UTF8))
                {
                    xmlSer.Serialize(writer, obj);
                    writer.Close();
                }
            }
            catch (IOException x)
            {
                Trace.WriteLine(x.ToString());
                MessageBox.Show(x.Message);
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }

        }
        public static T DeserializeXmlFileToObject<T>(string filePath)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(T));
            // Created outside the try, so a missing or unreadable file throws to the caller
            // instead of returning a default.
            StreamReader reader = new StreamReader(filePath,System.Text.Encoding.UTF8);
            T retData;
            try
            {
                // DTDs are skipped and no external resources are resolved while parsing.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    retData = (T)xmlSer.Deserialize(xmlReader);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                // A file that fails to parse yields a new T from its parameterless constructor, so
                // T must have one.
                retData = Activator.CreateInstance<T>();
            }
            finally
            {
                reader.Close();
            }

            return retData;
        }

        public static void CreateProcess(INST_ACCESS iA)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string tascHome = Path.GetDirectoryName(assembly.Location);

            // Passes the serial number, type and "address:port", each quoted if it contains blanks
            // or quotes.
            string trios_args = String.Format("--serial {0} --type {1} --ip {2} --hideconnform true", QuoteArgument(iA.instSerialNo), QuoteArgument(iA.type), QuoteArgument(iA.dotIP + ":" + iA.portNo));
            // Port 0 means the port is unknown, so only the address is passed.
            if (iA.portNo == 0)
                trios_args = String.Format("--serial {0} --type {1} --ip {2} --hideconnform true", QuoteArgument(iA.instSerialNo), QuoteArgument(iA.type), QuoteArgument(iA.dotIP));

            // A "localhost" address also asks the launched program to run offline.
            if (iA.dotIP == "localhost")
                trios_args += " --offline true";

            // Starts the executable named here from the directory holding this assembly, and does
            // not wait for it.
            Process.Start(tascHome + @"\Trios.exe", trios_args);
        }
        #endregion

    }
}
