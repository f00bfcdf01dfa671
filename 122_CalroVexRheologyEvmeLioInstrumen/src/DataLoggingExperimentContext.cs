/*
 * Builds a growing data log file from streamed experiment chunks and turns it into results
 * incrementally. Each ProcessData call first appends the chunk and sets Offset to the new file
 * length. It then tries to parse the test setup from the file header. Once that succeeds, it picks
 * a monotonic, peak-valley or cyclic processor and feeds it the blocks added since the previous
 * pass. Processing errors are caught once, logged, and stop all later processing, so the data
 * keeps being logged. When Offset equals the reported total length, the processor is finished.
 * Finish then moves the log and any peak-valley file to the path taken from the test setup.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Readers;
using CalroVex.Rheology.EvmeLio.Ls1ClientComms;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.Variables;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers.Files;
using System.Linq;
using System.Collections.Generic;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public class DataLoggingExperimentContext : IExperimentContext
    {
        /// <summary>
        /// Reads blocks from the log file. The same instance is reused on every processing pass.
        /// </summary>
        private readonly Ls1StreamReader _ls1StreamReader = new Ls1StreamReader();

        private readonly Ls1DataDeserializer _dataDeserializer = new Ls1DataDeserializer();
        private readonly IVariablesManager _variablesManager;
        private readonly Action<IResultsFile> _onResultsInitialized;
        private readonly Func<(string SerialNumber, string Version, string PreviousVersion)> _getInstrumentInfo;
        private readonly CreateGraphDataProvider _createGraphDataProvider;
        private readonly IDocViewApp _docViewApp;
        private readonly Func<ApexTestSetup, double, IDataReducer> _reducerFactory;
        private readonly Action<IResultsFile> _saveFile;
        private readonly IFileInfoWrapper _dataLogFile;
        /// <summary>
        /// The empty .pvf file created for peak-valley tests. It is moved beside the final data
        /// file in Finish and stays null for other test types.
        /// </summary>
        private IFileInfoWrapper _peakValleyFile;
        private readonly INotifyable2 _logger;

        /// <summary>
        /// Created once, by EnsureResultsCreated, when the first processing pass runs after the
        /// test setup is known.
        /// </summary>
        private IApexDataProcessor _apexDataProcessor;
        /// <summary>
        /// Set by MoveDataLogFile from the test setup's FilePath. While null, Finish moves no
        /// files.
        /// </summary>
        private string _finalFilePath;
        /// <summary>
        /// Position in the log file where the previous processing pass stopped. The next pass
        /// starts reading here.
        /// </summary>
        private long _triosFilePosition;
        /// <summary>
        /// Parsed from the log header. It stays null until enough header blocks have arrived for
        /// TryGetTestSetup to succeed.
        /// </summary>
        private ApexTestSetup _testSetup;
        public const string PeakValleyExtension = ".pvf";
        /// <summary>
        /// Set by the first exception caught in TryFallible. After that, all processing and
        /// finishing through TryFallible is skipped.
        /// </summary>
        private bool _failed;
        /// <summary>
        /// Makes FinishProcessing run its body only once, even though both ProcessData and Finish
        /// can call it.
        /// </summary>
        private bool _processorFinished;
        /// <summary>
        /// Non-null only for peak-valley and cyclic tests. ProcessExperimentData checks it to
        /// decide whether blocks are indexed as they are read.
        /// </summary>
        private CyclicDataSource _cyclicDataSource;

        public DataLoggingExperimentContext(long instrumentId, Guid experimentId, IVariablesManager variablesManager, FileInfo dataLogFile, Action<IResultsFile> onResultsInitialized, INotifyable2 logger
            , Func<(string SerialNumber, string Version, string PreviousVersion)> getInstrumentInfo, CreateGraphDataProvider createGraphDataProvider, IDocViewApp docViewApp, Func<ApexTestSetup, double, IDataReducer> reducerFactory, Action<IResultsFile> saveFile)
            : this(instrumentId, experimentId, variablesManager, new FileInfoWrapper(dataLogFile), onResultsInitialized, logger, getInstrumentInfo, createGraphDataProvider, docViewApp, reducerFactory, saveFile)
        { }
        public DataLoggingExperimentContext(long instrumentId, Guid experimentId, IVariablesManager variablesManager, IFileInfoWrapper dataLogFile, Action<IResultsFile> onResultsInitialized, INotifyable2 logger
            , Func<(string SerialNumber, string Version, string PreviousVersion)> getInstrumentInfo, CreateGraphDataProvider createGraphDataProvider, IDocViewApp docViewApp, Func<ApexTestSetup, double, IDataReducer> reducerFactory, Action<IResultsFile> saveFile)
        {
            InstrumentId = instrumentId;
            Id = experimentId;
            _dataLogFile = dataLogFile;
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _docViewApp = docViewApp ?? throw new ArgumentNullException(nameof(docViewApp));
            _reducerFactory = reducerFactory ?? throw new ArgumentNullException(nameof(reducerFactory));
            _saveFile = saveFile ?? throw new ArgumentNullException(nameof(saveFile));
            // Offset starts at the file's current length, so any bytes already in the log count
            // toward completion.
            FindNextScanOffset();
            _variablesManager = variablesManager ?? throw new ArgumentNullException(nameof(variablesManager));
            _onResultsInitialized = onResultsInitialized ?? throw new ArgumentNullException(nameof(onResultsInitialized));
            _getInstrumentInfo = getInstrumentInfo ?? throw new ArgumentNullException(nameof(getInstrumentInfo));
            _createGraphDataProvider = createGraphDataProvider ?? throw new ArgumentNullException(nameof(createGraphDataProvider));
        }


        public Guid Id { get; }
        public long InstrumentId { get; }
        /// <summary>
        /// Length of the data log file after the latest append. IsRecordingComplete compares it
        /// with the total length the source reports.
        /// </summary>
        public long Offset { get; private set; }

        private void FindNextScanOffset()
        {
            _dataLogFile.Refresh();
            Offset = _dataLogFile.Length;
        }


        public void Cancel()
        {
        }

        public void Fail()
        {
        }

        public void Finish()
        {
            // Both calls are guarded, so this is a no-op if recording already completed in
            // ProcessData or processing has failed. The file moves below still happen either way.
            TryFinishProcessing();

            if (_finalFilePath != null)
            {
                _dataLogFile.Refresh();
                string oldName = _dataLogFile.FullName;
                try
                {
                    // Earlier, MoveDataLogFile renamed the log within its own directory. This move
                    // takes it to the full final path, which may be in another directory. A
                    // failure is only logged.
                    _dataLogFile.MoveTo(_finalFilePath);
                    _dataLogFile.Refresh();
                    string msg = $"Test completed: moved transferred data from {oldName} to {_dataLogFile.FullName}.";
                    _logger.NotifyNoDialog(NotificationLevel.BACKGROUND, 50010, msg);
                }
                catch (Exception ex)
                {
                    string msg = $"Failed to transfer test data from {oldName} to {_finalFilePath}.";
                    _logger.NotifyNoDialog(NotificationLevel.ERROR, 50012, msg, ex);
                }

                if (_peakValleyFile != null)
                {
                    _peakValleyFile.Refresh();
                    string oldFile = _peakValleyFile.FullName;
                    string destDir = Path.GetDirectoryName(_finalFilePath);
                    // The peak-valley file keeps its own name, for example "test1.pvf", and lands
                    // in the final data file's directory.
                    string destFile = Path.Combine(destDir, _peakValleyFile.Name);
                    try
                    {
                        _peakValleyFile.MoveTo(destFile);
                        _peakValleyFile.Refresh();
                        string msg = $"Test completed: moved peak valley file from {oldFile} to {destFile}.";
                        _logger.NotifyNoDialog(NotificationLevel.BACKGROUND, 50015, msg);
                    }
                    catch (Exception ex)
                    {
                        string msg = $"Failed to transfer peak valley file from {oldFile} to {destFile}.";
                        _logger.NotifyNoDialog(NotificationLevel.ERROR, 50016, msg, ex);
                    }
                }
            }
        }

        public void MarkMissing()
        {
        }

        /// <summary>
        /// Returns whether recording is complete. An empty chunk appends nothing but still allows
        /// completion to be reported once Offset already equals the total. Until the header parses,
        /// data is only appended.
        /// </summary>
        public bool ProcessData(ExperimentDataResult data)
        {
            Stream dataStream = data.Data;
            if (dataStream.Length <= 0)
            {
                return IsRecordingComplete(data.TotalLength);
            }

            AppendTimeDataToTimeDataLogFile(dataStream);

            if (_testSetup == null)
            {
                if (!TryGetTestSetup(_dataLogFile, out _testSetup))
                {
                    return IsRecordingComplete(data.TotalLength);
                }
            }
            // Errors are caught and logged here. Because _failed then blocks every later pass, one
            // bad pass ends processing for the rest of the run.
            TryProcessDataFile();

            bool recordingComplete = IsRecordingComplete(data.TotalLength);

            if (recordingComplete)
            {
                // Runs on the chunk that makes Offset equal the total. Finish calls it again, but
                // the _processorFinished flag prevents a second run.
                TryFinishProcessing();
            }

            return recordingComplete;
        }

        /// <summary>
        /// Follows the same steps as ProcessData but calls ProcessExperimentData and
        /// FinishProcessing directly. Exceptions therefore propagate to the caller and _failed is
        /// never set.
        /// </summary>
        public bool ProcessDataTest(ExperimentDataResult data)
        {
            Stream dataStream = data.Data;
            if (dataStream.Length <= 0)
            {
                return IsRecordingComplete(data.TotalLength);
            }

            AppendTimeDataToTimeDataLogFile(dataStream);

            if (_testSetup == null)
            {
                if (!TryGetTestSetup(_dataLogFile, out _testSetup))
                {
                    return IsRecordingComplete(data.TotalLength);
                }
            }

            ProcessExperimentData(_testSetup);

            bool recordingComplete = IsRecordingComplete(data.TotalLength);

            if (recordingComplete)
            {
                FinishProcessing();
            }

            return recordingComplete;
        }

        private void ProcessExperimentData(ApexTestSetup testSetup)
        {
            // The processor must exist first, because creating it may rename the log file and set
            // _cyclicDataSource. The file is opened by its name only after that point.
            IApexDataProcessor dataProcessor = EnsureResultsCreated(testSetup);

            using (var readStream = new FileStream(_dataLogFile.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Resumes where the last pass stopped. The stream length captured next therefore
                // includes everything appended so far.
                readStream.Position = _triosFilePosition;
                long currentDataLength = readStream.Length;

                IEnumerable<EsgDataBlock> allBlocks = _ls1StreamReader.ReadBlocks(readStream, 0);
                // When a cycle source exists, each block passes through IndexBlocks on its way to
                // the deserializer. Otherwise the reader's blocks go straight to the deserializer.
                IEnumerable<EsgDataBlock> blocksToRead = _cyclicDataSource == null ? _ls1StreamReader.ReadBlocks(readStream, 0) : IndexBlocks(allBlocks);

                // For monotonic tests, the data source is left alone and the test data is passed directly to the processor.
                foreach (Ls1Data data in _dataDeserializer.ReadData(blocksToRead))
                {
                    dataProcessor.ProcessData(data, currentDataLength);
                }

                // Saving the stream position means the next pass reads only blocks appended after
                // this one.
                _triosFilePosition = readStream.Position;
            }
        }
        /// <summary>
        /// This is a lazy iterator, so a block is indexed only when the deserializer pulls it.
        /// Every block is yielded, but only blocks at or after the setup's DataSectionOffset are
        /// indexed, which keeps header blocks out of the cycle index.
        /// </summary>
        private IEnumerable<EsgDataBlock> IndexBlocks(IEnumerable<EsgDataBlock> blocks)
        {
            foreach (EsgDataBlock block in blocks)
            {
                if (block.Offset >= _testSetup.DataSectionOffset)
                {
                    _cyclicDataSource.IndexBlock(block);
                }
                yield return block;
            }
        }

        /// <summary>
        /// Memoized, so later calls return the first processor without touching the files again.
        /// Setup types are checked in order: monotonic first, then peak-valley, and cyclic
        /// otherwise.
        /// </summary>
        private IApexDataProcessor EnsureResultsCreated(ApexTestSetup testSetup)
        {
            if (_apexDataProcessor != null)
            {
                return _apexDataProcessor;
            }

            if (!string.IsNullOrWhiteSpace(testSetup.FilePath))
            {
                // Renames the log before any processor is given its path, so every processor sees
                // the new name.
                MoveDataLogFile(testSetup.FilePath);
            }

            if (IsMonotonicTest(testSetup))
            {
                var monotonicDataProcessor = new MonotonicDataProcessor(testSetup, _variablesManager, _onResultsInitialized, _logger, _getInstrumentInfo, _createGraphDataProvider, _reducerFactory, _docViewApp, _saveFile);
                monotonicDataProcessor.EnsureResultsCreated(testSetup, _dataLogFile.FullName);
                _apexDataProcessor = monotonicDataProcessor;
            }
            else if (HasPeakValleyData(testSetup))
            {
                // The .pvf file is created before the processor so that it can be passed into the
                // processor's constructor.
                _peakValleyFile = CreatePeakValleyFile();
                var peakValleyDataProcessor = new PeakValleyDataProcessor(testSetup, _variablesManager
                , _onResultsInitialized, _logger, _getInstrumentInfo, _createGraphDataProvider
                , _peakValleyFile, _docViewApp, _reducerFactory, _saveFile);
                _cyclicDataSource = new CyclicDataSource(_dataLogFile, testSetup);
                peakValleyDataProcessor.EnsurePeakValleyResultsCreated(testSetup, _dataLogFile, _cyclicDataSource);
                _apexDataProcessor = peakValleyDataProcessor;
            }
            else
            {
                var cyclicDataProcessor = new CyclicDataProcessor(testSetup, _variablesManager, _onResultsInitialized, _logger, _getInstrumentInfo, _createGraphDataProvider, _docViewApp, _reducerFactory, _saveFile);
                _cyclicDataSource = new CyclicDataSource(_dataLogFile, testSetup);
                cyclicDataProcessor.EnsureCyclicResultsCreated(testSetup, _dataLogFile, _cyclicDataSource);
                _apexDataProcessor = cyclicDataProcessor;
            }

            return _apexDataProcessor;
        }
        /// <summary>
        /// Creates an empty sibling file with the .pvf extension, so a log named "test1.dat" gets
        /// "test1.pvf". FileInfo.Create overwrites an existing file, and the using block closes the
        /// handle at once.
        /// </summary>
        private IFileInfoWrapper CreatePeakValleyFile()
        {
            if (_peakValleyFile == null)
            {
                _dataLogFile.Refresh();
                string directoryName = _dataLogFile.DirectoryName;
                string name = Path.ChangeExtension(_dataLogFile.Name, PeakValleyExtension);
                var newFile = new FileInfo(Path.Combine(directoryName, name));
                using (newFile.Create()) { }

                _peakValleyFile = new FileInfoWrapper(newFile);
            }
            return _peakValleyFile;
        }

        /// <summary>
        /// Refreshes the file info so the latest appended length is visible, then parses the header
        /// from a stream opened by the wrapper.
        /// </summary>
        public static bool TryGetTestSetup(IFileInfoWrapper fileInfo, out ApexTestSetup testSetup)
        {
            testSetup = null;
            fileInfo.Refresh();

            using (Stream fs = fileInfo.OpenReadAccessReadWriteShare())
            {
                return TryGetTestSetup(fs, out testSetup);
            }
        }

        /// <summary>
        /// Returns false when the stream does not yet hold the needed blocks, so the caller can
        /// retry after more data arrives.
        /// </summary>
        public static bool TryGetTestSetup(Stream fs, out ApexTestSetup testSetup)
        {
            testSetup = null;

            var initialBlocks = new Ls1StreamReader();
            // The first Header block supplies the first timestamp. Without one, the header is
            // treated as incomplete.
            EsgDataBlock zeroOffsetBlock = initialBlocks.ReadBlocks(fs, 0).FirstOrDefault(b => b.BlockType == EsgBlockType.Header);

            if (zeroOffsetBlock == null)
            {
                return false;
            }

            // Returns true for any block type except the four listed. The TakeWhile below
            // therefore collects blocks from the start of the stream up to, but not including, the
            // first block of one of those types.
            bool IsHeaderBlock(EsgDataBlock block) =>
                block.BlockType != EsgBlockType.Status
                && block.BlockType != EsgBlockType.Header
                && block.BlockType != EsgBlockType.EndOfIdBlocks
                && block.BlockType != EsgBlockType.ResourceChanges;

            var timeReader = new TimeStampReader(zeroOffsetBlock);
            long firstTimeStampValue = timeReader.ReadTimeStamp().Ticks;

            // Rewinds the stream because the first read pass moved its position.
            fs.Position = 0;

            var blockReader = new Ls1StreamReader();
            var headerBlocks = blockReader.ReadBlocks(fs, 0).TakeWhile(IsHeaderBlock).ToList();
            EsgDataBlock scanInfoBlock = headerBlocks.FirstOrDefault(b => b.BlockType == EsgBlockType.ScanInfo);

            if (scanInfoBlock == null)
            {
                return false;
            }

            EsgDataBlock headerBlock = headerBlocks.FirstOrDefault(b => b.BlockType == EsgBlockType.KeyValuePairs);

            if (headerBlock == null)
            {
                return false; 
            }

            Header header = HeaderSerializer.Deserialize(headerBlock);
            ScanInfo scanInfo = ScanInfoSerializer.Deserialize(scanInfoBlock);

            // The header section ends at the next-block offset of the last collected block.
            long lengthOfHeaderSection = headerBlocks.Last().NextBlockOffset;
            // First throws InvalidOperationException if the collected blocks yield no record, and
            // TestType.Value throws if the record has no test type.
            Ls1Data testData = new Ls1DataDeserializer().ReadData(headerBlocks).First();
            testSetup = new ApexTestSetup
            {
                Header = header,
                ScanInfo = scanInfo,
                TestType = testData.TestType.Value,
                FilePath = testData.FilePath,
                RunDateTime = testData.RunDateTime,
                Specimen = testData.Specimen,
                IsBlockWaveform = testData.IsBlockWaveform,
                MonotonicTest = testData.MonotonicTest,
                WaveformData = testData.WaveformData,
                BlockWaveformSettings = testData.BlockWaveformSettings,
                Channels = testData.Channels,
                Movers = testData.Movers,
                FirstTimeStampValue = firstTimeStampValue,
                EstimatedFileSize = testData.EstimatedFileSize,
                LengthOfHeaderSection = lengthOfHeaderSection
            };
            return true;
        }

        /// <summary>
        /// Peak-valley handling needs all of the following: a channel whose name starts with "Axial
        /// cmd", waveform data, and a wave type that is neither Constant nor at or above Block in
        /// the enum's ordering. The waveform setup must also be readable.
        /// </summary>
        private bool HasPeakValleyData(ApexTestSetup testSetup)
        {
            if (FindAxialCmdChannel(testSetup) < 0)
            {
                return false;
            }

            WaveformData waveformData = testSetup.WaveformData;
            if (waveformData == null)
            {
                return false;
            }

            if (waveformData.WaveType == WaveType.Constant 
                || waveformData.WaveType >= WaveType.Block)
            {
                return false;
            }
            return waveformData.TryGetWaveformSetup(out _);
        }

        /// <summary>
        /// Returns the index of the first matching channel, compared case-insensitively, or -1 when
        /// no channel matches or the list is empty.
        /// </summary>
        private static int FindAxialCmdChannel(ApexTestSetup testSetup)
        {
            var channels = testSetup.Channels;
            for (int i = 0; i < testSetup.Channels.Count; i++)
            {
                if (channels[i].Name.StartsWith("Axial cmd", StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        private void UpdateNextScanOffset()
        {
            _dataLogFile.Refresh();
            Offset = _dataLogFile.Length;
        }
        private bool IsMonotonicTest(ApexTestSetup testSetup)
        {
            return testSetup.TestType == Ls1TestType.Monotonic;
        }
        private bool IsRecordingComplete(long? totalLength)
        {
            // A null total means the length is not yet known, so recording is never complete in
            // that case. The match must be exact: with a total of 4096, an Offset of 4096
            // completes, but 4100 never does.
            return totalLength != null && Offset == totalLength.Value;
        }
        private void AppendTimeDataToTimeDataLogFile(Stream dataStream)
        {
            _dataLogFile.Append(dataStream);
            UpdateNextScanOffset();
        }

        /// <summary>
        /// Position, length and file name are captured before the action runs, so the failure log
        /// describes the state at the start of the failed attempt.
        /// </summary>
        private void TryFallible(Action fallibleAction, Action<long, long, string, Exception> onFailure)
        {
            if (_failed)
            {
                return;
            }

            long triosPosition = _triosFilePosition;
            long dataLength = Offset;
            string fileName = _dataLogFile.FullName;
            try
            {
                fallibleAction();
            }
            catch (Exception ex)
            {
                // The flag is set before the failure callback runs. Even if logging throws, no
                // further processing is attempted.
                _failed = true;
                onFailure(triosPosition, dataLength, fileName, ex);
            }
        }
        private void TryProcessDataFile()
        {
            TryFallible(() => { ProcessExperimentData(_testSetup); }, LogDataProcessingFailure);
        }
        private void LogDataProcessingFailure(long triosPosition, long dataLength, string fileName, Exception e)
        {
            string exceptionMessage = string.Format(Resources.Error_FailedToProcessDataFile, fileName, triosPosition, dataLength);
            _logger.NotifyNoDialog(NotificationLevel.ERROR, 50017, $"{exceptionMessage}{Environment.NewLine}{e}", e);
        }

        private void TryFinishProcessing()
        {
            TryFallible(FinishProcessing, LogDataProcessingFailure);
        }

        private void FinishProcessing()
        {
            // The flag is set before the calls below, so a throwing FinishIndex or Finish is not
            // retried on a later call. The index is finished before the processor.
            if (!_processorFinished)
            {
                _processorFinished = true;
                _cyclicDataSource?.FinishIndex();
                _apexDataProcessor?.Finish();
            }
        }
        /// <summary>
        /// Records the final path, then renames the log to that file name inside its current
        /// directory. For example, tmp/log.bin with a final path of results/test1.x becomes
        /// tmp/test1.x here, and Finish later moves it to results/test1.x.
        /// </summary>
        public void MoveDataLogFile(string filePath)
        {
            _finalFilePath = filePath;
            _dataLogFile.Refresh();

            string logFileName = _dataLogFile.FullName;
            string logFileDirectory = Path.GetDirectoryName(logFileName);
            string fileName = Path.GetFileName(_finalFilePath);
            string desiredFileName = Path.Combine(logFileDirectory, fileName);
            // A plain string comparison. If the name already matches, the file is not moved.
            if (desiredFileName == logFileName)
            {
                return;
            }

            try
            {
                _dataLogFile.MoveTo(desiredFileName);
                _dataLogFile.Refresh();
                string msg = $"Moved test data from {logFileName} to {desiredFileName}.";
                _logger.NotifyNoDialog(NotificationLevel.BACKGROUND, 50011, msg);
            }
            catch (Exception ex)
            {
                string msg = $"Failed to move test data from {logFileName} to {desiredFileName}.";
                _logger.NotifyNoDialog(NotificationLevel.ERROR, 50013, msg, ex);
            }
        }
    }
}
