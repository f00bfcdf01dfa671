/*
 * Runs a whole batch from the user's choices. RunBatch shows a selection dialog seeded from saved
 * settings and user preferences and returns if it is not confirmed. Otherwise it saves the
 * choices, stores the view model as Selections and creates the progress window. That window's
 * constructor shows itself modally and calls PerformTask on a background task. PerformTask
 * processes each selected file in order, keeping the InBatchAnalysis flag set for the run, and
 * finally saves or closes the control chart.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Utils;

namespace Trios.BatchProcessing
{
    #region RunBatchProcessing

    /// <summary>
    /// Execute batch processing tasks
    /// </summary>
    sealed class RunBatchProcessing : IPerformBatchProcessing
    {
        #region Constructors

        internal RunBatchProcessing()
        {
        }

        #endregion Constructors

        #region IPerformBatchProcessing Members

        /// <summary>
        /// Must be set before PerformTask runs; RunBatch assigns it just before creating the
        /// progress window.
        /// </summary>
        public IBatchProcessingSelectionsLocal Selections { get; set; }

        public void PerformTask(IBatchProcessingProgressUI view)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            MainApp.App.InBatchAnalysis = true;
            List<double> times = new List<double>();
            try
            {
                foreach (string filePath in Selections.DataFilePaths)
                {
                    // After a cancel the loop still walks the list but processes no further files.
                    if (!view.Cancel)
                        BatchProcessFile.PerformBatchingOnSelection(view, Selections, filePath, ref times);
                }

                double totalProcessingTime = sw.Elapsed.TotalSeconds;
                double totalAppSummariesProcessingTime = times.Sum();
            }
            finally
            {
                // normal exit
                BatchProcessingHelpers.CloseBatchingControlChart(Selections);

                // This flag is reset even when a file throws.
                MainApp.App.InBatchAnalysis = false;
            }
        }
        #endregion

        #region RunBatch

        internal void RunBatch(IPropertiesEdit settings, List<IAppDoc> documents)
        {
            var todocs = Trios.Properties.Settings.Default;
            var prefs = MainApp.App.Prefs;

            // Running documents and report documents are left out, and the remaining ones are
            // offered by their full path.
            IReadOnlyCollection<string> allOpenDocFilesPaths =  documents.Where(d => //add only result docs (no report docs or running) to be batched - ON-9936
                d is CalroVex.CommonComponents.ResultsHandler.IResultsDoc doc &&
                !doc.IsReportDoc &&
                !doc.IsRunning)
                .Select(x => x.DisplayFileName(DisplayFileNameType.FullPath)).ToList();

            var view = new BatchProcessingView(Reports.Classes.Helpers.AnalysisTemplateDirectory.LastFile,
                 Reports.Classes.Helpers.ReportTemplateDirectory.LastFile, todocs.LastControlChartTemplateFile, allOpenDocFilesPaths);

            BatchProcessingViewModel resultsVm = view.ViewModel;
            var selectedTemplates = resultsVm.Templates;
            // The second argument is the value used when the preference has never been saved.
            resultsVm.CloseAllViewsBeforeApplying = (bool)prefs.GetUserSetting("BatchCloseAllViewsSetting", false);
            resultsVm.SaveFilesOnCompletion = (bool)prefs.GetUserSetting("BatchSaveFilesOnCompletionSetting", true);
            resultsVm.ExportFilesToLIMSOnCompletion = (bool)prefs.GetUserSetting("BatchExportFilesToLIMSOnCompletionSetting", false);
            resultsVm.ExportFilesToJsonOnCompletion = (bool)prefs.GetUserSetting("BatchExportFilesToJsonOnCompletionSetting", false);
            resultsVm.CloseFilesOnCompletion = (bool)prefs.GetUserSetting("BatchCloseFilesOnCompletionSetting", true);
            resultsVm.LeaveControlChartOpen = (bool) prefs.GetUserSetting("BatchLeaveControlChartOpenSetting", true);
            selectedTemplates.ApplyAnalysisTemplate = todocs.ApplyAnalysisTemplateBatching;
            selectedTemplates.ApplyReportTemplate = todocs.ApplyReportTemplateBatching;
            selectedTemplates.SendResultsToControlChart = todocs.ApplyControlChartBatching;
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            view.ShowDialog();

            // When the dialog is not confirmed, no setting is stored and no file is processed.
            if (!resultsVm.SaveChanges)
                return;

            Reports.Classes.Helpers.AnalysisTemplateDirectory.LastFile = selectedTemplates.AnalysisTemplatePath;
            Reports.Classes.Helpers.ReportTemplateDirectory.LastFile = selectedTemplates.ReportTemplatePath;

            todocs.ApplyAnalysisTemplateBatching = selectedTemplates.ApplyAnalysisTemplate;
            todocs.ApplyReportTemplateBatching = selectedTemplates.ApplyReportTemplate;
            todocs.LastControlChartTemplateFile = selectedTemplates.ControlChartPath;
            todocs.ApplyControlChartBatching = selectedTemplates.SendResultsToControlChart;
            todocs.Save();

            prefs.SetUserSetting("BatchCloseAllViewsSetting", resultsVm.CloseAllViewsBeforeApplying);
            prefs.SetUserSetting("BatchSaveFilesOnCompletionSetting", resultsVm.SaveFilesOnCompletion);
            prefs.SetUserSetting("BatchExportFilesToLIMSOnCompletionSetting", resultsVm.ExportFilesToLIMSOnCompletion);
            prefs.SetUserSetting("BatchExportFilesToJsonOnCompletionSetting", resultsVm.ExportFilesToJsonOnCompletion);
            prefs.SetUserSetting("BatchCloseFilesOnCompletionSetting", resultsVm.CloseFilesOnCompletion);
            prefs.SetUserSetting("BatchLeaveControlChartOpenSetting", resultsVm.LeaveControlChartOpen);

            Selections = resultsVm;
            // The constructor shows the window modally, so RunBatch returns only after processing
            // ends and the window closes.
            BatchProcessingProgressView progressView = new BatchProcessingProgressView(this);
        }
        #endregion RunBatch
    }
    #endregion RunBatchProcessing
}
