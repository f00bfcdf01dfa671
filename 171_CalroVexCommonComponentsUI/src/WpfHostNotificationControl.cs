/*
 * Hosts a WPF notification list inside a dockable WinForms control and keeps it in step with a
 * per-application daily log file in the department's notification data folder. On construction it
 * reads any existing daily log into the list; if a record cannot be parsed, the file is moved
 * aside or deleted. The WPF view is attached to the panel only when the control loads. New records
 * are added on the UI thread, and when they are to be written, a background task appends every
 * record not yet saved in one batch. A semaphore serialises these saves. The record collection and
 * the saved count are shared under one lock.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Microsoft.Win32;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.UI.Properties;
using CalroVex.Utils;
using CalroVex.Common.TAXmlRpcLib;

namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// WpfHostNotificationControl
    /// </summary>
    public class WpfHostNotificationControl : DockCntrlBase, INotificationControl
    {
        #region Constructor

        public WpfHostNotificationControl(IQueryNotifications queryNotificationsIn, string applicationName, IPdfPrinter pdfPrinter)
            : base(KeyStr)
        {
            ApplicationName = applicationName;
            // The log folder is resolved once here, and every daily file name is built from it.
            _notificationLogFilePath = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.Department, "Notification");
            

            _fifoSemaphore = new SemaphoreExecutesLast();

            // DockableControl Properties
            DockSize = new Size(200, 200);
            Title = Resources.NotificationControl_SetupControl_Log;
            ImageName = "scroll_information";

            // This creates panel1 and hooks the Load handler, which later places wpfControl inside
            // the panel.
            InitializeComponent();

            // The WPF control exists from construction on, so records read by DelayLoadFile below
            // have a collection to go into before the control is shown.
            wpfControl = new WpfNotifyControl();

            wpfControl.InitializeComponent();

            // The existing daily log is read synchronously on the constructing thread.
            DelayLoadFile();
        }

        private void WpfHostNotificationControl_Load(object sender, EventArgs e)
        {
            // The element host is created on Load, not in the constructor, so the WPF child is
            // attached only once the WinForms control is being shown.
            ctrlHost = new LifetimeProvidingElementHost
            {
                Dock = DockStyle.Fill
            };
            
            panel1.Controls.Add(ctrlHost);
            ctrlHost.Child = wpfControl;
        }
        #endregion

        #region Methods

        #region Internal Methods

        /// <summary>
        /// Reads records from the daily log, starting at the _fileBytesRead offset, and adds each
        /// one to the list. Any exception is swallowed, so a missing or unreadable file leaves the
        /// list as it was.
        /// </summary>
        private void DelayLoadFile()
        {
            try
            {
                if (File.Exists(GetFullDailyFileName()))
                {
                    bool fileCorrupt = false;

                    using (Stream fileStream = new FileStream(GetFullDailyFileName(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Resumes after the bytes already consumed; on the first call this is 0,
                        // so the whole file is read.
                        fileStream.Position = _fileBytesRead;
                        _lastLogFileWrite = File.GetLastWriteTimeUtc(GetFullDailyFileName());

                        while (fileStream.Length > fileStream.Position)
                        {
                            NotifyRecord rec = new NotifyRecord();
                            // A failed parse stops the loop, because the remaining bytes can no
                            // longer be framed into records.
                            if (rec.ReadDataFromFileStream(fileStream))
                            {
                                AddNotificationRecordFromInitialLoad(rec);
                            }
                            else
                            {
                                // There is probably more to read in the file but the advanced method of reading data failed
                                fileCorrupt = true;
                                break;
                            }
                        }

                        // The offset is set to the full length even when parsing stopped early, so
                        // the unread tail is never retried from this stream.
                        _fileBytesRead = fileStream.Length;

                        fileStream.Close();
                    }
                    // Close the file as soon as possible after we finish. No need to open it again if there is more to read in the future.

                    if (fileCorrupt)
                    {
                        // The file is corrupt, and we can't read it anymore.
                        // Let's be nice about it, and move it out of the way so the lightlistview control can open.
                        string bakFile = GetFullDailyFileName() + ".Corrupt";
                        // Stays true unless the move succeeds and the .Corrupt copy is confirmed
                        // to exist; in every other outcome the user is told the log was deleted.
                        bool deleteFile = true;
                        // An existing .Corrupt file is never overwritten; in that case the damaged
                        // log is simply deleted.
                        if (!File.Exists(bakFile))
                        {
                            try
                            {
                                File.Move(GetFullDailyFileName(), bakFile);

                                MainAppNotify.NotifyNoDialog(NotificationLevel.PostAppFailure, 10066, string.Format(Resources.NotificationFailureMovedDescription, bakFile));

                                if (File.Exists(bakFile))
                                    deleteFile = false;
                            }
                            catch
                            {
                                // Let the normal safe file deletion happen instead
                                File.Delete(GetFullDailyFileName());
                            }
                        }
                        else
                        {
                            File.Delete(GetFullDailyFileName());
                        }

                        if (deleteFile)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.PostAppFailure, 10067, Resources.NotificationFailureDeletedDescription);
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Abort the thread
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Converts a record read from disk for display and appends it without scheduling a save,
        /// because it already lives in the file.
        /// </summary>
        private void AddNotificationRecordFromInitialLoad(NotifyRecord recIn)
        {
            LightListViewNotifyRecord rec = new LightListViewNotifyRecord(recIn) { Visible = true };

            // An image index of -1 is replaced with 0, so a loaded record always shows the first
            // image.
            if (rec.ImageIndex == -1)
                rec.ImageIndex = 0;

            //Use the first notification that comes into this log file as the reference for delta-time
            if (_firstEntryTime == DateTime.MinValue)
            {
                _firstEntryTime = new DateTime(rec.timeSent);
                rec.TimeElapsed = TimeSpan.Zero;
            }
            else
            {
                // Elapsed time is the tick difference from the first entry; for example, a record
                // sent 5 seconds after the first gives 50,000,000 ticks, which is 5 seconds.
                rec.TimeElapsed = new TimeSpan(rec.timeSent - _firstEntryTime.Ticks);
            }

            lock (_collectionLock)
            {
                wpfControl.Records.Add(rec);
                // Marking everything loaded as already saved keeps the next write from appending
                // these records to the file a second time.
                _lastSavedIndex = wpfControl.Records.Count;
            }
        }

        string GetFullDailyFileName()
        {
            return Path.Combine(_notificationLogFilePath, GetDailyFileName());
        }

        string GetDailyFileName()
        {
            return NotifyRecord.GetDailyFileName(GetApplicationDailyFileNameFormat(), 0);
        }

        string GetApplicationDailyFileNameFormat()
        {
            // With an application name of "App", this gives "App-{1:D2}-{2:D2}-{3:D4}.tlog"; the
            // placeholders are filled by NotifyRecord.GetDailyFileName.
            return "Trios-{1:D2}-{2:D2}-{3:D4}.tlog".Replace("Trios", ApplicationName);
        }

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// Adds a live record to the list and, when writeToFile is set, starts a task that appends
        /// every unsaved record to the daily log.
        /// </summary>
        public void AddNotificationRecord(NotifyRecord recIn, bool writeToFile, bool checkSelection, bool async = true)
        {
            if (InvokeRequired)
            {
                // The whole add is posted to the UI thread, so the record is in Records before the
                // save task below copies the collection.
                BeginInvoke(new MethodInvoker(() => AddNotificationRecord(recIn, writeToFile, checkSelection, async)));
                return;
            }
            var rec = new LightListViewNotifyRecord(recIn);

            // The checkSelection and async parameters have no effect in this method.
            string lastType = ((NotifyRecord.NotificationType)rec.notificationType).ToString();

            // This shares _firstEntryTime with the initial load, so live records measure their
            // elapsed time from the first record in the log file when one was loaded.
            if (_firstEntryTime == DateTime.MinValue)
            {
                _firstEntryTime = new DateTime(rec.timeSent);
                rec.TimeElapsed = TimeSpan.Zero;
            }
            else
            {
                rec.TimeElapsed = new TimeSpan(rec.timeSent - _firstEntryTime.Ticks);
            }

            lock (_collectionLock)
            {
                wpfControl.Records.Add(rec);
            }
            if (writeToFile)
            {
                // The save runs off the UI thread; the 100 ms pause per record means a large batch
                // can take seconds.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        _fifoSemaphore.Enter();
                        // When another save is already queued, this one returns without writing,
                        // because the queued task will pick up these records as well.
                        if (_fifoSemaphore.MoreToQueue)
                        {
                            return;
                        }

                        ArrayList records = new ArrayList();

                        lock (_collectionLock)
                        {
                            //Copy all the records in to save
                            records = new ArrayList(wpfControl.Records.ToList().GetRange(_lastSavedIndex, wpfControl.Records.Count - _lastSavedIndex));
                            // _lastSavedIndex holds the number of records already saved, so the
                            // slice starts at the first record not yet saved.
                            _lastSavedIndex = wpfControl.Records.Count;
                        }


                        var fileName = GetFullDailyFileName();
                        // True only when the file is not there yet and this record is not the very
                        // first one, whose elapsed time is zero.
                        var initialUseOfFile = !File.Exists(fileName) && rec.TimeElapsed != TimeSpan.Zero;

                        try
                        {
                            // All records are serialised into memory first, so the file is opened
                            // once and receives a single append.
                            using (var ms = new MemoryStream())
                            {
                                foreach (LightListViewNotifyRecord itemToSave in records)
                                {
                                    var buffer = itemToSave.SerializeDataToByteArray(true);
                                    ms.Write(buffer, 0, buffer.Count());
                                    Thread.Sleep(100); //slow down the save to allow for this to finish a bit later
                                }

                                using (var fs = new FileStream(fileName,
                                    FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                                {
                                    ms.WriteTo(fs);
                                }
                            }
                        }
                        catch (Exception) { lock (_collectionLock) { _lastSavedIndex -= records.Count; } } //This catch will cover all operating system disk and rights access exceptions 
                                              //without the need to handle each individually. Failures saving 
                                              //the log should not result in user notification.
                        finally
                        {
                            #region Write the session log notifications before posting this first notification

                            #region After the File has been Created -- needs to be after the first writing because file share won't lock

                            //write notification into log for what application was launched 
                            //if this is the start of a daily log file.
                            if (initialUseOfFile && File.Exists(fileName))
                            {
                                // The 64-bit registry path is tried first, then the WOW6432Node
                                // path; a missing key or an empty BuildNumber falls back to the
                                // private-build text.
                                RegistryKey loc = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CalroVex\" + ApplicationName)
                                    ?? Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\CalroVex\" + ApplicationName);
                                string buildNumber = Resources.NotificationControl_AddNotificationRecord_Private_Build;
                                if (loc != null)
                                    using (loc)
                                        buildNumber = (string)loc.GetValue("BuildNumber");

                                if (string.IsNullOrEmpty(buildNumber))
                                    buildNumber = Resources.NotificationControl_AddNotificationRecord_Private_Build;

                                NotifyRecord rec1 = new NotifyRecord(
                                    (byte)NotifyRecord.NotificationType.Information,
                                    10132, // Event Notification of General App Status -- no longer a notification in xml.
                                    string.Format(@"Running {2} Version {0} Build {1} (new log)",
                                        Application.ProductVersion, buildNumber, ApplicationName),
                                    0x0,
                                    Guid.Empty,
                                    DateTime.Now,
                                    rec.machineID,
                                    rec.userID);

                                // This banner goes through the same add path, so it is appended to
                                // the list and saved by a later task, after the records just
                                // written.
                                AddNotificationRecord(rec1, true, true);
                            }

                            #endregion
                            #endregion
                        }
                    }
                    finally
                    {
                        // Exit runs on every path, including the early return, so a later save is
                        // never left waiting.
                        _fifoSemaphore.Exit();
                    }
                });
            }
        }
        public void RegisterNotificationsQuerySource(IQueryNotifications query)
        {

        }
        #endregion
        #endregion

        #region Properties
        protected string ApplicationName { get; private set; }
        #endregion

        #region Internal Member Variables
        /// <summary>
        /// This lock guards both wpfControl.Records and _lastSavedIndex, because they are read and
        /// changed together by the UI thread and the save tasks.
        /// </summary>
        private object _collectionLock = new object();

        private readonly string _notificationLogFilePath;
        public const string KeyStr = "Notifications";

        DateTime _lastLogFileWrite = DateTime.MinValue;
        DateTime _firstEntryTime = DateTime.MinValue;
        
        /// <summary>
        /// This is the byte offset in the daily log up to which records have already been read.
        /// </summary>
        long _fileBytesRead = 0;

        private LifetimeProvidingElementHost ctrlHost;

        private WpfNotifyControl wpfControl;

        //list that keeps items from being saved out of order
        private readonly SemaphoreExecutesLast _fifoSemaphore;
        #endregion

        #region Fields
        /// <summary>
        /// This is the number of leading records in wpfControl.Records that are already in the log
        /// file; each save slices from this position.
        /// </summary>
        private int _lastSavedIndex = 0;
        private Panel panel1;
        /// <summary>
        /// Required component to support application controls
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// The designer container is released only on an explicit dispose; the base class handles
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        
        #region Designer Code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(150, 150);
            this.panel1.TabIndex = 0;
            // 
            // WpfHostNotificationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "WpfHostNotificationControl";
            this.Load += new System.EventHandler(this.WpfHostNotificationControl_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
