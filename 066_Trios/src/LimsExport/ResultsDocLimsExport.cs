/*
 * Exports a finished results document either to a LIMS queue folder or to a plain text file, after
 * saving it if it has unsaved changes. Both public save-and-export entry points run one shared
 * pipeline: check that the document may be exported, save it, then run the chosen export, inside a
 * progress dialog when the document is large. The queue export hands a payload writer to
 * FileTransferQueue, and that writer puts a JSON file, a text file and a copy of the document file
 * into the payload folder. The text-only export writes just the text file. LimsExportSettings
 * keeps the queue folder and the automatic-export flag in user preferences, and FileExportData
 * gives a progress view a readable line about a file's current size.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using Trios.DocumentManagers;

using CalroVex.Common.JsonExport;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.LimsExport
{
    public static class ResultsDocLimsExport
    {
        #region Intra-regular-results-doc Lims Export
        /// <summary>
        /// A null document gives false. Otherwise only regular results or analysis documents that
        /// are not still running qualify.
        /// </summary>
        public static bool CanExport(IResultsDoc document)
        {
            return document is not null && (document.IsRegularResultsDoc || document.IsAnalysisDoc) && !document.IsRunning;
        }

        /// <summary>
        /// The queue folder is not a parameter here; DoExportToLimsQueue reads it from the saved
        /// LIMS settings.
        /// </summary>
        public static bool SaveIfNecessaryAndExportToLimsQueue(
                IResultsDoc document,
                IDocumentManager documentManager,
                bool useProgressDialogIfNecessary)
        {
            return SaveIfNecessaryAndExport(
                        document,
                        documentManager,
                        useProgressDialogIfNecessary,
                        d => DoExportToLimsQueue(document));
        }

        /// <summary>
        /// When overriddenLocalSaveFolderPath is null, the text file is written next to the
        /// document file.
        /// </summary>
        public static bool SaveIfNecessaryAndExportToText(
                IResultsDoc document, 
                IDocumentManager documentManager, 
                bool useProgressDialogIfNecessary, 
                string? overriddenLocalSaveFolderPath = null)
        {
            return SaveIfNecessaryAndExport(
                        document,
                        documentManager,
                        useProgressDialogIfNecessary,
                        d => DoExportToFullText(document, overriddenLocalSaveFolderPath));
        }

        /// <summary>
        /// Returns false without exporting when the document fails CanExport or the save fails;
        /// otherwise returns whatever the export delegate returns.
        /// </summary>
        private static bool SaveIfNecessaryAndExport(
                IResultsDoc document,
                IDocumentManager documentManager,
                bool useProgressDialogIfNecessary,
                Func<IResultsDoc, bool> export)
        {
            if (!CanExport(document))
            {
                return false;
            }

            if (document.Dirty)
            {
                // Saving first matters because the queue payload copies the file on disk at
                // document.FileName, so unsaved edits would be missing from it.
                if (!documentManager.Save(document, out _, SuppressSaveAs.Always))
                {
                    return false;
                }
            }

            // Only documents with more than 10000 points get the dialog: 10000 points export
            // directly, 10001 go through the progress view.
            if (useProgressDialogIfNecessary && document.GetTotalPointCount() > 10000)
            {
                // The export result leaves the lambda only through this captured variable; if the
                // delegate never assigns it, false is returned.
                bool success = false;
                // show a progress dialog while the export runs
                new PerformTaskProgressView(() => { success = export(document); }, true, false, TaskCreationOptions.None, null, 1000d);
                return success;
            }

            return export(document);
        }

        // Export to the LIMS queue.
        public static bool ExportToLimsQueue(IResultsDoc document, string topFolderPath, CalroVex.CommonComponents.Variables.IVariablePreferences preferences, CalroVex.Common.Variables.IVariablesManager variablesManager, Action<Action> invokeOperationOnUIThread)
        {
            // Enqueue gives the writer a payload folder under topFolderPath. On failure it reports
            // the write exception and, separately, any exception raised while cleaning up; the
            // cleanup one is logged only at debug level without a dialog.
            if (!FileTransferQueue.Enqueue((payloadFolderPath, token) => WritePayload(document, payloadFolderPath, preferences, variablesManager, invokeOperationOnUIThread, true), topFolderPath, out var enqueueException, out var cleanupException))
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 0x28B4, string.Format(Properties.Resources.LimsExportFailedToWriteToQueue, enqueueException.Message), enqueueException);

                if (cleanupException != null)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 0x28B5, string.Format(Properties.Resources.LimsExportFailedToCleanupQueueAfterFailure, cleanupException.Message), cleanupException);
                }

                return false;
            }

            // On success the export is both announced and recorded in the document's own results
            // log.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 0x28B6, string.Format(Properties.Resources.LimsExportSucceeded, document.FileName));
            document.AddResultsLogRecord(ResultsLogItemType.Auto, 0x2FA1, string.Format(Properties.Resources.ResultsLogExportToLims, document.FileName), string.Empty);
            return true;
        }

        public static bool ExportToFullText(IResultsDoc document, string topFolderPath, CalroVex.CommonComponents.Variables.IVariablePreferences preferences)
        {
            // Unlike the queue path, write failures here come straight from WritePayload, so they
            // are caught and turned into an error dialog and a false result.
            try
            {
                WritePayload(document, topFolderPath, preferences, variablesManager: null, invokeOperationOnUIThread: null, false);
            }
            catch (Exception exception)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 0x28B7, string.Format(Properties.Resources.LimsExportFailedToWriteToFullText, exception.Message), exception);
                return false;
            }

            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 0x28B8, string.Format(Properties.Resources.LimsExportToFullTextSucceeded, document.FileName));
            document.AddResultsLogRecord(ResultsLogItemType.Auto, 0x2FA2, string.Format(Properties.Resources.ResultsLogExportToFullText, document.FileName), string.Empty);
            return true;
        }

        /// <summary>
        /// The text is built in a temporary file and copied to its target only once complete. In
        /// queue mode the order is JSON file, text file, then a copy of the document. Any exception
        /// propagates to the caller, and the temp file is deleted in every case.
        /// </summary>
        private static void WritePayload(IResultsDoc document, string payloadFolderPath, CalroVex.CommonComponents.Variables.IVariablePreferences preferences, CalroVex.Common.Variables.IVariablesManager variablesManager, Action<Action>? invokeOperationOnUIThread, bool writingToLimsQueue)
        {
            var filename = Path.GetFileNameWithoutExtension(document.FileName);
            // For a document named run1.tri, this gives run1.txt inside the payload folder.
            var textFilepath = Path.Combine(payloadFolderPath, filename + ".txt");
            string tempFilepath = Path.GetTempFileName();
            try
            {
                var parameters = new ResultsDocLimsExportParameters(new SectionAndKeyValueTextBuilderParameters('[', ']', '\t'), preferences, 1);

                using (var writer = new StreamWriter(tempFilepath))
                {
                    // Null entries from the builder are skipped, and each piece is written with
                    // Write rather than WriteLine, so all line breaks must come from the builder's
                    // strings.
                    var lines = ResultsDocLimsExportTextBuilder.BuildText(document, parameters).Where(l => l is not null);
                    foreach (var l in lines)
                    {
                        writer.Write(l);
                    }
                }

                if (writingToLimsQueue)
                {
                    WriteDocumentAsJsonFile(document, payloadFolderPath, preferences, variablesManager, invokeOperationOnUIThread);
                }

                // The overwrite flag is the inverse of the mode: the text export replaces an
                // existing file, while the queue export throws if the file already exists.
                File.Copy(tempFilepath, textFilepath, !writingToLimsQueue);

                if (writingToLimsQueue)
                {
                    var path = Path.Combine(payloadFolderPath, filename + ".tri");
                    // The saved document file itself goes into the payload under the same base
                    // name; an existing file there makes the copy throw.
                    File.Copy(document.FileName, path, false);
                }
            }
            finally
            {
                File.Delete(tempFilepath);
            }
        }

        private static void WriteDocumentAsJsonFile(IResultsDoc document, string payloadFolderPath, CalroVex.CommonComponents.Variables.IVariablePreferences preferences, CalroVex.Common.Variables.IVariablesManager variablesManager, Action<Action>? invokeOperationOnUIThread)
        {
            // Gzip compression is used only when the results manager settings are
            // ResultsManagerSettings with the flag set; any other settings object means an
            // uncompressed file.
            var compress = (EuphylliaAppWrap.Instance.ResultsManager.Settings as ResultsManagerSettings)?.DoCompressJsonExportAsGzip == true;
            var exportResult = JsonWriter.TryWrite(payloadFolderPath, document, variablesManager, preferences, invokeOperationOnUIThread, compress).Item1;
            // A cancelled JSON export counts as acceptable and lets the payload continue. Every
            // other non-success result throws, which stops WritePayload before the text file is
            // copied.
            if (exportResult != JsonExportResult.Succeeded && exportResult != JsonExportResult.Cancelled)
            {
                throw new Exception("Failed to write JSON file");
            }
        }

        private static bool DoExportToLimsQueue(IResultsDoc document)
        {
            var mainApp = MainApp.App;
            var preferences = LimsExportSettings.Load(mainApp.Prefs).Item1;
            // The first value from the loaded settings is the queue folder path, passed as
            // topFolderPath.
            return ExportToLimsQueue(document, preferences, ((IVariablesApp)mainApp).VariablesHandler.VariablePreferences, CalroVex.CommonComponents.Variables.VariablesManager.Instance, action => mainApp.InvokeForUI(action));
        }

        private static bool DoExportToFullText(IResultsDoc document, string? overridenLocalSaveFolderPath)
        {
            var mainApp = MainApp.App;
            // Path.GetDirectoryName of the document's file name supplies the default folder when
            // no override is given.
            return ExportToFullText(document, overridenLocalSaveFolderPath ?? Path.GetDirectoryName(document.FileName), ((IVariablesApp)mainApp).VariablesHandler.VariablePreferences);
        }
        #endregion
    }

    public static class LimsExportSettings
    {
        private const string LimsExportKey = "LimsExport";
        private const string FolderPathSubKey = "FolderPath";
        private const string AutomaticExportSubKey = "AutomaticExport";

        public static void Save(IPreferences preferences, string folderPath, bool automaticExport)
        {
            preferences.SetUserSetting(LimsExportKey, FolderPathSubKey, folderPath);
            preferences.SetUserSetting(LimsExportKey, AutomaticExportSubKey, automaticExport);
        }

        /// <summary>
        /// Defaults when nothing is stored are a LIMS subfolder under the current user's
        /// application data folder and automatic export off. The casts expect the stored values to
        /// be a string and a bool.
        /// </summary>
        public static (string folderPath, bool automaticExport) Load(IPreferences preferences)
        {
            return ((string)preferences.GetUserSetting(LimsExportKey,
                                                       FolderPathSubKey,
                                                       Path.Combine(preferences.GetApplicationDataPath(ApplicationDataScope.ThisUser), "LIMS")),
                    (bool)preferences.GetUserSetting(LimsExportKey,
                                                     AutomaticExportSubKey,
                                                     false));
        }
    }
}

namespace Trios.DocumentManagers
{
    /// <summary>
    /// Pairs a file being written with its display name so a progress view can poll how large the
    /// file has grown.
    /// </summary>
    class FileExportData
    {
        public PerformTaskProgressView.ReportProgressCallback ReportProgressCallback { get; private set; }

        public FileInfo FileInfo { get; }

        public string Filename { get; }

        public FileExportData(FileInfo fileinfo, string filename)
        {
            FileInfo = fileinfo;
            // The callback is bound to this instance's ReportProgress, so each poll reads this
            // object's file.
            ReportProgressCallback = new PerformTaskProgressView.ReportProgressCallback(ReportProgress);
            Filename = filename;
        }

        public string ReportProgress()
        {
            // Refresh is needed because FileInfo caches Exists and Length from the last time it
            // read them.
            FileInfo?.Refresh();
            if (FileInfo != null && FileInfo.Exists)
            {
                // Shifting by 10 divides by 1024 and drops the remainder, so 5000 bytes shows as 4
                // KB; when the file does not exist yet, null is returned instead.
                return string.Format(CultureInfo.InvariantCulture, "Writing file {0} ({1:N0} KB)", Filename, FileInfo.Length >> 10);
            }
            return null;
        }
    }
}
