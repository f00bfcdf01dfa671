using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace Trios
{
	/// <summary>
	/// Holds the list of open result file paths and keeps it saved across sessions. Only an
	/// instance built with isActive set repairs the last active list at startup and rewrites a
	/// temporary copy whenever results are loaded, saved or closed.
	/// </summary>
	public class ResultsListDoc : IDisposable
	{
		#region Constructor

		public ResultsListDoc()
		{ }

		public ResultsListDoc(Trios.DocumentManagers.ResultsManager resultsManager)
			: this(resultsManager, false)
		{ }
		public ResultsListDoc(Trios.DocumentManagers.ResultsManager resultsManager, bool isActive)
		{
			ResultsManager = resultsManager;
			IsActive = isActive;
			// Inactive instances only load and save lists on request; they never touch the shared
			// temporary files and never subscribe to document events.
			if (IsActive)
			{
				// This must run before ConnectEvents, because it sets TemporaryFileName and
				// FileName, and OnContentsChanged and SaveTemporaryFile do nothing while those are
				// empty.
				FixLastActiveFile();
				ConnectEvents();
			}
		}
		#endregion Constructor

		#region Public Properties and Methods

		/// <summary>
		/// Gets or sets the results manager that holds the open documents.
		/// </summary>
		private Trios.DocumentManagers.ResultsManager ResultsManager { get; set; }
		/// <summary>
		/// Gets an array of the filenames.
		/// </summary>
		public List<string> FileNames
		{
			get
			{
				List<string> fileNames = new List<string>();
				// With a manager, the list comes from the live documents. Without one, it is a
				// copy of the list last read by Load.
				if (ResultsManager != null)
				{
					List<IAppDoc> documents = ResultsManager.GetDocuments();
					foreach (IAppDoc document in documents)
					{
						// Documents without a directory part (never saved to disk) are left out,
						// so the list only names files that can be reopened.
						if (HasFullFileName(document))
						{
							fileNames.Add(document.FileName);
						}
					}
				}
				else
				{
					if (_localFileNames != null)
					{
						fileNames.AddRange(_localFileNames);
					}
				}

				return fileNames;
			}
		}
		/// <summary>
		/// Checks unsaved results.
		/// </summary>
		public bool AnyUnsavedFiles
		{
			get
			{
				bool anyUnsavedFile = false;
				if (ResultsManager != null)
				{
					List<IAppDoc> documents = ResultsManager.GetDocuments();
					foreach (IAppDoc document in documents)
					{
						// A document counts as unsaved only if it needs Save As and still has no
						// full path. Documents already saved under a path are not counted, even if
						// modified.
						if (document.MustSaveAs && !HasFullFileName(document))
						{
							anyUnsavedFile = true;
							break;
						}
					}
				}
				return anyUnsavedFile;
			}
		}
		/// <summary>
		/// Gets an indicator of whether or not this is the active ResultsListDoc representation.
		/// </summary>
		public bool IsActive { get; private set; }
		/// <summary>
		/// Gets the filename.
		/// </summary>
		public string FileName { get; set; }
		/// <summary>
		/// Gets or sets the indicator if the active file was not saved to date.
		/// </summary>
		private bool FirstActiveSaveFailed { get; set; }
		/// <summary>
		/// Gets get the file extension for "Last Active Results List".
		/// </summary>
		public static string FileExtension
		{
			get
			{
				return ".trflu";
			}
		}
		/// <summary>
		/// Gets get the file extension for save files dialog.
		/// </summary>
		[System.ComponentModel.Localizable(false)]
		public static string FileExtensionSaveDialog
		{
			get
			{
				return "trflu";
			}
		}
		/// <summary>
		/// Gets the file name, without the directory, for the "Last Active Results List".
		/// </summary>
		private static string ActiveResultsListFileName
		{
			get
			{ return string.Format("{0}{1}", Trios.Properties.Resources.Last_Active_Result, FileExtension); }
		}
		/// <summary>
		/// Gets the numbered temporary file name, without the directory, for the "Last Active Results List".
		/// </summary>
		private static string ActiveResultsListFileNameWithNumber
		{
			get
			{ return "Last Active Results List ({0}).trflutmp"; }
		}
		/// <summary>
		/// Gets the last error message.
		/// </summary>
		public string ErrorMessage { get; private set; }
        /// <summary>
        /// Gets if an active file is available to be loaded.
        /// </summary>
        public bool ActiveFileAvailable { get; private set; }
        /// <summary>
        /// Gets the temporary file name the active results list is saved to.
        /// Numbered if more than one Trios instance is currently running.
        /// </summary>
        public string TemporaryFileName { get; private set; }
        /// <summary>
        /// Does filename have a ResultsListDoc extension (.trflu or .trfl)?
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool IsResultsListFileName(string fileName)
		{
			string ext = Path.GetExtension(fileName);
			// Both extensions are accepted. ".trfl" lists are read and written as code page 1252,
			// and ".trflu" lists as UTF-16 (see GetFileEncoding).
			return string.Compare(ext, FileExtension, StringComparison.OrdinalIgnoreCase) == 0 ||
					string.Compare(ext, ".trfl", StringComparison.OrdinalIgnoreCase) == 0;
		}
		/// <summary>
		/// Loads a ResultsListDoc.
		/// </summary>
		/// <param name="fileNameToLoad">The file name.</param>
		/// <returns>True if successful.</returns>
		public bool Load(string fileNameToLoad)
		{
			bool success = false;
			if (File.Exists(fileNameToLoad))
			{
				try
				{
					List<string> fileNames = new List<string>(File.ReadAllLines(fileNameToLoad, GetFileEncoding(fileNameToLoad)));
					// The loop walks backwards so that RemoveAt never shifts a line that has not
					// been checked yet. Blank or whitespace-only lines are dropped.
					for (int nLine = fileNames.Count - 1; nLine >= 0; nLine--)
					{
						if (string.IsNullOrEmpty(fileNames[nLine].Trim()))
						{
							fileNames.RemoveAt(nLine);
						}
					}

					// Names are stored as read, with their case unchanged. SaveTemporaryFile later
					// replaces this list with a lowercased one.
					_localFileNames = fileNames;

					FileName = fileNameToLoad;
					success = true;
				}
				catch (PathTooLongException)
				{
					SetErrorMessage(fileNameToLoad, Trios.Properties.Resources.OpenResultsFileListAction,
						Trios.Properties.Resources.FileLoadPathTooLong);
				}
				catch (IOException ex)
				{
					SetErrorMessage(fileNameToLoad, Trios.Properties.Resources.OpenResultsFileListAction,
						Trios.Properties.Resources.FileLoadIOException, ex.Message);
				}
				catch (UnauthorizedAccessException ex)
				{
					SetErrorMessage(fileNameToLoad, Trios.Properties.Resources.OpenResultsFileListAction,
						Trios.Properties.Resources.FileLoadUnauthorizedAccess, ex.Message);
				}
			}
			else
			{
				ErrorMessage = string.Format(Trios.Properties.Resources.ResultsListFileNotFound, fileNameToLoad);
			}

			return success;
		}
		/// <summary>
		/// Saves a ResultsListDoc.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <returns>True if successful.</returns>
		public bool Save(string fileName)
		{
			return Save(fileName, true, Trios.Properties.Resources.SaveResultsFileListAction);
		}
		/// <summary>
		/// Saves a temporary file.
		/// </summary>
		/// <remarks>
		/// It should not be possible, but the may implement a call to this method when the application terminates.
		/// </remarks>
		public void ForceSaveActiveFileList()
		{
			SaveTemporaryFile();
		}
		/// <summary>
		/// Convert errorActionFormat and errorMessageFormat into an error message.
		/// </summary>
		/// <param name="fileName">The filename placed into the message.</param>
		/// <param name="errorActionFormat">The format string for the action that was being attempted.</param>
		/// <param name="errorMessageFormat">The format string for the entire error message.</param>
		/// <returns>A string containing the formatted error message.</returns>
		static private string MakeErrorMessage(string fileName, string errorActionFormat, string errorMessageFormat)
		{
			string errorAction = string.Format(errorActionFormat, fileName);
			return string.Format(errorMessageFormat, errorAction);
		}
		/// <summary>
		/// Convert errorFileNameFormat, errorMessageFormat and additionalErrorText into an error message.
		/// </summary>
		/// <param name="fileName">The filename placed into the message.</param>
		/// <param name="errorFileNameFormat">The format string for the filename.</param>
		/// <param name="errorMessageFormat">The format string for the entire error message.</param>
		/// <param name="additionalErrorText">Additional text, i.e., the exception message.</param>
		/// <returns>A string containing the formatted error message along with the additional error message text.</returns>
		static private string MakeErrorMessage(string fileName, string errorFileNameFormat, string errorMessageFormat, string additionalErrorText)
		{
			string errorAction = string.Format(errorFileNameFormat, fileName);
			return string.Format(errorMessageFormat, errorAction, additionalErrorText);
		}
		/// <summary>
		/// Convert errorActionFormat and errorMessageFormat into an error message.
		/// </summary>
		/// <param name="fromFileName">The source filename placed into the message.</param>
		/// <param name="toFileName">The target filename placed into the message.</param>
		/// <param name="errorActionFormat">The format string for the action that was being attempted.</param>
		/// <param name="errorMessageFormat">The format string for the entire error message.</param>
		/// <returns>A string containing the formatted error message.</returns>
		static private string MakeErrorMessageCopy(string fromFileName, string toFileName, string errorActionFormat, string errorMessageFormat)
		{
			string errorAction = string.Format(errorActionFormat, fromFileName, toFileName);
			return string.Format(errorMessageFormat, errorAction);
		}
		/// <summary>
		/// Convert errorFileNameFormat, errorMessageFormat and additionalErrorText into an error message.
		/// </summary>
		/// <param name="fromFileName">The source filename placed into the message.</param>
		/// <param name="toFileName">The target filename placed into the message.</param>
		/// <param name="errorFileNameFormat">The format string for the filename.</param>
		/// <param name="errorMessageFormat">The format string for the entire error message.</param>
		/// <param name="additionalErrorText">Additional text, i.e., the exception message.</param>
		/// <returns>A string containing the formatted error message along with the additional error message text.</returns>
		static private string MakeErrorMessageCopy(string fromFileName, string toFileName, string errorFileNameFormat, string errorMessageFormat, string additionalErrorText)
		{
			string errorAction = string.Format(errorFileNameFormat, fromFileName, toFileName);
			return string.Format(errorMessageFormat, errorAction, additionalErrorText);
		}
		#endregion Public Properties and Methods

		#region Private Methods

		/// <summary>
		/// Saves a ResultsListDoc.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="doSetFileNameAfterSave">Set the FileName property after save.</param>
		/// <param name="errorFileNameFormat">The format string for any error file name string.</param>
		/// <returns>True if successful.</returns>
		private bool Save(string fileName, bool doSetFileNameAfterSave, string errorFileNameFormat)
		{
			// This is cleared first because success is judged only by whether a catch block set a
			// new message.
			ErrorMessage = string.Empty;
			try
			{
				// The list is taken from FileNames at the moment of writing. An empty list writes
				// an empty file rather than failing.
				File.WriteAllLines(fileName, FileNames, GetFileEncoding(fileName));
				// Temporary saves pass false here, so FileName stays on the last active list and
				// does not switch to the temporary file.
				if (doSetFileNameAfterSave)
				{
					FileName = fileName;
				}
			}
			catch (PathTooLongException)
			{
				SetErrorMessage(fileName, errorFileNameFormat,
					Trios.Properties.Resources.FileSavePathTooLong);
			}
			catch (IOException ex)
			{
				SetErrorMessage(fileName, errorFileNameFormat,
					Trios.Properties.Resources.FileSaveIOException, ex.Message);
			}
			catch (UnauthorizedAccessException ex)
			{
				SetErrorMessage(fileName, errorFileNameFormat,
					Trios.Properties.Resources.FileSaveUnauthorizedAccess, ex.Message);
			}

			return string.IsNullOrEmpty(ErrorMessage);
		}
		/// <summary>
		/// Gets the file encoding. Non-ASCII file names need encoding other than ASCII to work with non-English characters.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		private static Encoding GetFileEncoding(string fileName)
		{
			string ext = Path.GetExtension(fileName);
			Encoding encoding = Encoding.Unicode;
			if (ext != null)
			{
				// Any extension containing "trflu" (".trflu" and ".trflutmp") is read and written
				// as UTF-16. All others (".trfl", ".trfltmp", no extension) use code page 1252. A
				// name with no extension still returns an empty string here, so it falls to 1252.
				if (!ext.ToLower().Contains("trflu"))
				{
					encoding = Encoding.GetEncoding(1252);
				}
			}

			return encoding;
		}
		/// <summary>
		/// Convert errorActionFormat and errorMessageFormat into an error message.
		/// </summary>
		/// <param name="fileName">The filename placed into the message.</param>
		/// <param name="errorActionFormat">The format string for the action that was being attempted.</param>
		/// <param name="errorMessageFormat">The format string for the entire error message.</param>
		/// <returns>A string containing the formatted error message.</returns>
		private void SetErrorMessage(string fileName, string errorActionFormat, string errorMessageFormat)
		{
			ErrorMessage = MakeErrorMessage(fileName, errorActionFormat, errorMessageFormat);
		}
		/// <summary>
		/// Convert errorFileNameFormat, errorMessageFormat and additionalErrorText into an error message.
		/// </summary>
		/// <param name="fileName">The filename placed into the message.</param>
		/// <param name="errorFileNameFormat">The format string for the filename.</param>
		/// <param name="errorMessageFormat">The format string for the entire error message.</param>
		/// <param name="additionalErrorText">Additional text, i.e., the exception message.</param>
		/// <returns>A string containing the formatted error message along with the additional error message text.</returns>
		private void SetErrorMessage(string fileName, string errorFileNameFormat, string errorMessageFormat, string additionalErrorText)
		{
			ErrorMessage = MakeErrorMessage(fileName, errorFileNameFormat, errorMessageFormat, additionalErrorText);
		}
		/// <summary>
		/// Fix /Last Active Results List.trflu
		/// Takes the most recently modified temporary file (*.trflutmp, else *.trfltmp) and copies it to /Last Active Results List.trflu.
		/// </summary>
		private void FixLastActiveFile()
		{
			// A null result means the directory could not be created. That failure has already
			// been reported, and all startup handling is then skipped.
			string activeDirectory = GetActiveDirectory();
			if (!string.IsNullOrEmpty(activeDirectory))
			{
				string activeFileName = Path.Combine(activeDirectory, ActiveResultsListFileName);
				// Check if it is the only Trios instance.
				int processCount;
				// Only the first running copy repairs the shared list. Other copies would race on
				// the same files.
				bool isFirstTriosInstance = IsFirstTriosInstance(out processCount);
				if (isFirstTriosInstance)
				{
					try
					{
						string[] oldTemporaryFiles = Directory.GetFiles(activeDirectory, "*.trfltmp", SearchOption.TopDirectoryOnly);
						string[] newTemporaryFiles = Directory.GetFiles(activeDirectory, "*.trflutmp", SearchOption.TopDirectoryOnly);

						// Unicode temporary files take precedence. The 1252 ones are used only
						// when no Unicode temporary file exists.
						if (newTemporaryFiles.Length > 0)
						{
							HandleNewTemporaryFiles(newTemporaryFiles, activeFileName);
						}
						else
						{
							HandleOldTemporaryFiles(oldTemporaryFiles, activeFileName);
						}

						// The first instance writes to "Last Active Results List.trflutmp" in the
						// same directory, because ActiveResultsListFileName plus "tmp" gives that
						// name.
						TemporaryFileName = activeFileName + "tmp";
						// The temporary files are deleted only after the newest one has been
						// copied, so the restored list is never lost. The first instance's own
						// temporary file is recreated on its next save.
						DeleteTemporaryFiles(oldTemporaryFiles);
						DeleteTemporaryFiles(newTemporaryFiles);
					}
					catch (Exception ex)
					{
						// Failures here are reported without a dialog, so startup continues with
						// whatever last active list already exists.
						MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 10313, Trios.Properties.Resources.FailedFixActiveResultsListFile, ex);
					}
				}
				else
				{
					// Each further copy gets its own numbered temporary file. For example, with
					// three running copies this one writes "Last Active Results List
					// (2).trflutmp". With a count of 0 or 1, TemporaryFileName stays null and no
					// temporary saves happen.
					if (processCount > 1)
					{
						TemporaryFileName = Path.Combine(activeDirectory, string.Format(ActiveResultsListFileNameWithNumber, processCount - 1));
					}
				}

				// This is checked after the repair, so it reflects the list just restored from a
				// temporary file.
				ActiveFileAvailable = File.Exists(activeFileName);
				FileName = activeFileName;
			}
		}
		/// <summary>
		/// Handle new temporary Active Files List text file.
		/// </summary>
		/// <param name="newTemporaryFiles"></param>
		/// <param name="activeFileName"></param>
		static private void HandleNewTemporaryFiles(string[] newTemporaryFiles, string activeFileName)
		{
			if (newTemporaryFiles.Length == 1)
				CopyTemporaryFileToLastActive(newTemporaryFiles[0], activeFileName);
			else if (newTemporaryFiles.Length > 0)
			{
				// The newest file by last write time (UTC) wins. On equal times, the file listed
				// first by Directory.GetFiles is kept.
				string latestFileName = newTemporaryFiles[0];
				DateTime latestFileDateTime = File.GetLastWriteTimeUtc(latestFileName);
				for (int nTempFile = 1; nTempFile < newTemporaryFiles.Length; nTempFile++)
				{
					string tempFileName = newTemporaryFiles[nTempFile];
					if (File.GetLastWriteTimeUtc(tempFileName) > latestFileDateTime)
					{
						latestFileName = tempFileName;
						latestFileDateTime = File.GetLastWriteTimeUtc(tempFileName);
					}
				}

				if (!string.IsNullOrEmpty(latestFileName))
				{
					CopyTemporaryFileToLastActive(latestFileName, activeFileName);
				}
			}
		}
		/// <summary>
		/// Handle old temporary Active Files List text file.
		/// </summary>
		/// <param name="oldTemporaryFiles"></param>
		/// <param name="activeFileName"></param>
		static private void HandleOldTemporaryFiles(string[] oldTemporaryFiles, string activeFileName)
		{
			if (oldTemporaryFiles.Length == 1)
				CopyOldTemporaryFileToLastActive(oldTemporaryFiles[0], activeFileName);
			else if (oldTemporaryFiles.Length > 0)
			{
				string latestFileName = oldTemporaryFiles[0];
				DateTime latestFileDateTime = File.GetLastWriteTimeUtc(latestFileName);
				for (int nTempFile = 1; nTempFile < oldTemporaryFiles.Length; nTempFile++)
				{
					string tempFileName = oldTemporaryFiles[nTempFile];
					if (File.GetLastWriteTimeUtc(tempFileName) > latestFileDateTime)
					{
						latestFileName = tempFileName;
						latestFileDateTime = File.GetLastWriteTimeUtc(tempFileName);
					}
				}

				if (!string.IsNullOrEmpty(latestFileName))
				{
					CopyOldTemporaryFileToLastActive(latestFileName, activeFileName);
				}
			}
		}
		/// <summary>
		/// Delete temporary files (*.trfltmp, *.trflutmp).
		/// </summary>
		/// <param name="temporaryFiles"></param>
		static private void DeleteTemporaryFiles(IEnumerable<string> temporaryFiles)
		{
			foreach (string temporaryFile in temporaryFiles)
			{
				DeleteFile(temporaryFile, 10310, Trios.Properties.Resources.DeleteTemporaryResultsFileListAction);
			}
		}
		/// <summary>
		/// Copy temporary Active Files List file.
		/// </summary>
		/// <param name="temporaryFileName"></param>
		/// <param name="activeFileName"></param>
		private static void CopyTemporaryFileToLastActive(string temporaryFileName, string activeFileName)
		{
			// The current active list is moved aside first, because File.Copy without overwrite
			// fails when the target exists.
			string intermediateFileName = null;
			try
			{
				intermediateFileName = RenameFile(activeFileName, activeFileName+"old");
				// CopyFile only reports its failures, so a failed copy is raised here to reach the
				// restore branch below.
				if (!CopyFile(temporaryFileName, activeFileName, 10312, Trios.Properties.Resources.CopyResultsFileListAction))
				{
					throw new IOException(string.Format(Trios.Properties.Resources.RenameCopyResultsFileListAction, temporaryFileName, activeFileName));
				}
			}
			catch (Exception)
			{
				// On failure the moved-aside list is put back before the exception is rethrown to
				// FixLastActiveFile.
				if (!string.IsNullOrEmpty(intermediateFileName))
				{
					RenameFile(intermediateFileName, activeFileName);
				}

				throw;
			}
			finally
			{
				// The moved-aside copy is always removed, whether or not the copy succeeded.
				if (!string.IsNullOrEmpty(intermediateFileName))
				{
					DeleteFile(intermediateFileName, 10311, Trios.Properties.Resources.DeleteResultsFileListAction);
				}
			}
		}
		/// <summary>
		/// Copy Active Files List file in old temporary file format.
		/// </summary>
		/// <param name="temporaryFileName"></param>
		/// <param name="activeFileName"></param>
		private static void CopyOldTemporaryFileToLastActive(string temporaryFileName, string activeFileName)
		{
			try
			{
				// Old temporary files are 1252 text. They are converted to UTF-16 here, because
				// the active ".trflu" file is read as UTF-16.
				List<string> fileNames = new List<string>(File.ReadAllLines(temporaryFileName, Encoding.GetEncoding(1252)));
				for (int nLine = fileNames.Count - 1; nLine >= 0; nLine--)
				{
					if (string.IsNullOrEmpty(fileNames[nLine].Trim()))
					{
						fileNames.RemoveAt(nLine);
					}
				}

				File.WriteAllLines(activeFileName, fileNames, Encoding.Unicode);
			}
			catch (Exception ex)
			{
				string errorMessage = string.Format(Trios.Properties.Resources.RenameCopyResultsFileListAction, temporaryFileName, activeFileName);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Exception, 10316, errorMessage, ex);
			}
		}
		/// <summary>
		/// Rename file from currentFileName to newFileName.
		/// </summary>
		/// <param name="currentFileName"></param>
		/// <param name="newFileName"></param>
		/// <returns></returns>
		static private string RenameFile(string currentFileName, string newFileName)
		{
			// A missing source returns null, which tells the caller that there is nothing to
			// restore or delete.
			if (File.Exists(currentFileName))
			{
				// The target is cleared first, because CopyFile does not overwrite. The source is
				// copied and deleted only if that deletion succeeded.
				if (DeleteFile(newFileName, 10309, Trios.Properties.Resources.RenameResultsFileListAction))
				{
					CopyFile(currentFileName, newFileName, 10309, Trios.Properties.Resources.RenameCopyResultsFileListAction);
					DeleteFile(currentFileName, 10309, Trios.Properties.Resources.RenameResultsFileListAction);
				}

				return newFileName;
			}

			return null;
		}
		/// <summary>
		/// Delete single file.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="notificationNumber"></param>
		/// <param name="action"></param>
		/// <returns></returns>
		static private bool DeleteFile(string fileName, ushort notificationNumber, string action)
		{
			bool success = false;
			string errorMessage = null;
			try
			{
				// File.Delete does not throw when the file is missing, so deleting a file that is
				// already gone counts as success.
				File.Delete(fileName);
				success = true;
			}
			catch (PathTooLongException)
			{
				errorMessage = MakeErrorMessage(fileName, action,
					Trios.Properties.Resources.DeleteFilePathTooLong);
			}
			catch (IOException ex)
			{
				errorMessage = MakeErrorMessage(fileName, action,
					Trios.Properties.Resources.DeleteFileIOException, ex.Message);
			}
			catch (UnauthorizedAccessException ex)
			{
				errorMessage = MakeErrorMessage(fileName, action,
					Trios.Properties.Resources.DeleteFileUnauthorizedAccess, ex.Message);
			}

			// Failures are only reported as warnings and never thrown, so callers learn of them
			// only through the return value.
			if (!string.IsNullOrEmpty(errorMessage))
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, notificationNumber, errorMessage);
			}

			return success;
		}
		/// <summary>
		/// Copy single file.
		/// </summary>
		/// <param name="fromFileName"></param>
		/// <param name="toFileName"></param>
		/// <param name="notificationNumber"></param>
		/// <param name="action"></param>
		static private bool CopyFile(string fromFileName, string toFileName, ushort notificationNumber, string action)
		{
			string errorMessage = null;
			try
			{
				File.Copy(fromFileName, toFileName);
			}
			catch (PathTooLongException)
			{
				errorMessage = MakeErrorMessageCopy(fromFileName, toFileName, action,
					Trios.Properties.Resources.CopyFilePathTooLong);
			}
			catch (IOException ex)
			{
				errorMessage = MakeErrorMessageCopy(fromFileName, toFileName, action,
					Trios.Properties.Resources.CopyFileIOException, ex.Message);
			}
			catch (UnauthorizedAccessException ex)
			{
				errorMessage = MakeErrorMessageCopy(fromFileName, toFileName, action,
					Trios.Properties.Resources.CopyFileUnauthorizedAccess, ex.Message);
			}

			// Copy failures are only reported as warnings and never thrown, so callers learn of
			// them only through the return value.
			if (!string.IsNullOrEmpty(errorMessage))
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, notificationNumber, errorMessage);
			}

			return string.IsNullOrEmpty(errorMessage);
		}
		/// <summary>
		/// Indicates if first Trios instance.
		/// </summary>
		/// <param name="processCount"></param>
		/// <returns></returns>
		private bool IsFirstTriosInstance(out int processCount)
		{
			// Processes are counted by the executing assembly's file name, so every running copy
			// of the same executable is included, this one too. A count of exactly 1 means this is
			// the only copy.
			string exeFileName = Assembly.GetExecutingAssembly().Location;
			string name = Path.GetFileNameWithoutExtension(exeFileName);
			var processes = System.Diagnostics.Process.GetProcessesByName(name);
			processCount = processes.Length;
			return processCount == 1;
		}
		/// <summary>
		/// Connect events interested in.
		/// </summary>
		private void ConnectEvents()
		{
			// These handlers are removed again in Dispose. Without that, the app-wide document
			// manager would keep this object alive and keep firing saves.
			EuphylliaAppWrap.Instance.DocumentsManager.DocumentLoaded += DocumentsManager_DocumentLoaded;
			EuphylliaAppWrap.Instance.DocumentsManager.DocumentSaved += DocumentsManager_DocumentSaved;
			if (ResultsManager != null)
			{
				ResultsManager.DocumentClosed += ResultsManager_DocumentClosed;
			}
		}
		/// <summary>
		/// Disconnect connected events.
		/// </summary>
		private void DisconnectEvents()
		{
			EuphylliaAppWrap.Instance.DocumentsManager.DocumentLoaded -= DocumentsManager_DocumentLoaded;
			EuphylliaAppWrap.Instance.DocumentsManager.DocumentSaved -= DocumentsManager_DocumentSaved;
			if (ResultsManager != null)
			{
				ResultsManager.DocumentClosed -= ResultsManager_DocumentClosed;
			}
		}
		/// <summary>
		/// A document got loaded.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DocumentsManager_DocumentLoaded(object sender, DocumentLoadedEventArgs e)
		{
			OnContentsChanged();
		}
		/// <summary>
		/// A document gat saved.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DocumentsManager_DocumentSaved(object sender, DocumentNameEventArgs e)
		{
			OnContentsChanged();
		}
		/// <summary>
		/// A document got closed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ResultsManager_DocumentClosed(object sender, DocumentNameEventArgs e)
		{
			OnContentsChanged();
		}
		/// <summary>
		/// Event handler to save a temporary results file list. Called if results get saved, closed, or loaded.
		/// </summary>
		private void OnContentsChanged()
		{
			// Nothing is written during shutdown, so closing documents one by one cannot overwrite
			// the list of files that were open.
			if (IsActive && !string.IsNullOrEmpty(FileName) && ResultsManager != null && !EuphylliaAppWrap.Instance.IsShuttingDown)
			{
				bool doUpdateFile = true;
				List<string> fileNames = FileNames;
				// The cached list holds lowercased names, so the current names are lowercased
				// before comparing, which makes the check ignore case. Equal counts with every
				// name found means the list is unchanged, and the file is not rewritten.
				if (_localFileNames != null)
				{
					if (_localFileNames.Count == fileNames.Count)
					{
						doUpdateFile = false;
						for (int nFname = 0; nFname < fileNames.Count; nFname++)
						{
							fileNames[nFname] = fileNames[nFname].ToLower();
							if (!_localFileNames.Contains(fileNames[nFname]))
							{
								doUpdateFile = true;
								break;
							}
						}
					}
				}

				if (doUpdateFile)
				{
					SaveTemporaryFile();
				}
			}
		}
		/// <summary>
		/// Save a temporary file.
		/// </summary>
		private void SaveTemporaryFile()
		{
			// Non-active instances, and secondary copies whose count gave no temporary name, never
			// write.
			if (IsActive && !string.IsNullOrEmpty(TemporaryFileName))
			{
				if (!Save(TemporaryFileName, false, Trios.Properties.Resources.SaveActiveResultsFileListAction))
				{
					// Notify only once
					if (!FirstActiveSaveFailed)
					{
						// Notify, but do not show modal dialog.
						EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Warning, 10306, ErrorMessage);
						FirstActiveSaveFailed = true;
					}
				}
				else
				{
					FirstActiveSaveFailed = false;
				}

				// The cache is refreshed even when the save failed, so an unchanged list does not
				// retry on every event. Names are lowercased to match the comparison in
				// OnContentsChanged.
				_localFileNames = FileNames;
				for (int nFname = 0; nFname < _localFileNames.Count; nFname++)
				{
					_localFileNames[nFname] = _localFileNames[nFname].ToLower();
				}
			}
		}
		/// <summary>
		/// Get or Creates <all instruments user setting directory/> if needed.
		/// </summary>
		/// <returns>The directory name.</returns>
		static protected string GetActiveDirectory()
		{
			string dirName = EuphylliaAppWrap.Instance.UserSettingsAllInstrumentsDirectory;
			try
			{
				if (!Directory.Exists(dirName))
				{
					Directory.CreateDirectory(dirName);
				}

				return dirName;
			}
			catch (PathTooLongException)
			{
				string errorMessage = MakeErrorMessage(dirName, Trios.Properties.Resources.OpenResultsFileListCreateDirectoryAction,
					Trios.Properties.Resources.CreateDirectoryPathTooLong);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10308, errorMessage);
			}
			catch (IOException ex)
			{
				string errorMessage = MakeErrorMessage(dirName, Trios.Properties.Resources.OpenResultsFileListCreateDirectoryAction,
					Trios.Properties.Resources.CreateDirectoryIOException, ex.Message);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10308, errorMessage);
			}
			catch (UnauthorizedAccessException ex)
			{
				string errorMessage = MakeErrorMessage(dirName, Trios.Properties.Resources.OpenResultsFileListCreateDirectoryAction,
					Trios.Properties.Resources.CreateDirectoryUnauthorizedAccess, ex.Message);
				MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 10308, errorMessage);
			}
			// This is reached only after a failure has been reported. Callers treat null as "no
			// directory available".
			return null;
		}
		/// <summary>
		/// Does the document have a non-empty valid FileName property?
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		private bool HasFullFileName(IAppDoc document)
		{
			string fileName = document.FileName;
			// Path.GetDirectoryName gives an empty string for a bare name such as "a.txt", and
			// null for a null or root path. Both count as having no full file name.
			string directoryName = Path.GetDirectoryName(fileName);
			return !string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(directoryName);
		}
		#endregion Private Methods

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="isDisposing">true if called by Dispose, false if in finalizer</param>
		protected virtual void Dispose(bool isDisposing)
		{
			// A second Dispose does nothing, so the handlers are never removed twice.
			if (_alreadyDisposed)
				return;

			if (isDisposing)
			{
				DisconnectEvents();
				// Once the manager is cleared, FileNames falls back to the cached list and
				// OnContentsChanged stops saving.
				ResultsManager = null;
			}

			_alreadyDisposed = true;
		}

		private List<string> _localFileNames;
		private bool _alreadyDisposed;


		#endregion
	}
}
