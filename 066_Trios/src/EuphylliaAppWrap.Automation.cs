/*
 * Runs classic command-line automation commands one at a time, and checks a whole command list
 * before any of it runs. HandleAutomation takes the first queued command and offers it to an
 * instrument that implements IInstrumentAutomation. If the instrument leaves it unhandled,
 * HandleAutomation dispatches it by name and puts commands that cannot proceed yet back at the
 * front of the queue. The IsAutomationSuspended and AutomationParseFailed flags, together with
 * _isAutomatedFromClassicAutomation, carry state between calls. The file-export commands load,
 * export and close each file and then close the application. A separate group of helpers checks
 * the name of an error file, clears it and appends to it.
 */
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport;
using TANotificationCenter;
using CalroVex.Common.JsonExport;
using System.DirectoryServices.AccountManagement;
using System;
using System.Windows;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TriosScripting;
using CalroVex.CommonComponents.UI;
using CalroVex.TextImport;
using CalroVex.Utils;
using Trios.BatchProcessing;
using Trios.DocumentManagers;
using Trios.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace Trios
{
	public partial class EuphylliaAppWrap
	{
		/// <summary>
		/// True while a REST automation context is active, or once HandleAutomation has started a
		/// command; the classic flag is cleared again when a command reports errors.
		/// </summary>
		public bool IsAutomated => RestApiAutomatedContext.IsActive || _isAutomatedFromClassicAutomation;

		#region AutomationCommands
		//--------------------------------------------------------------------------
		//								AutomationCommands
		//--------------------------------------------------------------------------

		public void HandleAutomation(AutomationCommands commands)
		{
			// Each call handles at most one command. IsAutomationSuspended is set before dispatch,
			// so a call made while a command is still in progress returns without doing anything.
			if (commands.Count > 0 && !IsAutomationSuspended)
			{
				string errorMessages = string.Empty;  // we want an empty string at the end if there are no errors
				_isAutomatedFromClassicAutomation = true;
				IsAutomationSuspended = true;
				// The command is removed first; commands that must wait are inserted back at index
				// 0, so the same command is retried on a later call.
				AutomationCommand commandToProcess = commands[0];
				commands.RemoveAt(0);
				// After a failure the command has already been removed, so each later call drops
				// one queued command without running it and only lifts the suspension.
				if (!AutomationParseFailed)
				{
					// Defaults to true so that finally lifts the suspension. Run and RunWithLogout
					// set it to false so suspension stays on while the run goes on, and the
					// instrument can set it through the out parameter.
					bool suspendIsTurnedOff = true;
					try
					{
						// first check to see if applications that require instrument handling wants to process.
						if (Instrument is IInstrumentAutomation automatedInstrument)
							errorMessages = automatedInstrument.HandleAutomation(commandToProcess, ActiveDoc, out suspendIsTurnedOff);
						string tempErrorMessage = string.Empty;
						// A command with Handled set skips the name dispatch, but errors returned
						// by the instrument are still reported below.
						if (!commandToProcess.Handled)
						{
							if (commandToProcess.CommandMatch("ResultsFile"))
								tempErrorMessage = ProcessAutomationFileName(commandToProcess.Parameter);
							else if (commandToProcess.CommandMatch("ErrorFile"))
								tempErrorMessage = SetErrorFile(commandToProcess.Parameter);
							else if (commandToProcess.CommandMatch("Run"))
							{
								CurrentContext = "Experiments";
								ControlStart();
								suspendIsTurnedOff = false;
							}
							else if (commandToProcess.CommandMatch("RunWithLogout"))
							{
								// If the instrument is running or cannot run, the command is
								// re-queued, and because suspendIsTurnedOff is still true the next
								// call retries it.
								if (!Instrument.IsRunning)
								{
									// The flag keeps the two observers from being added again each
									// time the re-queued command is retried.
									if (!_idleListenersHookedUp)
									{
										// The end of a sequence triggers the logout at once, while
										// procedure status notifications drive the idle timer.
										NotificationCenter.Manager.addObserver("ES_SEQUENCEEND", LogoutHandler);
										NotificationCenter.Manager.addObserver("ES_PROCEDURESTATUS", LogoutHandlerInstrumentIdleWatcher);
										_idleListenersHookedUp = true;
									}
									if (Instrument.CanRun)
									{
										CurrentContext = "Experiments";
										HandleCmd(new MenuItemWrapper("ControlStart"));
										suspendIsTurnedOff = false;
									}
									else
										commands.Insert(0, commandToProcess);
								}
								else
									commands.Insert(0, commandToProcess);
							}
							else if (commandToProcess.CommandMatch("Close"))
							{
								if (CalroVex.Common.JsonExport.JsonWriter.IsExporting) // if it is exporting it has to wait
									commands.Insert(0, commandToProcess);
								else
								{
									NotifyNoDialog(NotificationLevel.Information, 10504, Trios.Properties.Resources.NotifyAutomationApplicationClosed);
									CloseApp();
								}
							}
							else if (commandToProcess.CommandMatch("Export"))
								tempErrorMessage = ProcessAutomationExportType(commandToProcess.Parameter);
							else if (commandToProcess.CommandMatch("Analysis"))
								tempErrorMessage = ProcessAutomationAnalysisType(commandToProcess.Parameter);
							else if (commandToProcess.CommandMatch("LoadFileExportToTextAndExit"))
							{
								// includeAnalyses is false, so views are not reconciled, and only
								// zones that hold data points are passed to the text export.
								ExportFiles(commandToProcess, includeAnalyses: false, folderFilePathFileExtensionToSearchFor: null, 
									(doc) => 
									{ 
										ResultsManager.ExportFileToText(true, null, TextColumnSeparator.NoPreference, doc, 
											false, CreateZoneIndexEnumerableForZonesWithDataPoints(doc), FileExportDetails.IndividualFileText, 
											false, false, false, 
											false);
										return true;
									}
								);
							}
							else if (commandToProcess.CommandMatch("LoadFileExportToTextFullAndExit"))
							{
								// Differs from the plain text export only in reconciling views
								// first and in the three flags set to true.
								ExportFiles(commandToProcess, includeAnalyses: true, folderFilePathFileExtensionToSearchFor: null, 
									(doc) => 
									{ 
										ResultsManager.ExportFileToText(true, null, TextColumnSeparator.NoPreference, doc,
											false, CreateZoneIndexEnumerableForZonesWithDataPoints(doc), FileExportDetails.IndividualFileText, 
											false, true, true, 
											true);
										return true;
									}
								);
							}
							else if (commandToProcess.CommandMatch("LoadFileExportToLimsTextAndExit"))
							{
								ExportFiles(commandToProcess, includeAnalyses: true, folderFilePathFileExtensionToSearchFor: null, 
									(doc) => LimsExport.ResultsDocLimsExport.SaveIfNecessaryAndExportToText(doc, ResultsManager, 
									false, null));
							}
							else if (commandToProcess.CommandMatch("LoadFileExportToJsonAndExit"))
							{
								// Compression defaults to false when the settings are not
								// ResultsManagerSettings. This is the only variant that passes a
								// pattern, so a folder parameter is searched for *.tri files.
								bool compressAsGzip = (Instance.ResultsManager.Settings as ResultsManagerSettings)?.DoCompressJsonExportAsGzip ?? false;
								ExportFiles(commandToProcess, includeAnalyses: true, folderFilePathFileExtensionToSearchFor: "*.tri",
									(doc) =>
									JsonWriter.TryWrite(doc, CalroVex.CommonComponents.Variables.VariablesManager.Instance,
														((CalroVex.CommonComponents.Variables.IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences,
														action => InvokeForUI(action),
														compressAsGzip).Item1 == JsonExportResult.Succeeded
								);
							}
							else if (commandToProcess.CommandMatch("LoadFileExportAllToJsonAndExit"))
							{
								// The exit code of the process is the value returned by
								// BulkJsonExport.Export, and Environment.Exit ends the process
								// from inside the task that the dialog runs.
								DisableLogStorage();
								var window = new PerformTaskProgressView(() => Environment.Exit(
									BulkJsonExport.Export(
										commandToProcess.Parameter,
										DocumentsManager,
										DocumentManager,
										CalroVex.CommonComponents.Variables.VariablesManager.Instance,
										((CalroVex.CommonComponents.Variables.IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences,
										action => InvokeForUI(action)
									)
								));
								window.ShowDialog(); // It's expected that the application will be closed from within this call
							}
							else if (commandToProcess.CommandMatch("LoadFileAndExportTestTextAndExit"))
							{
								DisableLogStorage();
								var window = new PerformTaskProgressView(
									() => Environment.Exit(RawParametersExport.Export(commandToProcess.Parameter,
																					  DocumentsManager,
																					  DocumentManager)));
								window.ShowDialog(); // It's expected that the application will be closed from within this call
								// Reached only if ShowDialog returns without the process having
								// exited.
								throw new Exception("Unexpected exit from raw parameter export.");
							}
							else if (commandToProcess.CommandMatch("Script"))
							{
								tempErrorMessage = ProcessAutomationScript(commandToProcess.Parameter);
							}
							else if (commandToProcess.CommandMatch("ImportTextFile"))
							{
								// A blank parameter does nothing, and the command produces no
								// error.
								var file = commandToProcess.Parameter;
								if (!string.IsNullOrWhiteSpace(file))
								{
									// The first ImportTextTemplate command anywhere in the queue
									// is consumed here. When there is none, the template is reset
									// to null so that an earlier template does not apply to this
									// load.
									var templateCmd = commands.FirstOrDefault(c => c.CommandMatch("ImportTextTemplate"));
									if (templateCmd != null)
									{
										commands.Remove(templateCmd);
										ResultsFileLoaderText.TemplateNameForNextLoad = templateCmd.Parameter;
									}
									else
										ResultsFileLoaderText.TemplateNameForNextLoad = null;

									DocumentsManager.LoadFiles(DocumentType.Results, new string[] { file.Trim() });
								}
							}
							// Errors from the name dispatch are appended after any errors the
							// instrument returned.
							if (!string.IsNullOrEmpty(tempErrorMessage))
								errorMessages = AppendErrorMessage(tempErrorMessage, errorMessages);
						}
						// Any error stops classic automation: the parse-failed flag makes later
						// calls drop their commands, and the combined messages are shown in one
						// dialog.
						if (!string.IsNullOrEmpty(errorMessages))
						{
							AutomationParseFailed = true;
							_isAutomatedFromClassicAutomation = false;
							// show automation errors in a dialog
							NotifyDialog(NotificationLevel.Error, 10124, errorMessages);
						}
					}
					finally
					{
						if (suspendIsTurnedOff)
							IsAutomationSuspended = false;
					}
				}
				else
					IsAutomationSuspended = false;
			}
		}
		
		/// <summary>
		/// Yields the zero-based indices of zones that have at least one point; zones with point
		/// counts 5, 0 and 3 yield 0 and 2.
		/// </summary>
		private static IEnumerable<int> CreateZoneIndexEnumerableForZonesWithDataPoints(ResultsDoc doc)
		{
			return doc.Results.Select((zone, index) => (Zone: zone, Index: index)).Where(t => t.Zone.Matrix.PointCount > 0).Select(t => t.Index);
		}

		/// <summary>
		/// The parameter holds one or more paths separated by '*', such as "a.tri*b.tri". Each file
		/// is loaded synchronously, exported and closed in finally. A failure only raises a
		/// warning, and the loop goes on to the next file. After every path has been tried, the
		/// application closes.
		/// </summary>
		private void ExportFiles(AutomationCommand command, bool includeAnalyses, string folderFilePathFileExtensionToSearchFor, Func<ResultsDoc, bool> exportResultsDocument)
		{
			string[] pathParameters = command.Parameter.Split('*');
			foreach (string filePath in CreateFilePathEnumerableFromFileOrFolderPaths(pathParameters, folderFilePathFileExtensionToSearchFor))
			{
				ResultsDoc doc = null;
				try
				{
					doc = DocumentManager.FindOrLoadSynchronous(filePath) as ResultsDoc;
					// A warning is raised when the loaded document is not a ResultsDoc, has no
					// results, has only empty zones (All is true for an empty result list) or the
					// export delegate returns false.
					if(doc?.Results is not { } resultsFile
					   || resultsFile.All(zone => zone.Matrix.PointCount == 0)
					   || TryExportResultsDocument(includeAnalyses, exportResultsDocument, doc) is false)
					{
						NotifyNoDialog(NotificationLevel.Warning, 10501, string.Format(Trios.Properties.Resources.CommandLineFailedToOpenAndExportFile, filePath));
					}
				}
				catch (Exception e)
				{
					NotifyNoDialog(NotificationLevel.Warning, 10501, string.Format(Trios.Properties.Resources.CommandLineFailedToOpenAndExportFile, filePath), e);
				}
				finally
				{
					if (doc != null)
						BatchProcessingHelpers.DocMgr.CloseDocument(doc); // We don't want the results from this document remaining in memory
				}
			}
			NotifyNoDialog(NotificationLevel.Information, 10504, Resources.NotifyAutomationApplicationClosed);
			CloseApp();
		}

		/// <summary>
		/// With no pattern, the paths are returned as given and unchecked, so a missing file fails
		/// later when it is loaded and raises a warning.
		/// </summary>
		private IEnumerable<string> CreateFilePathEnumerableFromFileOrFolderPaths(string[] fileOrFolderPaths, string folderFilePathFileExtensionToSearchFor)
		{
			if (string.IsNullOrWhiteSpace(folderFilePathFileExtensionToSearchFor))
			{
				return fileOrFolderPaths;
			}

			return CreateFilePathEnumerableFromFileOrFolderPathsImpl(fileOrFolderPaths, folderFilePathFileExtensionToSearchFor);
		}

		/// <summary>
		/// An iterator, so it runs lazily while ExportFiles loops. An existing file is yielded even
		/// if it does not match the pattern, a folder is searched only at its top level, and a path
		/// that is neither is skipped silently.
		/// </summary>
		private static IEnumerable<string> CreateFilePathEnumerableFromFileOrFolderPathsImpl(string[] fileOrFolderPaths, string folderFilePathFileExtensionToSearchFor)
		{
			foreach (string fileOrFolderPath in fileOrFolderPaths)
			{
				if (File.Exists(fileOrFolderPath))
				{
					yield return fileOrFolderPath;
				}
				else if (Directory.Exists(fileOrFolderPath))
				{
					foreach (string filePath in Directory.EnumerateFiles(fileOrFolderPath, folderFilePathFileExtensionToSearchFor, SearchOption.TopDirectoryOnly))
					{
						yield return filePath;
					}
				}
			}
		}

		/// <summary>
		/// Views are reconciled before the export when analyses are included, so the exported data
		/// reflects them.
		/// </summary>
		private static bool TryExportResultsDocument(bool includeAnalyses, Func<ResultsDoc, bool> exportResultsDocument, ResultsDoc doc)
		{
			if (includeAnalyses)
			{
				doc.ReconsileViews();
			}

			return exportResultsDocument(doc);
		}

		/// <summary>
		/// Runs on sequence end and when the idle timer fires; the notification argument is not
		/// used, so null is passed from the timer.
		/// </summary>
		private void LogoutHandler(INotification note)
		{
			ExitWindowsEx(4, 0);
		}

		private void LogoutHandlerInstrumentIdleWatcher(INotification note)
		{
			// Only notifications that carry a "status" key count. "Idle" starts or restarts a
			// five-minute one-shot timer, and any other status cancels a pending timer.
			if (note?.info is { } && note.info.ContainsKey("status"))
			{
				if (note.info["status"] == "Idle")
				{
					// Any timer that is already pending is disposed before a new timer replaces
					// the reference.
					_logoutHandlerInstrumentIdleTimer?.Dispose();
					// With an infinite period the timer fires once, five minutes after the last
					// Idle status that was not followed by a different status.
					_logoutHandlerInstrumentIdleTimer = new System.Threading.Timer(LogoutHandlerInstrumentIdleDurationReached, null, new TimeSpan(0, 5, 0), Timeout.InfiniteTimeSpan);
				}
				else
				{
					if (_logoutHandlerInstrumentIdleTimer is { })
					{
						_logoutHandlerInstrumentIdleTimer.Dispose();
						_logoutHandlerInstrumentIdleTimer = null;
					}
				}
			}
		}

		/// <summary>
		/// Timer callback; it reaches the running application through the static Instance.
		/// </summary>
		private static void LogoutHandlerInstrumentIdleDurationReached(object o)
		{
			Instance.LogoutHandler(null);
		}

		/// <summary>
		/// An empty or null name passes. A name that has invalid characters, or whose directory
		/// part does not exist, is rejected; a bare file name gets no directory check.
		/// </summary>
		private string ValidateResultsFileName(string fileName)
		{
			string errorMessage = string.Empty;
			if (!string.IsNullOrEmpty(fileName))
			{
				if (!IsValidFileName(fileName))
					errorMessage = string.Format(Resources.CommandLineInvalidResultsFileName, fileName);
				else
				{
					string directoryName = Path.GetDirectoryName(fileName);
					if (!string.IsNullOrEmpty(directoryName))
					{
						if (!Directory.Exists(directoryName))
							errorMessage = string.Format(Resources.CommandLineResultsFileDirectoryNotExist, fileName);
					}
				}
			}
			return errorMessage;
		}

		/// <summary>
		/// Each '*'-separated path must exist. Only the last missing path is named in the message,
		/// and the parameter must not be null because Split is called on it.
		/// </summary>
		private string ValidateResultsFileNameForOpen(string fileName)
		{
			string errorMessage = string.Empty;
			string[] filespec = fileName.Split('*');
			foreach (var f in filespec)
			{
				if (!File.Exists(f))
					errorMessage = string.Format(Resources.CommandLineFileDoesNotExist, f);
			}
			return errorMessage;
		}

		/// <summary>
		/// Names are separated by '#', and each must be HerschelBulkley or PowerLawFlow, ignoring
		/// case. "powerlawflow#HerschelBulkley" passes, while "PowerLawFlow#Other" fails and the
		/// whole parameter is quoted in the message. An empty parameter passes.
		/// </summary>
		private static bool IsValidAnalysisType(string parameters, out string errorMessage)
		{
			errorMessage = string.Empty;
			if (!string.IsNullOrEmpty(parameters))
			{
				string[] analysesNames = parameters.Split('#');
				bool everythingWasLegit = true;
				foreach (var n in analysesNames)
				{
					// zero is equal
					if (string.Compare(n, "HerschelBulkley", true, CultureInfo.InvariantCulture) == 0)
						continue;
					if (string.Compare(n, "PowerLawFlow", true, CultureInfo.InvariantCulture) == 0)
						continue;
					everythingWasLegit = false;
				}
				if (!everythingWasLegit)
					errorMessage = $"Unsupported analysis parameters ({parameters})";
			}

			return errorMessage == string.Empty;
		}

		/// <summary>
		/// The extension check is case-sensitive, so only exactly ".tpy" or ".py" is accepted.
		/// </summary>
		private string ValidateScriptFilename(string filename)
		{
			string errorMessage = string.Empty;
			if (string.IsNullOrEmpty(filename))
			{
				errorMessage = Resources.AutomationNoScriptFileName;
			}
			else
			{
				if (!File.Exists(filename))
					errorMessage = string.Format(Resources.AutomationScriptFileDoesNotExist, filename);
				else
				{
					string ext = Path.GetExtension(filename);
					if (ext != ".tpy" && ext != ".py")
						errorMessage = string.Format(Resources.AutomationScriptUnrecognizedFileType, filename);
				}
			}
			return errorMessage;
		}

		/// <summary>
		/// A bare file name is placed under the SavePath preference and then assigned to the active
		/// document, but only when that document is a ResultsDoc; otherwise the name is checked and
		/// then discarded.
		/// </summary>
		private string ProcessAutomationFileName(string fileName)
		{
			string errorMessage = ValidateResultsFileName(fileName);
			if (string.IsNullOrEmpty(errorMessage))
			{
				// see if good dir, if not make it one
				string directoryName = Path.GetDirectoryName(fileName);
				if (string.IsNullOrEmpty(directoryName))
				{
					if (ResultsManager.Settings is IApplicationPropertiesEdit settings)
					{
						string prefSavePath = (string)settings.GetPreferenceValue("SavePath");
						fileName = Path.Combine(prefSavePath, fileName);
					}
				}
				if (!string.IsNullOrEmpty(fileName))
				{
					if (!string.IsNullOrEmpty(fileName) && ActiveDoc != null)
					{
						if (ActiveDoc is ResultsDoc doc)
						{
							doc.FileName = fileName;
						}
					}
				}
			}
			return errorMessage;
		}

		// processing command implementations
		private string ProcessAutomationExportType(string exportType)
		{
			string errorMessage = string.Empty;
			if (!string.IsNullOrEmpty(exportType))
			{
				if (string.Compare(exportType, "xml", true, CultureInfo.InvariantCulture) == 0)
					ExportType = exportType;
				else
					errorMessage = string.Format(Resources.AutomationInvalidExportType, exportType);
			}
			else
				ExportType = string.Empty;
			return errorMessage;
		}

		/// <summary>
		/// An invalid parameter clears AutomationAnalysisType as well as returning the message.
		/// </summary>
		private string ProcessAutomationAnalysisType(string parameters)
		{
			AutomationAnalysisType = IsValidAnalysisType(parameters, out var errorMessage) ? parameters : string.Empty;
			return errorMessage;
		}

		/// <summary>
		/// Fails when AutoPilot is disabled, or when Python is not enabled and the name ends in
		/// ".py" (a case-sensitive check). Otherwise the run is announced and the script launched,
		/// with an empty result.
		/// </summary>
		private string ProcessAutomationScript(string filename)
		{
			string errorMessage = string.Empty;
			if (!AutoPilotSettings.AutoPilotEnabled)
				errorMessage = string.Format(Resources.AutoPilotScriptAutomationFailed, Path.GetFileName(filename));
			else if (!AutoPilotSettings.AutoPilotPython && filename.EndsWith(".py"))
				errorMessage = string.Format(Resources.AutoPilotPythonScriptAutomationFailed, Path.GetFileName(filename));
			else
			{
				NotifyNoDialog(NotificationLevel.Information, 14452, string.Format(Resources.NotifyAutomationRunScript, filename));
				ScriptLauncher.Instance().RunScript(filename);
			}
			return errorMessage;
		}
		
		/// <summary>
		/// Deletes the file only when a name is set, the name is valid and the file exists.
		/// </summary>
		private void DeleteErrorFile()
		{
			if (!string.IsNullOrEmpty(ErrorFileName))
			{
				if (IsValidFileName(ErrorFileName))
				{
					if (File.Exists(ErrorFileName))
					{
						File.Delete(ErrorFileName);
					}
				}
			}
		}

		private string ValidateErrorFileName(string errorFileName)
		{
			string errorMessage = string.Empty;
			if (!string.IsNullOrEmpty(errorFileName))
			{
				if (!IsValidFileName(errorFileName))
					errorMessage = string.Format(Resources.CommandLineInvalidErrorFileName, errorFileName);
				else
				{
					string directoryName = Path.GetDirectoryName(errorFileName);
					if (!string.IsNullOrEmpty(directoryName))
					{
						if (!Directory.Exists(directoryName))
							errorMessage = string.Format(Resources.CommandLineErrorFileDirectoryNotExist, errorFileName);
					}
				}
			}
			return errorMessage;
		}

		/// <summary>
		/// Bare names are placed under the SavePath preference as for results files. The name is
		/// then recorded, and any existing file is deleted so that this session starts with an
		/// empty error file.
		/// </summary>
		private string SetErrorFile(string errorFileName)
		{
			string errorMessage = ValidateErrorFileName(errorFileName);
			if (string.IsNullOrEmpty(errorMessage))
			{
				// see if good dir, if not make it one
				string directoryName = Path.GetDirectoryName(errorFileName);
				if (string.IsNullOrEmpty(directoryName))
				{
					if (ResultsManager.Settings is IApplicationPropertiesEdit settings)
					{
						string prefSavePath = (string)settings.GetPreferenceValue("SavePath");
						errorFileName = Path.Combine(prefSavePath, errorFileName);
					}
				}
				if (!string.IsNullOrEmpty(errorFileName))
				{
					ErrorFileName = errorFileName;
					File.Delete(errorFileName);
				}
			}
			return errorMessage;
		}

		/// <summary>
		/// Formats the code and type through the AutomationErrorText resource before appending.
		/// </summary>
		private void StoreToErrorFile(ushort notificationCode, string typeString, bool isError = true)
		{
			StoreToErrorFile(string.Format(Resources.AutomationErrorText, notificationCode, typeString), isError);
		}
		/// <summary>
		/// Does nothing until an error file has been set. Non-error text is skipped when the file
		/// already starts with the error prefix, so an earlier error is not followed by later
		/// results. Text is appended, with a leading newline when the file exists.
		/// </summary>
		private void StoreToErrorFile(string text, bool isError)
		{
			if (!string.IsNullOrEmpty(ErrorFileName))
			{
				bool writeToFile = true;
				if (!isError && File.Exists(ErrorFileName))
				{
					string errorString = Resources.AutomationErrorText;
					// The prefix is the resource text before its first space or colon, or "Error"
					// if it has neither; a template "Code {0}: {1}" gives "Code".
					int indexOfSpaceColonMark = errorString.IndexOfAny(new[] { ' ', ':' });
					errorString = indexOfSpaceColonMark >= 0 ? errorString.Substring(0, indexOfSpaceColonMark) : "Error";
					try
					{
						using (StreamReader readErrorFile = new StreamReader(ErrorFileName))
						{
							string firstLine = readErrorFile.ReadLine();
							if (!string.IsNullOrEmpty(firstLine))
							{
								if (firstLine.StartsWith(errorString))
									writeToFile = false; 
								// if error start with some number that resembles "E.xxxxx (code )", we don't want to overwrite it
								// with results from automation that ran
							}
						}
					}
					catch (Exception)  // if cannot read, just try to write
					{
						// If the file cannot be read, the text is written anyway.
						writeToFile = true;
					}
				}
				if (writeToFile)
				{
					try
					{
						if (File.Exists(ErrorFileName))
						{
							text = "\n" + text;
						}
						using (StreamWriter errorFile = new StreamWriter(ErrorFileName, true))
						{
							errorFile.Write(text);
							errorFile.Close();
						}
					}
					catch (Exception e)
					{
						// A failed write is reported as a notification rather than thrown.
						NotifyNoDialog(NotificationLevel.Error, 10508, string.Format(Resources.NotifyAutomationErrorFileFailed, ErrorFileName, e.Message));
					}
				}
			}
		}

		/// <summary>
		/// To be used while commands are accepted.
		/// </summary>
		/// <param name="commands">automation commands received from command line.</param>
		/// <returns>returns true if the commands pass or if the commands are empty.</returns>
		public bool ValidateAutomation(AutomationCommands commands)
		{
			// Checks every command without running any. The instrument is asked first, and only
			// the commands named below are checked by this code; any other command passes. All
			// messages are combined into one dialog, and a single error makes the result false.
			bool commandsAreValid = true;
			if (commands.Count > 0)
			{
				string errorMessages = string.Empty;  // we want an empty string at the end if there are no errors
				foreach (var commandToProcess in commands)
				{
					// first check to see if applications that require instrument handling wants to validate.
					bool commandProcessed = false;
					string errorMessage = string.Empty;
					if (Instrument is IInstrumentAutomation automatedInstrument)
						commandProcessed = automatedInstrument.ValidateAutomation(commandToProcess, ActiveDoc, out errorMessage);
					if (!commandProcessed)
					{
						if (commandToProcess.CommandMatch("ResultsFile"))
						{
							string fileName = commandToProcess.Parameter;
							errorMessage = ValidateResultsFileName(fileName);
						}
						else if (commandToProcess.CommandMatch("ErrorFile"))
						{
							string errorFile = commandToProcess.Parameter;
							errorMessage = ValidateErrorFileName(errorFile);
						}
						else if (commandToProcess.CommandMatch("Run"))
						{
							// A Run command needs the instrument to be online at validation time.
							if (!Instrument.IsOnline)
								errorMessage = Resources.CommandLineCannotRunIfOffline;
						}
						else if (commandToProcess.CommandMatch("Export"))
						{
							// The boolean result is ignored; only the message decides validity.
							IsValidExportType(commandToProcess, out errorMessage);
						}
						else if (commandToProcess.CommandMatch("Analysis"))
						{
							IsValidAnalysisType(commandToProcess.Parameter, out errorMessage);
						}
						else if (commandToProcess.CommandMatch("LoadFileExportToTextAndExit"))
						{
							errorMessage = ValidateResultsFileNameForOpen(commandToProcess.Parameter);
						}
						else if (commandToProcess.CommandMatch("ImportTextFile"))
						{
							errorMessage = ValidateResultsFileNameForOpen(commandToProcess.Parameter);
						}
						else if (commandToProcess.CommandMatch("Script"))
						{
							errorMessage = ValidateScriptFilename(commandToProcess.Parameter);
						}
					}
					if (!string.IsNullOrEmpty(errorMessage))
					{
						commandsAreValid = false;
						errorMessages = AppendErrorMessage(errorMessage, errorMessages);
					}
				}
				if (!string.IsNullOrEmpty(errorMessages))
				{
					NotifyDialog(NotificationLevel.Error, 10124, errorMessages);
				}
			}
			return commandsAreValid;
		}

		static bool IsValidFileName(string fileName)
		{
			string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
			// Invalid path characters are checked across the whole name, and invalid file-name
			// characters only in its last part, each character on its own.
			return fileName.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.GetFileName(fileName).IndexOfAny(invalidChars.ToCharArray()) < 0;
		}

		/// <summary>
		/// Accepts an empty parameter, or "Xml" in any case; anything else produces a message.
		/// </summary>
		static bool IsValidExportType(AutomationCommand command, out string errorMessage)
		{
			errorMessage = string.Empty;
			string exportType = command.Parameter;
			if (!string.IsNullOrEmpty(exportType))
			{
				if (string.Compare(exportType, "Xml", true, CultureInfo.InvariantCulture) != 0)
					errorMessage = string.Format(Resources.CommandLineInvalidExportType, exportType);
			}
			return string.IsNullOrEmpty(errorMessage);
		}

		/// <summary>
		/// Joins messages with a newline and ignores an empty message; "A" followed by "B" gives
		/// "A\nB".
		/// </summary>
		string AppendErrorMessage(string message, string errorMessages)
		{
			string result = errorMessages;
			if (!string.IsNullOrEmpty(message))
			{
				if (result.Length > 0)
					result += "\n";
				result += message;
			}
			return result;
		}
		//--------------------------------------------------------------------------
		public bool IsScriptContext
		{
			get;
			set;
		}
		#endregion AutomationCommands
	}
}
