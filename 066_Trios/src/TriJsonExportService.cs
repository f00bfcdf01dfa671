/*
 * Exports TRIOS results documents (.tri) to JSON, either for one path given to the REST API or one
 * file at a time for the bulk folder export. ExportPath checks the path, then handles a single
 * file or a folder's sorted .tri files, turning each per-file outcome into a REST output item.
 * Every file goes through the private ExportSingleFile. It loads the document on the UI thread
 * through the main form, checks that the document can be exported, reconciles its views, asks
 * JsonWriter to write the outputs and then closes the document. Each file ends as Succeeded,
 * Skipped or Failed. When a writer, index and folder are given, each step is logged, and failed or
 * skipped files also leave a marker text file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.JsonExport;
using CalroVex.Common.PublicInterfaces.RestApi;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Variables;
using CalroVex.Utils;

namespace Trios
{
    /// <summary>
    ///     Shared .tri → JSON export used by <see cref="BulkJsonExport" /> and the REST API.
    /// </summary>
    internal static class TriJsonExportService
    {
        /// <summary>
        /// String codes that ExportPath places in RestApiTriJsonExportResult.ErrorCode; the message
        /// text carries the details.
        /// </summary>
        internal static class ErrorCodes
        {
            public const string InvalidParameter = "INVALID_PARAMETER";
            public const string FileNotFound = "FILE_NOT_FOUND";
            public const string InvalidFileType = "INVALID_FILE_TYPE";
            public const string NoTriFiles = "NO_TRI_FILES";
            public const string ExportInProgress = "EXPORT_IN_PROGRESS";
            public const string BackendUnavailable = "BACKEND_UNAVAILABLE";
            /// <summary>Tri is open in the interactive TRIOS session.</summary>
            public const string SessionFileOpen = "SESSION_FILE_OPEN";
        }

        /// <summary>
        /// ErrorCode is left unset on success. Per-file failures and skips appear only as statuses
        /// inside Outputs, not as an error code. restApiExport is passed through so that files
        /// already open in the session are skipped rather than loaded a second time.
        /// </summary>
        public static RestApiTriJsonExportResult ExportPath(
            string path,
            bool compressAsGzip,
            Documents documents,
            IDocumentManager documentManager,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            Action<Action> invokeOperationOnUIThread,
            bool restApiExport = false)
        {
            if (string.IsNullOrWhiteSpace(path))
                return ErrorResult(ErrorCodes.InvalidParameter, "path is required");

            // The main form is needed to marshal document work onto the UI thread, so it is
            // checked before anything is looked up on disk.
            if (!TryGetMainForm(out var mainForm, out var unavailable))
                return unavailable;

            // Trimming before GetFullPath removes surrounding spaces. Relative paths resolve
            // against the process's current directory.
            var fullPath = Path.GetFullPath(path.Trim());

            if (!File.Exists(fullPath) && !Directory.Exists(fullPath))
                return ErrorResult(ErrorCodes.FileNotFound, "Path not found: " + fullPath);

            if (File.Exists(fullPath))
            {
                // The extension check ignores case, so "RUN.TRI" is accepted.
                if (!string.Equals(Path.GetExtension(fullPath), ".tri", StringComparison.OrdinalIgnoreCase))
                    return ErrorResult(ErrorCodes.InvalidFileType, "path must be a .tri file or a folder containing .tri files");

                var single = ExportSingleFile(
                    fullPath,
                    mainForm,
                    documents,
                    documentManager,
                    variablesManager,
                    variablePreferences,
                    invokeOperationOnUIThread,
                    compressAsGzip,
                    logWriter: null,
                    fileIndex: null,
                    logFolderPath: null,
                    restApiExport: restApiExport);

                // Only the in-progress case becomes a top-level error here. A file that failed or
                // was skipped still comes back as one output item with that status.
                if (single.ExportInProgress)
                    return ErrorResult(ErrorCodes.ExportInProgress, "Another JSON export is already in progress");

                var result = new RestApiTriJsonExportResult
                {
                    Outputs = new[] { ToOutputItem(single) }
                };
                return result;
            }

            // Only the folder's top level is searched, and files use the same case-insensitive
            // name order as the bulk export.
            var files = Directory.EnumerateFiles(fullPath, "*.tri", SearchOption.TopDirectoryOnly)
                .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
                .ToList();

            if (files.Count == 0)
                return ErrorResult(ErrorCodes.NoTriFiles, "Folder contains no .tri files: " + fullPath);

            var outputs = new List<TriJsonExportOutputItem>();

            foreach (var filePath in files)
            {
                var single = ExportSingleFile(
                    filePath,
                    mainForm,
                    documents,
                    documentManager,
                    variablesManager,
                    variablePreferences,
                    invokeOperationOnUIThread,
                    compressAsGzip,
                    logWriter: null,
                    fileIndex: null,
                    logFolderPath: null,
                    restApiExport: restApiExport);

                // Stops at the first file that finds another export running and returns the items
                // gathered so far along with the error; the remaining files are not tried.
                if (single.ExportInProgress)
                    return new RestApiTriJsonExportResult
                    {
                        ErrorCode = ErrorCodes.ExportInProgress,
                        ErrorMessage = "Another JSON export is already in progress",
                        Outputs = outputs
                    };

                outputs.Add(ToOutputItem(single));
            }

            return new RestApiTriJsonExportResult { Outputs = outputs };
        }

        /// <summary>
        /// Skipped means the file was not exported without that counting as an error; the bulk loop
        /// stops only on Failed.
        /// </summary>
        internal enum BulkExportFileStatus
        {
            Succeeded,
            Failed,
            Skipped
        }

        /// <summary>
        /// OutputPaths is set only on success. ExportInProgress is set only when JsonWriter
        /// reported another export running, and in that case Status is also Failed.
        /// </summary>
        internal sealed class BulkExportFileResult
        {
            public BulkExportFileStatus Status { get; set; }
            public string SourcePath { get; set; }
            public IReadOnlyList<string> OutputPaths { get; set; }
            public string Message { get; set; }
            public bool ExportInProgress { get; set; }
        }

        /// <summary>
        ///     Exports a single .tri file using the shared TRIOS document/export path.
        ///     Optional logging is used by bulk export diagnostics; REST leaves writers null.
        /// </summary>
        public static BulkExportFileResult ExportSingleFile(
            string filePath,
            Documents documents,
            IDocumentManager documentManager,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            Action<Action> invokeOperationOnUIThread,
            bool compressAsGzip,
            TextWriter logWriter,
            int? fileIndex,
            string logFolderPath,
            bool restApiExport = false)
        {
            // Without a main form the result is Failed, carrying the REST error text as its
            // message. Nothing is logged here, even when a writer is supplied.
            if (!TryGetMainForm(out var mainForm, out var unavailable))
                return new BulkExportFileResult
                {
                    Status = BulkExportFileStatus.Failed,
                    SourcePath = filePath,
                    Message = unavailable.ErrorMessage
                };

            return ExportSingleFile(
                filePath,
                mainForm,
                documents,
                documentManager,
                variablesManager,
                variablePreferences,
                invokeOperationOnUIThread,
                compressAsGzip,
                logWriter,
                fileIndex,
                logFolderPath,
                restApiExport);
        }

        private static BulkExportFileResult ExportSingleFile(
            string filePath,
            Form mainForm,
            Documents documents,
            IDocumentManager documentManager,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            Action<Action> invokeOperationOnUIThread,
            bool compressAsGzip,
            TextWriter logWriter,
            int? fileIndex,
            string logFolderPath,
            bool restApiExport)
        {
            // For REST exports, a document already open in the session is reported as Skipped
            // without the file being loaded.
            if (restApiExport)
            {
                // Find runs on the UI thread through Invoke, which blocks until it returns.
                var hasOpen = mainForm.Invoke((Func<IAppDoc>)(() => documentManager.Find(filePath))) as IAppDoc;
                if (hasOpen != null)
                {
                    return SkippedResult(
                        filePath,
                        "File is open in the current TRIOS session; close it or export from the desktop");
                }
            }

            WriteExportLogMessage(logWriter, fileIndex, "Loading file " + filePath);
            ResultsDoc doc;
            try
            {
                // The as-cast turns a loaded document that is not a ResultsDoc into null, which is
                // then reported below as a load failure.
                doc = mainForm.Invoke((Func<IAppDoc>)(() =>
                    documents.LoadFileSynchronous(DocumentType.Results, filePath))) as ResultsDoc;
            }
            catch (Exception ex)
            {
                return FailedResult(
                    filePath,
                    filePath + ": " + ex,
                    logWriter,
                    fileIndex,
                    logFolderPath);
            }

            if (doc == null)
                return FailedResult(
                    filePath,
                    "Failed to load file at '" + filePath + "'",
                    logWriter,
                    fileIndex,
                    logFolderPath);

            // This early return happens before the try/finally, so the document has to be closed
            // here. It is closed through Invoke on the UI thread.
            if (doc.RunningState == RunningState.Procedure)
            {
                // A document in the Procedure running state counts as Skipped rather than Failed,
                // so a bulk run carries on past it.
                WriteSkippedLog(
                    logWriter,
                    fileIndex,
                    logFolderPath,
                    filePath,
                    "Results document appears to be a procedure document for file at '" + filePath + "'");
                mainForm.Invoke((Action)(() => doc.Close()));
                return SkippedResult(filePath, "Procedure-only document");
            }

            var results = doc.Results;
            if (null == results)
            {
                // A document with no results is also a skip. It is closed directly because it was
                // never added to the document manager.
                WriteSkippedLog(
                    logWriter,
                    fileIndex,
                    logFolderPath,
                    filePath,
                    "Results document has no results file inside it for file at '" + filePath + "'");
                mainForm.Invoke((Action)(() => doc.Close()));
                return SkippedResult(filePath, "No results in document");
            }

            var addedToDocumentManager = false;
            // Only non-REST exports register the document with the document manager. The flag
            // records which close call the finally block must use.
            if (!restApiExport)
            {
                try
                {
                    mainForm.Invoke((Action)(() => documentManager.Add(doc)));
                    addedToDocumentManager = true;
                }
                catch (Exception ex)
                {
                    // This return happens before the try/finally, so if Add throws, the loaded
                    // document is closed here.
                    mainForm.Invoke((Action)(() => doc.Close()));
                    return FailedResult(filePath, filePath + ": " + ex, logWriter, fileIndex, logFolderPath);
                }
            }

            // From here on, every return, whether success, skip or failure, passes through the
            // finally block, which closes the document.
            try
            {
                // This check runs before the views are reconciled, so documents JsonWriter cannot
                // handle skip that UI-thread work.
                if (!JsonWriter.CanExport(doc))
                {
                    WriteSkippedLog(
                        logWriter,
                        fileIndex,
                        logFolderPath,
                        filePath,
                        filePath + ": cannot be exported as JSON");
                    return SkippedResult(filePath, "JSON export not supported for this document");
                }

                try
                {
                    // Reconciling runs before TryWrite, and an exception here ends the file as
                    // Failed without anything being written.
                    WriteExportLogMessage(logWriter, fileIndex, "Reconciling views for file " + filePath);
                    mainForm.Invoke((Action)(() => doc.ReconsileViews()));
                }
                catch (Exception ex)
                {
                    return FailedResult(
                        filePath,
                        filePath + ": " + ex,
                        logWriter,
                        fileIndex,
                        logFolderPath);
                }

                try
                {
                    WriteExportLogMessage(logWriter, fileIndex, "Writing outputs for " + filePath);
                    // compressAsGzip and the UI-thread callback go straight to JsonWriter; paths
                    // lists the files it wrote.
                    var (exportResult, paths) = JsonWriter.TryWrite(
                        doc,
                        variablesManager,
                        variablePreferences,
                        invokeOperationOnUIThread,
                        compressAsGzip);

                    if (exportResult == JsonExportResult.Succeeded)
                    {
                        // The first output path is used only for the log line, and the source path
                        // is logged instead when the list is empty. The full list is returned.
                        var primaryPath = paths.Count > 0 ? paths[0] : filePath;
                        WriteExportLogMessage(
                            logWriter,
                            fileIndex,
                            "Wrote export data for file '" + filePath + "' to '" + primaryPath + "'");

                        return new BulkExportFileResult
                        {
                            Status = BulkExportFileStatus.Succeeded,
                            SourcePath = filePath,
                            OutputPaths = paths
                        };
                    }

                    // FailSilently maps to Skipped, like the CanExport check, so it does not stop
                    // a bulk run.
                    if (exportResult == JsonExportResult.FailSilently)
                    {
                        WriteSkippedLog(
                            logWriter,
                            fileIndex,
                            logFolderPath,
                            filePath,
                            "The file was skipped because json export is not supported for the document");

                        return SkippedResult(filePath, "JSON export not supported");
                    }

                    if (exportResult == JsonExportResult.ExportInProgress)
                    {
                        // In-progress counts as Failed, so the bulk loop stops at this file. The
                        // flag lets ExportPath turn it into the EXPORT_IN_PROGRESS error.
                        WriteFailureLog(logWriter, fileIndex, logFolderPath, filePath,
                            "JSON export could not start because another export is already in progress");
                        return new BulkExportFileResult
                        {
                            Status = BulkExportFileStatus.Failed,
                            SourcePath = filePath,
                            ExportInProgress = true,
                            Message = "JSON export could not start because another export is already in progress"
                        };
                    }

                    // Any other JsonExportResult value is treated as a failure.
                    return FailedResult(
                        filePath,
                        "Json export reported an error",
                        logWriter,
                        fileIndex,
                        logFolderPath);
                }
                catch (Exception ex)
                {
                    return FailedResult(
                        filePath,
                        filePath + ": " + ex,
                        logWriter,
                        fileIndex,
                        logFolderPath);
                }
            }
            finally
            {
                // Documents that Add accepted are closed through the manager's CloseDocument and
                // all others through Close. Both calls run on the UI thread.
                WriteExportLogMessage(logWriter, fileIndex, "Closing document " + filePath);
                if (addedToDocumentManager)
                {
                    mainForm.Invoke((Action)(() => documentManager.CloseDocument(doc)));
                }
                else
                {
                    mainForm.Invoke((Action)(() => doc.Close()));
                }
            }
        }

        private static bool TryGetMainForm(
            out Form mainForm,
            out RestApiTriJsonExportResult unavailable)
        {
            // The null-conditional covers both a missing app and an app with no main form.
            mainForm = MainApp.App?.MainForm;
            if (mainForm != null)
            {
                unavailable = null;
                return true;
            }

            unavailable = ErrorResult(
                ErrorCodes.BackendUnavailable,
                "TRIOS application UI is not available");
            return false;
        }

        private static TriJsonExportOutputItem ToOutputItem(BulkExportFileResult result)
        {
            // Maps the internal status one to one onto the REST status.
            var status = result.Status == BulkExportFileStatus.Succeeded
                ? TriJsonExportFileStatus.Succeeded
                : result.Status == BulkExportFileStatus.Skipped
                    ? TriJsonExportFileStatus.Skipped
                    : TriJsonExportFileStatus.Failed;

            return new TriJsonExportOutputItem
            {
                SourcePath = result.SourcePath,
                OutputPaths = result.OutputPaths ?? Array.Empty<string>(),
                Status = status,
                Message = result.Message
            };
        }

        private static RestApiTriJsonExportResult ErrorResult(string code, string message)
        {
            // Outputs is an empty array rather than null, so callers can enumerate it on every
            // error.
            return new RestApiTriJsonExportResult
            {
                ErrorCode = code,
                ErrorMessage = message,
                Outputs = Array.Empty<TriJsonExportOutputItem>()
            };
        }

        private static BulkExportFileResult FailedResult(
            string filePath,
            string message,
            TextWriter logWriter,
            int? fileIndex,
            string logFolderPath)
        {
            // Logs the message and, when logging is set up, writes the failure marker file. It
            // then builds a Failed result with the same message.
            WriteFailureLog(logWriter, fileIndex, logFolderPath, filePath, message);
            return new BulkExportFileResult
            {
                Status = BulkExportFileStatus.Failed,
                SourcePath = filePath,
                Message = message
            };
        }

        /// <summary>
        /// Unlike FailedResult, this writes no log; callers that want a skip logged call
        /// WriteSkippedLog first.
        /// </summary>
        private static BulkExportFileResult SkippedResult(string filePath, string message)
        {
            return new BulkExportFileResult
            {
                Status = BulkExportFileStatus.Skipped,
                SourcePath = filePath,
                Message = message
            };
        }

        #region Logging (optional writer — used by bulk, not by REST)

        private static void WriteExportLogMessage(TextWriter writer, int? fileIndex, string message)
        {
            // Does nothing when no writer is given, which is how REST exports run without a log.
            if (writer == null)
                return;

            // Each line holds the local time to the millisecond, an optional "FileIndex: n "
            // prefix and the message. Flushing after every line keeps the log current if a later
            // step throws.
            var fileIndexPrefix = fileIndex.HasValue ? "FileIndex: " + fileIndex.Value + " " : string.Empty;
            writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + fileIndexPrefix + message);
            writer.Flush();
        }

        private static void WriteFailureLog(
            TextWriter logWriter,
            int? fileIndex,
            string folderPath,
            string filePath,
            string message)
        {
            WriteExportLogMessage(logWriter, fileIndex, message);

            // Marker files need a writer, an index and a folder, and only the bulk export passes
            // all three.
            if (logWriter == null || !fileIndex.HasValue || string.IsNullOrEmpty(folderPath))
                return;

            // For a source named "run7.tri" at index 3, the marker is "run7.3.json.failed.txt" in
            // the log folder. WriteAllText replaces any marker with the same name.
            var failurePath = Path.Combine(
                folderPath,
                Path.GetFileNameWithoutExtension(filePath) + "." + fileIndex.Value + ".json.failed.txt");
            File.WriteAllText(failurePath, message);
        }

        private static void WriteSkippedLog(
            TextWriter logWriter,
            int? fileIndex,
            string folderPath,
            string filePath,
            string message)
        {
            WriteExportLogMessage(logWriter, fileIndex, message);

            if (logWriter == null || !fileIndex.HasValue || string.IsNullOrEmpty(folderPath))
                return;

            // Uses the same naming as the failure marker with "skipped" in place of "failed", for
            // example "run7.3.json.skipped.txt".
            var skippedPath = Path.Combine(
                folderPath,
                Path.GetFileNameWithoutExtension(filePath) + "." + fileIndex.Value + ".json.skipped.txt");
            File.WriteAllText(skippedPath, message);
        }

        #endregion
    }
}
