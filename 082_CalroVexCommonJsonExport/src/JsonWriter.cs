/*
 * Exports a finished, regular results document as indented JSON, either plain or gzip-compressed.
 * The export goes to one file, or to one file per kept sample when the sample parameters hold
 * sample collection elements. TryWrite checks eligibility and then claims a single export slot
 * under a shared lock. It gathers procedure, sample, geometry and other parameters, builds a
 * context per output file and streams the Experiment object through nested object and array
 * writers. While an export runs, the current target path and FileInfo live in static fields so
 * ReportProgress can poll the growing file from another thread. The finally block always clears
 * them.
 */
using Immutable2;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Variables;
using CalroVex.Common.DataExportSchema;
using System.Globalization;
using Sample = CalroVex.Common.DataExportSchema.Sample;

namespace CalroVex.Common.JsonExport
{
    public static partial class JsonWriter
    {
        /// <summary>
        /// Written as the only property of the schema object in every exported document, by
        /// WriteSchema.
        /// </summary>
        public const string SchemaUrl = "https://schemas.example/schemas/TRIOSJSONExportSchema";

        /// <summary>
        /// Passed to every parameter query and to every new parameter list, so all parameters are
        /// gathered in the JSON form.
        /// </summary>
        private const ParameterInformationExportMode ExportMode =
            ParameterInformationExportMode.Json;

        /// <summary>
        /// Set under the export lock when an export starts and again for each per-sample file, and
        /// cleared when it ends; ReportProgress reads it to name the file being written.
        /// </summary>
        private static string _destinationFilePath;
        /// <summary>
        /// Shares its lifetime and lock with the path field; ReportProgress refreshes it to report
        /// the file's current size.
        /// </summary>
        private static FileInfo _fileInfo;
        private const string GuidToStringFormat = "d";

        /// <summary>
        /// Read under the lock so a caller on another thread sees the flag that TryWrite sets and
        /// clears.
        /// </summary>
        public static bool IsExporting { get { lock (_exportLock) { return _isExporting; } } }

        /// <summary>
        /// A true result does not reserve the export: the flag is released before the eligibility
        /// check, and TryWrite checks the flag again under the lock.
        /// </summary>
        public static bool CanExport(IAppDoc document)
        {
            lock (_exportLock)
            {
                if (_isExporting)
                {
                    return false;
                }
            }

            return IsDocumentEligibleForExport(document);
        }

        /// <summary>
        /// Only results documents that are regular, not still running and not from a Q-series
        /// instrument qualify; any other document type returns false.
        /// </summary>
        private static bool IsDocumentEligibleForExport(IAppDoc document)
        {
            if (document is IResultsDoc resultsDoc &&
                resultsDoc.IsRegularResultsDoc &&
                !resultsDoc.IsRunning)
            {
                return !CheckIfResultsFileIsQSeries(resultsDoc.Results);
            }
            return false;
        }

        /// <summary>
        /// Eligibility is checked before the slot is claimed, so an unsupported document never
        /// touches the shared state. The path keeps the results file's base name, so "run1.tri"
        /// exported to "D:\out" becomes "D:\out\run1.json", or "D:\out\run1.gz" when compressing.
        /// If another export holds the slot, ExportInProgress is returned and nothing is written.
        /// On any exception the result is Failed with an empty path list, even if some per-sample
        /// files were already written.
        /// </summary>
        public static (JsonExportResult, IReadOnlyList<string>) TryWrite(
            string destinationFolderPath,
            IResultsDoc resultsDocument, 
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            Action<Action> invokeOperationOnUIThread,
            bool compressAsGzip = false)
        {
            if (!IsDocumentEligibleForExport(resultsDocument))
            {
                return (JsonExportResult.NotSupported, Array.Empty<string>());
            }

            var fileName = resultsDocument.FileName;
            var extension = compressAsGzip ? ".gz" : ".json";
            var destinationFilePath = Path.Combine(destinationFolderPath, Path.GetFileNameWithoutExtension(fileName) + extension);

            // Claiming the slot and publishing the target path happen in one locked step, so
            // ReportProgress never sees a flag without a path.
            lock (_exportLock)
            {
                if (_isExporting)
                {
                    return (JsonExportResult.ExportInProgress, Array.Empty<string>());
                }

                _destinationFilePath = destinationFilePath;
                _fileInfo = new FileInfo(destinationFilePath);
                _isExporting = true;
            }

            try
            {
                var resultsFile = resultsDocument.Results;

                // All four parameter sets are fetched once and shared by every file this export
                // writes.
                var procedureParameters = resultsFile.GetProcedureParameters(ExportMode);
                var sampleParameters = resultsFile.GetSampleParameters(ExportMode);
                var geometryParameters = resultsFile.GetGeometryParameters(ExportMode);
                var otherParameters = GetOtherParameters(
                    resultsDocument,
                    resultsFile,
                    ExportMode);
                var sampleIndexByVariableId = resultsFile.CreateZoneVariableIdToSampleIndexMappingForMultiSampleInstrument();

                var writtenPaths = new List<string>();
                // A sample-collection start marker among the sample parameters means the
                // instrument recorded several samples, which sends control to the per-sample path.
                if (sampleParameters.Any(pi => pi.Type == ParameterInformationType.CollectionElementStart && pi.DataExportField?.GetKeyInstanceAs<Keyword>() == Experiment.Sample))
                {
                    WriteMultiSampleFiles(
                        destinationFilePath,
                        resultsDocument,
                        variablesManager,
                        variablePreferences,
                        resultsFile,
                        procedureParameters,
                        sampleParameters,
                        geometryParameters,
                        otherParameters,
                        invokeOperationOnUIThread,
                        sampleIndexByVariableId,
                        fileName,
                        destinationFilePath,
                        compressAsGzip,
                        writtenPaths);
                }
                else
                {
                    // Single-sample export passes a null sample index, so the context has no
                    // specific sample selected.
                    using (var export = CreateExportStream(destinationFilePath, compressAsGzip))
                    {
                        Write(
                            CreateContext(
                                resultsDocument,
                                variablesManager,
                                variablePreferences,
                                resultsFile,
                                procedureParameters,
                                sampleParameters,
                                geometryParameters,
                                otherParameters,
                                invokeOperationOnUIThread,
                                sampleIndexByVariableId,
                                null,
                                fileName,
                                destinationFilePath),
                            export);
                    }
                    writtenPaths.Add(destinationFilePath);
                }

                // Success is reported only after every file's stream has been disposed, so the
                // compressed or buffered data has been flushed by then.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10431, $"Successfully exported a json file for file at path {fileName} to file path {destinationFilePath}");
                return (JsonExportResult.Succeeded, writtenPaths);
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 10430, $"Exception occurred while trying to write a json file for file at path {fileName}", ex);
                return (JsonExportResult.Failed, Array.Empty<string>());
            }
            finally
            {
                // Runs on success, failure and early exit alike, so a failed export never leaves
                // the slot blocked or ReportProgress pointing at a stale file.
                lock (_exportLock)
                {
                    _isExporting = false;
                    _destinationFilePath = null;
                    _fileInfo = null;
                }
            }
        }

        /// <summary>
        /// Returns null when no export is running or when the target file does not exist yet. The
        /// size is shifted right by 10, which is an integer division by 1024, so 5000 bytes reports
        /// as 4 KB.
        /// </summary>
        public static string ReportProgress()
        {
            FileInfo file;
            string path;
            // Both fields are copied under the lock, and the disk is queried outside it so a slow
            // Refresh does not hold up the export thread.
            lock (_exportLock)
            {
                file = _fileInfo;
                path = _destinationFilePath;
            }
            file?.Refresh();
            if (file != null && file.Exists)
            {
                return string.Format(CultureInfo.InvariantCulture, "Writing file {0} ({1} KB)", path, file.Length >> 10);
            }
            return null;
        }

        /// <summary>
        /// Writes next to the results file by taking the destination folder from the document's own
        /// file name.
        /// </summary>
        public static (JsonExportResult, IReadOnlyList<string>) TryWrite(
            IResultsDoc resultsDocument,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            Action<Action> invokeOperationOnUIThread,
            bool compressAsGzip = false) =>
            TryWrite(Path.GetDirectoryName(resultsDocument.FileName), resultsDocument, variablesManager, variablePreferences, invokeOperationOnUIThread, compressAsGzip);

        /// <summary>
        /// FileMode.Create overwrites an existing file, and FileShare.None keeps other readers out
        /// until the stream closes. The gzip wrapper owns the file stream, so disposing the
        /// returned stream closes both.
        /// </summary>
        private static Stream CreateExportStream(string destinationFilePath, bool compressAsGzip)
        {
            var fileStream = new FileStream(destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None);
            return compressAsGzip ? new System.IO.Compression.GZipStream(fileStream, System.IO.Compression.CompressionMode.Compress) : (Stream)fileStream;
        }

        /// <summary>
        /// Three checks are made in turn: the file's own flag, then its instrument type, then an
        /// alternative type for Generic instruments. The alternative type is only consulted when
        /// the file exposes one through IResultsFileAlternativeInstrumentType.
        /// </summary>
        private static bool CheckIfResultsFileIsQSeries(IResultsFile resultsFile)
        {
            if (resultsFile.IsFromQSeriesInstrument)
            {
                return true;
            }
            var instrumentType = resultsFile.InstrumentType;
            if (InstrumentHelper.CheckIfIsQSeries(instrumentType))
            {
                return true;
            }
            if (instrumentType == InstrumentType.Generic)
            {
                if (resultsFile is IResultsFileAlternativeInstrumentType alternativeInstrumentTypeResultsFile &&
                    InstrumentHelper.CheckIfIsQSeries(alternativeInstrumentTypeResultsFile.AlternativeInstrumentType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each tuple pairs a sample's start position in the flat sample list with that sample's
        /// own parameters.
        /// </summary>
        private static void WriteMultiSampleFiles(
            string destinationFilePath,
            IResultsDoc resultsDocument,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            IResultsFile resultsFile,
            IReadOnlyList<ParameterInformation> procedureParameters,
            IReadOnlyList<ParameterInformation> sampleParameters,
            IReadOnlyList<ParameterInformation> geometryParameters,
            IReadOnlyList<ParameterInformation> otherParameters,
            Action<Action> invokeOperationOnUIThread,
            IReadOnlyDictionary<Guid, int> sampleIndexByVariableId,
            string triFilePath,
            string jsonFilePath,
            bool compressAsGzip,
            List<string> writtenPaths)
        {
            var sampleIndexesAndParameters = CreateCollectionElementsEnumerable(
                sampleParameters,
                Experiment.Sample).ToArray();

            // The shared parameters are computed from the unfiltered tuples because the positions
            // refer to the full list. Filtering first would leak the ignored samples' parameters
            // into the shared set.
            var nonCollectionSampleParameters = CreateNonCollectionElementSampleParameters(
                sampleParameters,
                sampleIndexesAndParameters);

            // A sample is kept unless one of its parameters is the IgnoreThisSample keyword with a
            // raw value of true; samples without that keyword are always kept.
            var ignoreThisSampleKeyword = Sample.IgnoreThisSample.GetKeyInstanceAs<Keyword>();
            sampleIndexesAndParameters = sampleIndexesAndParameters.Where(t =>
                                                                            t.Item2.All(p =>
                                                                            {
                                                                                var key = p.DataExportField?.GetKeyInstanceAs<Keyword>();
                                                                                return key != ignoreThisSampleKeyword ||
                                                                                       (key == ignoreThisSampleKeyword && !p.GetRawValueAs<bool>());
                                                                            })).ToArray();

            // With two or more kept samples, each gets a suffixed file. The letter comes from the
            // position among kept samples, not from the sample index, so three kept samples of
            // "run1.json" give run1_A.json, run1_B.json and run1_C.json.
            if (sampleIndexesAndParameters.Length > 1)
            {
                var directoryName = Path.GetDirectoryName(destinationFilePath);
                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(destinationFilePath);
                var extension = Path.GetExtension(destinationFilePath);

                foreach (var item in sampleIndexesAndParameters.Select((p, index) => (p, index)))
                {
                    var sampleSpecificParameters = item.Item1.Item2;

                    var path = Path.Combine(directoryName, $"{fileNameWithoutExtension}_{(char)('A' + item.Item2)}{extension}");

                    // The progress fields are pointed at each new file so ReportProgress follows
                    // the export from file to file.
                    lock (_exportLock)
                    {
                        _destinationFilePath = path;
                        _fileInfo = new FileInfo(path);
                    }
                    WriteMultiSampleFile(
                        path,
                        resultsDocument,
                        variablesManager,
                        variablePreferences,
                        resultsFile,
                        procedureParameters,
                        geometryParameters,
                        otherParameters,
                        invokeOperationOnUIThread,
                        sampleIndexByVariableId,
                        sampleSpecificParameters,
                        nonCollectionSampleParameters,
                        triFilePath,
                        jsonFilePath,
                        compressAsGzip);
                    writtenPaths.Add(path);
                }
            }
            else
            {
                // Exactly one kept sample is written under the unsuffixed name. If every sample
                // was ignored, indexing element 0 throws, and TryWrite reports that as Failed.
                WriteMultiSampleFile(
                    destinationFilePath,
                    resultsDocument,
                    variablesManager,
                    variablePreferences,
                    resultsFile,
                    procedureParameters,
                    geometryParameters,
                    otherParameters,
                    invokeOperationOnUIThread,
                    sampleIndexByVariableId,
                    sampleIndexesAndParameters[0].Item2,
                    nonCollectionSampleParameters,
                    triFilePath,
                    jsonFilePath,
                    compressAsGzip);
                writtenPaths.Add(destinationFilePath);
            }
        }

        /// <summary>
        /// The jsonFilePath passed on is the unsuffixed destination even when this call writes a
        /// suffixed per-sample file.
        /// </summary>
        private static void WriteMultiSampleFile(
            string destinationFilePath,
            IResultsDoc resultsDocument,
            IVariablesManager variablesManager,
            IVariablePreferences variablePreferences,
            IResultsFile resultsFile,
            IReadOnlyList<ParameterInformation> procedureParameters,
            IReadOnlyList<ParameterInformation> geometryParameters,
            IReadOnlyList<ParameterInformation> otherParameters,
            Action<Action> invokeOperationOnUIThread,
            IReadOnlyDictionary<Guid, int> sampleIndexByVariableId,
            IParameterInformationList sampleSpecificParameters,
            IParameterInformationList nonCollectionElementSampleParameters,
            string triFilePath,
            string jsonFilePath,
            bool compressAsGzip)
        {
            using (var export = CreateExportStream(destinationFilePath, compressAsGzip))
            {
                // The shared parameters are appended to the sample's own list in place, so that
                // list now holds everything written for this sample.
                sampleSpecificParameters.AddRange(nonCollectionElementSampleParameters);

                // The value of the sample's SampleIndex parameter is passed into the context to
                // select which sample this file describes.
                var sampleIndex = FindSampleIndexInSampleParameters(sampleSpecificParameters);
                Write(
                    CreateContext(
                        resultsDocument,
                        variablesManager,
                        variablePreferences,
                        resultsFile,
                        procedureParameters,
                        sampleSpecificParameters,
                        geometryParameters,
                        otherParameters,
                        invokeOperationOnUIThread,
                        sampleIndexByVariableId,
                        sampleIndex,
                        triFilePath,
                        jsonFilePath),
                    export);
            }
        }

        /// <summary>
        /// First throws when no SampleIndex parameter is present, and that exception ends the whole
        /// export as Failed.
        /// </summary>
        private static int FindSampleIndexInSampleParameters(
            IReadOnlyList<ParameterInformation> sampleSpecificParameters) =>
            sampleSpecificParameters
                .First(pi => pi.DataExportField?.GetKeyInstanceAs<Keyword>() == Sample.SampleIndex.GetKeyInstanceAs<Keyword>())
                .GetRawValueAs<int>();

        /// <summary>
        /// Copies the gaps between sample collections, in order. With 10 parameters and samples at
        /// (2, 3 items) and (6, 2 items), it copies 0 and 1 and moves to 5, then copies 5 and moves
        /// to 8, then copies 8 and 9. The tuples must be sorted by position and not overlap; a
        /// negative gap copies nothing.
        /// </summary>
        private static IParameterInformationList CreateNonCollectionElementSampleParameters(
            IReadOnlyList<ParameterInformation> sampleParameters,
            (int, IParameterInformationList)[] sampleIndexesAndParameters)
        {
            var parameters = new ParameterInformationList(ExportMode);
            var count = sampleParameters.Count;

            var startIndex = 0;
            for (int i = 0, len = sampleIndexesAndParameters.Length; i < len; i++)
            {
                var (sampleIndex, indexedParameters) = sampleIndexesAndParameters[i];

                var itemCount = sampleIndex - startIndex;
                CopyItemsInRange(sampleParameters, startIndex, itemCount, parameters);

                startIndex += itemCount + indexedParameters.Count;
            }
            CopyItemsInRange(sampleParameters, startIndex, count - startIndex, parameters);
            return parameters;
        }

        /// <summary>
        /// Turns count into an exclusive end index; a count of zero or less copies nothing.
        /// </summary>
        private static void CopyItemsInRange(
            IReadOnlyList<ParameterInformation> sourceList,
            int startIndex,
            int count,
            IParameterInformationList destinationList)
        {
            count += startIndex;
            for (; startIndex < count; startIndex++)
            {
                destinationList.Add(sourceList[startIndex]);
            }
        }

        /// <summary>
        /// Gathers the results, analyses and preferences sections into one list, which the context
        /// later uses for the remaining experiment parts.
        /// </summary>
        private static IParameterInformationList GetOtherParameters(IResultsDoc resultsDocument, IResultsFile resultsFile, ParameterInformationExportMode exportModes) =>
           resultsFile.GetListOfParameters(
                resultsDocument,
                exportModes,
                new HashSet<ResultsParameterSection>
                {
                    ResultsParameterSection.Results,
                    ResultsParameterSection.Analyses,
                    ResultsParameterSection.Preferences
                });

        private static void Write(IImmutableDictionary context, Stream destination)
        {
            using (var bufferedStream = new BufferedStream(destination))
            using (var textWriter = new StreamWriter(bufferedStream))
            using (var writer = new JsonTextWriter(textWriter)
            {
                Indentation = 2,
                IndentChar = ' ',
                Formatting = Newtonsoft.Json.Formatting.Indented,
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
            })
            {
                WriteExperiment(writer, context);
            }
        }

        /// <summary>
        /// The experiment object's properties, each paired with its writer and a flag that is true
        /// for schema, operators, sample, procedure and results and false for analyses, start time
        /// and log.
        /// </summary>
        private static IImmutableDictionary WriteExperiment(JsonTextWriter writer, IImmutableDictionary context) =>
           WriteJsonObject(writer, context, (w, ctx) => WriteProperties(w, ctx,
               new PropertyDescriptor(Experiment.Schema, CreateCompositePropertyWriter(WriteSchema), true),
               new PropertyDescriptor(Experiment.Operators, CreateCompositePropertyWriter(WriteOperators), true),
               new PropertyDescriptor(Experiment.Sample, CreateCompositePropertyWriter(WriteSample), true),
               new PropertyDescriptor(Experiment.Procedure, CreateCompositePropertyWriter(WriteProcedure), true),
               new PropertyDescriptor(Experiment.Analyses, CreateCompositePropertyWriter(WriteAnalyses), false),
               new PropertyDescriptor(Experiment.Results, CreateCompositePropertyWriter(WriteResults), true),
               new PropertyDescriptor(Experiment.StartTime, CreateDateTimePropertyWriter(RetrieveStartTimeValue), false),
               new PropertyDescriptor(Experiment.Log, CreateCompositePropertyWriter(WriteLogEntries), false)));

        private static IImmutableDictionary WriteSchema(JsonTextWriter writer, IImmutableDictionary context) =>
            WriteJsonObject(writer, context, (w, ctx) => WriteProperties(w, ctx,
                new PropertyDescriptor(Schema.Url, CreateStringPropertyWriter(SchemaUrl), true)));

        /// <summary>
        /// The operator array always holds the single fixed "Administrator" entry.
        /// </summary>
        private static IImmutableDictionary WriteOperators(JsonTextWriter writer, IImmutableDictionary context) =>
            WriteJsonArray(writer, context, (w, ctx) =>
                WriteOperator(
                    w,
                    ctx,
                    /*Default since we don't have a operator list to get the users from, we will default to "Administrator"*/
                    "Administrator"));

        private static IImmutableDictionary WriteOperator(
            JsonTextWriter writer,
            IImmutableDictionary context,
            string operatorName) =>
            WriteJsonObject(writer, context, operatorName, (w, ctx, on) => WriteProperties(w, ctx,
                new PropertyDescriptor(Operator.Name, CreateStringPropertyWriter(operatorName), true)));

        /// <summary>
        /// The log array always holds one synthetic information entry with message code 3000,
        /// stamped with the UTC time of the export rather than of the measurement.
        /// </summary>
        private static IImmutableDictionary WriteLogEntries(JsonTextWriter writer, IImmutableDictionary context) =>
            WriteJsonArray(writer, context, (w, ctx) =>
                WriteLogEntry(
                    w,
                    ctx,
                    /*Default*/
                    new ResultsLogItem(
                        ResultsLogItemType.Information,
                        /*Default log message code for calling from api*/
                        3000,
                        "Measurement from JSON Export",
                        DateTime.UtcNow,
                        "Default",
                        "Administrator"))); // We assume that it's from Administrator user.

        /// <summary>
        /// The type comes from the item type enum's name, and the creator is written as a nested
        /// object holding the item's user ID as its name.
        /// </summary>
        private static IImmutableDictionary WriteLogEntry(
            JsonTextWriter writer,
            IImmutableDictionary context,
            IResultsLogItem resultsLogItem) =>
            WriteJsonObject(writer, context, resultsLogItem, (w, ctx, item) => WriteProperties(w, ctx,
                new PropertyDescriptor(LogEntry.Type, CreateStringPropertyWriter(item.ItemType.ToString()), true),
                new PropertyDescriptor(LogEntry.Description, CreateStringPropertyWriter(CreateResultLogEntryDescription(item)), true),
                new PropertyDescriptor(LogEntry.CreatedOn, CreateDateTimePropertyWriter(resultsLogItem.Time), false),
                new PropertyDescriptor(LogEntry.CreatedBy, CreateCompositePropertyWriter(resultsLogItem.UserID, WriteCreatedBy), false)));

        /// <summary>
        /// The analysis part appears only when the ID is non-blank. A step "Cure" with no analysis,
        /// code 3000 and message "Done" gives "Step: 'Cure' Message Code: '3000' Message: 'Done'".
        /// The code is formatted with the invariant culture.
        /// </summary>
        private static string CreateResultLogEntryDescription(IResultsLogItem resultsLogItem)
        {
            var analysisIdString = resultsLogItem.AnalysisId;
            return $"Step: '{resultsLogItem.StepName}'" +
                            $"{(string.IsNullOrWhiteSpace(analysisIdString) ? string.Empty : $" Analysis Id: '{analysisIdString}'")}" +
                            $" Message Code: '{resultsLogItem.MessageCode.ToString(CultureInfo.InvariantCulture)}'" +
                            $" Message: '{resultsLogItem.Message}'";
        }

        /// <summary>
        /// Reuses the operator name key, so the log entry's creator has the same shape as an entry
        /// in the operators array.
        /// </summary>
        private static IImmutableDictionary WriteCreatedBy(
            JsonTextWriter writer,
            IImmutableDictionary context,
            string userName) =>
               WriteJsonObject(writer, context, userName, (w, ctx, un) => WriteProperties(w, ctx,
                   new PropertyDescriptor(Operator.Name, CreateStringPropertyWriter(un), true)));
    }
}
