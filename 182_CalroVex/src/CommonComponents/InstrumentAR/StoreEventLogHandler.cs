using System;
using System.Globalization;
using System.IO;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>
	/// Class implementation of the reading the event log and storing it
	/// </summary>
	internal class StoreEventLogHandler : IStoreEventLog, IActivityHandler, IDisposable
	{
		private const string LogsSubDirectory = "Logs";
		private readonly ArInstrument _instrument;
		private MultiLineComms _commsRequest;
		private StoreEventLogState _status;
		private readonly AutoResetEvent _finishedEvent = new AutoResetEvent(false);

		public StoreEventLogHandler(ArInstrument instrument)
		{
			// The log folder is per user and per instrument type, and is created on construction
			// so the save dialog and writer can use it.
			var dir = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.UserSpecific, instrument.InstrumentTypeName,
				LogsSubDirectory);
			if (!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}
			// The default file name embeds the serial number, formatted invariantly so it does not
			// vary with the user's culture.
			FileName = Path.Combine(dir, string.Format(CultureInfo.InvariantCulture, Resources.EventLogFileName, instrument.SerialNumber));
			_instrument = instrument;
			FailReason = ActualCommsError.NoError;
		}

		public string FileName { get; set; }

		/// <summary>
		/// Gets the status of the activity
		/// </summary>
		public StoreEventLogState Status
		{
			get { return _status; }
			private set
			{
				if (_status != value)
				{
					_status = value;
					OnActivityStateChanged();
				}
			}
		}

		/// <summary>
		/// Prompts the user for the file name
		/// </summary>
		public bool PromptFileName()
		{
			using (var wrapper = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(new System.Windows.Forms.SaveFileDialog()))
			{
				var fileName = FileName;
				// An empty current file name leaves the dialog's initial folder unset.
				var initialDir = string.IsNullOrEmpty(fileName) ? null : System.IO.Path.GetDirectoryName(fileName);
				var (result, file) = wrapper.ShowDialog(
					dialog => {
						dialog.FileName = System.IO.Path.GetFileName(fileName);
						dialog.InitialDirectory = initialDir;
						dialog.Filter = Resources.TextFileSaveAsFilter;
						dialog.FilterIndex = 0;
						dialog.RestoreDirectory = true;
					},
					(res, dlg) => dlg.FileName,
                    () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_StoreEventLogHandler_PromptFileName(fileName));
				// Only OK replaces FileName; a cancelled dialog leaves the previous path in place.
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					FileName = file;
					return true;
				}
				return false;
			}
		}

		public bool IsIdle { get { return _status == StoreEventLogState.Idle; } }
		public bool IsRunning { get { return _status == StoreEventLogState.Reading || _status == StoreEventLogState.Storing; } }
		public bool IsCompletedSuccessfully { get { return _status == StoreEventLogState.Completed && !IsFailed; } }
		public bool IsWaitingForAccept { get { return false; } }
		public bool IsAborted { get { return _instrument.UserAborted; } }
		public bool IsFailed { get { return !FailReason.IsNoError; } }
		public bool IsCompleted { get { return _status == StoreEventLogState.Completed; } }
		public virtual bool IsWaitingForMsgAck { get; set; }
		public IInstrumentAr Instrument { get { return _instrument; } }
		public ActualCommsError FailReason { get; private set; }
		public DateTime TimeStarted { get; private set; }

		/// <summary>
		/// AllowCancel specifies if the activity can be cancelled.
		/// </summary>
		public bool AllowCancel
		{
			get { return true; }
		}

		/// <summary>
		/// Event notification that the state has changed
		/// </summary>
		public event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;

		/// <summary>
		/// Kickoff the activity.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Does the activity.
		/// </summary>
		public void Perform()
		{
            // Abort state lives on the instrument and is shared, so a stale abort would otherwise
            // end this read at once.
            _instrument.UserAborted = false; // clear any pressed-but-not-yet-handled abort
            string command = SupportTimeStampedEventLog() ? GetEventLogCommand(0): GetEventLogCommand();

            Status = StoreEventLogState.Reading;
			_commsRequest = new MultiLineComms(command, CommsRequestFlags.ForceCommsAsRequired, _instrument)
				{ TerminatingString = "*END*" };
			TimeStarted = DateTime.UtcNow;
			Thread t = new Thread(ReadEventLog) { Name = "AR Store Event Log"};
			t.Start();
			// The calling thread blocks until ReadEventLog signals completion, even on failure,
			// because its finally block always sets the event.
			_finishedEvent.WaitOne();
			// Nothing is written to the file when the read fails; the status still moves to
			// Completed.
			if (FailReason.IsNoError)
			{
				Status = StoreEventLogState.Storing;
				StoreToFile();
			}
			Status = StoreEventLogState.Completed;
		}

		private const int _earliestLogIndex = 10;

		/// <summary>
		/// Performs a sequence of commands to get and store every item in the event log
		/// </summary>
		public void PerformAll()
		{
			// Instruments without indexed log support fall back to a single unindexed read.
			if (!SupportTimeStampedEventLog())
				Perform();
			else
			{
				var writer = new StreamWriter(FileName);
				TimeStarted = DateTime.UtcNow;

				// Indexes run from 10 down to 0, so entries are appended oldest first; the loop
				// stops at the first failed read or write.
				for (int i = _earliestLogIndex; i >= 0 && FailReason.IsNoError; i--)
				{
					PerformN(i, writer);
				}
				writer.Close();
				Status = StoreEventLogState.Completed;
			}
		}

		/// <summary>
		/// Cancels the activity.
		///
		/// Allows the activity to exit its Perform method in a controlled
		/// manner. A call to IsAborted should return true after this call has
		/// been issued.
		/// </summary>
		public void Cancel()
		{
			_instrument.UserAborted = true;
		}

		/// <summary>
		/// Reads the actual log
		/// </summary>
		private void ReadEventLog()
		{
			try
			{
				// Exceptions are turned into a failure reason because this runs on a worker
				// thread, where an unhandled exception would end the process.
				FailReason = _commsRequest.Request();
			}
			catch (Exception e)
			{
				FailReason = new ActualCommsError((ushort)ArCommsErrorCode.StoringEventLogFailed, Resources.ReadEventLogFailed, "");
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, (ushort)ArCommsErrorCode.StoringEventLogFailed, Resources.ReadEventLogFailed, e);
			}
			finally
			{
				_finishedEvent.Set();
			}
		}

		/// <summary>
		/// Reports activity state change for the activity.
		/// </summary>
		private void OnActivityStateChanged()
		{
			EventHandler<ActivityStateChangedEventArgs> activityStateChangedHandler = ActivityStateChanged;
			if (activityStateChangedHandler != null)
			{
				activityStateChangedHandler(this, new ActivityStateChangedEventArgs());
			}
		}

		/// <summary>
		/// Stores the result on a file
		/// </summary>
		private void StoreToFile()
		{
			string failReason = string.Empty;
			try
			{
				// The file is overwritten, not appended, on each single read.
				TextWriter writer = new StreamWriter(FileName);
				writer.WriteLine(Resources.EventLogHeading1, _instrument.SerialNumber);
				// The second heading reuses the first heading format, with the local time in place
				// of the serial number.
				writer.WriteLine(Resources.EventLogHeading1, DateTime.Now.ToString(CultureInfo.CurrentCulture));
				writer.WriteLine(string.Empty);
				writer.WriteLine(string.Empty);
				for (int i = 0; i < _commsRequest.ReplyCount; i++)
				{
					writer.WriteLine(_commsRequest.GetReply(i));
				}
				writer.Close();
			}
			catch (UnauthorizedAccessException ex)
			{
				failReason = ex.Message;
			}
			catch (IOException ex)
			{
				failReason = ex.Message;
			}
            // Only file access and IO errors become failure reasons; other exceptions propagate to
            // the caller.
            if (!string.IsNullOrEmpty(failReason))
			{
		 		FailReason = new ActualCommsError(ArCommsErrorCode.StoreEventLogError, failReason, "");
			}
		}

        /// <summary>
        /// Reads the event log entries for the given index and appends them to the file.
        /// </summary>
        private void PerformN(int n, StreamWriter writer)
        {
            _instrument.UserAborted = false; // clear any pressed-but-not-yet-handled abort
            var command = string.Format("EVENTALL {0}", n);

            Status = StoreEventLogState.Reading;
            _commsRequest = new MultiLineComms(command, CommsRequestFlags.ForceCommsAsRequired, _instrument)
            { TerminatingString = "*END*" };
            Thread t = new Thread(ReadEventLog) { Name = "AR Store Event Log"};
            t.Start();
            _finishedEvent.WaitOne();
            if (FailReason.IsNoError)
            {
                Status = StoreEventLogState.Storing;
                StoreToFile(writer, (n == _earliestLogIndex));
            }
            // Each block returns to Idle, so the overall state only becomes Completed after the
            // last index.
            Status = StoreEventLogState.Idle;
        }

        /// <summary>
        /// Stores the instrument information and result on a file.
        /// </summary>
        private void StoreToFile(StreamWriter writer, bool includeInstInfo = false)
        {
            string failReason = string.Empty;
            try
            {
                if (includeInstInfo)
                    {
                    writer.WriteLine(Resources.EventLogHeading1, _instrument.SerialNumber);
                    writer.WriteLine(Resources.EventLogHeading1, DateTime.Now.ToString(CultureInfo.CurrentCulture));
                    writer.WriteLine(string.Empty);
                    writer.WriteLine(string.Empty);
                }
                for (int i = 0; i < _commsRequest.ReplyCount; i++)
                {
                    writer.WriteLine(_commsRequest.GetReply(i));
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                failReason = ex.Message;
            }
            catch (IOException ex)
            {
                failReason = ex.Message;
            }
            if (!string.IsNullOrEmpty(failReason))
            {
                FailReason = new ActualCommsError(ArCommsErrorCode.StoreEventLogError, failReason, "");
            }
        }

        private string GetEventLogCommand(int n)
        {
            return string.Format("EVENTALL {0}", n);
        }

        private string GetEventLogCommand()
        {
            return "EVENTALL";
        }

        /// <summary>
        /// Checks if the instrument supports the command EVENTALL index
        /// </summary>
        /// <remarks>
        /// On AR instruments, the EVENTALL command will only write the actual event date and 
        /// time when we type the EVEALL command with the index number (i.e. going back sequentially).
        /// This method checks for special model types so that we use one command or the other. 
        /// As time goes on, less instruments will not support this command
        /// </remarks>
        /// <returns>True if found to support this command </returns>
        private bool SupportTimeStampedEventLog()
        {
            // Only these instrument types accept an index after EVENTALL, which returns
            // time-stamped entries.
            return _instrument.InstrumentType == InstrumentType.AR500EX
                    || _instrument.InstrumentType == InstrumentType.AR500G
                    || _instrument.InstrumentType == InstrumentType.AR500V
                    || _instrument.InstrumentType == InstrumentType.DHR;
        }

        #region Implementation of IDisposable

        private bool _alreadyDisposed;

		/// <summary>
		/// Disposal pattern
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposal pattern
		/// </summary>
		/// <param name="isDisposing"></param>
		protected virtual void Dispose(bool isDisposing)
		{
			if (_alreadyDisposed)
				return;
			if (isDisposing)
			{
				if (_finishedEvent != null)
				{
					_finishedEvent.Close();
				}
			}
			_alreadyDisposed = true;
		}

		#endregion
	}
}
