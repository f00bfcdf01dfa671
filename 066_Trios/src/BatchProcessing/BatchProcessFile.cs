/*
 * Processes one data file of a batch and holds the steps that both batch and end-of-test runs
 * share. PerformBatchingOnSelection runs on the progress window's background task. It reports
 * progress, then finds or loads the results document on the UI thread and writes the chosen
 * template flags and paths into the document's scalar bucket. It then applies templates on the UI
 * thread, waits for analyses to finish, and finally sends results to the control chart, exports,
 * saves and closes, again on the UI thread. The scalars are the hand-off:
 * ApplyBatchSelectionsToDoc and SaveToControlChart read back what UpdateDocBatchScalars wrote, so
 * that write must come first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Common.JsonExport;
using CalroVex.Common.Variables;
using CalroVex.Common.ResultsHandler;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.BatchProcessing
{
	#region BatchProcessFile

	/// <summary>
	/// Helper class to handle batch processing one file
	/// </summary>
	class BatchProcessFile
	{
		#region Properties

		#endregion Properties

		#region Constructors

		#endregion Constructors

		#region Methods

		/// <summary>
		/// The times list is shared across every file of one run: each loaded file appends its
		/// elapsed seconds, and later files average it to estimate the time left.
		/// </summary>
		internal static void PerformBatchingOnSelection(IBatchProcessingProgressUI view, IBatchProcessingSelectionsLocal selections,
			string filePath, ref List<double> times)
		{
			IAnalysisAndReportingSelectionsUILocal selectedTemplates = selections.Templates;

			// IndexOf returns the first match, so a path listed twice reports the position of its
			// first occurrence both times.
			int fileCount = selections.DataFilePaths.IndexOf(filePath);
			int totalFilesCount = selections.DataFilePaths.Count;
			view.FileDescriptionLabel = string.Format(Trios.Properties.Resources.ProcessingFile, fileCount + 1, totalFilesCount);

			// The first file has no timings yet, so it shows 5% and NaN, which the progress window
			// displays as an unknown time.
			if (fileCount == 0)
				view.UpdateUI(filePath, 5, double.NaN);

			else
			{
				// Remaining files include the current one. Example: an average of 2.0 s with 5
				// files at index 2 gives 2.0 * 3 = 6 s and 100 * 2 / 5 = 40%. If no earlier file
				// loaded, the list is empty and 1 s is shown.
				double timeToFinish = times.Count > 0 ? times.Average()*((double) totalFilesCount - fileCount) : 1;
				double percentCompleted = 100.0*((double) fileCount)/((double) totalFilesCount);
				view.UpdateUI(filePath, (int) percentCompleted, timeToFinish);
			}

			// Cancel is checked after the progress update but before loading, so a stop request
			// skips this file entirely.
			if (view.Cancel)
				return;

			ResultsDoc doc = null;
			// Timing covers loading through closing. It is recorded only when the document loaded,
			// so failed files do not skew the average.
			var sw = Stopwatch.StartNew();

			// Try to get a "smart" load of the file.  Check the opened results first if that fails, then actually try to load it.
			// Load must be on the UI thread since we may create a view of the results via the ResultsDocVl
			MainApp.App.InvokeForUI(new Action(() => {
				try
				{
					// A document that loads but is not a ResultsDoc becomes null here and is
					// reported below as a load failure. A thrown exception gives error 15003 and
					// then error 15004 as well.
					doc = safeLoad(filePath) as ResultsDoc;
				}
				catch (Exception)
				{
					MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 15003, string.Format(Trios.Properties.Resources.FailedToLoadForBatching, filePath));
				}
				if ( doc != null )
				{
					// View removal runs inside a transaction on the document's results, which ends
					// when the using block disposes it.
					using ( CalroVex.CommonComponents.General.Transaction t = CalroVex.CommonComponents.General.Transaction.On(doc.Results) )
					{
						if (selections.CloseAllViewsBeforeApplying)
							doc.RemoveAllViews();
					}
				}
			}));


			if (doc == null)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 15004, string.Format(Trios.Properties.Resources.FailedToLoadForBatching, filePath));
			}
			else
			{
				// Runs on the worker thread and overwrites any flags and paths the file already
				// carried with this run's selections.
				BatchProcessingHelpers.UpdateDocBatchScalars(doc, selections);
				// The return value is not checked; template failures surface only through the
				// notifications raised inside.
				MainApp.App.InvokeForUI(new Action(() => { BatchProcessingHelpers.ApplyBatchSelectionsToDoc(doc); }));
				// If analyses are still running when the wait gives up, the control chart, export,
				// save and close steps are all skipped for this file, though its time is still
				// recorded.
				if (BatchProcessingHelpers.WaitDoneAnalysisTemplate(doc))
				{
					MainApp.App.InvokeForUI(new Action(() =>
					{
						IMainApp eapp = MainApp.App;
						IDocViewApp docViewApp = (IDocViewApp)eapp;
						IDocumentManager docManager = docViewApp.DocumentManager;
						// Passing false leaves saving of the control chart document to
						// CloseBatchingControlChart after the run.
						BatchProcessingHelpers.SaveToControlChart(doc, false);
						if (selections.ExportFilesToLIMSOnCompletion)
						{
							LimsExport.ResultsDocLimsExport.SaveIfNecessaryAndExportToLimsQueue(doc, docManager, false);
						}
						if (selections.ExportFilesToJsonOnCompletion)
						{
							// A missing DocsManager falls back to writing uncompressed JSON.
							bool compress = docViewApp.DocsManager?.DoCompressJsonExportAsGzip ?? false;
							(JsonExportResult result, IReadOnlyList<string> warnings) = JsonWriter.TryWrite(
								doc, CalroVex.CommonComponents.Variables.VariablesManager.Instance,
								((CalroVex.CommonComponents.Variables.IVariablesApp)eapp).VariablesHandler.VariablePreferences,
								(System.Action action) => MainApp.App.InvokeForUI(action), compress);
							if (JsonExportResult.Succeeded == result)
							{
								// On success, the first entry of the returned list is formatted
								// into the message as the written file name; an empty list gives
								// null, which formats as empty text.
								string fileName = warnings.FirstOrDefault();
								string message = string.Format(Properties.Resources.ResultsLogExportToJson, fileName);
								doc.AddResultsLogRecord(CalroVex.CommonComponents.ResultsHandler.ResultsLog.ResultsLogItemType.Information, 12192, message, "");
								MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Informational, 10431, message);
							}
						}
						if (selections.SaveFilesOnCompletion)
							docManager.Save(doc, out bool saved, SuppressSaveAs.Yes);
						// A document that is still running stays open even when closing was
						// requested.
						if (selections.CloseFilesOnCompletion && !doc.IsRunning) // Quick ON-13264 fix QA: Sparsely occurs - save file and close - but analysis still running
							BatchProcessingHelpers.DocMgr.CloseDocument(doc);
					}));
				}

				sw.Stop();
				times.Add(sw.ElapsedMilliseconds / 1000.0);
			}

		}

		/// <summary>
		/// Reuses a results document that is already open under this file name. Otherwise it loads
		/// the file synchronously, registers it with the results manager so later lookups find it,
		/// and reconciles its views when the document supports that. Returns null when neither step
		/// yields a document.
		/// </summary>
		private static IAppDoc safeLoad(string fileName)
		{
			IAppDoc doc = EuphylliaAppWrap.Instance.ResultsManager.Find(fileName);

			if (doc == null)
			{
				doc = EuphylliaAppWrap.Instance.DocumentsManager.LoadFileSynchronous(DocumentType.Result, fileName);
				if (doc != null)
				{
					EuphylliaAppWrap.Instance.ResultsManager.Add(doc);
					if (doc is IDocumentViewReconsiler documentViewReconsiler)
					{
						documentViewReconsiler.ReconsileViews();
					}
				}
			}

			return doc;
		}

		#endregion Methods
	}
	#endregion BatchProcessFile

	#region BatchProcessingHelpers

	/// <summary>
	/// Helper class to handle batch processing common selections and etc.
	/// </summary>
	class BatchProcessingHelpers
	{
		#region Properties

		/// <summary>
		/// Resolved on every access; it is null when the application's document manager is not a
		/// ResultsManager.
		/// </summary>
		public static Trios.DocumentManagers.ResultsManager DocMgr => (MainApp.App as IDocViewApp).DocumentManager as Trios.DocumentManagers.ResultsManager;

		#endregion Properties

		#region Constructors

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Applies the analysis and report templates whose flags and paths are stored in the
		/// document scalars. Only results documents accept templates; overlay and control chart
		/// documents get an error notification and false.
		/// </summary>
		internal static bool ApplyBatchSelectionsToDoc(IResultsDoc doc)
		{
			Boolean success = true;
			var resultsDoc = doc as ResultsDoc;
			if (doc == null || doc.Results == null || resultsDoc == null)
			{
				return (false);
			}

			if (resultsDoc.DocType != ResultsDocType.ResultsOrExperiment)
			{
				// Document types other than overlay and control chart leave this empty, so the
				// message carries only the file name part.
				string templateType = string.Empty;
				if (resultsDoc.DocType == ResultsDocType.Overlay)
					templateType = Trios.Properties.Resources.FailedToApplyTemplateOverlay;
				else if (resultsDoc.DocType == ResultsDocType.ControlChart)
					templateType = Trios.Properties.Resources.FailedToApplyTemplateControlChart;
				string failedMessage = string.Format(Trios.Properties.Resources.FailedToApplyAnalyzeFile, doc.FileName);
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 15005, string.Format("{0}  {1}", failedMessage, templateType));
				return (false);
			}

			// Each template is applied only when its flag scalar exists and is true; a missing
			// scalar counts as not requested.
			var textCacheBucket = doc.Results.ScalarPool.MainBucket;
			if (textCacheBucket.Contains(CalroVex.CommonComponents.General.ScalarIds.ApplyAnalysisTemplate))
			{
				if (textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ApplyAnalysisTemplate].GetBool())
				{
					string textDataFileFullPath = textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.AnalysisTemplatePath].GetString();
					if (!checkFileExists(textDataFileFullPath, ".taant"))
					{
						// A failed analysis template does not stop the report template from being
						// tried; the result is false if either one fails.
						success = false;
					}
					else
					{
						Reports.Classes.Helpers.AnalysisTemplateLoadHelper analysisHelper = new Reports.Classes.Helpers.AnalysisTemplateLoadHelper(null);
						analysisHelper.GenerateNewReportFromTemplate(doc, textDataFileFullPath);
					}
				}
			}

			if (textCacheBucket.Contains(CalroVex.CommonComponents.General.ScalarIds.ApplyReportTemplate))
			{
				if (textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ApplyReportTemplate].GetBool())
				{
					string textDataFileFullPath =
						textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ReportTemplatePath].GetString();
					if (!checkFileExists(textDataFileFullPath, ".tarpt"))
					{
						success = false;
					}
					else
					{
						Reports.Classes.Helpers.ReportTemplateLoadHelper reportHelper =
							new Reports.Classes.Helpers.ReportTemplateLoadHelper(null);
						reportHelper.GenerateNewReportFromTemplate(doc, textDataFileFullPath);
					}
				}
			}
			return (success);
		}

		/// <summary>
		/// Ensures the control chart file named in the scalars exists, creating and saving a new
		/// control chart document at that path when it is missing, then adds this document's
		/// analysis to it. The saveControlChart flag is passed on to AddAnalysisToDoc. Returns true
		/// when sending was not requested.
		/// </summary>
		internal static bool SaveToControlChart(IResultsDoc doc, bool saveControlChart)
		{
			Boolean success = true;
			if (doc == null || doc.Results == null)
			{
				return (false);
			}

			var textCacheBucket = doc.Results.ScalarPool.MainBucket;
			if (textCacheBucket.Contains(CalroVex.CommonComponents.General.ScalarIds.SendResultsToControlChart))
			{
				if (textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.SendResultsToControlChart].GetBool())
				{
					string controlChartFile = textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ControlChartPath].GetString();
					if (!File.Exists(controlChartFile))
					{
						var CCDoc = EuphylliaAppWrap.Instance.ResultsManager.CreateDocAndRestoreActive(ResultsDocType.ControlChart,
							ResultsDocCreationType.User);
						success = CCDoc.SaveAs(controlChartFile);
					}

					// If creating the missing control chart file fails, no analysis is added and
					// false is returned.
					if (success)
					{
						success = Trios.Analysis.BatchAnalysis.BatchAnalysisDoc.AddAnalysisToDoc(doc, controlChartFile,
							Guid.Empty, saveControlChart);
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Runs once after all files. It acts only on a control chart that is already loaded at the
		/// chosen path; otherwise it does nothing.
		/// </summary>
		internal static void CloseBatchingControlChart(IBatchProcessingSelectionsLocal Selections)
		{
			if ((Selections.CloseFilesOnCompletion || Selections.SaveFilesOnCompletion) && Selections.Templates.SendResultsToControlChart)
			{
				IAppDoc doc;
				if (EuphylliaAppWrap.Instance.DocumentsManager.IsDocumentLoaded(DocumentType.Result,
					Selections.Templates.ControlChartPath, out doc))
					MainApp.App.InvokeForUI(new Action(() =>
					{
						if (Selections.SaveFilesOnCompletion) doc.Save();
						// The chart is closed only when closing was chosen, the user did not ask
						// to leave it open, and it is not running.
						if (Selections.CloseFilesOnCompletion && !Selections.LeaveControlChartOpen && !(doc as ResultsDoc).IsRunning)
							DocMgr.CloseDocument(doc as ResultsDoc);
					}));
			}
		}

		/// <summary>
		/// Update and write to the document batch selections
		/// </summary>
		internal static void UpdateDocBatchScalars(IAppDoc doc, IBatchProcessingSelectionsLocal selections)
		{
			// The caller must pass a document that is a ResultsDoc with results, since the cast
			// result is dereferenced directly.
			var selectedTemplates = selections.Templates;
			ResultsDoc resultsDoc = doc as ResultsDoc;
			var textCacheBucket = resultsDoc.Results.ScalarPool.MainBucket;
			textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ApplyAnalysisTemplate].SetValue(
				selectedTemplates.ApplyAnalysisTemplate);
			textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ApplyReportTemplate].SetValue(
				selectedTemplates.ApplyReportTemplate);
			textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.SendResultsToControlChart].SetValue(
				selectedTemplates.SendResultsToControlChart);
			textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.AnalysisTemplatePath].SetValue(
				selectedTemplates.AnalysisTemplatePath);
			textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ReportTemplatePath].SetValue(
				selectedTemplates.ReportTemplatePath);
			textCacheBucket[CalroVex.CommonComponents.General.ScalarIds.ControlChartPath].SetValue(selectedTemplates.ControlChartPath);
		}

		/// <summary>
		/// Polls every 100 ms on the calling thread. No active view, or a view that cannot run
		/// analyses, counts as finished. The loop allows up to 401 passes, about 40 s. It returns
		/// true only when analyses stop while the counter is below 400, for example on the first
		/// pass, where i is 0.
		/// </summary>
		internal static bool WaitDoneAnalysisTemplate(IAppDoc doc)
		{
			int i = 0;
			do
			{
				Thread.Sleep(100);
				bool analysesRunning = false;
				if (doc.ActiveView != null && doc.ActiveView.HasPhysicalView)
				{
					if ((doc.ActiveView.PhysicalView as CalroVex.CommonComponents.Analysis.IAnalyseableView) is CalroVex.CommonComponents.Analysis.IAnalyseableView analyseableView)
					{
						if (analyseableView.AnalysesRunning)
							analysesRunning = true;
					}
				}
				if (!analysesRunning)
					break;
			} while (i++ < 400);
			return i < 400;
		}

		/// <summary>
		/// Both checks report error 15006; only a missing file adds the file-not-found title to the
		/// message.
		/// </summary>
		private static Boolean checkFileExists(String fileName, String fileExt)
		{
			if (!File.Exists(fileName))
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 15006, string.Format("{0} {1} {2}", Trios.Properties.Resources.FailedToApplyTemplateAtEndOfExperiment, Trios.Properties.Resources.FileNotFoundTitle, fileName));
				return false;
			}
			// The extension must equal the expected one, ignoring letter case.
			if (!string.Equals(Path.GetExtension(fileName), fileExt, StringComparison.OrdinalIgnoreCase))
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 15006, string.Format("{0} {1}", Trios.Properties.Resources.FailedToApplyTemplateAtEndOfExperiment, fileName));
				return false;
			}
			return true; // No problems detected
		}
		#endregion Methods
	}
	#endregion BatchProcessingHelpers
}
