/*
 * Runs the JSON export over every .tri file at the top level of one folder, starting from a given
 * position, and writes progress to a log file in that folder. The files are sorted by name,
 * ignoring case, and numbered before the start position is applied. The number returned on failure
 * is therefore a position in the full sorted list and can be passed back in to resume at that
 * file. Each file goes through TriJsonExportService.ExportSingleFile with the shared log writer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.JsonExport;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Variables;
using CalroVex.Utils;

namespace Trios
{
    internal static class BulkJsonExport
    {
        /// <summary>
        /// Valid file positions start at 0, so -1 cannot be mistaken for a failing file; bad
        /// parameters return int.MinValue instead.
        /// </summary>
        public const int Success = -1;

        /// <summary>
        ///     Exports all <see cref="ResultsDoc" />s of .tri files in the given folder to JSON,
        ///     starting at the given file index. Returns <see cref="Success" /> or the index of the
        ///     first file that failed.
        /// </summary>
        public static int Export(
            string parameters,
            Documents documents,
            IDocumentManager documentManager,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            Action<Action> invokeOperationOnUIThread)
        {
            // The parameter string is "<start index>*<folder>". For example, "3*" followed by the
            // folder starts at the fourth file. int.Parse throws if the first part is not a
            // number.
            var splitParams = parameters.Split('*');
            if (splitParams.Length != 2)
            {
                Trace.WriteLine(
                    "Invalid parameter value for bulk json parameter export. " +
                    "Expected: <file name suffix>:<folder path containing tri files>");
                return int.MinValue;
            }

            var fileIndex = int.Parse(splitParams[0]);
            var folderPath = splitParams[1];

            using (var logWriter = CreateLogWriter(Path.Combine(folderPath, "jsonexport.log")))
            {
                var files = Directory
                    .EnumerateFiles(folderPath, "*.tri", SearchOption.TopDirectoryOnly)
                    .OrderBy(p => p, StringComparer.OrdinalIgnoreCase)
                    .Select((path, index) => (path, index));

                // Skipped files do not stop the loop; only a Failed status does, and that includes
                // another export already running. For example, with five files and start 2, files
                // 2, 3 and 4 are tried, and a failure at file 3 returns 3.
                foreach (var (filePath, index) in files.Skip(fileIndex))
                {
                    var result = TriJsonExportService.ExportSingleFile(
                        filePath,
                        documents,
                        documentManager,
                        variablesManager,
                        variablePreferences,
                        invokeOperationOnUIThread,
                        documents.DoCompressJsonExportAsGzip,
                        logWriter,
                        index,
                        folderPath);

                    if (result.Status == TriJsonExportService.BulkExportFileStatus.Failed)
                        return index;
                }

                return Success;
            }
        }

        private static TextWriter CreateLogWriter(string filePath)
        {
            // FileShare.Read lets other processes read the log while the export is still writing
            // to it.
            var stream = new FileStream(
                filePath,
                FileMode.OpenOrCreate,
                FileAccess.ReadWrite,
                FileShare.Read);

            try
            {
                // Seeking to the end makes the writer append, so resumed runs in the same folder
                // add to one log. If Seek or the writer constructor throws, the stream is disposed
                // before the exception propagates. Otherwise the StreamWriter owns the stream, and
                // disposing the writer closes it.
                stream.Seek(0, SeekOrigin.End);
                return new StreamWriter(stream);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }
    }
}
