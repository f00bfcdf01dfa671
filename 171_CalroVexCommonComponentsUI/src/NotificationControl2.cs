/*
 * A dockable WinForms panel that displays, filters, exports and appends to per-day binary
 * notification logs kept in a local-machine data folder. AddNotificationRecord marshals to the UI
 * thread, shows the row and queues records for WriteFile, which appends the whole queue under a
 * cross-process named mutex and keeps failed batches for a retry. Today's file is read on a
 * background thread that DelayLoadFileByName prepares and NotificationOnIdle starts and finishes;
 * later reads resume at _fileBytesRead. FormatAndCheckRecordMeetsFilterCriteria sets row
 * visibility and button counts. Other days and loaded files open in separate dialogs, and code
 * hyperlinks open help chosen by number.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using ActiproSoftware.UIStudio.Dock;

using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.NotifyCtrl;

using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.Common.RenmeDor;
using LightListView = CalroVex.Common.LightListView;

using global::CalroVex.TAHelpFactory;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.UI.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.TAXmlRpcLib;


namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// Summary description for NotificationControl.
    /// </summary>
    public class NotificationControl2 : DockCntrlBase, INotificationControl
    {

        #region Constants

        /// <summary>
        /// Passed to the DockCntrlBase constructor by all three constructors as the control's key.
        /// </summary>
        public const string KeyStr = "Notifications";

        #endregion

        #region Fields

        protected object key = new object();

        /// <summary>
        /// Entered and exited around each WriteFile call; when it reports MoreToQueue the call
        /// returns without writing and leaves the queued records for a later call. The query-view
        /// constructor leaves it null, so WriteFile is not meant to run on such an instance.
        /// </summary>
        private readonly SemaphoreExecutesLast _fifoSemaphore;
        private LightListView.LightListViewHeader _userNameHeader;
        /// <summary>
        /// Background thread reading today's file at start-up; NotificationOnIdle creates and
        /// clears it, and StopLoadThread and the Disposed handler abort it.
        /// </summary>
        private Thread _delayLoadThread;
        /// <summary>
        /// Records waiting to be appended to the daily file, guarded by _dataLock. WriteFile swaps
        /// in a fresh list and writes the old one, so each write drains everything queued so far.
        /// </summary>
        private ArrayList _notificationData;
        /// <summary>
        /// Source for the instrument query form; while it is null the instrument notifications
        /// button is hidden.
        /// </summary>
        private IQueryNotifications _queryNotifications;
        /// <summary>
        /// Folder for the daily .tlog files. The query-view constructor leaves it null, which
        /// SetupControl, CheckForUpdatesInFile, DaySelectionChanged and LoadTodaysNotifications
        /// check before building a daily file name.
        /// </summary>
        private readonly string _notificationLogFilePath;
        private System.Windows.Forms.Timer _fileUpdateTimer;
        /// <summary>
        /// UTC write time and byte offset reached by the last read of a log. Readers start at
        /// _fileBytesRead so a re-read picks up only appended records; LoadFileByName resets both
        /// to read a file from the beginning.
        /// </summary>
        private DateTime _lastLogFileWrite;
        private long _fileBytesRead;

        private readonly object _lastSaveIndexLockObject = new object();
        /// <summary>
        /// _dataLock guards _notificationData; _failedSaveLock guards _failedSaveData and is taken
        /// inside _dataLock in WriteFile, and nowhere in this class is the order reversed.
        /// </summary>
        private object _dataLock = new object();
        /// <summary>
        /// Serialises listView access between the UI thread, the load thread and write tasks.
        /// Monitor locks are reentrant, so nested takes such as ReadNotificationsFromFile calling
        /// AddNotificationRecord don't block.
        /// </summary>
        private object _listViewLock = new object();
        private object _failedSaveLock = new object();

        /// <summary>
        /// Records with notificationType 0 or 1 are added only while this is true, that is when
        /// UserLevel compares below Engineer; it is fixed when the control is constructed.
        /// </summary>
        private bool showDebugMessages = MainApp.App.UserLevel < UserLevels.Engineer;
        private string _delayLoadedFileName = "";
        /// <summary>
        /// Batch left from a timed-out or failed append; WriteFile adds it to the next batch and
        /// clears it after a successful write.
        /// </summary>
        private ArrayList _failedSaveData = new ArrayList();
        private int _bitflagsButtonStates = 0xFE;

        private readonly string _notificationLogFileName = null; // Legacy Notification filename format: Trios.tlog
        /// <summary>
        /// Time of the first record added since construction; every later record's TimeElapsed is
        /// its timeSent minus this value. ClearList does not reset it.
        /// </summary>
        private DateTime _firstEntryTime = DateTime.MinValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Main constructor. The log folder path must be set before SetupControl, which uses it to
        /// list earlier days and to queue today's file for loading; the idle registration below is
        /// what later starts and finishes that load.
        /// </summary>
        public NotificationControl2(IQueryNotifications queryNotificationsIn, string applicationName, IPdfPrinter pdfPrinter)
            : base(KeyStr)
        {
            _fifoSemaphore = new SemaphoreExecutesLast();
            _notificationData = new ArrayList();
            DisposeOnToolWindowClosed = false;
            // Stops a still-running load thread when the control is disposed.
            Disposed += NotificationControl_Disposed;

            ApplicationName = applicationName;
            PdfPrinter = pdfPrinter;

            // Creating the folder up front gives WriteFile's append and the file dialogs' initial
            // directory an existing place to point at.
            _notificationLogFilePath = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.LocalMachine, "Notification");
            if (!Directory.Exists(_notificationLogFilePath))
            {
                Directory.CreateDirectory(_notificationLogFilePath);
            }

            _queryNotifications = queryNotificationsIn;
            DockPref = DockOperationType.DockedAnywhereExceptDocument;
            SetupControl();
            closeButton.Visible = false;

            toolstripInstrumentCombo.SelectedIndex = 0;
            // NotificationOnIdle is registered with a one-second span; it starts the load thread
            // once a file is pending and completes the load after the thread stops.
            MainApp.App.IdleScheduler.AddClientForIdleProcessing(
                5,
                new TimeSpan(0, 0, 1),
                NotificationOnIdle);

            // Index 0 is the today entry that SetupControl puts first in the day combo.
            fileDayCombo.SelectedIndex = 0;

            PrepNotificationControl();
        }

        /// <summary>
        /// Makes the Code column a hyperlink column so a click on a code opens help for that
        /// notification; all three constructors call this after SetupControl.
        /// </summary>
        private void PrepNotificationControl()
        {
            listView.HasHyperLinkColumn = true;
            listView.HyperLinkClick = ListViewMouseClick;
            listView.HyperLinkColumnID = 0;                // The code column acts as the hyperlink column
        }
        /// <summary>
        /// Handles hyperlink clicks. The X value from GetMouseOverCoord indexes LightHeaders, and
        /// the header's DataColumnNumber, not that index, is compared with HyperLinkColumnID (0,
        /// the Code column), so only clicks in the code column open help.
        /// </summary>
        private void ListViewMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                lock (_listViewLock)
                {
                    int truelycol = listView.GetMouseOverCoord().X;
                    if (truelycol >= 0 && truelycol < listView.LightHeaders.Count)
                    {
                        LightListView.LightListViewHeader lvHeader = listView.LightHeaders[truelycol] as LightListView.LightListViewHeader;
                        if (lvHeader != null && lvHeader.DataColumnNumber == listView.HyperLinkColumnID)
                        {
                            // Selecting the clicked cell first makes SelectedRowObject, here and
                            // inside OpenSpecificHelp, return the clicked record.
                            listView.SelectRowColumn(new Point(e.X, e.Y));
                            LightListViewNotifyRecord noti = listView.SelectedRowObject() as LightListViewNotifyRecord;
                            if (noti != null)
                            {
                                // Try the help topic for this notification, otherwise fall back to the main help.
                                if (!OpenSpecificHelp())
                                {
                                    OpenMainHelp();
                                }
                            }
                        }
                    }
                }
            }
        }

        protected string ApplicationName { get; private set; }
        public IPdfPrinter PdfPrinter { get; set; }

        private void NotificationControl_Disposed(object sender, EventArgs e)
        {
            if (_delayLoadThread != null && _delayLoadThread.IsAlive)
            {
                _delayLoadThread.Abort();
                _delayLoadThread = null;
            }
        }

        /// <summary>
        /// A new machine selection changes which rows pass the filter, so every row's visibility is
        /// recomputed.
        /// </summary>
        private void ToolstripInstrumentComboSelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshList();
        }

        #region IWorkspaceMenuProvider Interface Methods

        /// <summary>
        /// Called from menu system to properly enable or disable menu items.  This is usually done in
        /// addition to attaching the menu item to a CommandDelegate().
        /// Must return true if the command belongs to this Control, false if the command doesn't belong
        /// to this control and doesn't need or shouldn't check other controls.
        /// </summary>
        /// <param name="mi">Wrapper object which enables platform independence</param>
        /// <returns>True if the command was recognized (must check class ancestry), False if not (doesn't check class ancestry)</returns>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            // Print and print preview are enabled and claimed; every other command returns false.
            bool returnVal = false;

            switch (mi.MenuCmd)
            {
                // File Menu
                case (MenuCmdList.FilePrint):
                case (MenuCmdList.FilePrintPreview):
                    mi.Enabled = true;
                    returnVal = true;
                    break;

            }

            return returnVal;
        }

        /// <summary>
        /// Called from CallMe for any command delegates attached to menu items or toolbar buttons.  It is
        /// expected that the IWorkspaceMenuProvider can handle its own tool bars and accelerator keys.
        /// Return true if the command was recognized and handled, false otherwise.
        /// </summary>
        /// <param name="mi">Wrapper object which enables platform independence</param>
        /// <returns>True if the command was recognized and handled, false if not.</returns>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            // Both commands run under _listViewLock so printing does not overlap rows being added
            // by the load thread or a write task.
            bool returnVal = false;

            switch (mi.MenuCmd)
            {
                // File menu
                case (MenuCmdList.FilePrint):
                    returnVal = true;
                    lock (_listViewLock)
                    {
                        listView.Print(true);
                    }
                    break;

                case (MenuCmdList.FilePrintPreview):
                    returnVal = true;
                    lock (_listViewLock)
                    {
                        listView.PrintPreview();
                    }
                    break;
            }

            return returnVal;
        }

        #endregion

        //constructor for Query Window Notification Control
        public NotificationControl2(bool queryView)
            : base(KeyStr)
        {
            // Query-window variant: it sets no log folder, no semaphore and no idle handler, so it
            // shows only what callers add to it, and the day, clear, load and note controls are
            // hidden. The queryView value is not read.
            _notificationData = new ArrayList();
            SetupControl();
            fileDayCombo.Visible = false;
            dayLabel.Visible = false;
            clearListButton.Visible = false;
            toolStripButtonLoad.Visible = false;
            toolStripButtonAddNote.Visible = false;

            toolstripInstrumentCombo.SelectedIndex = 0;
            PrepNotificationControl();
        }

        /// <summary>
        /// Variant with a log folder but no query source and no idle registration: SetupControl
        /// still freezes the list and marks today's file pending through DelayLoadFileByName, and
        /// the list stays frozen until NotificationOnIdle is called from elsewhere and completes
        /// that load.
        /// </summary>
        public NotificationControl2(string applicationName = "")
            : base(KeyStr)
        {
            _notificationData = new ArrayList();
            _fifoSemaphore = new SemaphoreExecutesLast();

            ApplicationName = applicationName;

            _notificationLogFilePath = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.LocalMachine, "Notification");
            if (!Directory.Exists(_notificationLogFilePath))
            {
                Directory.CreateDirectory(_notificationLogFilePath);
            }

            SetupControl();
            clearListButton.Visible = true;
            toolstripInstrumentCombo.SelectedIndex = 0;
            PrepNotificationControl();
        }

        #endregion

        #region Event Processing Methods

        private void DisplayHtml(object sender, EventArgs e)
        {
            lock (_listViewLock)
            {
                listView.ViewInHtml();
            }
        }

        private void SaveList(object sender, EventArgs e)
        {
            SaveToFile();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reports true while the header doesn't exist yet, and setting it before SetupControl has
        /// no effect. _userNameHeader is the last column added, data column 9.
        /// </summary>
        public bool ShowUserNames
        {
            get { return _userNameHeader == null || _userNameHeader.Visible; }
            set
            {
                if (_userNameHeader != null) _userNameHeader.Visible = value;
            }
        }

        /// <summary>
        /// First half of a deferred load: renders the loading text into a 100 by 100 bitmap, locks
        /// list painting to it, suspends layout of the list and filter strip, clears the list and
        /// records the file name. NotificationOnIdle picks the name up, and ResumeLightListLayout
        /// undoes the freeze and suspension once the load thread stops.
        /// </summary>
        public void DelayLoadFileByName(string fileName)
        {
            Image img = new Bitmap(100, 100);
            Graphics g = Graphics.FromImage(img);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            g.DrawString(Resources.NotificationControl_DelayLoadFileByName_loading____________________, listView.Font, SystemBrushes.WindowText, 0.0f, 0.0f);
            g.Dispose();

            lock (_listViewLock)
            {
                listView.FrozenView = img;
                listView.LockPaintingToImage = true;
                filterTypeStrip.SuspendLayout();
                listView.SuspendLayout();
                ClearList();
            }
            _delayLoadedFileName = fileName;
        }


        /// <summary>
        /// Two-step state machine driven by idle ticks while a file name is pending: with no thread
        /// it starts DelayLoadFile at highest priority and shows the progress bar; on a later tick,
        /// once the thread is Stopped, it hides the bar, clears the pending name, resumes layout
        /// and sorting and forgets the thread. Ticks while the thread still runs do nothing.
        /// </summary>
        public void NotificationOnIdle(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_delayLoadedFileName))
            {
                lock (_listViewLock)
                {
                    if (_delayLoadThread == null)
                    {
                        listView.ClearList();
                        progressBarDelayLoad.Visible = true;
                        _delayLoadThread = new Thread(DelayLoadFile) { Priority = ThreadPriority.Highest };
                        _delayLoadThread.Start();
                    }
                    else if (_delayLoadThread.ThreadState == ThreadState.Stopped)
                    {
                        progressBarDelayLoad.Visible = false;
                        _delayLoadedFileName = null;
                        _delayLoadedFileName = "";
                        ResumeLightListLayout();
                        listView.ForceSortUpdate();
                        // Clearing the reference lets a later DelayLoadFileByName start a fresh
                        // load thread.
                        _delayLoadThread = null;
                    }
                }
            }
        }

        /// <summary>
        /// Converts byte positions to whole percentages and posts to the UI thread only when the
        /// percentage rises. E.g. with endState 2000, moving from 15 to 40 gives 0 and 2, so the
        /// bar is set to 2; moving from 40 to 45 gives 2 and 2, so nothing is posted. endState is
        /// non-zero because the caller runs only while the length exceeds the position.
        /// </summary>
        private void UpdateProgressOfDelayLoad(long previousState, long currentState, long endState)
        {
            long val = (previousState * 100) / endState;
            long nextValue = (currentState * 100) / endState;
            if (val < nextValue)
            {

                progressBarDelayLoad.BeginInvoke(new Action(() =>
                                                   progressBarDelayLoad.Value = (int)nextValue));
            }
        }

        /// <summary>
        /// Runs on the load thread. Reads records from _fileBytesRead to the end of the pending
        /// file and adds each through AddNotificationRecordFromInitialLoad, which queues nothing
        /// for writing. A record that fails to parse ends the loop and marks the file corrupt;
        /// every exception, including the thread abort, is swallowed so the thread just stops and
        /// NotificationOnIdle finishes up.
        /// </summary>
        private void DelayLoadFile()
        {
            try
            {
                if (File.Exists(_delayLoadedFileName))
                {
                    bool fileCorrupt = false;
                    using Stream fileStream = new FileStream(_delayLoadedFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    // Starts where the previous read stopped. The stream was opened with
                    // FileShare.ReadWrite so WriteFile's appends, which open with FileShare.Read,
                    // are not blocked during the load.
                    fileStream.Position = _fileBytesRead;
                    // Stored so CheckForUpdatesInFile re-reads only when the file's UTC write time
                    // changes afterwards.
                    _lastLogFileWrite = File.GetLastWriteTimeUtc(_delayLoadedFileName);
                    var initialPosition = fileStream.Position;

                    while (fileStream.Length > initialPosition)
                    {
                        NotifyRecord newNoti = new NotifyRecord();
                        if (newNoti.ReadDataFromFileStream(fileStream))
                        {
                            AddNotificationRecordFromInitialLoad(newNoti);
                        }
                        else
                        {
                            fileCorrupt = true;
                            break;
                        }

                        var endPosition = fileStream.Position;
                        UpdateProgressOfDelayLoad(initialPosition, endPosition, fileStream.Length);
                        initialPosition = endPosition;
                    }

                    // Set to the full length even after a parse failure, so a later read starts
                    // past the damaged part.
                    _fileBytesRead = fileStream.Length;
                    fileStream.Close();
                    if (fileCorrupt)
                    {
                        // If no '.Corrupt' file exists the log is renamed to it and a notification
                        // names the new file; if the rename throws, or a '.Corrupt' file already
                        // exists, the log is deleted instead. deleted stays true unless the
                        // renamed file is seen on disk, and then a second notification reports the
                        // deletion.
                        string corruptFileName = _delayLoadedFileName + ".Corrupt";
                        bool deleted = true;
                        if (!File.Exists(corruptFileName))
                        {
                            try
                            {
                                File.Move(_delayLoadedFileName, corruptFileName);
                                MainAppNotify.NotifyNoDialog(NotificationLevel.ErrorMajor, 10066, 
                                    string.Format(Resources.NotificationFailureMovedDescription, corruptFileName), 
                                    null, false);
                                if (File.Exists(corruptFileName)) deleted = false;
                            }
                            catch { File.Delete(_delayLoadedFileName); }
                        }
                        else
                        {
                            File.Delete(_delayLoadedFileName);
                        }
                        if (deleted)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.ErrorMajor, 10067, 
                                Resources.NotificationFailureDeletedDescription, null, false);
                        }
                    }

                }
            }
            catch (ThreadAbortException) { }


            catch (Exception) { }

        }



        delegate void ResumeLightListLayoutCallback();

        /// <summary>
        /// Ends a deferred load on the UI thread; from another thread it re-posts itself with
        /// BeginInvoke and returns at once. It releases the frozen image, resumes the layouts
        /// suspended in DelayLoadFileByName and runs RefreshList so the loaded rows get filter
        /// visibility, button counts and machine combo entries.
        /// </summary>
        private void ResumeLightListLayout()
        {
            if (InvokeRequired)
            {
                ResumeLightListLayoutCallback d = new ResumeLightListLayoutCallback(ResumeLightListLayout);
                BeginInvoke(d, new object [] { });
            }
            else
            {
                lock (_listViewLock)
                {
                    listView.LockPaintingToImage = false;
                    listView.ResumeLayout();
                    filterTypeStrip.ResumeLayout();
                    RefreshList();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Synchronous load used by SetupControl when there is no log folder. It acts only on an
        /// empty list, stops any update timer and zeroes the read offset and write time so
        /// ReadNotificationsFromFile reads the whole file from the start.
        /// </summary>
        private void LoadFileByName(string fileName)
        {
            if (File.Exists(fileName))
            {
                lock (_listViewLock)
                {
                    if (listView.LightData == null || listView.LightData.Count < 1)
                    {
                        if (_fileUpdateTimer != null)
                        {
                            _fileUpdateTimer.Stop();
                            _fileUpdateTimer = null;
                        }

                        _lastLogFileWrite = DateTime.MinValue;
                        _fileBytesRead = 0;
                        filterTypeStrip.SuspendLayout();
                        listView.SuspendLayout();
                        ClearList();
                        ReadNotificationsFromFile(fileName);
                        listView.ResumeLayout();
                        filterTypeStrip.ResumeLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Saves in a format picked by file extension: .htm/.html, .csv, .xml and .pdf export the
        /// list view's data, and any other name copies today's daily log as it is on disk, adding
        /// .tlog when missing, e.g. 'run.log' becomes 'run.log.tlog'. An existing target is deleted
        /// first; if that fails the user is told and nothing is saved.
        /// </summary>
        private void SaveToFile()
        {
            DialogWrapper<SaveFileDialog> dlgWrap = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog
                {
                    DefaultExt = ".tlog",
                    FileName = "UserLog",
                    Filter = "Trios Log File (*.tlog)|*.tlog|Xml File (*.xml)|*.xml|Html File (*.htm)|*.htm|Comma Delimited File (*.csv)|*.csv|PDF File (*.pdf)|*.pdf|All Files|*.*",
                    Title = Resources.SaveDisplayLogAs,
                    RestoreDirectory = false,
                    InitialDirectory = _notificationLogFilePath,
                    OverwritePrompt = true
                }
            );

            try
            {
                var (res, filename) =
                    dlgWrap.ShowDialog<string>(MainApp.App.MainForm,
                                               (res, dlg) => dlg.FileName,
                                               () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                                                                     .Get<
                                                                                                         ICommon_NotifyControl_ModalDialogDefaultResultProvider>()
                                                                                                     .CommonComponents_UI_NotificationControl2_GetFileName());

                if (res == DialogResult.OK)
                {
                    lock (_listViewLock)
                    {
                        try
                        {
                            if (File.Exists(filename))
                                File.Delete(filename);
                        }
                        catch
                        {
                            TAMessageBox.Show(this, Resources.NotificationControl_SaveToFile_Unable_to_Save_Log_File, Resources.NotificationControl_SaveToFile_The_file_you_selected_to_save_as_is_locked_or_corrupt__please_choose_another_filename_to_save_as_, MessageBoxIcon.Error, Resources.NotificationControl_SaveToFile_This_file_might_be_locked_or_being_used_by_another_application__please_choose_another_name_);
                            return;
                        }
                        // Each test lower-cases the name, so extension matching is
                        // case-insensitive.
                        if (filename.ToLower().EndsWith(".htm") || filename.ToLower().EndsWith(".html"))
                        {
                            listView.SaveDataToHtmlFile(filename);
                        }
                        else if (filename.ToLower().EndsWith(".csv"))
                        {
                            listView.SaveDataToCSVFile(filename);
                        }
                        else if (filename.ToLower().EndsWith(".xml"))
                        {
                            listView.SaveDataToXMLFile(filename);
                        }
                        else if (filename.ToLower().EndsWith(".pdf"))
                        {
                            listView.PrintToPDF(filename, PdfPrinter);
                        }
                        else
                        {
                            // The mutex name matches the one WriteFile uses for today's file
                            // across processes, so the copy does not overlap an append made under
                            // it. A wait longer than 30 s or a wait exception ends the save with a
                            // message.
                            using (var tlogMutex = new Mutex(false, "CalroVex TRIOS Notification Writer: " + Path.GetFileName(GetFullDailyFileName())))
                            {
                                try
                                {
                                    if (!tlogMutex.WaitOne(TimeSpan.FromSeconds(30), false))
                                    {
                                        TAMessageBox.Show("Failed to save the notification file: Process Timed Out!", "CalroVex TRIOS", MessageBoxIcon.Information, "");
                                        return;
                                    }
                                }
                                catch (Exception)
                                {
                                    TAMessageBox.Show("Failed to save the notification file: Exception occured!", "CalroVex TRIOS", MessageBoxIcon.Information, "");
                                    tlogMutex.ReleaseMutex();
                                    return;
                                }

                                try
                                {
                                    try
                                    {
                                        // The source is today's whole file, not the displayed or
                                        // filtered rows, and the copy overwrites the target.
                                        var fileName = GetFullDailyFileName();
                                        if (!filename.ToLower().EndsWith(".tlog"))
                                            filename += ".tlog";
                                        File.Copy(fileName, filename, true);
                                    }
                                    catch (Exception)
                                    {
                                        TAMessageBox.Show("Failed to save the notification file: Copy failed", "CalroVex TRIOS", MessageBoxIcon.Information, "");
                                        return;
                                    }
                                }
                                finally
                                {
                                    tlogMutex.ReleaseMutex();
                                }
                            }
                        }
                    }
                    // Reached after the export or copy returned; the early returns inside the lock
                    // skip this notification.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.InfoMinor, 10010, string.Format(Resources.NotifySavedNotificationFile, filename), null, false);
                }
            }
            finally
            {
                dlgWrap?.Dispose();
            }
        }

        /// <summary>
        /// Empties the display only, leaving the log file untouched, and hides the button;
        /// AddNotificationRecord shows it again when the Load button is visible.
        /// </summary>
        private void ClearListButtonClick(object sender, EventArgs e)
        {
            lock (_listViewLock)
            {
                if (listView.RowCount > 0)
                    ClearList();
            }
            clearListButton.Visible = false;
        }

        #endregion

        /// <summary>
        /// This function performs custom operations instead of the auto_generated Designer InitializeComponent()
        /// function.  The assumption is that the control will be used as a control on some other form deriving from
        /// DockCntrlBase.
        /// </summary>
        private void SetupControl()
        {
            // Every constructor calls this before touching listView, because InitializeComponent
            // below creates the child controls.
            DockSize = new System.Drawing.Size(200, 200);
            Title = Resources.NotificationControl_SetupControl_Log;
            ImageName = "scroll_information";
            InitializeComponent();
            // create the header for the list

            lock (_listViewLock)
            {
                // Columns map to record data columns 0, 1, 2, 3, 8 and 9; the filters and
                // RefreshList read data column 8 for the machine value, and the last header, data
                // column 9, becomes _userNameHeader. Each column's comparer and formatter drive
                // sorting and the text custom filters match against.
                listView.AddColumn(Resources.NotificationControl_SetupControl_Code, 80, true, 0,
                    LightListView.LightListViewControl.IntComparer,
                    LightListView.LightListViewControl.IntFormat,
                    StringAlignment.Near,
                    StringAlignment.Near);
                listView.AddColumn(Resources.NotificationControl_SetupControl_Log_Time, 130, true, 1,
                    LightListView.LightListViewControl.TimeComparer,
                    LightListView.LightListViewControl.TimeFormatMilliseconds,
                    StringAlignment.Near,
                    StringAlignment.Near);
                listView.AddColumn(Resources.NotificationControl_SetupControl_Time_Elapsed, 130, false, 2,
                    LightListView.LightListViewControl.TimeSpanComparer,
                    LightListView.LightListViewControl.TimeSpanFormat,
                    StringAlignment.Near,
                    StringAlignment.Near);
                listView.AddColumn(Resources.NotificationControl_SetupControl_Description, 500, true, 3,
                    LightListView.LightListViewControl.StringComparer,
                    LightListView.LightListViewControl.StringFormat,
                    StringAlignment.Near,
                    StringAlignment.Near);
                listView.AddColumn(Resources.NotificationControl_SetupControl_Machine_ID, 100, true, 8,
                    LightListView.LightListViewControl.StringComparer,
                    LightListView.LightListViewControl.StringFormat,
                    StringAlignment.Near,
                    StringAlignment.Near);
                listView.AddColumn(Resources.NotificationControl_SetupControl_User_ID, 100, true, 9,
                    LightListView.LightListViewControl.StringComparer,
                    LightListView.LightListViewControl.StringFormat,
                    StringAlignment.Near,
                    StringAlignment.Near);
                _userNameHeader = (LightListView.LightListViewHeader)listView.LightHeaders[listView.LightHeaders.Count - 1];
                listView.ColumnsSizable = true;
                listView.ColumnsSortable = true;
                listView.ColumnSorted = -2;
                listView.AlternateDataColor = true;
                listView.ColumnsRearrangable = true;
            }
            SetupDefaultFilterButtons();
            clearListButton.Click += ClearListButtonClick;
            // Without a log folder the null _notificationLogFileName is used, and LoadFileByName
            // does nothing because File.Exists returns false for null.
            var dailyFileName = _notificationLogFileName;
            if (_notificationLogFilePath != null)
                dailyFileName = GetFullDailyFileName();
            else
                LoadFileByName(_notificationLogFileName);

            // Entry 0 stands for today; one entry per earlier .tlog file follows in the order
            // SortNotifyFileNames gives.
            fileDayCombo.Items.Clear();
            fileDayCombo.Items.Add(Resources.TodayStringForCombo);
            if (_notificationLogFilePath != null && Directory.Exists(_notificationLogFilePath))
            {
                string[] fileNames = Directory.GetFiles(_notificationLogFilePath, "*.tlog");
                IComparer myComparer = new SortNotifyFileNames();
                Array.Sort(fileNames, myComparer);
                foreach (string filename in fileNames)
                {
                    // Today's file is skipped because entry 0 already stands for it.
                    if (dailyFileName != filename && filename.Contains("-"))
                    {
                        // The split runs over the full path, so a '-' anywhere else in the folder
                        // or name gives more than four parts and the file is left out. E.g.
                        // ...\Name-03-07-0042.tlog becomes '03/07/0042', which
                        // GetFullDailyFileName(date, filename) turns back into
                        // Name-03-07-0042.tlog when Name is ApplicationName.
                        string[] split = filename.Substring(0, filename.LastIndexOf(".tlog", StringComparison.Ordinal)).Split('-');
                        if (split.Length == 4)
                        {
                            fileDayCombo.Items.Add(split[1] + "/" + split[2] + "/" + split[3]);
                        }
                    }
                }
                fileDayCombo.SelectedIndex = 0;
                // Only queues today's file; its rows appear once NotificationOnIdle completes the
                // deferred load.
                LoadTodaysNotifications();
            }
            UpdateQueryButtonVisibility();

            RefreshList();
        }

        private void SetupDefaultFilterButtons()
        {
            AddNotificationTypeButtons();

        }

        private void UpdateQueryButtonVisibility()
        {
            buttonInstrumentNotifications.Visible = _queryNotifications != null;
        }
        /// <summary>
        /// Create the buttons to filter the notifications based on the types.  They are based on the NotificationIDS string in the Notification.Properties.Resource[.xx].resx file.
        /// </summary>
        private void AddNotificationTypeButtons()
        {
            // Each '|'-separated entry of the NotificationIDs resource becomes a toggle button
            // inserted at strip position i, ahead of the designer's items; the part before ':'
            // goes to CustomFilter and the part after is an image key. Position i is what ties a
            // button to notificationType i in FormatAndCheckRecordMeetsFilterCriteria, so the
            // entry order has to follow the type numbering.
            string notificationIDs = Resources.NotificationIDs;
            string[] ids = notificationIDs.Split('|');

            for (int i = 0; i < ids.Length; i++)
            {
                string id = ids[i];
                string[] idSubParts = id.Split(':');
                ToolStripButton newCheckBox = new ToolStripButton();
                newCheckBox.Click += FilterButtonClick;
                // Buttons 0 to 3 start unchecked, hiding those types until toggled; the rest start
                // checked.
                newCheckBox.Checked = (i > 3);
                // A missing image key falls back to image 0 for both the image and its index.
                var imageFromList = imageListIcons.Images.ContainsKey(idSubParts[1]) ? imageListIcons.Images[idSubParts[1]] : imageListIcons.Images[0];

                var index = imageListIcons.Images.IndexOfKey(idSubParts[1]);
                if (index == -1)
                    index = 0;

                // Field number -1 is what the filter code treats as a type button, with i as its
                // value. The result isn't kept here; the filter code later looks for CustomFilter
                // objects in the buttons' Tag.
                new CustomFilter(newCheckBox, idSubParts[0], -1, OpCode.Equals, i.ToString(), imageFromList, index, Color.Empty, true);
                //Add this custom button to the button list.
                filterTypeStrip.Items.Insert(i, newCheckBox);
            }
        }

        /// <summary>
        /// Refresh the view list using the filters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FilterButtonClick(object sender, EventArgs e)
        {
            RefreshList();
        }

        /// <summary>
        /// Close the notification control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close(object sender, EventArgs e)
        {
            // The load thread is stopped before the hosting form closes.
            Form parentForm = FindForm();
            if (parentForm != null)
            {
                StopLoadThread();
                parentForm.Close();
            }
        }

        /// <summary>
        /// Aborts and forgets a running load; with no thread it does nothing. The pending file name
        /// is left as is, so the next NotificationOnIdle tick would start the load again.
        /// </summary>
        public void StopLoadThread()
        {
            if (_delayLoadThread != null)
            {
                _delayLoadThread.Abort();
                _delayLoadThread = null;
            }

        }

        /// <summary>
        /// Refresh the viewable entries to match the filter criteria.
        /// </summary>
        private void RefreshList()
        {
            // Recomputes every row's visibility from scratch. Button counts are zeroed first
            // because FormatAndCheckRecordMeetsFilterCriteria increments them on each call; layout
            // of the control, list and filter strip stays suspended for the whole pass.
            SuspendLayout();
            lock (_listViewLock)
            {
                listView.SuspendLayout();
                filterTypeStrip.SuspendLayout();
                ClearButtonCounts();

                int rows = listView.RowCount;
                for (int i = 0; i < rows; i++)
                {
                    LightListViewNotifyRecord rec = listView.GetRecord(i) as LightListViewNotifyRecord;
                    LightListView.IObjectList obj = rec;
                    if (rec == null)
                    {
                        continue;
                    }

                    // Column 8 values feed the machine combo so it lists every value seen; a value
                    // already present is not added again.
                    string userName = rec.GetColumnObjectData(8).ToString();
                    if (toolstripInstrumentCombo.ComboBox != null && !string.IsNullOrEmpty(userName) && !toolstripInstrumentCombo.Items.Contains(userName))
                        toolstripInstrumentCombo.Items.Add(userName);

                    obj.Visible = FormatAndCheckRecordMeetsFilterCriteria(rec);
                }
                filterTypeStrip.ResumeLayout();
                listView.UpdateRowColoring(false);
                listView.ResumeLayout();
                listView.AdjustAndUpdate();
            }
            ResumeLayout();
        }

        /// <summary>
        /// Only buttons carrying a CustomFilter in Tag are reset; separators and other items are
        /// skipped.
        /// </summary>
        private void ClearButtonCounts()
        {
            //Loop through each Notification button and clear out the item counts.
            foreach (ToolStripItem item in filterTypeStrip.Items)
            {
                ToolStripButton button = item as ToolStripButton;

                if (button != null)
                {
                    CustomFilter cf = button.Tag as CustomFilter;
                    if (cf != null)
                        cf.ItemCount = 0;
                }
            }
        }

        /// <summary>
        /// Clears the display only; the pending write queue, the log file and _firstEntryTime are
        /// left unchanged.
        /// </summary>
        private void ClearList()
        {
            lock (_listViewLock)
            {
                listView.ClearList();
            }
            ClearButtonCounts();
        }

        /// <summary>
        /// Method to add an entry into the notification display from the initial load from file pass.  Prevents writing to the log file.
        /// </summary>
        /// <param name="recIn">The notification record to display.</param>
        private void AddNotificationRecordFromInitialLoad(NotifyRecord recIn)
        {
            // Runs on the load thread. The icon is the image whose key equals the notification
            // type enum's name, index 0 if absent. Rows are added visible without filtering; the
            // RefreshList in ResumeLightListLayout applies the filters when loading ends. Nothing
            // is marshalled to the UI thread; the list is held by _listViewLock while painting
            // stays on the frozen image.
            LightListViewNotifyRecord rec = new LightListViewNotifyRecord(recIn);
            rec.Visible = true;

            var imageIndex = ((NotifyRecord.NotificationType)rec.notificationType).ToString();

            rec.ImageIndex = imageListIcons.Images.IndexOfKey(imageIndex);
            if (rec.ImageIndex == -1)
                rec.ImageIndex = 0;

            // The first record seen sets the reference time, so its own elapsed time is zero.
            if (_firstEntryTime == DateTime.MinValue)
            {
                _firstEntryTime = new DateTime(rec.timeSent);
                rec.TimeElapsed = TimeSpan.Zero;
            }
            else
            {
                rec.TimeElapsed = new TimeSpan(rec.timeSent - _firstEntryTime.Ticks);
            }

            // Types 0 and 1 are dropped, not merely hidden, unless showDebugMessages is true.
            if (showDebugMessages || rec.notificationType > 1)
            {
                lock (_listViewLock)
                {
                    listView.AddRowItem(rec);
                }
            }
        }

        delegate void ClearNotificationCallback();
        /// <summary>
        /// Callable from any thread; off the UI thread it posts itself and returns before the list
        /// is cleared.
        /// </summary>
        public void ClearNotificationList()
        {
            if (InvokeRequired)
            {
                ClearNotificationCallback d = new ClearNotificationCallback(ClearNotificationList);
                BeginInvoke(d, new object[] { });
            }
            else
            {
                ClearList();
            }
        }

        delegate void AddNotificationRecordCallback(NotifyRecord recIn, bool writeToFile, bool checkSelectio, bool @async);

        /// <summary>
        /// This is the method used to actually add an entry to the notification display.
        /// </summary>
        /// <param name="recIn">The NotifyRecord to add.</param>
        /// <param name="writeToFile">Flag to write the entry to disk.</param>
        /// <param name="checkSelection"></param>
        public void AddNotificationRecord(NotifyRecord recIn, bool writeToFile, bool checkSelection, bool async = true)
        {
            // Entry point for new records from any thread. Off the UI thread it re-posts itself
            // with BeginInvoke and returns before anything is added. On the UI thread it builds
            // the display record, queues it when writeToFile is set, runs WriteFile on a pool task
            // or inline, optionally rewrites the XML copy, and adds the row when checkSelection is
            // false or the day combo is on today.
            if (InvokeRequired)
            {
                AddNotificationRecordCallback d = AddNotificationRecord;
                BeginInvoke(d, recIn, writeToFile, checkSelection, async);
            }
            else
            {

                LightListViewNotifyRecord rec = new LightListViewNotifyRecord(recIn);

                var imageIndex = ((NotifyRecord.NotificationType)rec.notificationType).ToString();
                rec.ImageIndex = imageListIcons.Images.IndexOfKey(imageIndex);
                if (rec.ImageIndex == -1)
                    rec.ImageIndex = 0;

                // E.g. if the first record's timeSent is T ticks, a record sent 2.5 s later has T
                // + 25,000,000 ticks and gets an elapsed time of 00:00:02.5000000.
                if (_firstEntryTime == DateTime.MinValue)
                {
                    _firstEntryTime = new DateTime(rec.timeSent);
                    rec.TimeElapsed = TimeSpan.Zero;
                }
                else
                {
                    rec.TimeElapsed = new TimeSpan(rec.timeSent - _firstEntryTime.Ticks);
                }

                lock (_dataLock)
                {
                    // Only records to be written are queued here; the next WriteFile flushes the
                    // whole queue.
                    if (writeToFile)
                        _notificationData.Add(rec);
                }
                if (writeToFile)
                {
                    // With async the append runs on a thread-pool task, keeping file I/O and mutex
                    // waits of up to 10 s off the UI thread; the inline form blocks the caller for
                    // that long.
                    if (async)
                        Task.Factory.StartNew(() =>
                        {
                            WriteFile(rec);
                        });
                    else
                        WriteFile(rec);
                    // When the NotificationsToXML preference is set the XML copy is rewritten from
                    // the whole list view; WriteFile does the same again after its append.
                    if (MainApp.App is IDocViewApp && (MainApp.App as IDocViewApp).Settings != null && (bool)(MainApp.App as IDocViewApp).Settings.GetPreferenceValue("NotificationsToXML"))
                    {
                        try
                        {
                            lock (_listViewLock)
                            {
                                listView.SaveDataToXMLFile(GetFullDailyFileNameXml());
                            }
                        }
                        catch { }
                    }
                }

                // checkSelection lets callers skip the display while another day is selected;
                // ReadNotificationsFromFile passes false so rows read from a file are added
                // whatever the combo shows.
                if (!checkSelection || fileDayCombo.SelectedIndex == 0)
                {
                    if (showDebugMessages || rec.notificationType > 1)
                    {
                        if (!MainApp.App.IsShuttingDown)
                        {
                            rec.Visible = FormatAndCheckRecordMeetsFilterCriteria(rec);
                            lock (_listViewLock)
                            {
                                if (!(MainApp.App.IsShuttingDown))
                                {
                                    listView.AddRowItem(rec);
                                }
                            }
                            // The clear button follows the Load button, so it stays hidden in the
                            // query-view variant.
                            if (MainApp.App != null && !MainApp.App.IsShuttingDown)
                                clearListButton.Visible = toolStripButtonLoad.Visible;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends queued records to today's file. It enters _fifoSemaphore and returns early when
        /// MoreToQueue is reported; otherwise it takes the whole queue plus the last failed batch,
        /// serialises it to memory, waits up to 10 s for the named mutex and appends in a single
        /// write. On timeout or I/O failure the batch is kept in _failedSaveData for the next call;
        /// a successful append clears it.
        /// </summary>
        private void WriteFile(LightListViewNotifyRecord rec)
        {
            try
            {
                _fifoSemaphore.Enter();
                if (_fifoSemaphore.MoreToQueue)
                {
                    // Does not return if signaled
                    return;
                }
                ArrayList failedWrite;
                lock (_dataLock)
                {
                    failedWrite = new ArrayList(_notificationData);
                    _notificationData = new ArrayList();

                    lock (_failedSaveLock)
                    {
                        if (_failedSaveData.Count != 0)
                        {
                            // Retried records follow the new ones in the batch, so in the file
                            // they land after newer entries.
                            failedWrite.AddRange(_failedSaveData);
                        }
                    }
                }

                #region Write Out
                var dailyFileName = GetFullDailyFileName();
                // A file created by this append gets a build-number record, unless the record
                // passed in is the first one since construction (TimeElapsed zero).
                bool writeBuildNumber = !File.Exists(dailyFileName) && rec.TimeElapsed != TimeSpan.Zero;
                try
                {
                    // The batch is serialised into memory first so the file is opened once and
                    // written with one call.
                    using (var ms = new MemoryStream())
                    {
                        // The name depends only on the daily file name, so every process writing
                        // or copying that day's file this way shares the lock; SaveToFile builds
                        // the same name.
                        using (var newNoteMutex = new Mutex(false, "CalroVex TRIOS Notification Writer: " + Path.GetFileName(dailyFileName)))
                        {
                            try
                            {
                                // On timeout the whole batch, which already includes earlier
                                // failures, replaces _failedSaveData, so nothing is duplicated on
                                // the next attempt.
                                if (!newNoteMutex.WaitOne(TimeSpan.FromSeconds(10), false))
                                {
                                    try
                                    {
                                        lock (_failedSaveLock)
                                        {
                                            _failedSaveData = new ArrayList(failedWrite);
                                        }
                                        return;
                                    }
                                    catch (Exception) { return; }
                                }
                            }
                            catch (AbandonedMutexException) { }
                            catch (Exception) { return; }

                            // After an AbandonedMutexException the calling thread still owns the
                            // mutex, so writing goes on; any other wait exception returns without
                            // writing.
                            foreach (LightListViewNotifyRecord lightRec in failedWrite)
                            {
                                var line = lightRec.SerializeDataToByteArray(true);
                                ms.Write(line, 0, line.Count());
                            }

                            try
                            {
                                try
                                {
                                    // FileMode.Append creates the file when missing, and
                                    // FileShare.Read lets the load thread and the update timer
                                    // keep reading.
                                    using (Stream fileStream = new FileStream(dailyFileName, FileMode.Append, FileAccess.Write, FileShare.Read))
                                    {
                                        ms.WriteTo(fileStream);
                                    }

                                    lock (_failedSaveLock)
                                    {
                                        _failedSaveData.Clear();
                                    }
                                }
                                catch (Exception)
                                {
                                    lock(_failedSaveLock) 
                                    { 
                                        _failedSaveData = new ArrayList(failedWrite);
                                    }
                                }
                            }
                            finally
                            {
                                newNoteMutex.ReleaseMutex();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                #endregion
                // The build text is the BuildNumber value from the application's key under
                // SOFTWARE or its WOW6432Node view, or a resource string when missing or empty.
                // The record goes back through AddNotificationRecord with writeToFile, so a later
                // WriteFile appends it; the file exists by then, so that call adds no further
                // build record.
                if (writeBuildNumber && File.Exists(dailyFileName))
                {
                    using var regKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CalroVex\" + ApplicationName) ?? Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\CalroVex\" + ApplicationName);
                    string build = Resources.NotificationControl_AddNotificationRecord_Private_Build;
                    if (regKey != null)
                        build = (string)regKey.GetValue("BuildNumber");
                    if (string.IsNullOrEmpty(build))
                        build = Resources.NotificationControl_AddNotificationRecord_Private_Build;

                    NotifyRecord newBuildNumberRec = new NotifyRecord((byte)2, 10132, string.Format("Running {2} Version {0} Build {1} (new log)", Application.ProductVersion, build, ApplicationName),
                        0, Guid.Empty, DateTime.Now, rec.machineID, rec.userID);
                    AddNotificationRecord(newBuildNumberRec, true, true);
                }

                if (MainApp.App is IDocViewApp && (MainApp.App as IDocViewApp).Settings != null && (bool)(MainApp.App as IDocViewApp).Settings.GetPreferenceValue("NotificationsToXML"))
                {
                    try
                    {
                        lock (_listViewLock)
                        {
                            listView.SaveDataToXMLFile(GetFullDailyFileNameXml());
                        }
                    }
                    catch { }
                }
            }
            finally
            {
                // Runs on every path, including the MoreToQueue return and the mutex timeout.
                _fifoSemaphore.Exit();
            }
        }

        /// <summary>
        /// This method creates the ListViewItem from the custom NotifyRecord item for adding to the display.
        /// </summary>
        /// <param name="rec">The NotifyRecord from which to create the display item.</param>
        /// <returns>The formatted ListViewItem.</returns>
        public ListViewItem CreateLVIFromRecord(NotifyRecord rec)
        {
            // Builds a plain ListViewItem rather than a list-view row: the number in invariant
            // culture as text, the numeric type as image index and the record in Tag, then
            // local-culture time, elapsed time since _firstEntryTime and the message. The message
            // is cut at the first '\n#Exception#\n', e.g. 'Read failed\n#Exception#\nstack' shows
            // as 'Read failed'; a null message becomes empty.
            TimeSpan elapsed = new TimeSpan(rec.timeSent - _firstEntryTime.Ticks);
            var newItem = new ListViewItem(rec.notificationNumber.ToString(CultureInfo.InvariantCulture),
                                           (int)rec.notificationType)
                                 {
                                     Tag = rec
                                 };

            newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, (new DateTime(rec.timeSent)).ToString(CultureInfo.CurrentCulture)));
            newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, elapsed.ToString()));
            string message = rec.message;
            if (message != null && message.Contains("\n#Exception#\n"))
            {
                message = message.Remove(message.IndexOf("\n#Exception#\n"));
            }

            newItem.SubItems.Add(new ListViewItem.ListViewSubItem(newItem, message ?? ""));
            return newItem;
        }

        /// <summary>
        /// Decides whether a row is shown and, as side effects, counts matches on the filter
        /// buttons and may set the row's icon and background. Three stages run while the result
        /// stays true: the machine combo, the type button for the record's type with the search
        /// text, then every custom filter with a real field number. Counts must be zeroed
        /// beforehand, as RefreshList does, or they grow on each call.
        /// </summary>
        public bool FormatAndCheckRecordMeetsFilterCriteria(LightListViewNotifyRecord rec)
        {
            bool returnValue = true;
            if (rec != null)
            {
                // Combo index 0 means no machine filter. E.g. with entry 2 selected, a record
                // whose data column 8 text differs is hidden and the later stages are skipped.
                if (toolstripInstrumentCombo != null && toolstripInstrumentCombo.ComboBox != null && toolstripInstrumentCombo.SelectedIndex > 0
                    && toolstripInstrumentCombo.SelectedItem != null
                    && rec.GetColumnObjectData(8).ToString() != toolstripInstrumentCombo.SelectedItem.ToString())
                    returnValue = false;

                if ((returnValue) && rec.notificationType >= 0 && filterTypeStrip.Items.Count > rec.notificationType)
                {
                    // Types 13 and above share button 9: type 15 uses button 9, type 4 uses button
                    // 4.
                    int v = (rec.notificationType >= 13) ? 9 : rec.notificationType;

                    ToolStripButton button = filterTypeStrip.Items[v] as ToolStripButton;
                    //We found the matching button.
                    if (button.Tag != null)
                    {
                        CustomFilter filter = button.Tag as CustomFilter;

                        if (filter.Clause.FieldNumber == -1)
                        {
                            filter.ItemCount++;

                            if (!filter.ToolStripCustomButton.Checked)
                            {
                                returnValue = false;
                            }
                            else
                            {
                                // Search is a case-insensitive substring test against the trimmed
                                // box text, so ' DISK ' matches 'disk full'. A record with a null
                                // message is never hidden by the search.
                                var notificationMessageLower = rec.message != null ? rec.message.ToLower() : "";

                                if (!string.IsNullOrWhiteSpace(toolStripTextBoxSearch.Text)
                                    && rec.message != null && !notificationMessageLower.Contains(toolStripTextBoxSearch.Text.ToLower().Trim()))
                                    returnValue = false;
                            }
                        }
                    }
                }
                if (returnValue)
                {
                    // Each custom filter first resets the result to !Exclusive. A match counts and
                    // shows the row, applying the filter's icon and colour when its button is
                    // checked; a non-match with an unchecked button also shows it. A non-match on
                    // a checked exclusive filter leaves false and ends the loop, while a checked
                    // non-exclusive one lets it continue.
                    for (int i = 0; i < filterTypeStrip.Items.Count && returnValue; i++)
                    {
                        CustomFilter filter = filterTypeStrip.Items[i].Tag as CustomFilter;
                        if (filter != null)
                        {
                            // Field number -1 marks the type buttons, already handled above.
                            if (filter.Clause.FieldNumber == -1)
                                continue;

                            lock (_listViewLock)
                            {
                                returnValue = !filter.Exclusive;

                                //we have a real filter
                                LightListView.LightListViewHeader head = listView.LightHeaders[filter.Clause.FieldNumber] as LightListView.LightListViewHeader;
                                LightListView.IStringFormatter form = null;
                                if (head != null)
                                    form = head.StringFormatter;
                                if (form != null && filter.Clause.MeetsCriteria(form.GetString(rec.GetColumnObjectData(head.DataColumnNumber))))
                                {
                                    filter.ItemCount++;

                                    if (filter.ToolStripCustomButton.Checked)
                                    {
                                        if (filter.IconIndex != -1)
                                            rec.ImageIndex = filter.IconIndex;
                                        if (filter.LineColor != Color.Empty)
                                            rec.BackgroundColor = filter.LineColor;
                                        returnValue = true;
                                    }
                                    else
                                    {
                                        returnValue = true;
                                    }
                                }
                                else if (!filter.ToolStripCustomButton.Checked)
                                {
                                    returnValue = true;
                                }
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Polls today's file every 5 s. Attaching Tick after Start is harmless because a WinForms
        /// timer raises Tick through the message loop, which cannot run before this method returns.
        /// </summary>
        public void StayUpdated()
        {
            _fileUpdateTimer = new System.Windows.Forms.Timer
            {
                Interval = 5000
            };

            _fileUpdateTimer.Start();
            _fileUpdateTimer.Tick += FileUpdateTimerTick;
        }

        /// <summary>
        /// Re-reads only when the UTC last-write time differs from the one stored by the previous
        /// read; reading resumes at _fileBytesRead, so just the appended records are added, and the
        /// filters are then reapplied.
        /// </summary>
        private void CheckForUpdatesInFile()
        {
            var dailyFileName = _notificationLogFileName;
            if (_notificationLogFilePath != null)
                dailyFileName = GetFullDailyFileName();

            if (File.Exists(dailyFileName) && (_lastLogFileWrite != File.GetLastWriteTimeUtc(dailyFileName)))
            {
                ReadNotificationsFromFile(dailyFileName);
                RefreshList();
            }
        }

        /// <summary>
        /// The timer is stopped during the check so a slow read, or the modal error box on a parse
        /// failure, cannot let further ticks re-enter.
        /// </summary>
        private void FileUpdateTimerTick(object sender, EventArgs e)
        {
            _fileUpdateTimer.Stop();
            CheckForUpdatesInFile();
            _fileUpdateTimer.Start();
        }

        /// <summary>
        /// Synchronous read on the calling thread under the wait cursor: records from
        /// _fileBytesRead onward go to AddNotificationRecord without writing and regardless of the
        /// day combo. A parse failure shows an error and stops, yet the offset still moves to the
        /// end. The layout suspension and cursor are restored in finally even when reading throws.
        /// </summary>
        private void ReadNotificationsFromFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                lock (_listViewLock)
                {
                    listView.SuspendLayout();
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        using Stream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        fileStream.Position = _fileBytesRead;
                        _lastLogFileWrite = File.GetLastWriteTimeUtc(fileName);
                        while (fileStream.Length > fileStream.Position)
                        {
                            NotifyRecord newNoti = new NotifyRecord();
                            if (newNoti.ReadDataFromFileStream(fileStream))
                            {
                                AddNotificationRecord(newNoti, false, false);
                            }
                            else
                            {
                                TAMessageBox.Show(this, Resources.NotificationFailureTitle, String.Format(Resources.NotificationFailureMovedDescription, fileName), MessageBoxIcon.Error, Resources.NotificationFailureHint);
                                break;
                            }
                        }
                        _fileBytesRead = fileStream.Length;
                        fileStream.Close();
                    }
                    finally
                    {
                        Cursor = Cursors.Arrow;
                        listView.ResumeLayout();
                    }
                }
            }
        }

        #region INotificationControl Members

        /// <summary>
        /// Replacing the source also shows or hides the instrument notifications button to match.
        /// </summary>
        public void RegisterNotificationsQuerySource(IQueryNotifications query)
        {
            _queryNotifications = query;
            UpdateQueryButtonVisibility();
        }

        public int BitflagsButtonStates
        {
            get { return _bitflagsButtonStates; }
            set
            {
                _bitflagsButtonStates = value;
            }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.Panel filePanel;
        private NotifyListView listView;
        /// <summary>
        /// Holds the type buttons at positions matching notification types, followed by the
        /// designer's separators and buttons.
        /// </summary>
        private CalroVex.Utils.ToolStripNoDrag filterTypeStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton clearListButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton addCustomButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private CalroVex.Utils.ToolStripNoDrag filterDateRunStrip;
        private System.Windows.Forms.ToolStripButton saveButton;
        private System.Windows.Forms.ToolStripButton viewButton;
        private System.Windows.Forms.ToolStripButton helpButton;
        private System.Windows.Forms.ToolStripButton closeButton;
        private System.Windows.Forms.ToolStripLabel dayLabel;
        private System.Windows.Forms.ToolStripComboBox fileDayCombo;
        private CalroVex.Utils.ToolStripNoDrag actionButtonStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonAltColor;
        private System.Windows.Forms.ToolStripButton toolStripButtonLoad;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxSearch;
        /// <summary>
        /// Images are looked up by key: notification type enum names for records and the icon keys
        /// from NotificationIDs for type buttons, with index 0 as the fallback.
        /// </summary>
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.ToolStripButton buttonInstrumentNotifications;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddNote;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        /// <summary>
        /// Entry 0 comes from resources and means no machine filter; RefreshList appends each new
        /// column-8 value.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox toolstripInstrumentCombo;
        private System.Windows.Forms.ProgressBar progressBarDelayLoad;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotificationControl2));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.actionButtonStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripButtonAddNote = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLoad = new System.Windows.Forms.ToolStripButton();
            this.saveButton = new System.Windows.Forms.ToolStripButton();
            this.viewButton = new System.Windows.Forms.ToolStripButton();
            this.buttonInstrumentNotifications = new System.Windows.Forms.ToolStripButton();
            this.helpButton = new System.Windows.Forms.ToolStripButton();
            this.closeButton = new System.Windows.Forms.ToolStripButton();
            this.filePanel = new System.Windows.Forms.Panel();
            this.progressBarDelayLoad = new System.Windows.Forms.ProgressBar();
            this.imageListIcons = new System.Windows.Forms.ImageList(this.components);
            this.filterTypeStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.clearListButton = new System.Windows.Forms.ToolStripButton();
            this.addCustomButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.filterDateRunStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.dayLabel = new System.Windows.Forms.ToolStripLabel();
            this.fileDayCombo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.toolstripInstrumentCombo = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonAltColor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.listView = new CalroVex.CommonComponents.UI.NotifyListView();
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.actionButtonStrip.SuspendLayout();
            this.filePanel.SuspendLayout();
            this.filterTypeStrip.SuspendLayout();
            this.filterDateRunStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.actionButtonStrip);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.filePanel);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            this.toolStripContainer1.LeftToolStripPanel.Controls.Add(this.filterTypeStrip);
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.filterDateRunStrip);
            // 
            // actionButtonStrip
            // 
            resources.ApplyResources(this.actionButtonStrip, "actionButtonStrip");
            this.actionButtonStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.actionButtonStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddNote,
            this.toolStripButtonLoad,
            this.saveButton,
            this.viewButton,
            this.buttonInstrumentNotifications,
            this.helpButton,
            this.closeButton});
            this.actionButtonStrip.Name = "actionButtonStrip";
            // 
            // toolStripButtonAddNote
            // 
            this.toolStripButtonAddNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonAddNote, "toolStripButtonAddNote");
            this.toolStripButtonAddNote.Name = "toolStripButtonAddNote";
            this.toolStripButtonAddNote.Click += new System.EventHandler(this.AddNoteClick);
            // 
            // toolStripButtonLoad
            // 
            this.toolStripButtonLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonLoad, "toolStripButtonLoad");
            this.toolStripButtonLoad.Name = "toolStripButtonLoad";
            this.toolStripButtonLoad.Click += new System.EventHandler(this.LoadButtonClick);
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveButton.Name = "saveButton";
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Click += new System.EventHandler(this.SaveList);
            // 
            // viewButton
            // 
            this.viewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.viewButton.Name = "viewButton";
            resources.ApplyResources(this.viewButton, "viewButton");
            this.viewButton.Click += new System.EventHandler(this.DisplayHtml);
            // 
            // buttonInstrumentNotifications
            // 
            this.buttonInstrumentNotifications.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.buttonInstrumentNotifications, "buttonInstrumentNotifications");
            this.buttonInstrumentNotifications.Name = "buttonInstrumentNotifications";
            this.buttonInstrumentNotifications.Click += new System.EventHandler(this.ButtonInstrumentNotificationsClick);
            // 
            // helpButton
            // 
            this.helpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpButton.Name = "helpButton";
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Click += new System.EventHandler(this.HelpButtonClick);
            // 
            // closeButton
            // 
            this.closeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.closeButton.Name = "closeButton";
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Click += new System.EventHandler(this.Close);
            // 
            // filePanel
            // 
            this.filePanel.BackColor = System.Drawing.SystemColors.Window;
            this.filePanel.Controls.Add(this.progressBarDelayLoad);
            this.filePanel.Controls.Add(this.listView);
            resources.ApplyResources(this.filePanel, "filePanel");
            this.filePanel.Name = "filePanel";
            // 
            // progressBarDelayLoad
            // 
            resources.ApplyResources(this.progressBarDelayLoad, "progressBarDelayLoad");
            this.progressBarDelayLoad.Name = "progressBarDelayLoad";
            // 
            // imageListIcons
            // 
            this.imageListIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIcons.ImageStream")));
            this.imageListIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListIcons.Images.SetKeyName(0, "flower_red");
            this.imageListIcons.Images.SetKeyName(1, "flower_blue");
            this.imageListIcons.Images.SetKeyName(2, "flower_white");
            this.imageListIcons.Images.SetKeyName(3, "flower_yellow");
            this.imageListIcons.Images.SetKeyName(4, "potion_blue");
            this.imageListIcons.Images.SetKeyName(5, "potion_green");
            this.imageListIcons.Images.SetKeyName(6, "potion_red");
            this.imageListIcons.Images.SetKeyName(7, "potion_yellow");
            this.imageListIcons.Images.SetKeyName(8, "flag_blue");
            this.imageListIcons.Images.SetKeyName(9, "flag_green");
            this.imageListIcons.Images.SetKeyName(10, "flag_red");
            this.imageListIcons.Images.SetKeyName(11, "flag_yellow");
            this.imageListIcons.Images.SetKeyName(12, "critical");
            this.imageListIcons.Images.SetKeyName(13, "debug");
            this.imageListIcons.Images.SetKeyName(14, "caution");
            this.imageListIcons.Images.SetKeyName(15, "apocalypse");
            this.imageListIcons.Images.SetKeyName(16, "abort");
            this.imageListIcons.Images.SetKeyName(17, "catastrophic");
            this.imageListIcons.Images.SetKeyName(18, "forbidden");
            this.imageListIcons.Images.SetKeyName(19, "information");
            this.imageListIcons.Images.SetKeyName(20, "warning");
            this.imageListIcons.Images.SetKeyName(21, "environmenterror");
            this.imageListIcons.Images.SetKeyName(22, "error");
            this.imageListIcons.Images.SetKeyName(23, "");
            this.imageListIcons.Images.SetKeyName(24, "server");
            this.imageListIcons.Images.SetKeyName(25, "user");
            // 
            // filterTypeStrip
            // 
            resources.ApplyResources(this.filterTypeStrip, "filterTypeStrip");
            this.filterTypeStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.filterTypeStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.clearListButton,
            this.addCustomButton,
            this.toolStripSeparator2});
            this.filterTypeStrip.Name = "filterTypeStrip";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // clearListButton
            // 
            this.clearListButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.clearListButton, "clearListButton");
            this.clearListButton.Name = "clearListButton";
            // 
            // addCustomButton
            // 
            resources.ApplyResources(this.addCustomButton, "addCustomButton");
            this.addCustomButton.Name = "addCustomButton";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // filterDateRunStrip
            // 
            resources.ApplyResources(this.filterDateRunStrip, "filterDateRunStrip");
            this.filterDateRunStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.filterDateRunStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripTextBoxSearch,
            this.dayLabel,
            this.fileDayCombo,
            this.toolStripLabel2,
            this.toolstripInstrumentCombo,
            this.toolStripButtonAltColor});
            this.filterDateRunStrip.Name = "filterDateRunStrip";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripTextBoxSearch
            // 
            resources.ApplyResources(this.toolStripTextBoxSearch, "toolStripTextBoxSearch");
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            this.toolStripTextBoxSearch.TextChanged += new System.EventHandler(this.OnSearchTextChanged);
            // 
            // dayLabel
            // 
            this.dayLabel.Name = "dayLabel";
            resources.ApplyResources(this.dayLabel, "dayLabel");
            // 
            // fileDayCombo
            // 
            this.fileDayCombo.Name = "fileDayCombo";
            resources.ApplyResources(this.fileDayCombo, "fileDayCombo");
            this.fileDayCombo.SelectedIndexChanged += new System.EventHandler(this.DaySelectionChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // toolstripInstrumentCombo
            // 
            this.toolstripInstrumentCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolstripInstrumentCombo.Items.AddRange(new object[] {
            resources.GetString("toolstripInstrumentCombo.Items")});
            this.toolstripInstrumentCombo.Name = "toolstripInstrumentCombo";
            resources.ApplyResources(this.toolstripInstrumentCombo, "toolstripInstrumentCombo");
            this.toolstripInstrumentCombo.SelectedIndexChanged += new System.EventHandler(this.ToolstripInstrumentComboSelectedIndexChanged);
            // 
            // toolStripButtonAltColor
            // 
            this.toolStripButtonAltColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAltColor.Image = global::CalroVex.CommonComponents.UI.Properties.Resources.Altrow;
            this.toolStripButtonAltColor.Name = "toolStripButtonAltColor";
            resources.ApplyResources(this.toolStripButtonAltColor, "toolStripButtonAltColor");
            this.toolStripButtonAltColor.Click += new System.EventHandler(this.ToggleEveryOtherLineColoring);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // listView
            // 
            this.listView.AlternateDataColor = false;
            this.listView.CellSelected = new System.Drawing.Point(-1, -1);
            this.listView.ColumnSorted = 0;
            this.listView.ColumnsRearrangable = false;
            this.listView.ColumnsSizable = false;
            this.listView.ColumnsSortable = false;
            this.listView.ColumnWidths = null;
            this.listView.CustomDrawFilter = null;
            this.listView.DisableMouseSelection = false;
            resources.ApplyResources(this.listView, "listView");
            this.listView.EmptyRowMarker = "DO NOT TRANSLATE";
            this.listView.FrozenView = null;
            this.listView.HasHyperLinkColumn = false;
            this.listView.HideSelection = false;
            this.listView.HotTracking = false;
            this.listView.HyperLinkColumnID = 0;
            this.listView.ICE_enabled = false;
            this.listView.LightData = ((System.Collections.ArrayList)(resources.GetObject("listView.LightData")));
            this.listView.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("listView.LightHeaders")));
            this.listView.LockPaintingToImage = false;
            this.listView.MasterTitle = false;
            this.listView.MasterTitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.listView.Name = "listView";
            this.listView.PromptClickInFirstBlankRow = false;
            this.listView.ShowIcons = true;
            this.listView.SmallImageList = this.imageListIcons;
            this.listView.StretchLast = true;
            this.listView.Title = null;
            this.listView.UseTreeExpanders = false;
            // 
            // NotificationControl2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "NotificationControl2";
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.actionButtonStrip.ResumeLayout(false);
            this.actionButtonStrip.PerformLayout();
            this.filePanel.ResumeLayout(false);
            this.filterTypeStrip.ResumeLayout(false);
            this.filterTypeStrip.PerformLayout();
            this.filterDateRunStrip.ResumeLayout(false);
            this.filterDateRunStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private void ToggleEveryOtherLineColoring(object sender, EventArgs e)
        {
            lock (_listViewLock)
            {
                listView.AlternateDataColor = !listView.AlternateDataColor;
            }
        }

        /// <summary>
        /// Choosing another day doesn't change this panel: when that day's file exists the combo is
        /// set back to today first and the file opens in a separate modal NotificationDialog. If
        /// the file is missing the combo stays on that date, and AddNotificationRecord calls with
        /// checkSelection true then add no rows.
        /// </summary>
        private void DaySelectionChanged(object sender, EventArgs e)
        {
            if (fileDayCombo.SelectedIndex != -1 && fileDayCombo.SelectedIndex != 0)
            {
                var newFileName = _notificationLogFileName;
                if (_notificationLogFilePath != null)
                    newFileName = GetFullDailyFileName();
                // E.g. entry '03/07/0042' becomes <folder>\Name-03-07-0042.tlog, Name being
                // ApplicationName.
                newFileName = GetFullDailyFileName(fileDayCombo.Items[fileDayCombo.SelectedIndex].ToString(), newFileName);
                if (File.Exists(newFileName))
                {
                    fileDayCombo.SelectedIndex = 0;
                    using var dlg = DialogWrapper.CreateFromForm(new NotificationDialog(new[] {newFileName}, PdfPrinter));
                    dlg.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>().CommonComponents_UI_NotificationControl2_PromptDaySelectionChanged());
                }
            }
        }

        /// <summary>
        /// Load notifications on start up from today's file.  Historical notifications can
        /// be loaded from the File > Load or by changing the day of the week in the dropdown.
        /// </summary>
        private void LoadTodaysNotifications()
        {
            // Only queues the file; the read itself happens on the load thread started by
            // NotificationOnIdle.
            var dailyFileName = _notificationLogFileName;
            if (_notificationLogFilePath != null)
                dailyFileName = GetFullDailyFileName();

            if (File.Exists(dailyFileName))
            {
                DelayLoadFileByName(dailyFileName);
            }
        }

        private void LoadButtonClick(object sender, EventArgs e)
        {
            // All chosen files are announced in one notification with names joined by ' ,', e.g.
            // a, b and c give 'a ,b ,c', and they open together in a NotificationDialog without
            // changing this panel's list. Only the first name is checked for existence.
            DialogWrapper<OpenFileDialog> dlg = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog
                {
                    DefaultExt = ".tlog",
                    FileName = "UserLog",
                    Filter =
                        string.Format("Trios Log File (*{0})|*{1}",
                                      ".tlog",
                                      ".tlog"),
                    Title = Resources.LoadButtonNotifyTitle,
                    InitialDirectory = _notificationLogFilePath,
                    Multiselect = true
                }
            );

            try
            {
                var (res, (filename, filenames)) = dlg.ShowDialog(MainApp.App.MainForm, (res, dlg) => (dlg.FileName, dlg.FileNames), () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>().CommonComponents_UI_NotificationControl2_GetFileNames("UserLog"));

                if (res == DialogResult.OK)
                {
                    if (File.Exists(filename))
                    {
                        string fileStrings = filename;
                        if (filenames.Length > 1)
                        {
                            for (int i = 1; i < filenames.Length; i++)
                                fileStrings += " ," + filenames[i];
                        }
                        MainAppNotify.NotifyNoDialog(NotificationLevel.InfoMinor, 10011, string.Format(Resources.NotifyLoadedNotificationFile, fileStrings), null, false);

                        using var plotDlg = DialogWrapper.CreateFromForm(new NotificationDialog(filenames, PdfPrinter));
                        plotDlg.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>().CommonComponents_UI_NotificationControl2_PromptLoadedFileSuccess());
                    }
                }
            }
            finally
            {
                dlg?.Dispose();
            }
        }

        #region Embedded Help Topics

        /// <summary>
        /// Tries the notifications-panel topic for the current instrument first, then the main
        /// help.
        /// </summary>
        private void HelpButtonClick(object sender, EventArgs e)
        {

            if (!OpenNotificationHelp())
            {
                OpenMainHelp();
            }

        }

        /// <summary>
        /// Sends the HelpHelp command through the application when it implements ICmdConsumer;
        /// otherwise nothing happens.
        /// </summary>
        private void OpenMainHelp()
        {
            if (MainApp.App is ICmdConsumer)
                (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper(MenuCmdList.HelpHelp));
        }

        /// <summary>
        /// Maps the current instrument's type to the name used in help folder and file paths, with
        /// grouped types sharing one name. The types in the final group, any unlisted type and the
        /// absence of an instrument all give an empty string, which the help methods treat as
        /// having no instrument help.
        /// </summary>
        private string GetInstrumentType()
        {
            var instrumentName = string.Empty;
            IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
            IInstrument instrument = hasInstrument?.Instrument;

            if (instrument != null)
            {
                switch (instrument.InstrumentType)
                {
                    case InstrumentType.AresG2:
                        instrumentName = "AresG2";
                        break;
                    case InstrumentType.AR1000:
                    case InstrumentType.AR2000:
                    case InstrumentType.AR500:
                    case InstrumentType.Trios_AR2000:
                    case InstrumentType.Trios_AR2000EX:
                    case InstrumentType.Trios_AR2000EXV2:
                    case InstrumentType.Trios_HRDHR:
                    case InstrumentType.AR_AR1000:
                    case InstrumentType.AR_AR2000:
                    case InstrumentType.Trios_AR5000:
                        instrumentName = "AR";
                        break;
                    case InstrumentType.DCR:
                        instrumentName = "DCR";
                        break;
                    case InstrumentType.RSAG2:
                        instrumentName = "RSAG2";
                        break;
                    case InstrumentType.DSC2910:
                    case InstrumentType.DSC2920:
                        instrumentName = "DSC";
                        break;
                    case InstrumentType.Discovery3950:
                    case InstrumentType.DSCQ2000:
                        instrumentName = "TGA";
                        break;
                    case InstrumentType.RCS50:
                        instrumentName = "Coin Cell DSC";
                        break;
                    case InstrumentType.Mettler_DSC:
                        instrumentName = "X3 DSC";
                        break;
                    case InstrumentType.Standard_Expansion:
                    case InstrumentType.Advanced_Expansion:
                    case InstrumentType.High_Force_Expansion:
                    case InstrumentType.Discovery3950_2FurnaceSpecial:
                    case InstrumentType.Q400:
                        instrumentName = "TMA";
                        break;
                    case InstrumentType.TMARH:
                        instrumentName = "TMA-RH";
                        break;
                    case InstrumentType.Discovery5500:
                    case InstrumentType.Discovery5510:
                        instrumentName = "SA";
                        break;
                    case InstrumentType.DiscoveryTGA55:
                        instrumentName = "TGA 55 550 5500";
                        break;
                    case InstrumentType.DiscoverySDT:
                        instrumentName = "SDT";
                        break;
                    case InstrumentType.ESG2:
                        instrumentName = "ESG";
                        break;
                    case InstrumentType.Discovery30xx:
                    case InstrumentType.Discovery3950_0FurnaceFrame_None:
                    case InstrumentType.Discovery3950_0FurnaceFrame_1400:
                        instrumentName = "HP-TGA";
                        break;
                    case InstrumentType.None:
                    case InstrumentType.HRD500:
                    case InstrumentType.AR2000_Revision_A:
                    case InstrumentType.AR_2000:
                    case InstrumentType.AR2000DMAOEM:
                    case InstrumentType.HRD_DualSample_OEM_Rheometer:
                    case InstrumentType.HRD_DualSample_OEM_DMA:
                    case InstrumentType.SDT_AutoSampler_UnitType:
                    case InstrumentType.SDT_AutoSampler_ExpansionType:
                    case InstrumentType.SDTTDAQ:
                    case InstrumentType.TRI:
                    case InstrumentType.TRI_AutoSampler_UnitType:
                    case InstrumentType.TRI_AutoSampler_ExpansionType:
                    case InstrumentType.DMA2980OEM:
                    case InstrumentType.DMA2980:
                    case InstrumentType.No_Instruments:
                    case InstrumentType.Two_Instruments:
                    case InstrumentType.Unknown:
                    case InstrumentType.Virtual_2980_Instrument:
                    case InstrumentType.DMA_SingleCantilever_OEM:
                    case InstrumentType.DMA_SingleCantilever_Player:
                    case InstrumentType.Discovery55:
                    case InstrumentType.Discovery60:
                    case InstrumentType.Discovery2000:
                    case InstrumentType.Discovery3500:
                    case InstrumentType.Discovery5000:
                    case InstrumentType.Discovery7000:
                    case InstrumentType.Discovery3950_1FurnaceFrame_250_250:
                    case InstrumentType.Discovery3950_1FurnaceFrame_250_Standard:
                        // Intentionally blank.
                        break;
                }
            }
            return instrumentName;
        }

        /// <summary>
        /// Opens a help topic anchored by the selected notification's number, choosing the file by
        /// range: 1000–1011, 2000–2002 and 10000–19999 use the instrument's own help, 30001–33104
        /// one fixed file, 20000–29999 one of two files, 1115–1354 and 5500–8500 a per-instrument
        /// folder. E.g. 1005 opens the messages page at '#1005'. With no selection, no instrument,
        /// another number or a failed open it falls back to OpenNotificationHelp.
        /// </summary>
        private bool OpenSpecificHelp()
        {
            var topicFound = false;
            lock (_listViewLock)
            {
                LightListViewNotifyRecord selectedNoti = listView.SelectedRowObject() as LightListViewNotifyRecord;
                string instrumentName = GetInstrumentType();

                if ((selectedNoti != null) && !string.IsNullOrEmpty(instrumentName))
                {
                    uint notificationNumber = (uint)selectedNoti.notificationNumber;
                    string name;
                    string topic;

                    // Is this an instrument notification?
                    if (((notificationNumber >= 1000) && (notificationNumber <= 1011)) ||
                        ((notificationNumber >= 2000) && (notificationNumber <= 2002)) ||
                        ((notificationNumber >= 10000) && (notificationNumber <= 19999)))
                    {
                        // One instrument name is stored under a differently named folder; the file
                        // name still uses the instrument name.
                        string directory = (instrumentName == "AR") ? "HR-DHR" : instrumentName;
                        name = directory + "\\Trios_Help_" + instrumentName + "_CSH.htm";
                        topic =  "Error Messages\\Trios_App_Msgs.htm#" + notificationNumber;
                        topicFound = TAHelper.OpenHelpFile(name, topic);
                    }
                    else if ((notificationNumber >= 30001) && (notificationNumber <= 33104))    // HR-DHR rheometer notifications
                    {
                        name = "HR-DHR\\Trios_Help_HR-DHR_CSH.htm";
                        topic = "Error Messages\\HR-DHR_Msgs.htm#" + notificationNumber;
                        topicFound = TAHelper.OpenHelpFile(name, topic);
                    }
                    else if ((notificationNumber >= 20000) && (notificationNumber <= 29999))
                    {
                        if (instrumentName == "AresG2")
                        {
                            name = "AresG2\\Trios_Help_ARESG2_CSH.htm";
                        }
                        else if (instrumentName == "RSAG2")
                        {
                            name = "RSAG2\\Trios_Help_RSAG2_CSH.htm";
                        }
                        else
                        {
                            name = "AresG2\\Trios_Help_ARESG2_CSH.htm";
                        }
                        topic = "Error Messages\\ARESG2RSAG2_Msgs.htm#" + notificationNumber;
                        topicFound = TAHelper.OpenHelpFile(name, topic);
                    }
                    else if (((notificationNumber >= 1115) && (notificationNumber <= 1354)) ||
                        ((notificationNumber >= 5500) && (notificationNumber <= 8500)))
                    {
                        string directory = "DSC";

                        // Names in this list use their own folder, one more is redirected to
                        // another folder, and any other name keeps the default folder; folder and
                        // file name then share that text.
                        if ((instrumentName == "DSC" || instrumentName == "TGA" || instrumentName == "SDT" || 
                             instrumentName == "TMA" || instrumentName == "DSC 25 250 2500" || instrumentName == "TGA 55 550 5500") ||
                            (instrumentName == "X3 DSC"))
                        {
                            directory = instrumentName;
                        }
                        else if (instrumentName == "Coin Cell DSC")
                        {
                            directory = "DSC 25 250 2500";
                        }
                        name = directory + "\\Trios_Help_" + directory + "_CSH.htm";
                        topic =  "Error Messages\\" + directory + "_Msgs.htm#" + notificationNumber;
                        topicFound = TAHelper.OpenHelpFile(name, topic);
                    }
                }
            }
            if (!topicFound)
            {
                topicFound = OpenNotificationHelp();
            }

            return topicFound;
        }

        /// <summary>
        /// Opens the generic notifications-panel page in the current instrument's help and returns
        /// TAHelper.OpenHelpFile's result; without an instrument name it returns false.
        /// </summary>
        private bool OpenNotificationHelp()
        {
            string instrumentName = GetInstrumentType();

            if (!string.IsNullOrEmpty(instrumentName))
            {
                string directory = (instrumentName == "AR") ? "HR-DHR" : instrumentName;
                string name = directory + "\\Trios_Help_" + instrumentName + "_CSH.htm";
                return TAHelper.OpenHelpFile(name, "TRIOS Topics\\Using The Notifications Panel.htm");
            }

            return false;
        }

        #endregion Embedded Help Topics

        /// <summary>
        /// Opens the instrument query form on the registered source; the button that triggers this
        /// is hidden while that source is null.
        /// </summary>
        private void ButtonInstrumentNotificationsClick(object sender, EventArgs e)
        {
            using var dlg = DialogWrapper.CreateFromForm(new InstrumentQueryForm(_queryNotifications));
            dlg.ShowDialog(MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>().CommonComponents_UI_NotificationControl2_PromptButtonInstrumentNotificationsClick());
        }

        /// <summary>
        /// A note confirmed with OK becomes a type 2 record with number 930, the current user and
        /// an empty machine ID; it is written to today's file and shown only while the day combo is
        /// on today.
        /// </summary>
        private void AddNoteClick(object sender, EventArgs e)
        {
            using (var dlg = DialogWrapper.CreateFromForm(new NoteDialog(true)))
            {
                var (res, txt) = dlg.ShowDialog(MainApp.App.MainForm, (res, dlg) => dlg.NoteText, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>().CommonComponents_UI_NotificationControl2_PromptAddNoteClick());
                if (res == DialogResult.OK)
                {
                    NotifyRecord newNote = new NotifyRecord((byte)2, 930, txt, 0, Guid.Empty, DateTime.Now,
                        "", MainApp.App.GetCurrentUserName());
                    AddNotificationRecord(newNote, true, true);
                }
            }
        }

        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            RefreshList();
        }

        /// <summary>
        /// Passes the application's daily pattern and 0 to NotifyRecord.GetDailyFileName;
        /// GetFullDailyFileName roots the result in the log folder.
        /// </summary>
        private string GetDailyFileName()
        {
            return NotifyRecord.GetDailyFileName(GetApplicationDailyFileNameFormat(), 0);
        }

        private string GetDailyFileNameXml()
        {
            return NotifyRecord.GetDailyFileName(GetApplicationDailyFileNameXmlFormat(), 0);
        }

        private string GetFullDailyFileName()
        {
            return Path.Combine(_notificationLogFilePath, GetDailyFileName());
        }

        private string GetFullDailyFileNameXml()
        {
            return Path.Combine(_notificationLogFilePath, GetDailyFileNameXml());
        }



        /// <summary>
        /// Turns a day-combo entry 'a/b/c' back into a full path; text without exactly three '/'
        /// parts returns filename unchanged. Format argument 0 is null because the pattern doesn't
        /// use it, and non-integer parts make int.Parse throw.
        /// </summary>
        private string GetFullDailyFileName(string date, string filename)
        {
            string[] split = date.Split('/');
            if (split.Length == 3)
            {
                filename = string.Format(GetApplicationDailyFileNameFormat(), null, int.Parse(split[0]), int.Parse(split[1]), int.Parse(split[2]));
                return Path.Combine(_notificationLogFilePath, filename);
            }

            return filename;
        }

        /// <summary>
        /// The literal prefix of the pattern is replaced by ApplicationName; fields 1 and 2 are
        /// padded to two digits and field 3 to four, so 3, 7 and 42 give Name-03-07-0042.tlog.
        /// </summary>
        private string GetApplicationDailyFileNameFormat()
        {
            return "Trios-{1:D2}-{2:D2}-{3:D4}.tlog".Replace("Trios", ApplicationName);
        }

        /// <summary>
        /// Same pattern with an .xml extension, used for the NotificationsToXML copy.
        /// </summary>
        private string GetApplicationDailyFileNameXmlFormat()
        {
            return "Trios-{1:D2}-{2:D2}-{3:D4}.xml".Replace("Trios", ApplicationName);
        }
    }
}
