/*
 * Runs encoder linearization by launching an external helper executable from the application
 * folder, then reading peak and average error from the response file that the helper writes in the
 * instrument folder. PerformCalibration deletes any old response file, suspends background work,
 * disconnects the instrument, registers a one-second idle poll and starts the helper. It then
 * blocks on a ManualResetEvent until the process Exited handler or a poll that finds the file sets
 * it. Both paths read the file under one lock and record any failure in FailReason. The finally
 * block uses FailReason to reconnect, set the display flags and report completion.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	internal class EncoderLinearizationHandler : InstrumentCalibrationBase
	{
		/// <summary>
		/// Status codes that the helper writes on the first line of the response file; 0 means
		/// result values follow.
		/// </summary>
		private enum ErrorCode
		{
			None = 0,
			FailedToConnect = 1,
			BadCommandLine = 2,
			WinSockError = 3,
		}

		/// <summary>
		/// The helper's executable name is also built from this: RunExternalProgram replaces ".RSP"
		/// with ".EXE", giving ARG2ENCLIN.EXE.
		/// </summary>
		private const string ResponseFileName = "ARG2ENCLIN.RSP";
		private const string SettingsKey = "EncoderLinearization";

		/// <summary>
		/// The success code is used only for the completion notification; the others become
		/// FailReason codes.
		/// </summary>
		private const ushort ErrorCodeEncoderLinearizeSuccess = 32012;
		private const ushort ErrorCodeEncoderLinearizeFailedToConnect = 32035;
		private const ushort ErrorCodeEncoderLinearizeBadCommandLine = 32036;
		private const ushort ErrorCodeEncoderLinearizeSocketError = 32037;
		private const ushort ErrorCodeEncoderLinearizeFailDeleteResponseFile = 32039;
		private const ushort ErrorCodeEncoderLinearizeFailCreateDirectory = 32040;
		private const ushort ErrorCodeEncoderLinearizeFailRun = 32041;
		private const ushort ErrorCodeEncoderLinearizeUnknownError = 32042;
		private const ushort ErrorCodeEncoderLinearizeFailReadResponseFile = 32043;

		private static readonly Guid AverageErrorId = ARScalarIds.ARAverageError;
		private static readonly Guid PeakErrorId = ARScalarIds.ARPeakError;
		private static readonly CalibrationScalarDefinition[] DoubleScalars =
													{new CalibrationScalarDefinition(AverageErrorId, null), 
													 new CalibrationScalarDefinition(PeakErrorId, null)};

		/// <summary>
		/// Starts unsignalled; PerformCalibration resets it before each run and waits on it, and
		/// Process_Exited and ReadResponseFileIfExists set it.
		/// </summary>
		private readonly ManualResetEvent _completedEvent = new ManualResetEvent(false);

		/// <summary>
		/// Serializes reading the response file between the Exited handler and idle ticks.
		/// </summary>
		private readonly object _responseLock = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="EncoderLinearizationHandler"/> class.
		/// </summary>
		public EncoderLinearizationHandler(ArInstrument instrument)
			: base(instrument)
		{
			// Registers the two scalars so that AverageError and PeakError can index ScalarPool by
			// their ids.
			AddScalars(DoubleScalars);

			DirectoryName = instrument.InstrumentPath;
			// The response file sits in the instrument path, which is also the helper's working
			// directory.
			ResponseFileFullName = Path.Combine(DirectoryName, ResponseFileName);

			SetShowInitialSettings();
		}

		protected override string CalibrationName
		{
			get
			{
				return ExceptionResources.EncoderLinearizationHandler_CalibrationName_Encoder_linearization;
			}
		}

		protected override CalibrationScalarDefinition[] IntScalarDefinitions
		{
			get
			{
				return null;
			}
		}

		protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
		{
			get
			{
				return DoubleScalars;
			}
		}

		/// <summary>
		/// Gets settings key used to string scalar values
		/// </summary>
		/// <value></value>
		public override string CalibrationSettingsKey
		{
			get
			{
				return SettingsKey;
			}
		}

		protected double AverageError
		{
			get
			{
				return ScalarPool[AverageErrorId].GetDouble();
			}
			set
			{
				ScalarPool[AverageErrorId].SetNumericValue(value);
			}
		}

		protected double PeakError
		{
			get
			{
				return ScalarPool[PeakErrorId].GetDouble();
			}
			set
			{
				ScalarPool[PeakErrorId].SetNumericValue(value);
			}
		}

		public override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState CalibrationRequiredState
		{
			get
			{
				return CalibrationRequiredState.None;
			}
		}

		/// <summary>
		/// Gets DocumentType.
		/// </summary>
		/// <value>The type of the document.</value>
		public override ArInstrumentDocumentType DocumentType
		{
			get
			{
				return ArInstrumentDocumentType.Service;
			}
		}

		/// <summary>
		/// Property: AllowCancel (Get only)
		/// </summary>
		/// <value>True if cancel is allowed.</value>
		public override bool AllowCancel
		{
			get
			{
				// Cancel is refused; PerformCalibration's wait only ends when the event is set.
				return false;
			}
		}

		private string ResponseFileFullName { get; set; }

		private string DirectoryName { get; set; }

		private Process Process { get; set; }

		/// <summary>
		/// Set by ReadResponseFile and true only when the file's contents parsed; Process_Exited
		/// uses it to detect a helper that exited without a readable file.
		/// </summary>
		private bool ResponseFileRead { get; set; }

		/// <summary>
		/// Performs the calibration.
		/// </summary>
		protected override void PerformCalibration()
		{
			// Records whether SuspendBackground ran, so the finally block calls ResumeBackground
			// only in that case.
			var connectionTookPlace = false;
			try
			{
				Process = null;
				ResponseFileRead = false;
				// Cleared here so a signal left over from an earlier run cannot release the wait
				// at once.
				_completedEvent.Reset();

				FailReason = ActualCommsError.NoError;

				ShowStatus(Resources.EncoderLinearizationPerforming);
				ScalarPool[ScalarIds.StatusWhatToDisplay].SetValue(1);
				WhatToDisplay = 64;

				OnCalibrationStarted();

				// Clears the previous run's file so the idle poll cannot report old results; a
				// failure here sets FailReason and skips the helper.
				DeleteResponseFile();

				if (FailReason.IsNoError)
				{
					InstrumentLocal.SuspendBackground(true);
					connectionTookPlace = true;

					InstrumentLocal.Disconnect();

					// Registers OnIdleTick with a one-second interval, so results can be picked up
					// before the Exited event arrives.
					App.IdleScheduler.AddClientForIdleProcessing(5,
						new TimeSpan(0, 0, 1), OnIdleTick);

					// If the helper cannot start, FailReason is set and the wait below is skipped.
					RunExternalProgram();

					if (FailReason.IsNoError)
					{
						// Reset before the helper starts; the wait has no timeout and ends only when
						// the event is set.
						_completedEvent.WaitOne();
					}
				}
			}
			finally
			{
				// Unhooks Exited before disposing so the handler is no longer attached to this
				// run's process.
				if (Process != null)
				{
					Process.Exited -= Process_Exited;
					Process.Dispose();
					Process = null;
				}

				App.IdleScheduler.RemoveClientForIdleProcessing(OnIdleTick);

				// Runs on every path, including when the response file could not be deleted and
				// Disconnect was never called.
				InstrumentLocal.Reconnect();

				if (connectionTookPlace)
					InstrumentLocal.ResumeBackground();

				// Starts from InitialSettings (1); on success it is ORed with 192, giving 193.
				var result = InitialSettings;
				if (FailReason.IsNoError)
				{
					ShowStatus(Resources.EncoderLinearizationCompleted);

					ScalarPool[ScalarIds.StatusWhatToDisplay].SetValue(1);
					result |= 192;

					AddNotificationMessage();
				}

				WhatToDisplay = result;

				OnCalibrationCompleted(FailReason, CalibratingState.Completed);
			}
		}

		private void RunExternalProgram()
		{
			string folder = App.Prefs.ExePath;
			// With ExePath as the folder, this resolves to ARG2ENCLIN.EXE inside it.
			string programPath = Path.Combine(folder, ResponseFileName.Replace(".RSP", ".EXE"));
			// Produces "1 <ConnectionPoint> " with a trailing space, because the second argument
			// is empty.
			string arguments = string.Format(CultureInfo.InvariantCulture, "1 {0} {1}",
				InstrumentLocal.ConnectionPoint, string.Empty);

			ProcessStartInfo info = new ProcessStartInfo(programPath, arguments)
				{CreateNoWindow = true, UseShellExecute = false, WorkingDirectory = DirectoryName};
			try
			{
				// Process.Start may return null, which is treated as the same run failure as a
				// Win32Exception.
				Process = Process.Start(info);
				if (Process == null)
				{
					MakeFailReason(ErrorCodeEncoderLinearizeFailRun,
									Resources.EncoderLinearizationFailRun,
									string.Empty, string.Empty);
				}
				else
				{
					// Exited is raised only when EnableRaisingEvents is true.
					Process.EnableRaisingEvents = true;
					Process.Exited += Process_Exited;
				}
			}
			catch (System.ComponentModel.Win32Exception e)
			{
				MakeFailReason(ErrorCodeEncoderLinearizeFailRun,
								Resources.EncoderLinearizationFailRun,
								e.Message, string.Empty);
			}
		}

		/// <summary>
		/// Raised on a thread-pool thread; makes a final read attempt and always sets the event so
		/// PerformCalibration stops waiting.
		/// </summary>
		private void Process_Exited(object sender, EventArgs e)
		{
			lock (_responseLock)
			{
				ReadResponseFileIfExists();

				// Checking FailReason first keeps a more specific read error from being replaced
				// by the generic run failure.
				if (!ResponseFileRead && FailReason.IsNoError)
				{
					MakeFailReason(ErrorCodeEncoderLinearizeFailRun,
									Resources.EncoderLinearizationFailRun,
									string.Empty, string.Empty);
				}

				_completedEvent.Set();
			}
		}

		private void MakeFailReason(ushort errorCode, string fullMessage, string additionalText1,
									string additionalText2)
		{
			// fullMessage is used as the format string, with the two extra texts as arguments {0}
			// and {1}.
			string message = string.Format(CultureInfo.CurrentCulture, fullMessage,
											additionalText1, additionalText2);

			FailReason = new ActualCommsError(errorCode, message, string.Empty);
		}

		/// <summary>
		/// Adds the notification message.
		/// </summary>
		protected void AddNotificationMessage()
		{
			MainAppNotify.NotifyNoDialog(NotificationLevel.Info,
						ErrorCodeEncoderLinearizeSuccess,
						Resources.EncoderLinearizationCompletedNotification, null, false);
		}

		private void DeleteResponseFile()
		{
			// File.Delete does not throw when the file is missing. When the folder is missing, the
			// response file's parent folder is created instead.
			if (Directory.Exists(DirectoryName))
			{
				try
				{
					File.Delete(ResponseFileFullName);
				}
				catch (IOException e)
				{
					MakeFailReason(ErrorCodeEncoderLinearizeFailDeleteResponseFile,
									Resources.EncoderLinearizationFailDeleteResponseFile,
									e.Message, string.Empty);
				}
				catch (UnauthorizedAccessException e)
				{
					MakeFailReason(ErrorCodeEncoderLinearizeFailDeleteResponseFile,
									Resources.EncoderLinearizationFailDeleteResponseFile,
									e.Message, string.Empty);
				}
			}
			else
			{
				try
				{
					string folder = Path.GetDirectoryName(ResponseFileFullName);
					if (!string.IsNullOrEmpty(folder))
						Directory.CreateDirectory(folder);
				}
				catch (Exception e)
				{
					MakeFailReason(ErrorCodeEncoderLinearizeFailCreateDirectory,
									Resources.EncoderLinearizationFailCreateDirectory,
									DirectoryName, e.Message);
				}
			}
		}

		private void OnIdleTick(object sender, EventArgs e)
		{
			ReadResponseFileIfExists();
		}

		private void ReadResponseFileIfExists()
		{
			// Monitor locks are re-entrant, so this also works when it is called from
			// Process_Exited, which already holds the lock.
			lock (_responseLock)
			{
				if (File.Exists(ResponseFileFullName))
				{
					try
					{
						using (TextReader reader = File.OpenText(ResponseFileFullName))
						{
							ReadResponseFile(reader);
						}
					}
					catch (Exception e)
					{
						MakeFailReason(ErrorCodeEncoderLinearizeFailReadResponseFile,
										Resources.EncoderLinearizationFailReadResponseFile,
										ResponseFileFullName, e.Message);
					}
					finally
					{
						// Set whether the parse succeeded or threw, so any existing file ends the
						// wait.
						_completedEvent.Set();
					}
				}
			}
		}

		private void ReadResponseFile(TextReader reader)
		{
			int intValue;

			bool success = false;
			string errorMessage = string.Empty;
			string lineValue = reader.ReadLine();

			// NumberStyles.None rejects signs and whitespace, so "-1" or " 0" counts as unreadable
			// contents.
			if (int.TryParse(lineValue, NumberStyles.None, CultureInfo.InvariantCulture, out intValue))
			{
				if (intValue == (int)ErrorCode.None)
				{
					reader.ReadLine(); //Unknown
					lineValue = reader.ReadLine();
					double peakError;
					if (double.TryParse(lineValue, NumberStyles.Any, CultureInfo.InvariantCulture,
						out peakError))
					{
						lineValue = reader.ReadLine();
						double averageError;
						if (double.TryParse(lineValue, NumberStyles.Any,
											CultureInfo.InvariantCulture, out averageError))
						{
							success = true;
							PeakError = peakError;
							AverageError = averageError;
						}
					}
				}
				else
				{
					// A nonzero status still counts as a successful read; the code becomes a
					// FailReason below.
					success = true;
					errorMessage = reader.ReadLine();
				}
			}

			if (success)
			{
				if (intValue != (int)ErrorCode.None)
					ConvertErrorCodeToFailReason(intValue, errorMessage);
			}
			else
			{
				MakeFailReason(ErrorCodeEncoderLinearizeFailReadResponseFile,
								Resources.EncoderLinearizationFailReadResponseFile,
								ResponseFileFullName,
								Resources.EncoderLinearizationFailedReadContents);
			}

			// Means the file parsed, not that the calibration succeeded.
			ResponseFileRead = success;
		}

		private void ConvertErrorCodeToFailReason(int errorCode, string errorMessage)
		{
			switch ((ErrorCode)errorCode)
			{
				case ErrorCode.FailedToConnect:
					FailReason = new ActualCommsError(ErrorCodeEncoderLinearizeFailedToConnect,
					Resources.EncoderLinearizationFailedToConnect, string.Empty);
					break;
				case ErrorCode.BadCommandLine:
					FailReason = new ActualCommsError(ErrorCodeEncoderLinearizeBadCommandLine,
					Resources.EncoderLinearizationBadCommandLine, string.Empty);
					break;
				case ErrorCode.WinSockError:
					FailReason = new ActualCommsError(ErrorCodeEncoderLinearizeSocketError,
						Resources.EncoderLinearizationSocketError, string.Empty);
					break;
				// An unlisted status such as 7 produces the unknown-error message with "7" and the
				// helper's message line.
				default:
					MakeFailReason(ErrorCodeEncoderLinearizeUnknownError,
									Resources.EncoderLinearizationUnknownError,
									errorCode.ToString(CultureInfo.InvariantCulture),
									errorMessage);
					break;
			}
		}

		#region Overriden Calibration methods
		/// <summary>
		/// Accept current the calibration.
		/// </summary>
		public override void Accept()
		{
			// Restores the initial display flag and reports Idle with no error.
			SetShowInitialSettings();

			OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Idle);
		}

		private void SetShowInitialSettings()
		{
			WhatToDisplay = InitialSettings;
		}

		private static int InitialSettings
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Disconnects the instrument.
		/// </summary>
		/// <remarks>
		/// We don't connect anything at this point so we disable the normal behavior of CalibrationBase
		/// </remarks>
		protected override void Disconnect()
		{
		}
		#endregion Overriden Calibration methods
	}
}
