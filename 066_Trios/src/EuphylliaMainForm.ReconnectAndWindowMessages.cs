/*
 * Implements the main form's instrument reconnection, the last-access parameter file,
 * single-instance process lookup and custom window-message handling. Reconnect sends its dialogs
 * and UI updates through Invoke. Once it has an instrument access record, it stops the listening
 * threads, saves the access arguments and starts a new trios.exe with startup arguments. WndProc
 * handles connection-lost notices, WM_COPYDATA requests and device-change messages itself, and
 * passes every other message to the base form with its exceptions swallowed. A WM_COPYDATA request
 * is acted on only when both its WParam and its dwData equal the current process id.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

// Additional custom program using directives
using CalroVex.Utils;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.Common.QuadaRio;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using IntPtr = System.IntPtr;
using Trios.DocumentManagers;

#endregion

namespace Trios
{
    /// <summary>
    /// MainForm
    /// </summary>
    public partial class EuphylliaMainForm : Trios.EuphylliaRibbonForm
    {
        #region Euphyllia Specific Functions

        /// <summary>
        /// Gets an instrument access record, first from the startup serial number and otherwise
        /// from the instrument view the user may open, then relaunches the program against it.
        /// Every path that does not throw ends by calling UpdateUi(false) through Invoke.
        /// </summary>
        private void Reconnect()
        {
            bool alreadyConnected;
            QuadaRio.INST_ACCESS reconnAccess;
            try
            {
                // Only a singleton violation, recognised by comparing the exception message with
                // the resource text, is handled here; any other exception is rethrown to the
                // caller.
                QuadaRio.ConnectionHelper.CreateListener(true);
            }
            catch (Exception exp)
            {
                if (exp.Message == DocumentManagerResources.EuphylliaAppWrap_HandleCmd_Singleton_violation)
                {
                    TAMessageBox.Show(null, Properties.Resources.FailedToStart, Properties.Resources.MultipleListener, MessageBoxIcon.Error);
                    // This path returns before the instrument lookup and before
                    // StopListeningThreads, after resetting the UI.
                    this.Invoke(new UpdateUiDelegate(UpdateUi), new object[] { false });
                    return;
                }
                else throw;
            }
            // A default record is created so that the serial check below works even when no
            // instrument is found.
            reconnAccess = new QuadaRio.INST_ACCESS();
            QuadaRio.INSTRUMENT_DATA instrument = QuadaRio.ConnectionHelper.GetInstrumentInfoBySerialNumber(EuphylliaAppWrap.StartupParameters.InstSerialNo, out alreadyConnected, false);
            if (instrument != null)
                reconnAccess = QuadaRio.ConnectionHelper.GetInstAccess(instrument);
            // An empty serial means either no instrument matched the startup serial number or its
            // access record carried no serial.
            if (string.IsNullOrEmpty(reconnAccess.instSerialNo))
            {
                // The splash dialog is closed, disposed and cleared on the UI thread before the
                // warning box is shown.
                this.Invoke((MethodInvoker)delegate
                {
                    if (_splashDialog != null)
                    {
                        _splashDialog.Close();
                        _splashDialog.Dispose();
                        _splashDialog = null;
                    }
                });
                string address = EuphylliaAppWrap.StartupParameters.InstDotIP;
                string msg = string.Format(Properties.Resources.ConnFormConntionFailed, address + (EuphylliaAppWrap.StartupParameters.InstPortNo == 0 ? "" : ":" + Convert.ToString(EuphylliaAppWrap.StartupParameters.InstPortNo)));
                DialogResult res = (DialogResult)this.Invoke(new Func<DialogResult>(() => TAMessageBox.Show(this, Properties.Resources.ConnectionErrorTitle, msg, MessageBoxIcon.Warning)));
                // Only OK opens the instrument view; any other result leaves reconnAccess without
                // a serial, so no new process is started.
                if (res == DialogResult.OK)
                {
                    reconnAccess = QuadaRio.ConnectionHelper.ShowInstrumentView(EuphylliaAppWrap.StartupParameters.InstSerialNo, string.Empty, EuphylliaAppWrap.Instance.AutoPilotSettings.AutoPilotEnabled);
                }
            }

            // The listening threads are stopped whether or not an access record was obtained.
            QuadaRio.ConnectionHelper.StopListeningThreads();

            if (!string.IsNullOrEmpty(reconnAccess.instSerialNo))
            {
                var newAccess = reconnAccess;
                // The access arguments are stored and the shortcut created before the new process
                // is started.
                StartupParametersBase.SetAccessArgs(new CalroVex.XmlRpc.INST_ACCESS(newAccess));
                QuadaRio.ConnectionHelper.CreateShortcut(newAccess, false);
                var reconnArgs = new ProcessStartInfo("trios.exe") { UseShellExecute = false };

                // Offline mode passes only the instrument type and --OFFLINE. Online mode passes
                // the serial first (format index 5) and the same address string built above. The
                // user level is descrambled, or User when none is set.
                if (EuphylliaAppWrap.StartupParameters.Offline)
                    reconnArgs.Arguments = string.Format("--Type {0} --OFFLINE", EuphylliaAppWrap.StartupParameters.InstrumentType);
                else
                    reconnArgs.Arguments = string.Format("--serial {5} --ip {0} --type {1} --lan {2} --master {3} --userlevel {4} --hideconnform true", EuphylliaAppWrap.StartupParameters.InstDotIP + (EuphylliaAppWrap.StartupParameters.InstPortNo == 0 ? "" : ":" + Convert.ToString(EuphylliaAppWrap.StartupParameters.InstPortNo)),
                       EuphylliaAppWrap.StartupParameters.InstrumentType, EuphylliaAppWrap.StartupParameters.Language, EuphylliaAppWrap.StartupParameters.BeMaster, string.IsNullOrEmpty(EuphylliaAppWrap.StartupParameters.UserLevel) ? UserLevels.User.ToString() : UserLevelsScrambler.DeScramble(EuphylliaAppWrap.StartupParameters.UserLevel), EuphylliaAppWrap.StartupParameters.InstSerialNo);

                Process process = Process.Start(reconnArgs);
                // This blocks until the new process's message loop is idle. Disposing the Process
                // object only releases the handle and leaves the new process running.
                process.WaitForInputIdle();
                process.Dispose();
            }

            this.Invoke(new UpdateUiDelegate(UpdateUi), new object[] { false });
        }


        /// <summary>
        /// A help request (F1) is mapped to the "HelpHelp" command of the application wrapper.
        /// </summary>
        private void EuphylliaMainFormHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            EuphylliaAppWrap.Instance.HandleCmd(new MenuItemWrapper("HelpHelp"));
        }

        /// <summary>
        /// Get Last Accessed params in Settings directory
        /// Last params are like those for reconnection in
        /// customer's log, we use them to trouble-shoot
        /// connection issue.
        /// </summary>
        /// <param name="userLevels"></param>
        /// <param name="master"></param>
        /// <param name="serialNo"></param>
        /// <param name="instType"></param>
        /// <param name="instVersion"></param>
        /// <returns></returns>
        private static string GetLastAccessedParams(ref string userLevels, ref string master, ref string serialNo, ref string instType, ref string instVersion)
        {
            // The path joins the directory name and LastAccessFileName directly, so any separator
            // must come from LastAccessFileName. A missing file returns an empty string and leaves
            // every ref argument unchanged.
            string lastParams = "";
            string file = Path.GetDirectoryName(StartupParameters.AccessedListPath) + LastAccessFileName;
            // load its content to display
            if (File.Exists(file))
            {
                using (TextReader tr = new StreamReader(file))
                {
                    lastParams = tr.ReadToEnd();
                    tr.Close();

                    // The content is split on ';'. For example "a;b;c;d;e" returns "a",
                    // descrambles "b" into userLevels, and sets master "c", serial "d" and type
                    // "e". A sixth field also sets instVersion. Any other field count returns the
                    // whole text and leaves the ref arguments as they were.
                    var theParams = lastParams.Split(';');
                    if (theParams.Length == 5)
                    {
                        lastParams = theParams[0];
                        userLevels = UserLevelsScrambler.DeScramble(theParams[1]);
                        master = theParams[2];
                        serialNo = theParams[3];
                        instType = theParams[4];
                    }
                    else if (theParams.Length == 6) // version saved as well
                    {
                        lastParams = theParams[0];
                        userLevels = UserLevelsScrambler.DeScramble(theParams[1]);
                        master = theParams[2];
                        serialNo = theParams[3];
                        instType = theParams[4];
                        instVersion = theParams[5];
                    }
                }
            }

            return lastParams;
        }

        /// <summary>
        /// Overwrites the last-access file with the given text as is. The caller must join the
        /// fields with ';' in the order GetLastAccessedParams expects. Any exception is swallowed
        /// and only traced.
        /// </summary>
        public static void SetLastAccessParam(string lastParams)
        {
            string path = Path.GetDirectoryName(StartupParameters.AccessedListPath) + LastAccessFileName;
            // Open the stream and write it back.
            try
            {
                using (TextWriter tw = new StreamWriter(path))
                {
                    tw.Write(lastParams);
                }
            }
            catch
            {
                Trace.WriteLine("Failed to set last access param: " + StartupParameters.AccessedListPath + @"\\LastAccess.Txt");
            }
        }

        /// <summary>
        /// Returns the first other process that has the same process name and executable path and
        /// is responding, or null when there is none. Unlike SwitchOrStartProcess, this code
        /// catches no exception from reading MainModule, so any such exception reaches the caller.
        /// </summary>
        public static Process PriorProcess()
        {
            Process curr = Process.GetCurrentProcess();
            Process[] procs = Process.GetProcessesByName(curr.ProcessName);
            foreach (Process p in procs)
                if ((p.Id != curr.Id) && (p.MainModule.FileName == curr.MainModule.FileName) && p.Responding)
                    return p;
            return null;
        }

        /// <summary>
        /// Candidates are found by file name without extension and then matched on their full path,
        /// ignoring case, and on responding. A match is brought to the foreground, and restored
        /// first if minimized. A new process is started only when nothing matched.
        /// </summary>
        public static void SwitchOrStartProcess(string processPath)
        {
            var runningProcs = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processPath));
            bool alreadyRunning = false;
            foreach (Process p in runningProcs)
            {
                try
                {
                    if (p.MainModule.FileName.ToLower() == processPath.ToLower() && p.Responding)
                    {
                        alreadyRunning = true;
                        // Switch to the running one.
                        IntPtr hWnd = p.MainWindowHandle;
                        // A match with no main window still counts as running, so nothing is
                        // activated and nothing is started.
                        if (hWnd != IntPtr.Zero)
                        {
                            if (NativeMethods.IsIconic(hWnd) != 0)
                            {
                                NativeMethods.ShowWindow(hWnd, NativeMethods.SW_RESTORE);
                            }
                            NativeMethods.SetForegroundWindow(hWnd);
                        }
                        break;
                    }
                }
                catch (Win32Exception) // ignore this exception 
                {
                }

            }

            if (!alreadyRunning)
                Process.Start(processPath);
        }

        protected override void WndProc(ref System.Windows.Forms.Message message)
        {
            // The three custom messages are handled entirely here and never reach base.WndProc.
            // Only WM_CLOSE, WM_DESTROY and the default case call the base, with any exception
            // swallowed.
            switch (message.Msg)
            {
                case (int)NativeMethods.WM_INST_CONN_LOST:
                    string notifyStr = Properties.Resources.NotifyInstrumentConnectionLost;
                    // Without a recognised WParam, the event id defaults to user-terminated and
                    // the text to connection-lost. WParam RESUMED switches both to the regained
                    // pair, and USER_TERMINATED selects the user-terminated pair.
                    UInt16 evtId = EventIDsMessageUI.EVENT_USER_TERMINATED;
                    if (message.WParam == new IntPtr((int)NativeMethods.inst_conn_lost_type.INST_CONN_LOST_RESUMED))
                    {
                        evtId = EventIDsMessageUI.EVENT_INST_CONN_LOST_RESUMED;
                        notifyStr = Properties.Resources.NotifyInstrumentConnectionRegained;
                    }
                    else if (message.WParam == new IntPtr((int)NativeMethods.inst_conn_lost_type.INST_CONN_USER_TERMINATED))
                    {
                        evtId = EventIDsMessageUI.EVENT_INST_CONN_USER_TERMINATED;
                        notifyStr = Properties.Resources.NotifyInstrumentConnectionUserTerminated;
                    }

                    EuphylliaAppWrap.Instance.NotifyNoDialog(
                       CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Critical,
                       evtId,
                       string.Format(notifyStr, EuphylliaAppWrap.StartupParameters.InstSerialNo, EuphylliaAppWrap.StartupParameters.InstrumentType),
                       null,
                       false);
                    break;
                case NativeMethods.WM_COPYDATA:
                    CopyData(message);
                    break;

                case NativeMethods.WM_DEVICECHANGE:
                    // The message is forwarded by ref only when the current instrument implements
                    // IDeviceChangeHandler; otherwise it is dropped.
                    IDeviceChangeHandler dChg = EuphylliaAppWrap.Instance.Instrument as IDeviceChangeHandler;
                    if (dChg != null)
                    {
                        Stopwatch stopwatch = new Stopwatch();
                        stopwatch.Start();
                        dChg.OnDeviceChange(ref message);
                        var onDeviceChangeElapsed = stopwatch.ElapsedMilliseconds;

                    }
                    break;
                case NativeMethods.WM_CLOSE:
                case NativeMethods.WM_DESTROY:
                    try
                    {
                        base.WndProc(ref message);
                    }
                    catch (Exception error1)
                    {
                        error1.ToString();
                    }
                    break;
                default:
                    try
                    {
                        base.WndProc(ref message);
                    }
                    catch (Exception error2)
                    {
                        error2.ToString();
                    }
                    break;
            }
        }

        /// <summary>
        /// Accepts a request only when WParam and the structure's dwData both equal this process
        /// id, and when the string is not empty. A string with the automation prefix stores the
        /// rest in AutomationCommands. Any other string is treated as a file path and is only
        /// queued in FilesToLoad after CanLoad approves it.
        /// </summary>
        private static void CopyData(System.Windows.Forms.Message message)
        {
            INotifyable2 notifier = MainApp.App as INotifyable2;
            int ourPid = System.Diagnostics.Process.GetCurrentProcess().Id;
            int targetPid = (int)message.WParam;
            if (targetPid != ourPid)
            {
                return;
            }
            if (notifier != null)
                notifier.NotifyNoDialogDebug(string.Format("{0}: entry - ourPid: {1}, claimedTargetPid: {2}", "CopyData", ourPid, targetPid), null, false);

            NativeMethods.COPYDATASTRUCT cds = new NativeMethods.COPYDATASTRUCT();
            Type type = cds.GetType();
            cds = (NativeMethods.COPYDATASTRUCT)message.GetLParam(
                type);

            string fileNameToOpen = cds.LpString;
            int dwData = (int)cds.DwData;
            if (dwData != ourPid)
            {
                return;
            }
            if (string.IsNullOrEmpty(fileNameToOpen))
            {
                return;
            }

            if (fileNameToOpen.StartsWith(AUTOMATIONFLAG))
            {
                AutomationCommands = fileNameToOpen.Substring(AUTOMATIONFLAG.Length);
            }
            else if (CanLoad(fileNameToOpen, notifier))
            {
                if (notifier != null)
                    notifier.NotifyNoDialogDebug("CopyData: loading file - " + fileNameToOpen, null, false);
                EuphylliaAppWrap.StartupParameters.FilesToLoad.Add(fileNameToOpen);
            }
        }

        /// <summary>
        /// Rejects a file that does not exist, then one whose extension
        /// EuphylliaHelpers.AllowedToOpen refuses. Each rejection is logged when a logger is given.
        /// </summary>
        static bool CanLoad(string filePath, INotifyable2 logger)
        {
            if (!File.Exists(filePath))
            {
                if (logger != null)
                    logger.NotifyNoDialogDebug("CanLoad: " + filePath + " does not exist.", null, false);
                return false;
            }

            var ext = Path.GetExtension(filePath);
            var result = EuphylliaHelpers.AllowedToOpen(ext);
            if (!result)
            {
                if (logger != null)
                    logger.NotifyNoDialogDebug("CanLoad: cannot open extension " + ext + " for file " + filePath + ".", null, false);
            }
            return result;
        }
        #endregion
    }
}
