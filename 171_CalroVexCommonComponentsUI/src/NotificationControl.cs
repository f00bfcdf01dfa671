/*
 * Shows notification records in a dockable list, with one filter button per notification type, a
 * free-text search box, an instrument combo and a day combo that opens older daily log files in a
 * separate dialog. Live records come in through AddNotificationRecord, which moves the call onto
 * the UI thread and can append each record to today's log file in the per-user data folder. Stored
 * files are read either on a background thread (queued by DelayLoadFileByName and driven by
 * NotificationOnIdle) or directly on the UI thread by ReadNotificationsFromFile. Both paths share
 * _fileBytesRead as the read offset and _firstEntryTime as the base for elapsed times. RefreshList
 * resets the per-button counts and then recomputes visibility for every row through
 * FormatAndCheckRecordMeetsFilterCriteria, which also recounts them. SetupControl must run before
 * anything else that touches listView, because it builds the columns and aliases _notificationData
 * to the list's data.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.UI;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.LightListView;
using CalroVex.Common.NotifyCtrl;
using CalroVex.Common.RenmeDor;
using CalroVex.Misc.CustomControls;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.TAXmlRpcLib;

namespace CalroVex.CommonComponents.UI
{
	/// <summary>
	/// Three constructors build this control: a full one for the live panel, one for read-only
	/// viewing of stored files, and a plain one; only the full one sets the log folder,
	/// ApplicationName and idle processing.
	/// </summary>
	public class NotificationControl : Utils.DockCntrlBase, INotificationControl
	{
		/// <summary>
		/// Debug messages are shown only to users whose access level is below Service. With this
		/// false, records whose type is at or below Debug are kept out of the list.
		/// </summary>
		private bool showDebugMessages = Utils.MainApp.App.UserLevel < Utils.UserLevels.Service;

		/// <summary>
		/// Passed to the base constructor by every constructor of this class.
		/// </summary>
		public const string KeyStr = "Notifications";

		/// <summary>
		/// Has the same signature as AddNotificationRecord, so a call from a worker thread can be
		/// posted back to the UI thread with its arguments unchanged.
		/// </summary>
		private delegate void AddNotificationRecordCallback(NotifyRecord recIn,
			bool writeToFile, bool checkSelection, bool async = true);
		/// <summary>
		/// These three delegates let ClearNotificationList, ResumeLightListLayout and
		/// UpdateProgressOfDelayLoad re-post themselves through BeginInvoke when called off the UI
		/// thread.
		/// </summary>
		private delegate void ClearNotificationCallback();
		private delegate void ResumeLightListLayoutCallback();
        private delegate void UpdateProgressOfDelayLoadCallback(long currentState, long endState);

        /// <summary>
        /// The user ID column, which SetupControl adds last; ShowUserNames reads and toggles its
        /// visibility.
        /// </summary>
        private LightListViewHeader _userNameHeader;

		/// <summary>
		/// Null while no background load is running; NotificationOnIdle creates it and sets it back
		/// to null once it has stopped.
		/// </summary>
		private Thread _delayLoadThread = null;
	    /// <summary>
	    /// A one-element array holding an empty string counts as "nothing queued" in
	    /// NotificationOnIdle, as does null, which is the value after a finished load.
	    /// </summary>
	    string[] _delayLoadedFileNames = new string[] {""};
	
		/// <summary>
		/// Set in SetupControl to the very list object behind listView.LightData, so adding here
		/// puts rows straight into the view without going through AddRowItem.
		/// </summary>
		private ArrayList _notificationData = null;
		/// <summary>
		/// Records not yet written to the daily log; a record whose SaveData fails stays here and
		/// is retried on the next call that writes to file.
		/// </summary>
		private ArrayList _notifyListBuffer = null;
	    private Utils.IQueryNotifications _queryNotifications;

		private ToolStripContainer toolStripContainer1;
		private Panel filePanel;
		private NotifyListView listView;
	    /// <summary>
	    /// Per-user "Notification" folder, set and created only by the full constructor; the other
	    /// constructors leave it null, which turns off daily-file naming and the day list.
	    /// </summary>
	    private readonly string _notificationLogFilePath;
        /// <summary>
        /// Readonly and not assigned by any constructor, so it stays null; it is used only as the
        /// file name when _notificationLogFilePath is null.
        /// </summary>
        private readonly string _notificationLogFileName = null;
	    /// <summary>
	    /// Created by StayUpdated; LoadFileByName stops it and drops it.
	    /// </summary>
	    private System.Windows.Forms.Timer _fileUpdateTimer;
	    /// <summary>
	    /// UTC last-write time of the log at the moment it was last read; CheckForUpdatesInFile
	    /// rereads the file only when this differs.
	    /// </summary>
	    private DateTime _lastLogFileWrite;
	    /// <summary>
	    /// Byte offset at which the next read of a log file starts, so rereading a growing file
	    /// parses only the appended records.
	    /// </summary>
	    private long _fileBytesRead;

	    private Utils.ToolStripNoDrag filterTypeStrip;
		private ToolStripSeparator toolStripSeparator1;
	    private ToolStripButton clearListButton;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton addCustomButton;
		private ToolStripSeparator toolStripSeparator3;
		private Utils.ToolStripNoDrag filterDateRunStrip;
		private ToolStripButton saveButton;
		private ToolStripButton viewButton;
		private ToolStripButton helpButton;
	    private ToolStripButton closeButton;
		private ToolStripLabel dayLabel;
	    private ToolStripComboBox fileDayCombo;
		private Utils.ToolStripNoDrag actionButtonStrip;
		private ToolStripButton toolStripButtonAltColor;
        private ToolStripButton toolStripButtonLoad;
        private ToolStripTextBox toolStripTextBoxSearch;
        private ImageList imageListIcons;
        private ToolStripButton buttonInstrumentNotifications;
        /// <summary>
        /// Time of the first record added in this session; every later record's TimeElapsed is
        /// measured from it, e.g. a record sent 5 seconds after the first one shows 00:00:05.
        /// </summary>
        private DateTime _firstEntryTime = DateTime.MinValue;
	    private int _bitflagsButtonStates = 254;

        private ToolStripButton toolStripButtonAddNote;
        private System.ComponentModel.IContainer components = null;
	    private ToolStripLabel toolStripLabel1;
	    private ToolStripLabel toolStripLabel2;
	    private ToolStripComboBox toolstripInstrumentCombo;
	    private ProgressBar progressBarDelayLoad;
		/// <summary>
		/// Guards the body of AddNotificationRecord; C# locks are reentrant, so the nested call
		/// made by NotifyVersionInformation on the same thread does not block.
		/// </summary>
		protected object key = new object();

        /// <summary>
        /// The log folder path is set before SetupControl runs, because SetupControl builds today's
        /// file name from it and reads the folder to fill the day combo.
        /// </summary>
        public NotificationControl(Utils.IQueryNotifications queryNotificationsIn, string applicationName, IPdfPrinter pdfPrinter)
			:base(KeyStr)
		{
			DisposeOnToolWindowClosed = false;
            // The Disposed handler aborts a background load that is still running.
            Disposed += NotificationControl_Disposed;
            ApplicationName = applicationName;
            PdfPrinter = pdfPrinter;

		    // Resolves the per-user application data folder for notification logs and creates it
		    // when missing.
		    _notificationLogFilePath = Utils.MainApp.App.Prefs.GetApplicationDataPath(Utils.ApplicationDataScope.User, "Notification");

		    if (!Directory.Exists(_notificationLogFilePath))
		    {
		        Directory.CreateDirectory(_notificationLogFilePath);
		    }
		    _queryNotifications = queryNotificationsIn;
		    DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.Pin;
		    // Builds the columns and filter buttons, fills the day combo and queues today's log
		    // for a delayed load.
		    SetupControl();
            closeButton.Visible = false;
		    // With index 0 selected, FormatAndCheckRecordMeetsFilterCriteria applies no instrument
		    // filter, since it tests SelectedIndex > 0.
		    toolstripInstrumentCombo.SelectedIndex = 0;
            // Registers NotificationOnIdle with the idle scheduler, so the load queued by
            // SetupControl is started and later finished on the UI thread.
            Utils.MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0,0,1), NotificationOnIdle);
            // DaySelectionChanged ignores index 0, the "today" entry, so this selection opens no
            // dialog.
            fileDayCombo.SelectedIndex = 0;
            PrepNotificationControl();
		}

	    /// <summary>
	    /// Turns data column 0, the notification code, into a hyperlink whose clicks go to
	    /// ListViewMouseClick.
	    /// </summary>
	    private void PrepNotificationControl()
		{
		    listView.HasHyperLinkColumn = true;
            listView.HyperLinkClick = new MouseEventHandler(ListViewMouseClick);
            listView.HyperLinkColumnID = 0;
        }

        /// <summary>
        /// On a left click, finds the header under the mouse and continues only when its data
        /// column is the hyperlink column; it then opens help for that record's code and falls back
        /// to the main help when no matching help page can be opened.
        /// </summary>
        private void ListViewMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The X part of the mouse-over coordinate is a header index, so it is
                // range-checked against the header list before use.
                int col = listView.GetMouseOverCoord().X;
                if (col >= 0 && col < listView.LightHeaders.Count)
                {
                    LightListViewHeader header = listView.LightHeaders[col] as LightListViewHeader;
                    if (header != null && header.DataColumnNumber == listView.HyperLinkColumnID)
                    {
                        // Selecting the clicked cell first is needed because OpenSpecificHelp
                        // reads the record from SelectedRowObject, not from the mouse position.
                        listView.SelectRowColumn(new Point(e.X, e.Y));
                        LightListViewNotifyRecord LLVRecord = listView.SelectedRowObject() as LightListViewNotifyRecord;
                        if (LLVRecord != null)
                        {
	                        if (!OpenSpecificHelp())
	                        {
		                        OpenMainHelp();
	                        }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set only by the full constructor; used in the registry lookup in AddNotificationRecord,
        /// in the new-log header text and as the prefix of daily log file names.
        /// </summary>
        protected string ApplicationName { get; private set; }

        /// <summary>
        /// Passed to PrintToPDF when saving as PDF and to each NotificationDialog this control
        /// opens.
        /// </summary>
        public Common.PublicInterfaces.Utils.Interfaces.IPdfPrinter PdfPrinter { get; set; }

        /// <summary>
        /// Aborting here stops DelayLoadFiles from going on writing into a list that belongs to a
        /// disposed control.
        /// </summary>
        private void NotificationControl_Disposed(object sender, EventArgs e)
        {
            if (_delayLoadThread != null && _delayLoadThread.IsAlive)
            {
                _delayLoadThread.Abort();
                _delayLoadThread = null;
            }
        }

        /// <summary>
        /// A new instrument choice changes which rows pass the filter, so every row's visibility is
        /// recomputed.
        /// </summary>
        private void ToolstripInstrumentComboSelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshList();
        }

		/// <summary>
		/// Enables print and print preview while this control is active; it returns true only for
		/// those two commands, so any other command is left for the caller to handle.
		/// </summary>
		public override bool TweakMenuItem(Utils.MenuItemWrapper mi)
		{
			bool cmdHandled = false;

			switch (mi.MenuCmd)
			{
				case "FilePrint":
				case "FilePrintPreview":
					mi.Enabled = true;
					cmdHandled = true;
					break;
			}

			return cmdHandled;
		}

		/// <summary>
		/// Sends print and print preview to the list view and returns false for any other command,
		/// so the caller can pass it on.
		/// </summary>
		public override bool HandleCmd(Utils.MenuItemWrapper mi)
		{
			bool cmdHandled = false;

			switch (mi.MenuCmd)
			{
				case "FilePrint":
					cmdHandled = true;
					listView.Print(true);
					break;
				case "FilePrintPreview":
					cmdHandled = true;
					listView.PrintPreview();
					break;
			}

			return cmdHandled;
		}

		/// <summary>
		/// Builds a read-only viewer: the day selector, clear, load and add-note buttons are
		/// hidden, and no log folder or idle handler is set up, so SetupControl calls
		/// LoadFileByName with a null name, for which File.Exists returns false.
		/// </summary>
		public NotificationControl(bool queryView)
			:base(KeyStr)
		{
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
		/// With no log folder set, SetupControl builds no day list and loads no file; the clear
		/// button is shown.
		/// </summary>
		public NotificationControl() 
			:base(KeyStr)
		{
			SetupControl();
            clearListButton.Visible = true;
            toolstripInstrumentCombo.SelectedIndex = 0;
			PrepNotificationControl();
		}

		private void DisplayHtml(object sender, EventArgs e)
		{
			listView.ViewInHtml();
		}

		private void SaveList(object sender, EventArgs e)
		{
			SaveToFile();
		}

		/// <summary>
		/// Reports true while no user column exists yet; setting it before SetupControl has built
		/// the columns has no effect.
		/// </summary>
		public bool ShowUserNames
		{
			get { return _userNameHeader == null || _userNameHeader.Visible; }
			set
			{
				if (_userNameHeader != null)
				{
				    _userNameHeader.Visible = value;
				}
			}
		}

		/// <summary>
		/// Only prepares the load: it freezes painting to a bitmap that shows the "loading" text,
		/// suspends layout, clears the list and stores the names; the reading starts on the next
		/// NotificationOnIdle, and ResumeLightListLayout undoes the freeze and the suspends.
		/// </summary>
		public void DelayLoadFileByName(string[] fileNames)
		{
			Image image;
			// A 100 by 100 bitmap holding the loading text, drawn in the list's font, is shown in
			// place of the rows while they are being filled.
			image = new Bitmap(100, 100);
			using (Graphics g = Graphics.FromImage(image))
			{
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                g.DrawString(Properties.Resources.NotificationControl_DelayLoadFileByName_loading____________________, listView.Font, SystemBrushes.WindowText, new PointF(0, 0));
			}
			listView.FrozenView = image;
			listView.LockPaintingToImage = true;
			filterTypeStrip.SuspendLayout();
			listView.SuspendLayout();
			// Clearing here also resets the type-button counts, so counts left from an earlier
			// list do not carry over.
			ClearList();
			_delayLoadedFileNames = fileNames;
		}

		/// <summary>
		/// Works as a two-step state machine on each idle call: when file names are queued and no
		/// thread exists it starts one; once that thread has stopped it ends the load on the UI
		/// thread; while the thread is running it does nothing.
		/// </summary>
		public void NotificationOnIdle(object sender, EventArgs e)
		{
		    if (_delayLoadedFileNames != null && _delayLoadedFileNames.Length > 0 && !String.IsNullOrEmpty(_delayLoadedFileNames[0]))	
		    {						
		        if (_delayLoadThread == null)
		        {
		            listView.ClearList();
                    progressBarDelayLoad.Visible = true;
		            // The thread runs DelayLoadFiles at highest priority, which reads
		            // _delayLoadedFileNames as it stands when the thread starts.
		            _delayLoadThread = new Thread(DelayLoadFiles) { Priority = ThreadPriority.Highest };
		            _delayLoadThread.Start();
		        }
		        else if (_delayLoadThread.ThreadState == System.Threading.ThreadState.Stopped)
		        {
                    progressBarDelayLoad.Visible = false;
		            // Clearing the queue first makes later idle calls skip both branches until
		            // DelayLoadFileByName queues new files.
		            _delayLoadedFileNames = null;
		            ResumeLightListLayout();
		            // Rows were added straight to the data list, so a sort update is forced to
		            // order them.
		            listView.ForceSortUpdate();
		            _delayLoadThread = null;
		        }
		    }
		}

        /// <summary>
        /// Called from the load thread after each record; BeginInvoke posts the update to the UI
        /// thread without waiting for it.
        /// </summary>
        private void UpdateProgressOfDelayLoad(long currentState, long endState)
        {
            if (progressBarDelayLoad.InvokeRequired)
            {
                UpdateProgressOfDelayLoadCallback cb = new UpdateProgressOfDelayLoadCallback(UpdateProgressOfDelayLoad);
                progressBarDelayLoad.BeginInvoke(cb, currentState, endState);
            }
            else
            {
                // Multiplying before dividing keeps the integer percentage exact, e.g. 2500 of
                // 10000 bytes gives 250000 / 10000 = 25.
                progressBarDelayLoad.Value = (int)((currentState * 100) / endState);
            }
        }

        /// <summary>
        /// Runs on the background thread started by NotificationOnIdle; each existing file is read
        /// record by record and every record goes through AddNotificationRecordNoUpdate, which
        /// touches only the data list, so no control calls are needed during the read.
        /// </summary>
        private void DelayLoadFiles()
        {
            try
            {
                foreach (string fileName in _delayLoadedFileNames)
                {
                    if (File.Exists(fileName))
                    {
                        bool corrupt = false;

                        using Stream myStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        // Normally 0 here, because each file resets the offset after it has been
                        // read, so every file is read from its start.
                        myStream.Position = _fileBytesRead;
                        _lastLogFileWrite = File.GetLastWriteTimeUtc(fileName);
                        while (myStream.Length > myStream.Position)
                        {
                            NotifyRecord rec = new NotifyRecord();
                            // A record that cannot be read ends this file and marks it corrupt;
                            // records read before it have already been added.
                            if (rec.ReadDataFromFileStream(myStream))
                            {
                                AddNotificationRecordNoUpdate(rec);
                            }
                            else
                            {
                                corrupt = true;
                                break;
                            }
                            UpdateProgressOfDelayLoad(myStream.Position, myStream.Length);
                        }
                        // The offset is set to the length and then reset to 0, so the next file in
                        // the list starts at byte 0.
                        _fileBytesRead = myStream.Length;
                        myStream.Close();
                        _fileBytesRead = 0;

                        if (corrupt)
                        {
                            // The corrupt file is renamed by adding ".Corrupt"; if a file with
                            // that name already exists, the original is deleted instead.
                            string movedFileName = fileName + ".Corrupt";
                            bool deletedFile = true;
                            if (!File.Exists(movedFileName))
                            {
                                try
                                {
                                    File.Move(fileName, movedFileName);
                                    Utils.MainAppNotify.NotifyDialog(NotificationLevel.Critical, (ushort)Common.PublicInterfaces.PublicErrorStringCode.LogFileCorruptedUnableToRead,
                                        String.Format(Properties.Resources.NotificationFailureMovedDescription, movedFileName), null, false, false);
                                    // deletedFile becomes false only when the renamed file is
                                    // seen, so the "deleted" message below is sent only when no
                                    // renamed copy exists.
                                    if (File.Exists(movedFileName))
                                        deletedFile = false;
                                    // Drops every record read so far in this load, including those
                                    // from earlier files in the same list.
                                    _notificationData.Clear();

                                }
                                catch
                                {
                                    // If the rename or the dialog throws, the original file is
                                    // deleted.
                                    File.Delete(fileName);
                                }
                            }
                            else
                            {
                                File.Delete(fileName);
                            }

                            if (deletedFile)
                            {
                                Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Critical, (ushort)Common.PublicInterfaces.PublicErrorStringCode.LogFileCorruptedDeleted, 
                                    Properties.Resources.NotificationFailureDeletedDescription, null, false);
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch (Exception ex)
            {
            }
        }

		/// <summary>
		/// Ends the state set up by DelayLoadFileByName: painting is unfrozen, the two layout
		/// suspends are resumed, and RefreshList applies the filters and counts to the rows added
		/// by the load thread.
		/// </summary>
		private void ResumeLightListLayout()
		{
			if (InvokeRequired)
			{
				ResumeLightListLayoutCallback cb = new ResumeLightListLayoutCallback(ResumeLightListLayout);
				BeginInvoke(cb);
			}
			else
			{
			    listView.LockPaintingToImage = false;
			    listView.ResumeLayout();
			    filterTypeStrip.ResumeLayout();
				RefreshList();
			}
		}

		/// <summary>
		/// Loads a file only into an empty list; the update timer is dropped and the offset and
		/// last-write time are reset, so the whole file is read from byte 0.
		/// </summary>
		private void LoadFileByName(string fileName)
		{
			if (File.Exists(fileName))
			{
				if (listView.LightData == null ||
					listView.LightData.Count < 1)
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
					// Reads on the UI thread, so each record goes through AddNotificationRecord
					// with writing and the day check turned off.
					ReadNotificationsFromFile(fileName);
					listView.ResumeLayout();
					filterTypeStrip.ResumeLayout();
				}
			}
		}

		/// <summary>
		/// Saves the list in a format picked by the extension of the chosen name, e.g. "Run.CSV" is
		/// lowered to ".csv" and written as CSV, and "notes.txt" matches no format, so it becomes
		/// "notes.txt.tlog" in the native format.
		/// </summary>
		private void SaveToFile()
		{
            using (var sfileDlg = DialogWrapper.CreateFromCommonDialog(new SaveFileDialog
					{
						DefaultExt = NotifyRecord.LifelineFileExtension,
						FileName = "UserLog",
						Filter = "Trios Log File (*.tlog)|*.tlog|Xml File (*.xml)|*.xml|Html File (*.htm)|*.htm|Comma Delimited File (*.csv)|*.csv|PDF File (*.pdf)|*.pdf|All Files|*.*",
						Title = Properties.Resources.SaveDisplayLogAs,
						RestoreDirectory = false,
						InitialDirectory = _notificationLogFilePath
					}))
			{
			    // Returns the dialog result together with the chosen file name as a tuple.
			    var (result, filename) = sfileDlg.ShowDialog(Utils.MainApp.App.MainForm, (res, dlg) => dlg.FileName, 
			                                                 () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
			                                                                                                  .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>()
			                                                                                                  .CommonComponents_UI_NotificationControl_GetFileName());

			    if (DialogResult.OK == result)
			    {
			        try
			        {
			            // An existing file is deleted before saving; when the delete throws, a
			            // message asks for another name and nothing is saved.
			            if (File.Exists(filename))
			                File.Delete(filename);
			        }
			        catch
			        {
			            Utils.TAMessageBox.Show(this, 
			                                    Properties.Resources.NotificationControl_SaveToFile_Unable_to_Save_Log_File, 
			                                    Properties.Resources.NotificationControl_SaveToFile_The_file_you_selected_to_save_as_is_locked_or_corrupt__please_choose_another_filename_to_save_as_, 
			                                    MessageBoxIcon.Error,
			                                    Properties.Resources.NotificationControl_SaveToFile_This_file_might_be_locked_or_being_used_by_another_application__please_choose_another_name_);
			            return;
			        }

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
			            // Any extension other than the four above gets the native one appended.
			            if (!filename.ToLower().EndsWith(".tlog"))
			                filename += ".tlog";
			            listView.SaveDataToTLGFile(filename);
			        }

			        // The message shows the final name, including any extension added above.
			        Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Information, (ushort)Common.PublicInterfaces.PublicErrorStringCode.Info_NotificationFileSaveSuccessful,
			                                           String.Format(Properties.Resources.NotifySavedNotificationFile, filename), null, false);
			    }
			}
		}

		/// <summary>
		/// After clearing, the button hides itself; AddNotificationRecord shows it again only when
		/// the load button is visible.
		/// </summary>
		private void ClearListButtonClick(object sender, EventArgs e)
		{
			if (listView.RowCount > 0)
				ClearList();

			clearListButton.Visible = false;
		}

		/// <summary>
		/// Called by every constructor before anything else uses listView; the order matters,
		/// because the columns must exist before _userNameHeader is taken, and the filter buttons
		/// must be in place before any row is filtered.
		/// </summary>
		private void SetupControl()
		{
			DockSize = new System.Drawing.Size(200, 200);
			Title = Properties.Resources.NotificationControl_SetupControl_Log;
			ImageName = "scroll_information";

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The fourth argument is the data column each header shows; the last two headers show
			// data columns 8 (machine ID) and 9 (user ID), which RefreshList and the instrument
			// filter read as column 8.
			listView.AddColumn(Properties.Resources.NotificationControl_SetupControl_Code, 80, true, 0, LightListViewControl.IntComparer, LightListViewControl.IntFormat, StringAlignment.Near, StringAlignment.Near);
			listView.AddColumn(Properties.Resources.NotificationControl_SetupControl_Log_Time, 130, true, 1, LightListViewControl.TimeComparer, LightListViewControl.TimeFormatMilliseconds, StringAlignment.Near, StringAlignment.Near);
			listView.AddColumn(Properties.Resources.NotificationControl_SetupControl_Time_Elapsed, 130, false, 2, LightListViewControl.TimeSpanComparer, LightListViewControl.TimeSpanFormat, StringAlignment.Near, StringAlignment.Near);
			listView.AddColumn(Properties.Resources.NotificationControl_SetupControl_Description, 500, true, 3, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
            listView.AddColumn(Properties.Resources.NotificationControl_SetupControl_Machine_ID, 100, true, 8, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
            listView.AddColumn(Properties.Resources.NotificationControl_SetupControl_User_ID, 100, true, 9, LightListViewControl.StringComparer, LightListViewControl.StringFormat, StringAlignment.Near, StringAlignment.Near);
            // The header just added is the user ID column, which ShowUserNames controls.
            _userNameHeader = (LightListViewHeader)listView.LightHeaders[listView.LightHeaders.Count - 1];

			listView.ColumnsSizable = true;
			listView.ColumnsSortable = true;
			// From here on, adding to _notificationData adds to the list view's own data.
			_notificationData = listView.LightData;

			listView.ColumnSorted = -2;

			listView.AlternateDataColor = true;
			listView.ColumnsRearrangable = true;

			SetupDefaultFilterButtons();

			clearListButton.Click += ClearListButtonClick;

			// With a log folder, today's file is not loaded here but left to
			// LoadTodaysNotifications; without one, LoadFileByName gets the null name and loads
			// nothing.
			string defaultFile = _notificationLogFileName;
            if (_notificationLogFilePath != null)
                defaultFile = GetFullDailyFileName();
            else
			    LoadFileByName(_notificationLogFileName);

            fileDayCombo.Items.Clear();
            // Index 0 is always the "today" entry; older days follow in the order given by
            // SortNotifyFileNames.
            fileDayCombo.Items.Add(Properties.Resources.TodayStringForCombo);
            if (_notificationLogFilePath != null && Directory.Exists(_notificationLogFilePath))
            {
                string[] files = Directory.GetFiles(_notificationLogFilePath, "*" + NotifyRecord.LifelineFileExtension);
                IComparer comp = new SortNotifyFileNames();
                Array.Sort(files, comp);
                foreach (string file in files)
                {
                    // Skips today's file, which the first entry already stands for, and any name
                    // without a hyphen.
                    if (defaultFile != file && file.Contains("-"))
                    {
                        const string extension = NotifyRecord.LifelineFileExtension;
                        // Removes the extension and splits on '-': for a path with no other
                        // hyphens ending in "App-03-14-2024" plus the extension, the parts are the
                        // prefix, "03", "14" and "2024", which give the entry "03/14/2024".
                        string[] dateParts = file.Substring(0, file.LastIndexOf(extension, StringComparison.Ordinal)).Split('-');
                        if (dateParts.Length == 4)
                        {
                            fileDayCombo.Items.Add(dateParts[1] + "/" + dateParts[2] + "/" + dateParts[3]);
                        }
                    }
                }
                fileDayCombo.SelectedIndex = 0;
                // Queues today's file for the background load started by NotificationOnIdle.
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
	    /// Reads the NotificationIDs resource as '|'-separated entries of the form name:iconKey,
	    /// and builds one type button per entry, inserted at the same index as its type number,
	    /// which FormatAndCheckRecordMeetsFilterCriteria depends on when it looks up a button by
	    /// type.
	    /// </summary>
	    private void AddNotificationTypeButtons()
        {
            string names = Properties.Resources.NotificationIDs;
            string[] tokens = names.Split('|');

            for (int i = 0; i < tokens.Length; i++)
            {
                string token = tokens[i];
                string[] notificationTypeNames = token.Split(':');

                ToolStripButton customButton = new ToolStripButton();
                customButton.Click += FilterButtonClick;
                // Only buttons with index 4 and above start checked, so records of the first four
                // types are hidden until their button is pressed.
                customButton.Checked = i > 3;

                Image icon;
                // An unknown icon key falls back to image 0, both for the icon and for its index.
                if (imageListIcons.Images.ContainsKey(notificationTypeNames[1]))
                {
                    icon = imageListIcons.Images[notificationTypeNames[1]];
                }
                else
                {
                    icon = imageListIcons.Images[0];
                }
                int iconIndex = imageListIcons.Images.IndexOfKey(notificationTypeNames[1]);
                if (iconIndex == -1)
                    iconIndex = 0;

                // The filter is not stored here; later code reaches it only through each button's
                // Tag, and FieldNumber -1 marks it as a type filter whose value is its index.
                CustomFilter filter = new CustomFilter(customButton, notificationTypeNames[0], -1, OpCode.Equals, i.ToString(), icon, iconIndex, Color.Empty, true);
                filterTypeStrip.Items.Insert(i, customButton);
            }
		}

		private void FilterButtonClick(object sender, EventArgs e)
        {
            RefreshList();
        }

		/// <summary>
		/// Stops the load thread before closing the hosting form, if one exists.
		/// </summary>
		private void Close(object sender, EventArgs e)
		{
			Form parentForm = FindForm();
			if (parentForm != null)
			{
				StopLoadThread();
				parentForm.Close();
			}
		}

		/// <summary>
		/// Aborts the load thread if one exists; NotificationOnIdle will start a new one only for
		/// names queued later.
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
		/// Resets the type counts first because the filter check adds to them for every row; it
		/// then recomputes each row's visibility and adds any new instrument name from data column
		/// 8 to the instrument combo.
		/// </summary>
		private void RefreshList()
		{
			SuspendLayout();
			listView.SuspendLayout();
			filterTypeStrip.SuspendLayout();
			ClearButtonCounts();

			int numRows = listView.RowCount;
			for (int i = 0; i < numRows; i++)
			{
				LightListViewNotifyRecord rec = listView.GetRecord(i) as LightListViewNotifyRecord;
				string instrumentName = rec.GetColumnObjectData(8).ToString();
				// Instrument names are added only once each and only when not empty, so the combo
				// grows as new machines appear in the list.
				if (toolstripInstrumentCombo.ComboBox != null && !string.IsNullOrEmpty(instrumentName) &&
					!toolstripInstrumentCombo.Items.Contains(instrumentName))
					toolstripInstrumentCombo.Items.Add(instrumentName);
				rec.Visible = FormatAndCheckRecordMeetsFilterCriteria(rec);
			}
			filterTypeStrip.ResumeLayout();
			listView.UpdateRowColoring(false);
			listView.ResumeLayout();
			listView.AdjustAndUpdate();
			ResumeLayout();
		}

		/// <summary>
		/// Zeroes the count on each type button's filter; items without a CustomFilter Tag, such as
		/// separators, are skipped.
		/// </summary>
		private void ClearButtonCounts()
		{
			foreach (ToolStripItem typeButton in filterTypeStrip.Items)
			{
				ToolStripButton typeButt = typeButton as ToolStripButton;
				if (typeButt != null)
				{
					CustomFilter filt = typeButt.Tag as CustomFilter;
					if (filt != null)
						filt.ItemCount = 0;
				}
			}
		}

		/// <summary>
		/// Clears the rows and the per-type counts together, so the counts never describe rows that
		/// are gone.
		/// </summary>
		private void ClearList()
		{
			listView.ClearList();
			ClearButtonCounts();
		}

		/// <summary>
		/// Used by the load thread: the record is added to the data list without filtering, file
		/// writing or any control calls; visibility is set later by RefreshList when the load ends.
		/// </summary>
		public void AddNotificationRecordNoUpdate(NotifyRecord recIn)
		{
			LightListViewNotifyRecord newRec = new LightListViewNotifyRecord(recIn);
			newRec.Visible = true;
			// The icon is found by the enum name of the record's type, with image 0 used when no
			// icon has that key.
			string imageKey = ((NotifyRecord.NotificationType)newRec.notificationType).ToString();
			newRec.ImageIndex = imageListIcons.Images.IndexOfKey(imageKey);
			if (newRec.ImageIndex == -1)
				newRec.ImageIndex = 0;
			if (_firstEntryTime == DateTime.MinValue)
			{
				_firstEntryTime = new DateTime(newRec.timeSent);
				newRec.TimeElapsed = TimeSpan.Zero;
			}
			else
			{
				newRec.TimeElapsed = new TimeSpan(newRec.timeSent - _firstEntryTime.Ticks);
			}
			// Don't add private notifications 
            if (showDebugMessages || (newRec.notificationType > (int)NotifyRecord.NotificationType.Debug))
				_notificationData.Add(newRec);
		}

		/// <summary>
		/// Clears the list on the UI thread; a call from another thread is posted and returns
		/// before the list is cleared.
		/// </summary>
		public void ClearNotificationList()
		{
			if (InvokeRequired)
			{
				ClearNotificationCallback cb = ClearNotificationList;
				BeginInvoke(cb);
			}
			else
			{
				ClearList();
			}
		}

		/// <summary>
		/// Posts itself to the UI thread when needed, then builds the row, optionally writes it to
		/// today's log, adds a header record to a newly started file, mirrors to XML when that
		/// preference is set, and finally adds the row to the view when the filters allow it.
		/// </summary>
		public void AddNotificationRecord(NotifyRecord recIn, bool writeToFile, bool checkSelection, bool async = true)
		{
		    if (InvokeRequired)
		    {
		        AddNotificationRecordCallback cb = AddNotificationRecord;
		        // BeginInvoke returns at once, so a record sent from another thread shows up only
		        // when the UI thread handles the posted call.
		        BeginInvoke(cb, recIn, writeToFile, checkSelection, async);
		    }
		    else
		    {
			    lock (key)
			    {
				    LightListViewNotifyRecord newRec = new LightListViewNotifyRecord(recIn);

				    string imageKey = ((NotifyRecord.NotificationType)newRec.notificationType).ToString();
				    newRec.ImageIndex = imageListIcons.Images.IndexOfKey(imageKey);
				    if (newRec.ImageIndex == -1)
					    newRec.ImageIndex = 0;
				    if (_firstEntryTime == DateTime.MinValue)
				    {
					    _firstEntryTime = new DateTime(newRec.timeSent);
					    newRec.TimeElapsed = TimeSpan.Zero;
				    }
				    else
				    {
					    newRec.TimeElapsed = new TimeSpan(newRec.timeSent - _firstEntryTime.Ticks);
				    }

				    if (writeToFile)
				    {
					    string fileName = GetFullDailyFileName();
					    // Bit of a hack - this lets us indicate that we should be creating a new log file.
					    // This is done by creating a header record (see NotifyVersionInformation()).
					    bool startNewFile = !File.Exists(fileName) && newRec.TimeElapsed != TimeSpan.Zero;
					    
						if (_notifyListBuffer == null)
							_notifyListBuffer = new ArrayList();

					    _notifyListBuffer.Add(newRec);
					    // Walks the buffer from newest to oldest; the first failed write stops the
					    // loop, leaving that record and all older ones for the next call.
					    for (int recNum = _notifyListBuffer.Count - 1; recNum >= 0; --recNum)
					    {
						    LightListViewNotifyRecord pendingRec = _notifyListBuffer[recNum] as LightListViewNotifyRecord;
						    if (pendingRec == null)
						    {
							    // Anything in the buffer that is not a record is removed.
							    _notifyListBuffer.RemoveAt(recNum);
						    }
						    else
						    {
							    if (pendingRec.SaveData(fileName))
							    {
								    _notifyListBuffer.Remove(pendingRec);
								}
							    else
							    {
								    break;
							    }
						    }
					    }

					    // The header is added only once the write above has actually created the
					    // file.
					    if (startNewFile && File.Exists(fileName))
					    {
						    // The build number is read from the application's registry key, trying
						    // the 32-bit view of the registry when the plain key is missing.
						    RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CalroVex\" + ApplicationName);
						    if (rk == null)
						    {
							    rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\CalroVex\" + ApplicationName);
						    }
						    NotifyVersionInformation(newRec, rk);
						    rk?.Dispose();
					    }

					    // When the NotificationsToXML preference is on, the whole list is
					    // rewritten to today's XML file after each written record, and any error
					    // is ignored.
					    if (Utils.MainApp.App is Utils.IDocViewApp && ((Utils.IDocViewApp)Utils.MainApp.App).Settings != null &&
					        (bool)((Utils.IDocViewApp)Utils.MainApp.App).Settings.GetPreferenceValue("NotificationsToXML"))
					    {
						    try
						    {
							    listView.SaveDataToXMLFile(GetFullDailyFileNameXml());
						    }
						    // ReSharper disable once EmptyGeneralCatchClause
						    catch
						    {
						    }
					    }
				    }

				    bool addNotification = true;
				    if (toolStripButtonLoad.Visible)
				    {
					    // trying to read a log... display everything, but don't update the list itself.
					    addNotification = false;
				    }

				    // With checkSelection set, a live record is shown only while the "today" entry
				    // is selected, so an older day's view is not mixed with new records.
				    if (addNotification && (!checkSelection || fileDayCombo.SelectedIndex == 0))
				    {
						// Don't add private notifications 
                        if (showDebugMessages || (newRec.notificationType > (int)NotifyRecord.NotificationType.Debug))
					    {
						    newRec.Visible = FormatAndCheckRecordMeetsFilterCriteria(newRec);
						    listView.AddRowItem(newRec);
							// The clear button follows the load button's visibility after each
							// record that is shown.
							if (Utils.MainApp.App != null)
								clearListButton.Visible = toolStripButtonLoad.Visible;
					    }
				    }
			    }
		    }
		}

		/// <summary>
		/// Builds the header record for a new log: when the running product version equals the
		/// registry build number it uses the shorter text, otherwise it also includes the version
		/// number; a missing or empty build number is replaced by the resource text for a private
		/// build.
		/// </summary>
		private void NotifyVersionInformation(LightListViewNotifyRecord rec, RegistryKey registryKey)
		{
			string protectedBuildString = Properties.Resources.NotificationControl_AddNotificationRecord_Private_Build;
			if (registryKey != null)
			{
			    protectedBuildString = (string)registryKey.GetValue("BuildNumber");
			}
			if (String.IsNullOrEmpty(protectedBuildString))
				protectedBuildString = Properties.Resources.NotificationControl_AddNotificationRecord_Private_Build;

			string buildString = Application.ProductVersion;

			string notificationText;
			if (string.CompareOrdinal(buildString, protectedBuildString) == 0)
			{
				notificationText = string.Format(Properties.Resources.NotifyBuildNewLog1, ApplicationName, 
					Application.ProductVersion);
			}
			else
			{
				notificationText = string.Format(Properties.Resources.NotifyBuildNewLog, ApplicationName, 
					Application.ProductVersion, Utils.TRIOSVersionNumber.ToString());
			}
			// The header takes the machine and user of the record that started the new file, and
			// is written through AddNotificationRecord like any other record.
			NotifyRecord notifyRecord = new NotifyRecord((byte)NotifyRecord.NotificationType.Information, (ushort)PublicErrorStringCode.OperationalBuildVersion, 
                notificationText, 0, Guid.Empty, DateTime.Now, rec.machineID, rec.userID);

			AddNotificationRecord(notifyRecord, true, true);
		}

		/// <summary>
		/// Builds a standard ListViewItem with code, time, elapsed time and message; everything
		/// from the exception marker on is cut off, e.g. "Failed\n#Exception#\nstack" shows as
		/// "Failed".
		/// </summary>
		public ListViewItem CreateLVIFromRecord(NotifyRecord rec)
		{
			TimeSpan elapsed = new TimeSpan(rec.timeSent - _firstEntryTime.Ticks);
			ListViewItem item = new ListViewItem(rec.notificationNumber.ToString(CultureInfo.InvariantCulture), (int)rec.notificationType);
			item.Tag = rec;
			item.SubItems.Add(new ListViewItem.ListViewSubItem(item, new DateTime(rec.timeSent).ToString(CultureInfo.CurrentCulture)));
			item.SubItems.Add(new ListViewItem.ListViewSubItem(item, elapsed.ToString()));
            string msg = rec.message;
            if (msg != null && msg.Contains("\n#Exception#\n"))
            {
                msg = msg.Remove(msg.IndexOf("\n#Exception#\n"));
            }
            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, msg ?? ""));

			return item;
		}

		/// <summary>
		/// Applies three checks in turn, instrument, type button with search text, then custom
		/// filters, and as a side effect adds to the matching filter counts and may set the row's
		/// icon and background; a null record passes.
		/// </summary>
		public bool FormatAndCheckRecordMeetsFilterCriteria(LightListViewNotifyRecord rec)
		{
			bool canView = true;

			if (rec != null)
			{
			    // The instrument filter applies only when an item other than the first is
			    // selected; the record's data column 8 must then equal it exactly.
			    if (toolstripInstrumentCombo != null && toolstripInstrumentCombo.ComboBox != null &&
			        toolstripInstrumentCombo.SelectedIndex > 0 && toolstripInstrumentCombo.SelectedItem != null)
					if (rec.GetColumnObjectData(8).ToString() != toolstripInstrumentCombo.SelectedItem.ToString())
						canView = false;
				if (canView)
					if (rec.notificationType >= 0 &&
						filterTypeStrip.Items.Count > rec.notificationType)
					{
						// Types 13 and above all use the button at index 9, e.g. type 15 is
						// counted and filtered by that button.
						int n = (rec.notificationType >= 13)
									? 9
									: rec.notificationType;
						ToolStripButton typeButton = filterTypeStrip.Items[n] as ToolStripButton;
						if (typeButton.Tag != null)
						{
							CustomFilter typeFilt = typeButton.Tag as CustomFilter;
							// FieldNumber -1 marks a type button; its count rises for each record
							// checked, whether or not the record is then shown.
							if (typeFilt.Clause.FieldNumber == -1)
							{
								typeFilt.ItemCount++;
								if (typeFilt.ToolStripCustomButton.Checked)
								{
									// we check for text Only with level buttons pressed (because this is the case where
									// the entire list is being queried
									string message = rec.message != null ? rec.message.ToLower() : "";

									// The search is case-insensitive and ignores surrounding
									// spaces, e.g. " Heat " matches "heater on"; records with a
									// null message are not hidden by it.
									if (!string.IsNullOrWhiteSpace(toolStripTextBoxSearch.Text) && 
											rec.message != null && !message.Contains(toolStripTextBoxSearch.Text.ToLower().Trim()))
										canView = false;
								}
								else
								{
									canView = false;
								}
							}
						}
					}

				if (canView)
				{
					// For each custom filter the result starts as "not exclusive"; a match or an
					// unchecked button makes it true again, so only a record that fails a checked
					// exclusive filter ends the loop hidden.
					for (int filtInt = 0; filtInt < filterTypeStrip.Items.Count && canView; ++filtInt)
					{
						CustomFilter filt = filterTypeStrip.Items[filtInt].Tag as CustomFilter;
						if (filt != null && filt.Clause.FieldNumber != -1)
						{
							canView = !filt.Exclusive;
							// FieldNumber indexes the header list, and the header's
							// DataColumnNumber then picks the data field whose formatted text is
							// tested.
							LightListViewHeader curHeader = listView.LightHeaders[filt.Clause.FieldNumber] as LightListViewHeader;
							IStringFormatter formatter = null;
							if (curHeader != null)
								formatter = curHeader.StringFormatter;

							if (formatter != null && filt.Clause.MeetsCriteria(formatter.GetString(rec.GetColumnObjectData(curHeader.DataColumnNumber))))
							{
								filt.ItemCount++;
								if (filt.ToolStripCustomButton.Checked)
								{
									if (filt.IconIndex != -1)
										rec.ImageIndex = filt.IconIndex;
									// A checked matching filter can replace the row's icon and
									// background colour, and a later matching filter overrides an
									// earlier one.
									if (filt.LineColor != Color.Empty)
										rec.BackgroundColor = filt.LineColor;
									canView = true;
								}
							    else
							    {
							        canView = true;
							    }
							}
							else if (!filt.ToolStripCustomButton.Checked)
							{
								canView = true;
							}
						}
					}
				}
			}

			return canView;
		}

		/// <summary>
		/// Polls every 5 seconds for new records in today's log.
		/// </summary>
		public void StayUpdated()
		{
			_fileUpdateTimer = new System.Windows.Forms.Timer {Interval = 5000};
			_fileUpdateTimer.Start();
			_fileUpdateTimer.Tick += FileUpdateTimerTick;
		}

	    /// <summary>
	    /// Rereads the file only when its last-write time differs from the one stored at the last
	    /// read; reading starts from _fileBytesRead, so only appended records are added.
	    /// </summary>
	    private void CheckForUpdatesInFile()
	    {
			string fileName = _notificationLogFileName;

            if (_notificationLogFilePath != null)
                fileName = GetFullDailyFileName();


	        if (File.Exists(fileName))
	        {
	            if (_lastLogFileWrite != File.GetLastWriteTimeUtc(fileName))
	            {
	                ReadNotificationsFromFile(fileName);
	                RefreshList();
	            }
	        }
	    }

	    /// <summary>
	    /// The timer is stopped while the check runs, so a slow read cannot lead to nested ticks.
	    /// </summary>
	    private void FileUpdateTimerTick(object sender, EventArgs e)
	    {
	        _fileUpdateTimer.Stop();
	        CheckForUpdatesInFile();
	        _fileUpdateTimer.Start();
	    }

	    /// <summary>
	    /// Reads on the UI thread from the stored offset; each record goes through
	    /// AddNotificationRecord without writing or the day check, and the first unreadable record
	    /// ends the read after an error message.
	    /// </summary>
	    private void ReadNotificationsFromFile(string fileName)
	    {
	        if (File.Exists(fileName))
	        {
	            listView.SuspendLayout();
	            Cursor = Cursors.WaitCursor;
	            try
	            {
	                using Stream myStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
	                myStream.Position = _fileBytesRead;
	                _lastLogFileWrite = File.GetLastWriteTimeUtc(fileName);
	                while (myStream.Length > myStream.Position)
	                {
	                    NotifyRecord rec = new NotifyRecord();
	                    if (rec.ReadDataFromFileStream(myStream))
	                    {
	                        AddNotificationRecord(rec, false, false);
	                    }
	                    else
	                    {
	                        Utils.TAMessageBox.Show(this, Properties.Resources.NotificationFailureTitle, String.Format(Properties.Resources.NotificationFailureMovedDescription, fileName), MessageBoxIcon.Error, Properties.Resources.NotificationFailureHint);
	                        break;
	                    }
	                }
	                // Saving the length means the next read starts after the last byte seen here.
	                _fileBytesRead = myStream.Length;
	                myStream.Close();
	            }
	            finally
	            {
	                Cursor = Cursors.Arrow;
	                listView.ResumeLayout();
	            }
	        }
	    }

	    /// <summary>
	    /// Replaces the query source and shows the instrument-notifications button only when a
	    /// source is set.
	    /// </summary>
	    public void RegisterNotificationsQuerySource(Utils.IQueryNotifications query)
	    {
	        _queryNotifications = query;
	        UpdateQueryButtonVisibility();
	    }


	    public int BitflagsButtonStates
	    {
	        get { return _bitflagsButtonStates; }
	        set { _bitflagsButtonStates = value; }
	    }

	    private void ToggleEveryOtherLineColoring(object sender, EventArgs e)
	    {
	        listView.AlternateDataColor = !listView.AlternateDataColor;
	    }

	    /// <summary>
	    /// Opens a selected older day in its own dialog; index 0 is "today" and -1 is no selection,
	    /// so both do nothing.
	    /// </summary>
	    private void DaySelectionChanged(object sender, EventArgs e)
	    {
            if (fileDayCombo.SelectedIndex != -1 && fileDayCombo.SelectedIndex != 0)
		    {
               string fileName = _notificationLogFileName;

                if (_notificationLogFilePath != null)
                    fileName = GetFullDailyFileName();

				// Turns the entry text back into a file name; when the text does not split into
				// three parts, the name from the lines above is kept.
				fileName = GetFullDailyFileName(fileDayCombo.Items[fileDayCombo.SelectedIndex].ToString(), fileName);
				if (File.Exists(fileName))
                {
			        // The combo is put back on "today" first; the event this fires is ignored,
			        // because index 0 does nothing.
			        fileDayCombo.SelectedIndex = 0;
                    using (var dialog = DialogWrapper.CreateFromForm(new NotificationDialog(new string[] { fileName }, PdfPrinter)))
			            dialog.ShowDialog(Utils.MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
			                                                                                                          .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>()
			                                                                                                          .CommonComponents_UI_NotificationControl_PromptDaySelectionChanged());
                }
		    }
	    }

        /// <summary>
        /// Queues today's log for the background load when the file exists.
        /// </summary>
        private void LoadTodaysNotifications()
        {
            string fileName = _notificationLogFileName;

            if (_notificationLogFilePath != null)
                fileName = GetFullDailyFileName();
            if (File.Exists(fileName))
            {
                DelayLoadFileByName(new string[] { fileName });
            }
        }

	    /// <summary>
	    /// Lets the user pick one or more log files, logs their names joined with " ," and shows
	    /// them all in one NotificationDialog; only the first chosen file is checked for existence.
	    /// </summary>
	    private void LoadButtonClick(object sender, EventArgs e)
	    {
            using (var openFileDlg = DialogWrapper.CreateFromCommonDialog(new OpenFileDialog
	                                                                          {
	                                                                              DefaultExt = NotifyRecord.LifelineFileExtension,
	                                                                              FileName = "UserLog",
	                                                                              Filter = String.Format("Trios Log File (*{0})|*{1}",
	                                                                                                     NotifyRecord.LifelineFileExtension, NotifyRecord.LifelineFileExtension),
	                                                                              Title = Properties.Resources.LoadButtonNotifyTitle,
	                                                                              InitialDirectory = _notificationLogFilePath,
	                                                                              Multiselect = true
	                                                                          }))
	        {
	            var (result, (filename, filenames)) = openFileDlg.ShowDialog(Utils.MainApp.App.MainForm, (res, dlg) => (dlg.FileName, dlg.FileNames), 
	                                                                         () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
	                                                                                                                          .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>()
	                                                                                                                          .CommonComponents_UI_NotificationControl_GetFileNames("UserLog"));
	            if (DialogResult.OK == result)
	            {
	                if (File.Exists(filename))
	                {
	                    string fileList = filename;
	                    if (filenames.Length > 1)
	                    {
	                        for (int i = 1; i < filenames.Length; i++)
	                            fileList = fileList + " ," + filenames[i];
	                    }
	                    Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Information, (ushort)Common.PublicInterfaces.PublicErrorStringCode.Info_NotificationFileLoadSuccessful, 
	                        String.Format(Properties.Resources.NotifyLoadedNotificationFile, fileList), null, false);
	                    using (var dialog = DialogWrapper.CreateFromForm(new NotificationDialog(filenames, PdfPrinter)))
			                dialog.ShowDialog(Utils.MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
			                                                                                                          .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>()
			                                                                                                          .CommonComponents_UI_NotificationControl_PromptLoadedFileSuccess());
	                }
	            }
	        }
	    }

	    /// <summary>
	    /// Tries the notifications-panel help for the current instrument first, then the main help.
	    /// </summary>
	    private void HelpButtonClick(object sender, EventArgs e)
	    {
		    if (!OpenNotificationHelp())
		    {
			    OpenMainHelp();
		    }
	    }

	    /// <summary>
	    /// Sends the "HelpHelp" command to the main application when it accepts commands.
	    /// </summary>
	    private void OpenMainHelp()
	    {
		    if (Utils.MainApp.App is Utils.ICmdConsumer)
		    {
			    ((Utils.ICmdConsumer)Utils.MainApp.App).HandleCmd(new Utils.MenuItemWrapper("HelpHelp"));
		    }
	    }

		/// <summary>
		/// Maps the current instrument type to the family string used to build help paths; it
		/// returns an empty string when the application has no instrument or the type is not
		/// listed, and several high-resolution types share one family.
		/// </summary>
		private string GetInstrumentType()
		{
			string retVal = string.Empty;
			var ihi = Utils.MainApp.App as IHasInstrument;
			var inst = ihi?.Instrument;
			if (inst != null)
			{
				switch (inst.InstrumentType)
				{
                    case InstrumentType.AresG2:
					    retVal = "ARESG2";
					    break;
                    case InstrumentType.AresG3:
						retVal = "ARESG3";
					    break;
				    case InstrumentType.AresRDA:
					    retVal = "ARESRDA";
					    break;
                    case InstrumentType.DMA:
                        retVal = "DMA";
					    break;
				    case InstrumentType.DSC:
					    retVal = "DSC";
					    break;
				    case InstrumentType.SDT:
					    retVal = "SDT";
					    break;
				    case InstrumentType.TGA:
					    retVal = "TGA";
					    break;
				    case InstrumentType.TMA:
					    retVal = "TMA";
					    break;
				    case InstrumentType.RSAG2:
					    retVal = "RSAG2";
					    break;
                    case InstrumentType.HR_DHR:
				    case InstrumentType.HR_DSC:
				    case InstrumentType.HR_QDM:
				    case InstrumentType.HR_TGA:
				    case InstrumentType.HR_VTI:
				    case InstrumentType.HR_VTI_620:
				    case InstrumentType.HR_TGA_620:
                    case InstrumentType.DHR_DSC:
                    case InstrumentType.DHR_VTI:
                    case InstrumentType.DHR_VTI_620:
					    retVal = "HR-DHR";
					    break;
                    case InstrumentType.DSC25:
					    // This family depends on the instrument's type name: "DSC25P" keeps its
					    // own help, and any other name uses the shared family.
					    retVal = inst.InstrumentTypeName == "DSC25P" ? "DSC25P" : "DSC 25 250 2500";
					    break;
                    case InstrumentType.COINCELLDSC:
					    retVal = "Coin Cell DSC";
					    break;
			        case InstrumentType.TGA55:
					    retVal = "TGA 55 550 5500";
					    break;
				    case InstrumentType.SA:
					    retVal = "SA";
					    break;
				    case InstrumentType.TMARH:
					    retVal = "TMA-RH";
					    break;
				    case InstrumentType.SDT2:
					    retVal = "SDT";
					    break;
                    case InstrumentType.ESG:
                        retVal = "ESG";
                        break;
                    case InstrumentType.DCR:
                        retVal = "DCR";
                        break;

                }
			}
			return retVal;
		}

		/// <summary>
		/// Chooses the help file and topic by the selected record's code range, e.g. code 1200 with
		/// family "TGA" falls in 1115–1354, so the TGA help file and its messages topic anchored at
		/// 1200 are opened; when nothing opens, the notifications-panel help is tried.
		/// </summary>
		private bool OpenSpecificHelp()
		{
			LightListViewNotifyRecord LLVRecord = listView.SelectedRowObject() as LightListViewNotifyRecord;
			bool foundRef = false;
			string famType  = GetInstrumentType();
			if (LLVRecord != null && !string.IsNullOrEmpty(famType))
			{
				uint errNum = LLVRecord.notificationNumber;
				// Codes 1000–1011, 2000–2002 and 10000–19999 count as application messages and use
				// the family's own help file and the shared application messages topic.
				bool appMessage = (errNum >= 1000 && errNum <= 1011) || (errNum >= 2000 && errNum <= 2002) ||
				                  (errNum >= 10000 && errNum <= 19999);
				string helpFile;
				string helpTopic;
				if (appMessage)
				{
					string famFolder = famType;
					if (famType == "AR")
						famFolder = "HR-DHR";
					helpFile = famFolder + "\\Trios_Help_" + famType + "_CSH.htm";
					helpTopic = "Error Messages\\Trios_App_Msgs.htm#" + errNum.ToString();
					foundRef = CalroVex.TAHelpFactory.TAHelper.OpenHelpFile(helpFile, helpTopic);
				}
				else if (errNum >= 30001 && errNum <= 33104)
				{
					helpFile = "HR-DHR\\Trios_Help_HR-DHR_CSH.htm";
					helpTopic = "Error Messages\\AR_Msgs.htm#" + errNum.ToString();
					foundRef = CalroVex.TAHelpFactory.TAHelper.OpenHelpFile(helpFile, helpTopic);
				}
				else if (errNum >= 20000 && errNum <= 29999)
				{
					if (famType == "AresG2")
						helpFile = "AresG2\\Trios_Help_ARESG2_CSH.htm";
					else if (famType == "RSAG2")
						helpFile = "RSAG2\\Trios_Help_RSAG2_CSH.htm";
					else
						helpFile = "AresG2\\Trios_Help_ARESG2_CSH.htm";
					helpTopic = "Error Messages\\ARESG2RSAG2_Msgs.htm#" + errNum.ToString();
					foundRef = CalroVex.TAHelpFactory.TAHelper.OpenHelpFile(helpFile, helpTopic);
				}
				else if ((errNum >= 1115 && errNum <= 1354) || (errNum >= 5500 && errNum <= 8500))
				{
					// Families outside the listed ones use the "DSC" help, and coin cell
					// instruments use the shared family of the 25/250/2500 line.
					string dscFamily = "DSC";
					if (famType == "DSC" || famType == "TGA" || famType == "DSC 25 250 2500" ||
					    famType == "TGA 55 550 5500" || famType == "SDT" || famType == "DSC25P")
						dscFamily = famType;
					else if (famType == "Coin Cell DSC")
						dscFamily = "DSC 25 250 2500";
					helpFile = dscFamily + "\\Trios_Help_" + dscFamily + "_CSH.htm";
					helpTopic = "Error Messages\\" + dscFamily + "_Msgs.htm#" + errNum.ToString();
					foundRef = CalroVex.TAHelpFactory.TAHelper.OpenHelpFile(helpFile, helpTopic);
				}
			}
			if (!foundRef)
			{
				foundRef = OpenNotificationHelp();
			}
			return foundRef;
		}

		/// <summary>
		/// Returns false at once when there is no instrument family, so the caller falls back to
		/// the main help.
		/// </summary>
		private bool OpenNotificationHelp()
		{
			string instType = GetInstrumentType();
			if (string.IsNullOrEmpty(instType))
				return false;

			string instFolder = instType;
			if (instType == "AR")
				instFolder = "HR-DHR";
			string helpFile = instFolder + "\\Trios_Help_" + instType + "_CSH.htm";
			return CalroVex.TAHelpFactory.TAHelper.OpenHelpFile(helpFile, "TRIOS Topics\\Using The Notifications Panel.htm");
		}

		/// <summary>
		/// Opens the instrument query form on the registered query source.
		/// </summary>
		private void ButtonInstrumentNotificationsClick(object sender, EventArgs e)
		{
			using (var dialog = DialogWrapper.CreateFromForm(new InstrumentQueryForm(_queryNotifications)))
			    dialog.ShowDialog(Utils.MainApp.App.MainForm, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
			                                                                                                  .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>()
			                                                                                                  .CommonComponents_UI_NotificationControl_PromptButtonInstrumentNotificationsClick());
		}

		/// <summary>
		/// A confirmed note becomes an Information record carrying the current user name, and is
		/// written to the log and shown like any live record.
		/// </summary>
		private void AddNoteClick(object sender, EventArgs e)
		{
            using (var dialog = DialogWrapper.CreateFromForm(new NoteDialog(true)))
            {
			    var (result, noteText) = dialog.ShowDialog(Utils.MainApp.App.MainForm, (res, dlg) => dlg.NoteText, 
			                                               () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
			                                                                                                .Get<ICommon_NotifyControl_ModalDialogDefaultResultProvider>()
			                                                                                                .CommonComponents_UI_NotificationControl_PromptAddNoteClick());
				if (result == DialogResult.OK)
				{
					NotifyRecord notifyRecord = new NotifyRecord((byte)NotifyRecord.NotificationType.Information, (ushort)PublicErrorStringCode.Info_UserAddeTextNotification,
                        noteText, 0, Guid.Empty, DateTime.Now, "", Utils.MainApp.App.GetCurrentUserName());
					AddNotificationRecord(notifyRecord, true, true);
				}
            }
		}

		/// <summary>
		/// Every change to the search text recomputes visibility for all rows.
		/// </summary>
		private void OnSearchTextChanged(object sender, EventArgs e)
		{
			RefreshList();
		}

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
		/// Builds a day's file name from the "MM/DD/YYYY" text of the day combo, e.g. "3/7/2024"
		/// gives the prefix followed by "-03-07-2024.tlog" inside the log folder; placeholder {0}
		/// is not in the format, so null is passed for it, and text that does not split into three
		/// parts returns filename unchanged.
		/// </summary>
		private string GetFullDailyFileName(string date, string filename)
		{
			string[] nameParts = date.Split('/');
			if (nameParts.Length == 3)
			{
				filename = string.Format(GetApplicationDailyFileNameFormat(), null, int.Parse(nameParts[0]), int.Parse(nameParts[1]),
					int.Parse(nameParts[2]));
				return Path.Combine(_notificationLogFilePath, filename);
			}
			return filename;
		}

		/// <summary>
		/// Replaces the fixed prefix of the pattern with ApplicationName; placeholders 1, 2 and 3
		/// take month, day and year, padded to 2, 2 and 4 digits.
		/// </summary>
		private string GetApplicationDailyFileNameFormat()
		{
			return "Trios-{1:D2}-{2:D2}-{3:D4}.tlog".Replace("Trios", ApplicationName);
		}

		private string GetApplicationDailyFileNameXmlFormat()
		{
			return "Trios-{1:D2}-{2:D2}-{3:D4}.xml".Replace("Trios", ApplicationName);
		}

		/// <summary>
		/// 사용중인 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds the image list created by InitializeComponent, so it is disposed
			// only on an explicit Dispose.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotificationControl));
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
            this.listView = new CalroVex.CommonComponents.UI.NotifyListView();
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
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            resources.ApplyResources(this.toolStripTextBoxSearch, "toolStripTextBoxSearch");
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
            // NotificationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "NotificationControl";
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
	}
}
