/*
 * Batch-exports parameter data from results (.tri) files to CSV. Export parses a "*"-separated
 * argument, then runs ExportRawCsvFile over every .tri file in a folder, or over one file path
 * when the argument is not a folder. Each file is loaded, registered, reconciled and closed
 * through the main form's Invoke, so that work runs on the UI thread, and the CSV itself is
 * written inside a lock on the results file's transaction key. Progress goes to an appended
 * rawexport.log, and each failed or skipped file also gets its own .failed.txt or .skipped.txt
 * note.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.Utils;

namespace Trios
{
    static class RawParametersExport
    {
        /// <summary>
        /// -1 means the whole run finished. Any other result is either int.MinValue, for a
        /// malformed argument, or the zero-based index of the file that failed, which can be passed
        /// back as the offset to resume from there.
        /// </summary>
        public const int Success = -1;

        public static int Export(string parameters, Documents documents, IDocumentManager documentManager)
        {
            // Expects exactly three parts: start offset, file name suffix, and a folder or file
            // path. For example "2*raw*C:\data" starts at the third file with suffix "raw".
            var parts = parameters.Split('*');
            if (parts.Length != 3)
            {
                Trace.WriteLine("Invalid parameter value for raw parameter export. Expected: <file name suffix>:<folder path containing tri files>");

                return int.MinValue;
            }

            // int.Parse throws on a non-numeric offset; only the part count is checked above.
            var offset = int.Parse(parts[0]);
            var fileNameSuffix = parts[1];
            var folderPath = parts[2];

            if (Directory.Exists(folderPath))
            {
                using (var logWriter = CreateLogWriter(Path.Combine(folderPath, "rawexport.log")))
                {
                    // Files are sorted case-insensitively, and indexes are taken before Skip, so
                    // each file keeps its position in the full list. With A, B, C and offset 1, B
                    // is processed as index 1 and C as index 2.
                    var filesToProcess = Directory.EnumerateFiles(folderPath, "*.tri")
                        .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
                        .Select((path, index) => (path, index))
                        .Skip(offset);

                    foreach (var (filePath, index) in filesToProcess)
                    {
                        var result = ExportRawCsvFile(filePath, index, folderPath, fileNameSuffix, logWriter, documents, documentManager);
                        // Only a failure stops the batch; skipped files let the loop continue.
                        if (result == ExportResult.Failed)
                        {
                            return index;
                        }
                    }
                    return Success;

                }
            }

            // Not a folder, so the path is treated as a single file. The log and outputs go to its
            // parent directory, and int.MinValue is used as the file index in output names.
            using (var logWriter = CreateLogWriter(Path.Combine(Path.GetDirectoryName(folderPath), "rawexport.log")))
            {
                ExportRawCsvFile(folderPath, int.MinValue, Path.GetDirectoryName(folderPath), fileNameSuffix, logWriter, documents, documentManager);
            }

            return Success;
        }

        /// <summary>
        /// Opens or creates the log and seeks to its end, so repeated runs append. FileShare.Read
        /// lets other processes read the log while it is open. If creating the writer throws, the
        /// stream is disposed before the exception is rethrown.
        /// </summary>
        private static TextWriter CreateLogWriter(string filePath)
        {
            FileStream stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
            try
            {
                stream.Seek(0, SeekOrigin.End);
                return new StreamWriter(stream);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Handles one file: load, check, register with the document manager, reconcile views, then
        /// write the CSV. It returns Failed, Skipped or Succeeded, and writes a note file on the
        /// non-success paths.
        /// </summary>
        private static ExportResult ExportRawCsvFile(string filePath, int fileIndex, string folderPath, string suffix, TextWriter logWriter, Documents documents, IDocumentManager documentManager)
        {
            WriteExportLogMessage(logWriter, "FileIndex: " + fileIndex + " Loading file " + filePath);

            ResultsDoc doc;
            try
            {
                doc = CalroVex.Utils.MainApp.App.MainForm.
                   Invoke(new Func<IAppDoc>(() => documents.LoadFileSynchronous(DocumentType.Results, filePath))) as ResultsDoc;
            }
            catch (Exception ex)
            {
                WriteFailureFile(folderPath, fileIndex, suffix, filePath, filePath + ": " + ex.ToString(), logWriter);
                return ExportResult.Failed;
            }

            if (doc == null)
            {
                WriteFailureFile(folderPath, fileIndex, suffix, filePath, "Failed to load file at '" + filePath + "'", logWriter);
                return ExportResult.Failed;
            }

            // Documents still in the Procedure running state are skipped rather than exported.
            if (doc.RunningState == CalroVex.CommonComponents.ResultsHandler.RunningState.Procedure)
            {
                WriteSkippedFile(folderPath, fileIndex, suffix, filePath, "Results document appears to be a procedure document for file at '" + filePath + "'", logWriter);
                // The document has not been added to the manager yet, so it is closed directly
                // rather than through documentManager.
                doc.Close();
                return ExportResult.Skipped;
            }

            CalroVex.CommonComponents.ResultsHandler.IResultsFile resultsFile;
            if ((resultsFile = doc.Results) == null)
            {
                WriteSkippedFile(folderPath, fileIndex, suffix, filePath, "Results document has no results file inside it for file at '" + filePath + "'", logWriter);
                doc.Close();
                return ExportResult.Skipped;
            }

            try
            {
                CalroVex.Utils.MainApp.App.MainForm.Invoke(new Action(() => documentManager.Add(doc)));
            }
            catch (Exception ex)
            {
                WriteFailureFile(folderPath, fileIndex, suffix, filePath, filePath + ": " + ex.ToString(), logWriter);
                return ExportResult.Failed;
            }
            // The finally below covers only the steps after the document was added, and closes it
            // through the manager on every return from them, failures included.
            try
            {
                try
                {
                    WriteExportLogMessage(logWriter, "FileIndex: " + fileIndex + " Reconciling views for file " + filePath);

                    CalroVex.Utils.MainApp.App.MainForm.Invoke(new Action(() => doc.ReconsileViews()));
                }
                catch (Exception ex)
                {
                    WriteFailureFile(folderPath, fileIndex, suffix, filePath, filePath + ": " + ex.ToString(), logWriter);
                    return ExportResult.Failed;
                }

                try
                {
                    WriteExportLogMessage(logWriter, "FileIndex: " + fileIndex + " Writing outputs for " + filePath);

                    var outputFilePath = Path.Combine(folderPath, Path.GetFileNameWithoutExtension(filePath) + "." + suffix + "." + fileIndex.ToString(CultureInfo.InvariantCulture) + ".csv");
                    using (var stream = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write))
                    using (var bufferedStream = new BufferedStream(stream))
                    using (var writer = new StreamWriter(bufferedStream))
                    {
                        // Holding the transaction key keeps the results file locked while its
                        // parameters are read and written.
                        lock (resultsFile.TransactionManager.Key)
                        {
                            WriteRawCsvData(resultsFile, writer);
                        }
                    }

                    WriteExportLogMessage(logWriter, "FileIndex: " + fileIndex + " Wrote export data for file '" + filePath + "' to '" + outputFilePath + "'");

                    return ExportResult.Succeeded;
                }
                catch (Exception ex)
                {
                    WriteFailureFile(folderPath, fileIndex, suffix, filePath, filePath + ": " + ex.ToString(), logWriter);
                    return ExportResult.Failed;
                }
            }
            finally
            {
                WriteExportLogMessage(logWriter, "FileIndex: " + fileIndex + " Closing document " + filePath);

                CalroVex.Utils.MainApp.App.MainForm.Invoke(new Action(() => documentManager.CloseDocument(doc)));
            }
        }

        /// <summary>
        /// Each log line starts with a local timestamp to the millisecond and is flushed at once,
        /// so it reaches the file before the next step runs.
        /// </summary>
        private static void WriteExportLogMessage(TextWriter writer, string message)
        {
            writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
            writer.Flush();
        }

        /// <summary>
        /// One CSV with a single header row, followed by sample, geometry and procedure parameters
        /// and then the results file's own parameter list, all in Raw mode.
        /// </summary>
        private static void WriteRawCsvData(CalroVex.CommonComponents.ResultsHandler.IResultsFile resultsFile, StreamWriter writer)
        {
            WriteHeader(writer);
            WriteParameters(CalroVex.CommonComponents.ResultsHandler.ResultsFileLimsTextBuilder.GetSampleParameters(resultsFile, CalroVex.Common.RenmeDor.ParameterInformationExportMode.Raw), writer);
            WriteParameters(CalroVex.CommonComponents.ResultsHandler.ResultsFileLimsTextBuilder.GetGeometryParameters(resultsFile, CalroVex.Common.RenmeDor.ParameterInformationExportMode.Raw), writer);
            WriteParameters(CalroVex.CommonComponents.ResultsHandler.ResultsFileLimsTextBuilder.GetProcedureParameters(resultsFile, CalroVex.Common.RenmeDor.ParameterInformationExportMode.Raw), writer);
            WriteParameters(resultsFile.GetListOfParameters(resultsFile.Doc, CalroVex.Common.RenmeDor.ParameterInformationExportMode.Raw, null), writer);
        }

        /// <summary>
        /// Logs the message and also writes it to
        /// &lt;name&gt;.&lt;suffix&gt;.&lt;index&gt;.failed.txt beside the outputs, overwriting any
        /// earlier note of that name.
        /// </summary>
        private static void WriteFailureFile(string folderPath, int fileIndex, string suffix, string filePath, string message, TextWriter logWriter)
        {
            WriteExportLogMessage(logWriter, message);

            using (var stream = new FileStream(Path.Combine(folderPath, Path.GetFileNameWithoutExtension(filePath) + "." + suffix + "." + fileIndex.ToString(CultureInfo.InvariantCulture) + ".failed.txt"), FileMode.Create, FileAccess.Write))
            using (var writer = new StreamWriter(stream))
            {
                writer.WriteLine(message);
            }
        }

        private static void WriteSkippedFile(string folderPath, int fileIndex, string suffix, string filePath, string message, TextWriter logWriter)
        {
            WriteExportLogMessage(logWriter, message);

            using (var stream = new FileStream(Path.Combine(folderPath, Path.GetFileNameWithoutExtension(filePath) + "." + suffix + "." + fileIndex.ToString(CultureInfo.InvariantCulture) + ".skipped.txt"), FileMode.Create, FileAccess.Write))
            using (var writer = new StreamWriter(stream))
            {
                writer.WriteLine(message);
            }
        }

        /// <summary>
        /// Outcome of one file. Export stops only on Failed.
        /// </summary>
        enum ExportResult
        {
            Succeeded,
            Failed,
            Skipped,
        }

        private static void WriteHeader(StreamWriter writer)
        {
            writer.WriteLine("IsSectionHeader,IsVisible,Id,Name,Value,ResourceId");
        }

        /// <summary>
        /// A null sequence is treated as empty. The two flags and the Id are written unquoted,
        /// while Name, Value and ResourceId are each wrapped in double quotes, giving rows like
        /// True,False,&lt;id&gt;,"Name","Value","Res".
        /// </summary>
        private static void WriteParameters(IEnumerable<CalroVex.Utils.ParameterInformation> parameterInformation, StreamWriter writer)
        {
            foreach (var parameter in parameterInformation ?? Array.Empty<CalroVex.Utils.ParameterInformation>())
            {
                writer.Write(parameter.IsSectionHeader);
                writer.Write(',');
                writer.Write(parameter.IsVisible);
                writer.Write(',');
                writer.Write(parameter.Id.ToString("n"));
                writer.Write(",\"");
                writer.Write(ConvertStringForCsv(parameter.Name));
                writer.Write("\",\"");
                writer.Write(ConvertStringForCsv(parameter.Value));
                writer.Write("\",\"");
                writer.Write(ConvertStringForCsv(parameter.ResourceId));
                writer.WriteLine('"');
            }
        }

        /// <summary>
        /// Doubles embedded quotes and replaces CR and LF with '_' so every parameter stays on one
        /// CSV line. For example a"b plus CRLF becomes a""b__, and null becomes "&lt;null&gt;".
        /// </summary>
        private static string ConvertStringForCsv(string value)
        {
            return value?.Replace("\"", "\"\"").Replace('\r', '_').Replace('\n', '_') ?? "<null>";
        }
    }
}
