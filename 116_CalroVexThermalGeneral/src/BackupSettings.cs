/*
 * Schedules, runs and restores PostgreSQL dumps of an instrument's database, and keeps
 * per-instrument backup settings in a shared XML file. Settings are keyed by cabinet serial number
 * inside a BackupSettingsWrapper. GetBackupDictionary loads or seeds that file, and a
 * FileSystemWatcher reloads CurrentBackupSettings when the file changes from outside this process.
 * DoBackup checks the schedule derived from NextBackupTime and LastBackupTime, then starts pg_dump
 * asynchronously, and BackupProcessExited moves the dump into place. DoRestore drops six tables
 * with psql and replays a dump, finishing in RestoreProcessExited. Static fields carry file names
 * and flags from each starter to its exit handler, so a second start before the first exits
 * overwrites them.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using MainApp = CalroVex.Utils.MainApp;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;
using MessageCode = CalroVex.ThermalResources.NotificationNumber;

#endregion

namespace CalroVex.ThermalGeneral
{
	/// <summary>
	/// Instance members hold one instrument's schedule and folder. Static members hold process-wide
	/// state: the current settings, the watcher, the machine-wide opt-out and the hand-off fields
	/// for the running backup or restore.
	/// </summary>
	public class BackupSettings
	{
		/// <summary>
		/// Defaults are daily at 1:00 AM into the folder that holds the settings file, creating
		/// that folder if needed. XmlSerializer also uses this constructor, so deserializing each
		/// dictionary entry runs it too.
		/// </summary>
		public BackupSettings()
		{
			BackupThisInstrument = true;
			NoBackupOnThisComputer = false;
			BackupDay = Resources.StringDaily;
			BackupHour = "1:00 AM";
			BackupFolder = Path.GetDirectoryName(SettingFilePath);
			if (BackupFolder != null)
				if (!Directory.Exists(BackupFolder))
					Directory.CreateDirectory(BackupFolder);
			// Every construction replaces the static current settings, including construction
			// during deserialization.
			CurrentBackupSettings = this;
		}
		public BackupSettings(bool backupThis, bool noBackupToComputer, string backupDay, string backupHour, string backupFolder, int backUpDayIndex = 0)
		{
			BackupThisInstrument = backupThis;
			NoBackupOnThisComputer = noBackupToComputer;
			BackupDay = backupDay;
			BackupHour = backupHour;
			BackupFolder = backupFolder;
			BackUpDayIndex = backUpDayIndex;
			CurrentBackupSettings = this;
		}
		/// <summary>
		/// Static, so XmlSerializer does not write it with each entry; it is stored once in
		/// BackupSettingsWrapper.NoBackupOnThisComputer instead.
		/// </summary>
		public static bool NoBackupOnThisComputer { get; set; }
		/// <summary>
		/// Minutes after the scheduled moment during which a scheduled backup may still start, and
		/// during which a weekly schedule still reports today's moment as next.
		/// </summary>
		public const int BackupTryWindow = 10;

		/// <summary>
		/// Hand-off fields: DoRestore and DoBackup set these before starting the external process,
		/// and the matching Exited handler reads them.
		/// </summary>
		private static FileSystemWatcher backupSettingsFilewatcher;
		private static string restoreFileName;
		private static string tempFileName;
		private static string bakFileName;
		private static bool interactiveBackup;
		private static string destBackupFileName;
		/// <summary>
		/// Set to true after a failed rotation of the backup file. This class never sets it back to
		/// false, so later DoBackup calls return at once.
		/// </summary>
		private static bool backupFileAccessError;

		[XmlIgnore]
		public static FileSystemWatcher BackupSettingsFileWatcher
		{
			get
			{
				// Created lazily and watches only LastWrite changes of the settings file itself,
				// not subdirectories.
				if (backupSettingsFilewatcher == null)
				{
					backupSettingsFilewatcher = new FileSystemWatcher
					{
						Path = Path.GetDirectoryName(SettingFilePath)
					};
					if (Path.GetFileName(SettingFilePath) != null) backupSettingsFilewatcher.Filter = Path.GetFileName(SettingFilePath);
					backupSettingsFilewatcher.NotifyFilter = NotifyFilters.LastWrite;
					backupSettingsFilewatcher.IncludeSubdirectories = false;
					backupSettingsFilewatcher.EnableRaisingEvents = true;
				}

				return backupSettingsFilewatcher;
			}
		}

		[XmlIgnore]
		public static BackupSettings CurrentBackupSettings { get; set; }
		[XmlIgnore]
		public static bool ChangedByLocalProcess { get; set; }

		[Localizable(false)]
		private static string settingFilePath;
		[XmlIgnore]
		public static string SettingFilePath
		{
			get
			{
				// The path is stored before BackupSettingsFileWatcher is touched. The watcher's
				// getter reads SettingFilePath again, and the stored value stops that nested call
				// from re-entering this branch. Handlers are therefore attached only once.
				if (string.IsNullOrEmpty(settingFilePath))
				{
					settingFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + 
						@"\CalroVex\TRIOS\ThermalDBbackups\BackupSettings.xml";
					string folder = Path.GetDirectoryName(settingFilePath);
					if (folder != null)
						if (!Directory.Exists(folder))
							Directory.CreateDirectory(folder);
					BackupSettingsFileWatcher.Changed += WatcherFileChanged;
					BackupSettingsFileWatcher.Deleted += WatcherFileChanged;
				}
				return settingFilePath;
			}
		}
		[Localizable(false)]
		[XmlIgnore]
		public static string LogFileName
		{
			get
			{
				// The log file sits beside BackupSettings.xml in the same shared folder.
				return Path.GetDirectoryName(SettingFilePath) + @"\BackupLog.Txt";
			}
		}
		[Localizable(false)]
		[XmlIgnore]
		public static string PostgreSqlProgramPath
		{
			get
			{
				// Resolves pg_dump.exe under tools\PostgreSQL next to the executable. As a side
				// effect, it creates that folder if it is missing.
				string appPath = Path.GetDirectoryName(Application.ExecutablePath);
				string pgPath = Path.Combine(appPath, @"tools\PostgreSQL\pg_dump.exe");
				string folder = Path.GetDirectoryName(pgPath);
				if (!Directory.Exists(folder))
					Directory.CreateDirectory(folder);
				return pgPath;
			}
		}
		[XmlIgnore]
		public static bool IsPostgreSqlInstalled
		{
			get
			{
				// Both psql.exe (used by restore) and pg_dump.exe (used by backup) must exist.
				string psqlPath = Path.GetDirectoryName(PostgreSqlProgramPath) + @"\psql.exe";
				return File.Exists(psqlPath) && File.Exists(PostgreSqlProgramPath);
			}
		}
		[XmlIgnore]
		public DateTime LastBackupTime
		{
			get
			{
				// Either the literal "Daily" or the localized daily string counts as daily. Any
				// other value is treated as a weekday.
				if (BackupDay == "Daily" || BackupDay == Resources.StringDaily)
				{
					// Daily example: at 1:00 AM, once that moment has passed, NextBackupTime is
					// tomorrow 1:00 AM, so this returns today 1:00 AM.
					return NextBackupTime.AddDays(-1);
				}
				return NextBackupTime.AddDays(-7);
			}
		}
		[XmlIgnore]
		public DateTime NextBackupTime
		{
			get
			{
				// MaxValue means no backup is scheduled, whether opted out machine-wide or for
				// this instrument.
				if (NoBackupOnThisComputer || !BackupThisInstrument)
				{
					return DateTime.MaxValue;
				}
				if (BackupDay == "Daily" || BackupDay == Resources.StringDaily)
				{
					// GetToday uses today's date at the hour in CurrentBackupSettings.BackupHour.
					// Once that moment is even slightly past, the next run moves to tomorrow.
					DateTime nextBackupTime = GetToday();
					if (nextBackupTime < DateTime.Now)
						nextBackupTime = nextBackupTime.AddDays(1);
					return nextBackupTime;
				}
				else
				{
					DateTime nextBackupTime = GetToday();
					DayOfWeek today = nextBackupTime.DayOfWeek;
					DayOfWeek backupDayOfWeek;
					// BackupDay is parsed as an English DayOfWeek name. If parsing fails, for
					// example with a localized day name, BackUpDayIndex is used as the DayOfWeek
					// number (Sunday = 0).
					if (!Enum.TryParse(BackupDay, out backupDayOfWeek))
					{
						backupDayOfWeek = (DayOfWeek)BackUpDayIndex;
					}
					// Shifts to this week's backup day. Example: today is Wednesday (3) and the
					// backup day is Monday (1), so this moves -2 days, which is in the past, and
					// the next line adds 7 to reach next Monday.
					nextBackupTime = nextBackupTime.AddDays((int)backupDayOfWeek - (int)today); //back days/forward
					// A moment up to BackupTryWindow minutes old is still reported as today's, so
					// DoBackup can catch it.
					if (nextBackupTime < DateTime.Now.AddMinutes(-BackupTryWindow))
						nextBackupTime = nextBackupTime.AddDays(7);
					return nextBackupTime;
				}
			}
		}

		[XmlIgnore]
		public bool IsBackingUpNow { get; set; }

		[Localizable(false)]
		[XmlIgnore]
		public string BackupFileName
		{
			get
			{
				return 
					string.Format(
						"{1}\\TADatabaseBackup_{0}_by_{2}@{3}.sql", 
						iiAccessor.GetInstAccessor().Startup.CabinetSerialNumber, 
						CurrentBackupSettings.BackupFolder,
						Environment.UserName,
						Environment.UserDomainName
					);
			}
		}

		public bool BackupThisInstrument { get; set; }
		public string BackupDay { get; set; }
		public int BackUpDayIndex { get; set; }
		public string BackupHour { get; set; }
		public string BackupFolder { get; set; }

		/// <summary>
		/// The dictionary is loaded, or seeded with defaults and saved, so an entry for the serial
		/// is normally present. The result also becomes CurrentBackupSettings.
		/// </summary>
		public static BackupSettings GetBackupSettings(string cabinitSerialNo)
		{
			BackupSettings bs;
			DictionarySr<string, BackupSettings> dict = GetBackupDictionary(cabinitSerialNo);
			if(dict != null)
				dict.TryGetValue(cabinitSerialNo, out bs);
			else
				bs = new BackupSettings();
			CurrentBackupSettings = bs;
			return bs;
		}

		/// <summary>
		/// Copies folder, flag, hour and day into the stored entry, but not BackUpDayIndex, then
		/// rewrites the whole file. It returns false without writing when the serial has no entry.
		/// CurrentBackupSettings becomes the passed object, not the stored one.
		/// </summary>
		public static bool SetBackupSettings(string cabinitSerialNo, BackupSettings settings, bool noBackupOnThisComputer)
		{
			DictionarySr<string, BackupSettings> backupSettingsDictionary = GetBackupDictionary(cabinitSerialNo);
			NoBackupOnThisComputer = noBackupOnThisComputer;
			BackupSettings existSettings;
			if (backupSettingsDictionary != null && backupSettingsDictionary.TryGetValue(cabinitSerialNo, out existSettings))
			{
				existSettings.BackupFolder = settings.BackupFolder;
				existSettings.BackupThisInstrument = settings.BackupThisInstrument;
				existSettings.BackupHour = settings.BackupHour;
				existSettings.BackupDay = settings.BackupDay;
				BackupSettingsWrapper backupSettingsWrapper = new BackupSettingsWrapper(backupSettingsDictionary, noBackupOnThisComputer);
				ChangedByLocalProcess = true;
				DictionarySr<string, BackupSettings>.SerializeObjectToXmlFile(SettingFilePath, backupSettingsWrapper, "ACCESS_BACKUP_SETTINGS_FILE");
				ChangedByLocalProcess = false;
				CurrentBackupSettings = settings;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs synchronously. It polls once a second for at most 600 checks, about ten minutes,
		/// then reads the exit code.
		/// </summary>
		public static int RunCommandLine(string programName, string arguments)
		{
			ProcessStartInfo psi = new ProcessStartInfo(programName, arguments)
				{CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden};

			Process ps = Process.Start(psi);
			int count = 0;
			while (!ps.HasExited && count++ < 600)
			{
				System.Threading.Thread.Sleep(1000);
			}
			return ps.ExitCode;
		}

		/// <summary>
		/// Asynchronous variant: returns right after Start. The caller must have attached an Exited
		/// handler; EnableRaisingEvents makes that handler fire. Redirected output requires
		/// UseShellExecute to be false.
		/// </summary>
		public static void RunCommandLine(string programName, Process ps, string arguments)
		{
			ProcessStartInfo psi = new ProcessStartInfo(programName, arguments)
				{CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden, RedirectStandardOutput = true, RedirectStandardError = true};

			ps.EnableRaisingEvents = true;
			ps.StartInfo = psi;
			ps.StartInfo.UseShellExecute = false;
			
			ps.Start();
		}

		/// <summary>
		/// An empty fileName means the current settings' BackupFileName is used. The user must
		/// confirm the drop warning, which shows the file's last write date and time, before
		/// anything is changed.
		/// </summary>
		public static void DoRestore(iiAccessor accessor, string fileName)
		{
			if (accessor == null || !accessor.IsInstAccessor())
				return;
			if (string.IsNullOrEmpty(fileName))
			{
				fileName = CurrentBackupSettings.BackupFileName;
				if (!File.Exists(fileName))
				{
					TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToRestoreInstrumentDatabase, Resources.DatabaseBackupFileCannotBeFound, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_BackupSettings_PromptFailedToRestoreInstrumentDatabase());
					return;
				}
			}

			var file = new FileInfo(fileName);
			string message = String.Format(Resources.RestoreTableDropWarning, Path.GetFileName(fileName), file.LastWriteTime.ToLongDateString(), file.LastWriteTime.ToLongTimeString());
			var res = TAMessageBox.Show(MainApp.App.MainForm, Resources.Warning, message, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_BackupSettings_PromptRestoreTableDropWarning());
			if (res != DialogResult.Yes)
				return;

			// The psql calls below use -w, so they never prompt and take the password from this
			// variable. PATH is replaced with the tools folder; the restore step later starts
			// psql.exe by bare name.
			Environment.SetEnvironmentVariable("PGPASSWORD", "<postgres-password>");
			Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(PostgreSqlProgramPath));

			String msg = string.Format(Resources.RestoreBegin, Path.GetFileName(fileName));
			WriteBackupLog(accessor, Resources.BackupSettings_DoRestore_Informational, msg);
			MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, MessageCode.RestoreOnOvenTempApplyScaleFactorSuccessfully, msg, null, false);

			string tempSqlPath = Path.GetTempFileName();
			StreamWriter w = new StreamWriter(tempSqlPath);
			// Drops the six tables first so that replaying the dump recreates them. The script
			// goes through a temp file because psql is given it with -f.
			w.Write("drop table dsccalibration;\r\n" +
					"drop table history;\r\n" +
					"drop table calibration;\r\n" +
					"drop table Instrumentlog;\r\n" +
					"drop table tgacalibration;\r\n" +
					"drop table tgaweightcalibration;\r\n");
			w.Close();
			string psqlPath = Path.GetDirectoryName(PostgreSqlProgramPath) + @"\psql.exe";
			string dropArguments = String.Format(@"-U ccode -w -h ""{0}"" -d Logs_8080 -f ""{1}""", accessor.Startup.InstDotIP, tempSqlPath);
			// Run synchronously, so the restore starts only after the drop has finished and
			// returned 0.
			int retVal = RunCommandLine(psqlPath, dropArguments);
			File.Delete(tempSqlPath);
			if (retVal != 0)
			{
				string errorMsg = Resources.RestoreFailedToDropTables;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MessageCode.RestoreIncompleteMinorFailed, errorMsg, null, false);
				WriteBackupLog(accessor, Resources.ErrorTitle, errorMsg);
				TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToRestoreInstrumentDatabase, errorMsg,
					MessageBoxIcon.Error);
			}
			else
			{
				String arguments = String.Format(@"-U ccode -w -h ""{0}"" -d Logs_8080 -f ""{1}""", accessor.Startup.InstDotIP, fileName);
				var ps = new Process();
				ps.Exited += new EventHandler(RestoreProcessExited);
				// Stored for RestoreProcessExited, which reports this name in its messages.
				restoreFileName = fileName;

				RunCommandLine("psql.exe", ps, arguments);
			}
		}

		public delegate void dResetCursor();

		/// <summary>
		/// Runs when the restore psql process exits. A non-zero exit code is reported as failure,
		/// and anything else as success. SetCursor is invoked on the open OptionGlobal form in
		/// every path, even when that form is not open.
		/// </summary>
		private static void RestoreProcessExited(object sender, EventArgs e)
		{
			var process = sender as Process;
			iiAccessor accessor = iiAccessor.GetInstAccessor();
			Form form = Application.OpenForms["OptionGlobal"];
			if (accessor == null)
			{
				iiAccessor.CallObjectMethod("SetCursor", form, null);
				return;
			}
			if (process != null && process.ExitCode != 0)
			{
				string errorMsg = String.Format(Resources.RestoreFromFileFailed, Path.GetFileName(restoreFileName));
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MessageCode.RestoreIncompleteMinorFailed, errorMsg, null, false);
				WriteBackupLog(accessor, Resources.ErrorTitle, errorMsg);
				TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToRestoreInstrumentDatabase, errorMsg, MessageBoxIcon.Error);
			}
			else
			{
				string msg = String.Format(Resources.RestoreSucceeded, Path.GetFileName(restoreFileName));
				MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, MessageCode.RestoreOnOvenTempApplyScaleFactorSuccessfully, msg, null, false);
				WriteBackupLog(accessor, Resources.BackupSettings_DoRestore_Informational, msg);
				TAMessageBox.Show(MainApp.App.MainForm, Resources.InstrumentDatabaseRestore, msg, MessageBoxIcon.Information);
			}
			iiAccessor.CallObjectMethod("SetCursor", form, null);
		}

		public static void DoBackup(iiAccessor accessor, string destFileName, bool interactive)
		{
			// Returns without any message while a run is marked in progress, for a non-instrument
			// accessor, or after a file-access failure has been recorded.
			if (CurrentBackupSettings.IsBackingUpNow || accessor == null || !accessor.IsInstAccessor() || backupFileAccessError)
				return;

			FileInfo file = null;
			CurrentBackupSettings.IsBackingUpNow = true;

			bool createdNew;
			// The mutex name is per cabinet serial, so it is shared across processes. If it
			// already existed, another holder is assumed and this call gives up after acquiring
			// it. The mutex is released in the finally block once pg_dump has been started, not
			// when it finishes.
			Mutex mutex = new Mutex(false, "BACKING_UP_INST_DATABASE_" + accessor.Startup.CabinetSerialNumber, out createdNew);
			try
			{
				mutex.WaitOne();
				if (!createdNew)
				{
					CurrentBackupSettings.IsBackingUpNow = false;
					return;
				}
				if (File.Exists(destFileName))
				{
					file = new FileInfo(destFileName);
					// A non-interactive run is skipped if the destination was already written
					// today within the last 24 hours.
					if (DateTime.Now.ToShortDateString() == file.LastWriteTime.ToShortDateString() && !interactive &&
						(DateTime.Now - file.LastWriteTime).TotalHours < 24)
					{
						CurrentBackupSettings.IsBackingUpNow = false;
						return;
					}
				}
				// Scheduled runs must fall within BackupTryWindow minutes after LastBackupTime.
				// The check is skipped when an existing destination is older than LastBackupTime,
				// meaning a scheduled run was missed. Example: daily at 1:00 AM, a run at 1:05 is
				// 5 minutes late and proceeds; a run at 1:20 is 20 minutes late and returns.
				if (!(file != null && file.LastWriteTime < CurrentBackupSettings.LastBackupTime) && !interactive)
				{
					double minutesSinceLastBackup = (DateTime.Now - CurrentBackupSettings.LastBackupTime).TotalMinutes;
					if (minutesSinceLastBackup < 0 || minutesSinceLastBackup > BackupTryWindow)
					{
						CurrentBackupSettings.IsBackingUpNow = false;
						return;
					}
				}
				if (!IsPostgreSqlInstalled)
				{
					string error = String.Format(Resources.NeedInstallPostgreSqlToFolder, Path.GetDirectoryName(PostgreSqlProgramPath));
					if (interactive)
					{
						TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToBackupInstrumentDatabase, error, MessageBoxIcon.Error);
					}
					MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MessageCode.RestoreIncompleteMinorFailed, error, null, false);
					WriteBackupLog(accessor, Resources.ErrorTitle, error);
					CurrentBackupSettings.IsBackingUpNow = false;
					return;
				}
				try
				{
					Environment.SetEnvironmentVariable("PGPASSWORD", "<postgres-password>");
					Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(PostgreSqlProgramPath));

					// pg_dump writes to a temp file first, so the existing backup is replaced only
					// after a non-empty dump succeeds.
					tempFileName = Path.GetTempFileName();
					bakFileName = destFileName + ".bak";
					string arguments;

					string hint = interactive ? Resources.StartBackupManually : Resources.StartBackupAsScheduled;
					WriteBackupLog(accessor, Resources.BackupSettings_DoRestore_Informational, hint);
					MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, MessageCode.RestoreOnOvenTempApplyScaleFactorSuccessfully, hint, null, false);
					Trace.WriteLine("Backup at " + DateTime.Now.ToLongTimeString());
					arguments =
						string.Format(
							@"-U ccode -w -h ""{0}"" -f ""{1}"" Logs_8080",
							accessor.Startup.InstDotIP,
							tempFileName);

					var ps = new Process();
					ps.Exited += BackupProcessExited;
					// These must be set before the process starts, because BackupProcessExited
					// reads them.
					interactiveBackup = interactive;
					destBackupFileName = destFileName;

					RunCommandLine(PostgreSqlProgramPath, ps, arguments);
				}
				catch (Exception e)
				{
					string error = String.Format(Resources.BackupExceptionOccurred, e.Message);
					if (interactive)
					{
						TAMessageBox.Show(MainApp.App.MainForm, Resources.DatabaseBackupHasCompleted, error,
							MessageBoxIcon.Information);
					}
					else
					{
						MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MessageCode.RestoreIncompleteMinorFailed, error, e, false);
					}
					WriteBackupLog(accessor, Resources.ErrorTitle, error);
					// IsBackingUpNow is cleared here because no Exited event will follow a failed
					// start.
					CurrentBackupSettings.IsBackingUpNow = false;
				}
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Runs when pg_dump exits. It reports a non-zero exit code with pg_dump's stderr text, and
		/// rejects an empty dump. Otherwise it rotates the files: the old .bak is deleted, the
		/// current backup becomes .bak, and the temp dump becomes the backup.
		/// </summary>
		private static void BackupProcessExited(object sender, EventArgs e)
		{
			CurrentBackupSettings.IsBackingUpNow = false;
			var process = sender as Process;
			iiAccessor accessor = iiAccessor.GetInstAccessor();
			Form form = Application.OpenForms["OptionGlobal"];

			// With no temp file there is nothing to report or move.
			if (!File.Exists(tempFileName))
			{
				return;
			}

			bool dialog = (form != null);
			if (accessor == null)
			{
				if (dialog)
					iiAccessor.CallObjectMethod("SetCursor", form, null);
				return;
			}
			if (process != null && process.ExitCode != 0)
			{
				string errorMsg = process.StandardError.ReadToEnd();
				if (interactiveBackup)
				{
					TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToBackupInstrumentDatabase, errorMsg,
						MessageBoxIcon.Error);
				}
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MessageCode.RestoreIncompleteMinorFailed, errorMsg, null, false);
				WriteBackupLog(accessor, Resources.ErrorTitle, errorMsg);
			}
			else if (new FileInfo(tempFileName).Length == 0)
			{
				string error = Resources.BackupFailedWithZeroFileSize;
				if (interactiveBackup)
				{
					TAMessageBox.Show(MainApp.App.MainForm, Resources.FailedToBackupInstrumentDatabase, error,
						MessageBoxIcon.Error);
				}
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MessageCode.RestoreIncompleteMinorFailed, error, null, false);
				WriteBackupLog(accessor, Resources.ErrorTitle, error);
				File.Delete(tempFileName);
			}
			else
			{
				string errorMsg;
				try
				{
					// Each step is checked before the next runs, so a failed delete or move falls
					// through to the FailedToSaveBackupFile message.
					if (File.Exists(bakFileName))
						File.Delete(bakFileName);
					if (!File.Exists(bakFileName))
					{
						if (File.Exists(destBackupFileName))
							File.Move(destBackupFileName, bakFileName);
						if (!File.Exists(destBackupFileName))
						{
							File.Move(tempFileName, destBackupFileName);
							if (File.Exists(destBackupFileName))
							{
								string msg = String.Format(Resources.BackupSucceeded, destBackupFileName);
								if (interactiveBackup)
								{
									TAMessageBox.Show(MainApp.App.MainForm, Resources.DatabaseBackupHasCompleted, msg,
										MessageBoxIcon.Information);
								}
								MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, MessageCode.RestoreOnOvenTempApplyScaleFactorSuccessfully, msg, null, false);
								WriteBackupLog(accessor, Resources.BackupSettings_DoRestore_Informational, msg);

								if (dialog)
								{
									iiAccessor.CallObjectMethod("SetCursor", form, null);
									File.Delete(tempFileName);
								}
								// The success path returns here; any other route through the try
								// block ends with an error message.
								return;
							}
							//It is important to delete temp file at the end of the process.
							File.Delete(tempFileName);
						}
					}
					errorMsg = String.Format(Resources.FailedToSaveBackupFile, destBackupFileName);
				}
				catch (Exception fe)
				{
					errorMsg = String.Format(Resources.FailedToSaveBackupFile + "\r\n{1}", destBackupFileName, fe);
				}
				if (!string.IsNullOrEmpty(errorMsg))
				{
					MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MessageCode.RestoreIncompleteMinorFailed, errorMsg, null, false);
					WriteBackupLog(accessor, Resources.ErrorTitle, errorMsg);
					// Blocks further DoBackup calls in this process.
					backupFileAccessError = true;
				}

			}
			if (dialog)
			{
				iiAccessor.CallObjectMethod("SetCursor", form, null);
			}
		}


		/// <summary>
		/// A machine-wide named mutex serializes appends from all processes. Each entry is followed
		/// by a blank line, and a write failure is only reported as a notification. The accessor
		/// supplies the instrument serial and IP written with each entry.
		/// </summary>
		public static void WriteBackupLog(iiAccessor accessor, String type, String description)
		{
			bool createdNew;
			Mutex mutex = new Mutex(false, "ACCESS_BACKUP_LOG_FILE", out createdNew);
			try
			{
				mutex.WaitOne();
				string log = String.Format(Resources.BackupSettings_WriteBackupLog_,
					DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), accessor.Startup.InstSerial, accessor.Startup.InstDotIP, type, description);
				var w = new StreamWriter(LogFileName, true);
				w.BaseStream.Seek(0, SeekOrigin.End);
				w.WriteLine(log);
				w.WriteLine();
				w.Close();
			}
			catch (Exception e)
			{
				string msg = Resources.BackupSettings_WriteBackupLog_Write_to_backup_log_file_has_failed__ + e.Message;
				MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, MessageCode.RestoreIncompleteMinorFailed, msg, e, false);
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Reads BackupHour as "h:mm AM/PM" and keeps only the hour: "1:00 AM" gives 1 and "3:00
		/// PM" gives 15. The switch corrects "12:00 AM" from 12 to 0 and "12:00 PM" from 24 to 12.
		/// If the hour does not parse, it returns MaxValue.
		/// </summary>
		private static DateTime GetToday()
		{
			string[] times = CurrentBackupSettings.BackupHour.Split(' ');
			int hour;
			if (int.TryParse(times[0].Split(':')[0], out hour))
			{
				int year = DateTime.Now.Year;
				int month = DateTime.Now.Month;
				int day = DateTime.Now.Day;
				hour = times[1] == "AM" ? hour : (hour + 12);
				switch (CurrentBackupSettings.BackupHour)
				{
					case "12:00 AM":
						hour = 0;
						break;
					case "12:00 PM":
						hour = 12;
						break;
				}
				return new DateTime(year, month, day, hour, 0, 0, DateTimeKind.Local);
			}
			return DateTime.MaxValue;
		}

		/// <summary>
		/// Handles both Changed and Deleted. It reloads the settings for the current instrument
		/// unless the change came from this process's own write.
		/// </summary>
		private static void WatcherFileChanged(object sender, FileSystemEventArgs e)
		{
			if (ChangedByLocalProcess)
				return;
			iiAccessor accessor = iiAccessor.GetInstAccessor();
			if (accessor != null && accessor.IsInstAccessor())
			{
				CurrentBackupSettings = GetBackupSettings(accessor.Startup.CabinetSerialNumber);
			}
		}

		/// <summary>
		/// Returns the stored dictionary, or an empty one if the file is missing or unreadable. If
		/// the serial has no entry, it adds a default one, which also becomes
		/// CurrentBackupSettings, and saves the file at once. Reading also refreshes the static
		/// NoBackupOnThisComputer.
		/// </summary>
		private static DictionarySr<string, BackupSettings> GetBackupDictionary(string cabinitSerialNo)
		{
			DictionarySr<string, BackupSettings> settingsDictionary = new DictionarySr<string, BackupSettings>();
			if (File.Exists(SettingFilePath))
			{
				BackupSettingsWrapper settingsWrapper = DictionarySr<string, BackupSettings>.DeserializeXmlDocToObject<BackupSettingsWrapper>(SettingFilePath, "ACCESS_BACKUP_SETTINGS_FILE");
				if(settingsWrapper != null)
				{
					settingsDictionary = settingsWrapper.Dictionary;
					NoBackupOnThisComputer = settingsWrapper.NoBackupOnThisComputer;
				}
			}

			BackupSettings backSettings;
			if(settingsDictionary.Count == 0 || !settingsDictionary.TryGetValue(cabinitSerialNo, out backSettings))
			{
				CurrentBackupSettings = new BackupSettings();
				settingsDictionary[cabinitSerialNo] = CurrentBackupSettings;
				BackupSettingsWrapper settingsWrapper = new BackupSettingsWrapper(settingsDictionary, NoBackupOnThisComputer);
				ChangedByLocalProcess = true;
				DictionarySr<string, BackupSettings>.SerializeObjectToXmlFile(SettingFilePath, settingsWrapper, "ACCESS_BACKUP_SETTINGS_FILE");
				ChangedByLocalProcess = false;
			}
			return settingsDictionary;
		}
	}

	/// <summary>
	/// Root object of BackupSettings.xml. It pairs the per-serial dictionary with the machine-wide
	/// opt-out, which is static on BackupSettings and so cannot be stored per entry. The empty
	/// constructor is required by XmlSerializer.
	/// </summary>
	public class BackupSettingsWrapper
	{
		public BackupSettingsWrapper()
		{
		}

		public BackupSettingsWrapper(DictionarySr<string, BackupSettings> dictionary, bool noBackupOnThisComputer)
		{
			Dictionary = dictionary;
			NoBackupOnThisComputer = noBackupOnThisComputer;
		}

		public DictionarySr<string, BackupSettings> Dictionary { get; set; }
		public bool NoBackupOnThisComputer { get; set; }
	}
}
