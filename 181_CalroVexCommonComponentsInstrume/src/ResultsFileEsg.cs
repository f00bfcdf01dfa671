/*
 * Loads an ESG data file into a single results zone and can keep appending to it while another
 * process is still writing the file. ImportFile adds the zone and runs the first ReadEsgData pass.
 * Each pass reads from the last consumed byte to the end of the file, parses the blocks with the
 * injected builder and appends points to the zone's matrix. Channels and movers are mapped to
 * variables only on the first batch that has them. The name-to-column maps and the file offset are
 * shared by every pass. When the file was locked at construction, Start runs a background thread
 * that polls once a second. Polling stops when the file is released, grows past 50 MiB, or Stop or
 * Dispose is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.ElectroForceData.Readers;
using CalroVex.CommonComponents.InstrumentElectroForce.ChannelVariables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsIcon;
using CalroVex.Common.General.DataExport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentElectroForce.Icons;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using System.Threading;
using CalroVex.Common.Variables;
using ElectroForce.FileSyncing.Syncing;
using System.Diagnostics;
using System.Text.RegularExpressions;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentElectroForce.Properties;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class ResultsFileEsg : ResultsFile,
        IExperimentSampleParameters,
        IExperimentGeometryParameters,
        ISyncableResults,
        IFileSync
    {
        private readonly object _lock = new object();
        private readonly string _fileName;
        private readonly FileInfo _fileInfo;

        private readonly IEsgFileBuilder _esgFileBuilder;
        private readonly IEsgVariableParser _variableParser;

        private readonly EsgFileReader _esgFileReader;
        private Thread _filePollingThread;

        /// <summary>
        /// Byte offset in the file up to which data has been consumed. Each pass starts reading
        /// here and advances it.
        /// </summary>
        private long _lastFilePosition;

        /// <summary>
        /// Maps each channel name, plus the key "Time", to its column index in the matrix. An empty
        /// map means channels have not been mapped yet.
        /// </summary>
        private readonly Dictionary<string, int> _channelNameToVariableIndex;
        /// <summary>
        /// Maps each mover name to its variable id. Entries are removed when a batch brings no
        /// values for that mover.
        /// </summary>
        private readonly Dictionary<string, Guid> _moverNameToVariableId;

        /// <summary>
        /// Signalled while polling should go on. The polling loop tests it without blocking, and
        /// Stop and Dispose reset it to end the loop.
        /// </summary>
        private readonly ManualResetEventSlim _keepGoing;

        private static readonly Regex _rdrPattern = new Regex("rdr\\.tdf$", RegexOptions.IgnoreCase);

        /// <summary>
        /// The comparer makes lookups case-insensitive, so ".SCO" also maps to Scope.
        /// </summary>
        private static readonly Dictionary<string, EsgCaptureType> _fileExtensionToCaptureType =
            new Dictionary<string, EsgCaptureType>(StringComparer.OrdinalIgnoreCase)
            {
                {".tdf", EsgCaptureType.TimedData},
                {".sco", EsgCaptureType.Scope},
                {".lcd", EsgCaptureType.LevelCrossing},
                {".pvf", EsgCaptureType.PeakValley}
            };

        private bool _running;
        private const int _esgBlockHeaderSize = 4;
        private const double _fileSyncSizeLimit = 52428800; // 50Mb changes must be synced within a reasonable timeframe.
        /// <summary>
        /// Sleep between polls, in seconds; the loop multiplies it by 1000 for Thread.Sleep.
        /// </summary>
        private static int PollingIntervalSeconds = 1;

        public ResultsFileEsg(string fileName, IEsgFileBuilder esgFileBuilder, IEsgVariableParser variableParser) : base(false, false)
        {
            _fileName = fileName;
            _fileInfo = new FileInfo(_fileName);

            _esgFileBuilder = esgFileBuilder;
            _variableParser = variableParser;

            _esgFileReader = new EsgFileReader();

            _channelNameToVariableIndex = new Dictionary<string, int>();
            _moverNameToVariableId = new Dictionary<string, Guid>();

            _keepGoing = new ManualResetEventSlim(true);

            // A file that cannot be opened exclusively right now counts as still being written,
            // and only such a file can sync live.
            CanSync = IsLive();
            InstrumentType = InstrumentType.ElectroForce;
        }

        /// <summary>
        /// Used by Clone and deserialization. It leaves the file info, reader, maps and event unset
        /// and CanSync false, so an instance built this way never polls.
        /// </summary>
        public ResultsFileEsg() : base(false, false)
        {
            _fileName = string.Empty;
            CanSync = false;
            InstrumentType = InstrumentType.ElectroForce;
        }

        public override RunningState InferredRunningState => _running ? RunningState.Running : RunningState.Stopped;

        /// <summary>
        /// Shows ESG-specific state icons only for live-syncable files; finished files use the base
        /// icons.
        /// </summary>
        public override IStateIcons StateIcons
        {
            get
            {
                if (!CanSync)
                {
                    return base.StateIcons;
                }

                IStateIcons stateIcons = new EsgStateIcons();
                return stateIcons;
            }
        }

        /// <summary>
        /// Order matters: ReadEsgData reads zone 0, so the zone must be added first.
        /// </summary>
        public void ImportFile()
        {
            var resultsZone = AddZone(ProcedureType.EsgTest);
            resultsZone.Name = "Results";
            // Stores the capture type from the file name as an int, for example 2_rdr.tdf gives
            // Rdr and test.lcd gives LevelCrossing.
            resultsZone.RampType = (int) ParseEsgCaptureType();
            ReadEsgData();

            // Sample works around missing BobCat code.
            // Interface does not allow setting these fields with OE reference.
            Sample = new ElectroForceSample
                     {
                         Operator = string.Empty,
                         Name = string.Empty,
                         Project = string.Empty,
                         Notes = string.Empty,
                         FileName = string.Empty
                     };
        }

        private EsgCaptureType ParseEsgCaptureType()
        {
            // Falls back to FullFileName when the instance was built without a file name, as
            // clones are.
            var fileName = string.IsNullOrEmpty(_fileName) ? FullFileName : _fileName;

            if (string.IsNullOrEmpty(fileName))
            {
                return EsgCaptureType.Undefined;
            }

            // Checked before the extension table, because these names end in ".tdf" and would
            // otherwise map to TimedData. Any name ending in "rdr.tdf", in any case, matches.
            if (_rdrPattern.IsMatch(fileName))
            {
                return EsgCaptureType.Rdr;
            }

            var extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                return EsgCaptureType.Undefined;
            }

            if (!_fileExtensionToCaptureType.TryGetValue(extension, out var captureType))
            {
                return EsgCaptureType.Undefined;
            }

            return captureType;
        }

        /// <summary>
        /// Returns false when the file can be opened with FileShare.None, meaning no one else holds
        /// it. Any IOException on that open is taken to mean another process still has the file
        /// open.
        /// </summary>
        private bool IsLive()
        {
            try
            {
                using (_fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                // nothing to do
            }

            return true;
        }

        private void ReadEsgData()
        {
            // Refresh is needed so Length reflects bytes written since the last pass.
            _fileInfo.Refresh();
            if (CannotReadHeader())
            {
                return;
            }

            // The stream holds only the bytes after _lastFilePosition, so its Position after
            // parsing equals the number of bytes consumed in this pass.
            using (var memoryStream = ReadNextFileData())
            using (var reader = new BinaryReader(memoryStream))
            {
                var esgDataBlocks = _esgFileReader.ReadFile(reader, _lastFilePosition);
                var esgData = _esgFileBuilder.ReadData(esgDataBlocks);
                // Adding the consumed count moves the next pass to the first byte not yet parsed.
                UpdateFilePosition(memoryStream.Position);

                // Zone 0 is the one ImportFile added.
                var matrix = ((IResultsZoneMain)this[0]).Matrix;
                using (Transaction.On(matrix))
                {
                    if (ShouldSetChannels(esgData, _channelNameToVariableIndex))
                    {
                        MapChannelVariables(matrix, esgData.Channels, _channelNameToVariableIndex, _variableParser, VariablesManager.Instance);
                    }

                    if (ShouldSetMovers(esgData, _moverNameToVariableId))
                    {
                        MapMoverVariables(matrix, esgData.Movers, _moverNameToVariableId);
                    }

                    if (HasNewPoints(esgData))
                    {
                        AppendData(matrix, esgData, _channelNameToVariableIndex, _moverNameToVariableId);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same map-then-append steps as ReadEsgData, on a caller-supplied matrix, maps
        /// and managers, instead of this file's own state.
        /// </summary>
        public static void AddDataToResults(EsgData data, ResultsMatrix matrix, Dictionary<string, int> channelNameToVariableIndex, Dictionary<string,Guid> moverNameToVariableId, IEsgVariableParser variableParser, IVariablesManager variablesManager)
        {
            using (Transaction.On(matrix))
            {
                if (ShouldSetChannels(data, channelNameToVariableIndex))
                {
                    MapChannelVariables(matrix, data.Channels, channelNameToVariableIndex, variableParser, variablesManager);
                }

                if (ShouldSetMovers(data, moverNameToVariableId))
                {
                    MapMoverVariables(matrix, data.Movers, moverNameToVariableId);
                }

                if (HasNewPoints(data))
                {
                    AppendData(matrix, data, channelNameToVariableIndex, moverNameToVariableId);
                }
            }
        }

        /// <summary>
        /// True only on the first batch that carries channels. Later batches reuse the existing
        /// mapping, so they must use the same channel names.
        /// </summary>
        private static bool ShouldSetChannels(EsgData data, Dictionary<string, int> channelNameToVariableIndex)
        {
            return channelNameToVariableIndex.Count == 0 && data.Channels.Count > 0;
        }

        /// <summary>
        /// True when no movers are mapped yet. If AppendData has removed every mover, this becomes
        /// true again and the next batch maps movers afresh.
        /// </summary>
        private static bool ShouldSetMovers(EsgData data, Dictionary<string, Guid> moverNameToVariableId)
        {
            return moverNameToVariableId.Count == 0 && data.Movers.Count > 0;
        }

        private static bool HasNewPoints(EsgData data)
        {
            return data.ExperimentTime.Count > 0;
        }

        /// <summary>
        /// Needs more than the 4-byte block header past the last position. For example, at position
        /// 100 a file of 104 bytes is skipped and one of 105 bytes is read.
        /// </summary>
        private bool CannotReadHeader()
        {
            return _lastFilePosition + _esgBlockHeaderSize >= _fileInfo.Length;
        }

        private void UpdateFilePosition(long bytesRead)
        {
            _lastFilePosition += bytesRead;
        }

        /// <summary>
        /// Each mover takes the first variable whose name matches exactly. Movers with no match get
        /// new global user variables, which are registered and then saved; any exception from
        /// saving is discarded. A duplicate mover name makes Dictionary.Add throw.
        /// </summary>
        private static void MapMoverVariables(ResultsMatrix matrix, List<string> movers, Dictionary<string, Guid> moverNameToVariableId)
        {
            var variableManager = VariablesManager.Instance;
            var missingVariables = new List<string>();
            foreach (var moverName in movers)
            {
                var variables = variableManager.FindVariableExactMatchingName(moverName, true);
                if (variables.Count > 0)
                {
                    var variable = variables.First();
                    matrix.AddVariable(variable.Id);
                    moverNameToVariableId.Add(moverName, variable.Id);
                }
                else
                {
                    missingVariables.Add(moverName);
                }
            }

            if(missingVariables.Count > 0)
            {
                var newMovers = CreateNewMoverTypes(missingVariables);
                foreach (var newMover in newMovers)
                {
                    variableManager.AddVariable(newMover);
                    matrix.AddVariable(newMover.Id);
                    moverNameToVariableId.Add(newMover.Name, newMover.Id);
                }
                variableManager.SaveGlobalUserVariables(out Exception ignored);
            }
        }

        /// <summary>
        /// Some movers are created dynamically, for example "Mover 1", "Mover 2", etc.  For these we need to create new variable types.
        /// </summary>
        private static List<UserDefinedVariable> CreateNewMoverTypes(List<string> newMovers)
        {
            var variableManager = VariablesManager.Instance;
            var cycleCountUnitType = variableManager.FindUnitType(WinTestIds.CycleCountUnitTypeId);

            // Example: "Mover 1" gets the short name "MoverMov". Every new variable is global,
            // uses the cycle-count unit type and has Short storage.
            return newMovers.Select(moverName => new UserDefinedVariable
            {
                Name = moverName,
                ShortName = moverName.Split(' ').First() + "Mov",
                IsGlobal = true,
                UnitType = cycleCountUnitType,
                StorageType = ValueStorageType.Short

            }).ToList();
        }

        /// <summary>
        /// The elapsed-time variable is always added first under the key "Time". Each channel then
        /// uses the variable the parser matches, or else a new variable made from its name and
        /// unit; the flag passed is true for names starting with "Temp". A channel named "Time", or
        /// a repeated name, makes Add throw.
        /// </summary>
        private static void MapChannelVariables(ResultsMatrix matrix, List<DataChannel> channels, Dictionary<string, int> channelNameToVariableIndex, IEsgVariableParser variableParser, IVariablesManager variablesManager)
        {
            var timeVariable = variablesManager.FindVariable(ElectroForceVariableConstants.EsgElapsedTime);
            var timeVariableResultsIndex = matrix.AddVariable(timeVariable.Id, ValueStorageType.Short);
            channelNameToVariableIndex.Add("Time", timeVariableResultsIndex);

            for (int channelIndex = 0; channelIndex < channels.Count; channelIndex++)
            {
                var dataChannel = channels[channelIndex];
                var name = dataChannel.Name;
                var unit = dataChannel.Unit;

                var matchedVariableId = variableParser.MatchChannel(name, unit);
                var variable = matchedVariableId != null
                               ? variablesManager.FindVariable(matchedVariableId.Value)
                               : variablesManager.MakeVariable(name, unit, name.StartsWith("Temp"));

                var variableResultsIndex = matrix.AddVariable(variable.Id);
                channelNameToVariableIndex.Add(name, variableResultsIndex);
            }
        }

        /// <summary>
        /// New points go after the existing ones. For example, a matrix with 200 points and a batch
        /// of 50 times grows to 250, and every column is written at indices 200 to 249. Channel
        /// values are taken by position, so Data[i] must line up with Channels[i].
        /// </summary>
        private static void AppendData(ResultsMatrix matrix, EsgData data, Dictionary<string, int> channelNameToVariableIndex, Dictionary<string,Guid> moverNameToVariableId)
        {
            int newPointsToAppend = data.ExperimentTime.Count;
            int offset = matrix.PointCount;
            matrix.AddPoint(newPointsToAppend);

            // populate time column
            var timeIndex = channelNameToVariableIndex["Time"];
            // This works only while we don't support Advanced mode with more than one rate(variable)
            matrix.SetValues(timeIndex, offset, newPointsToAppend, data.ExperimentTime.ToArray(), FromExperiment.Yes);

            // populate each data column
            for (int i = 0; i < data.Channels.Count; i++)
            {
                var name = data.Channels[i].Name;
                // Throws KeyNotFoundException for a channel that was not in the first mapped
                // batch.
                var variableIndex = channelNameToVariableIndex[name];
                var values = data.Data[i];

                matrix.SetValues(variableIndex, offset, newPointsToAppend, values.ToArray(), FromExperiment.Yes);
            }

            // populate each mover column
            for (int index = 0; index < data.Movers.Count; index++)
            {
                string moverName = data.Movers[index];
                var moverValues = data.CycleCounts[index];
                if (moverNameToVariableId.TryGetValue(moverName, out var variableId))
                {
                    if (moverValues.Count > 0)
                    {
                        var variableIndex = matrix.GetVariableIndex(variableId);
                        // Writes only as many values as the mover supplied, starting at the same
                        // offset, so they may cover fewer rows than the time column.
                        matrix.SetValues(variableIndex, offset, moverValues.Count, moverValues.ToArray(), FromExperiment.Yes);
                    }
                    else
                    {
                        // A mover with no values in this batch loses its column and its mapping.
                        matrix.RemoveVariable(variableId);
                        moverNameToVariableId.Remove(moverName);
                    }
                }
            }
        }

        #region IExperimentGeometryParameters

        public bool HasGeometry => false;

        public string GeometryTitle => Resources.ClampTitle;

        public string GeometryTypeLabel => "Unknown";

        public IParameterInformationList GetGeometryParameters(ParameterInformationExportMode exportModes)
        {
            // A geometry that does not implement IGeometryParameters yields an empty list for the
            // requested export modes.
            var geometry = Geometry as IGeometryParameters;

            return geometry?.GetGeometryParameters(new ElectroForceGeometryParametersHelper(),
                                                   exportModes,
                                                   this) ??
                   new ParameterInformationList(exportModes);
        }

        #endregion

        #region IExperimentSampleParameters

        public bool HasSample => true;

        public IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes) =>
            new RheologyFileSampleParameters().GetSampleParameters(Sample as RheologySample, exportModes);

        #endregion

        #region IExperimentParametersSource

        /// <summary>
        /// Changes in the scalar pool don't trigger new variable data
        /// so there is no need to tell the sample how to get its data.
        /// </summary>
        public IParametersChange GetGeometryMonitor()
        {
            return GetScalarPoolMonitor(Sample);
        }

        /// <summary>
        /// Changes in the scalar pool don't trigger new variable data
        /// so there is no need to tell the sample how to get its data.
        /// </summary>
        public IParametersChange GetSampleMonitor()
        {
            return GetScalarPoolMonitor(Sample);
        }

        #endregion

        /// <summary>
        /// The lock keeps Start from racing CheckSyncComplete and Stop over CanSync and the running
        /// state. A file that cannot sync does nothing here.
        /// </summary>
        public void Start()
        {
            lock (_lock)
            {
                if (CanSync)
                {
                    StartSyncThread();
                }
            }
        }
        
        private void StartSyncThread()
        {
            // A second Start while the poller is alive does nothing, so only one polling thread
            // runs at a time.
            if(_filePollingThread?.IsAlive ?? false)
            {
                return;
            }

            BeginSync(() =>
            {
                // Wait(0) only tests the event without blocking; once Stop or Dispose resets it,
                // the loop exits on its next check.
                while (_keepGoing.Wait(0))
                {
                    Thread.Sleep(PollingIntervalSeconds * 1000);
                    try
                    {
                        _fileInfo.Refresh();

                        // Once past the limit, live tracking ends for good: EndSync clears
                        // CanSync, so Start will not poll again.
                        if (ExceededFileSizeLimit())
                        {
                            LogFileSyncError();
                            EndSync();
                            break;
                        }

                        ReadEsgData();
                    }
                    catch (Exception e)
                    {
                        // A failed read is only traced and the loop keeps going. _lastFilePosition
                        // was not advanced, so the same bytes are retried on the next poll.
                        Trace.WriteLine(
                            $"Failed read from file {_fileName}{Environment.NewLine}{e}");
                    }

                    // Runs after each pass, so the data the writer left in the file is appended
                    // before sync ends.
                    CheckSyncComplete();
                }
            });

            _filePollingThread.Start();
        }

        /// <summary>
        /// Clearing CanSync after Stop moves Status to Complete and stops any later Start.
        /// </summary>
        private void EndSync()
        {
            Stop();
            CanSync = false;
        }

        private void LogFileSyncError()
        {
            // Converts bytes to MiB for the message; for example 62,914,560 bytes shows as 60.00.
            var currentFileInfo = _fileInfo.Length / 1048576.0;
            var errorMessage = "File " + _fileInfo.Name + " has exceeded the tracking size limit of " +
                               string.Format("50Mb with a size of {0:F2}. ", currentFileInfo) +
                               "Live tracking cannot proceed without adversely affecting TRIOS performance. Please attempt to reload the file when the test has completed.";
            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, ErrorCodeId.EtcInstrLwsBadFile, errorMessage, null, true);
        }

        private bool ExceededFileSizeLimit()
        {
            return _fileInfo.Length > _fileSyncSizeLimit;
        }

        /// <summary>
        /// Marks the document running and arms the event before the thread exists. The caller must
        /// start the thread after this, because this method assigns the field.
        /// </summary>
        private void BeginSync(ThreadStart threadRoutine)
        {
            ((IResultsDocEx)Doc).RunningState = RunningState.Running;
            _keepGoing.Set();
            _running = true;

            _filePollingThread = new Thread(threadRoutine)
                                 {
                                     Name = "esg_file_polling_thread_" + Path.GetFileName(_fileName),
                                     IsBackground = true
                                 };
        }

        private void CheckSyncComplete()
        {
            lock (_lock)
            {
                // When no other process holds the file anymore, the test is treated as finished
                // and sync ends.
                if (!IsLive())
                {
                    EndSync();
                }
            }
        }

        /// <summary>
        /// EndRun is called only when a run was active, so repeated Stop calls end the document's
        /// run at most once.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                _keepGoing.Reset();
                if (_running)
                {
                    ((IResultsDocEx)Doc).EndRun(true);
                }

                _running = false;
            }
        }

        public bool CanSync { get; private set; }
        /// <summary>
        /// A running poller gives Running; a stopped one gives NotRunning while it can still sync,
        /// and Complete otherwise.
        /// </summary>
        public SyncStatus Status => !_running ? (CanSync ? SyncStatus.NotRunning : SyncStatus.Complete) : SyncStatus.Running;

        protected override void Dispose(bool isDisposing)
        {
            // Resetting first lets the poller leave its loop. Join then waits for it, which can
            // take up to one sleep interval plus a read, before the event is disposed. The null
            // checks cover instances built with the parameterless constructor.
            _keepGoing?.Reset();
            _filePollingThread?.Join();
            _keepGoing?.Dispose();

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Copies everything from _lastFilePosition to the current end of file into memory and
        /// rewinds to 0, so parsing works on a fixed snapshot.
        /// </summary>
        private MemoryStream ReadNextFileData()
        {
            using (var fileStream = OpenFile(_lastFilePosition))
            {
                var memoryStream = new MemoryStream();
                fileStream.CopyTo(memoryStream);
                memoryStream.Position = 0;
                return memoryStream;
            }
        }

        private FileStream OpenFile(long lowerBound)
        {
            // FileShare.ReadWrite lets the writing process keep the file open and keep appending
            // while this read runs.
            var fileSteam = _fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            fileSteam.Position = lowerBound;
            return fileSteam;
        }

        #region FastSerialization
        private const short ObjectTypeId = 11397;
        private const short ElectroForceSampleObjectTypeId = 11395;
        private const byte Version = 1;

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var readHelper = new FastSerializationReadHelper2(
                    ObjectTypeId,
                    Version,
                    reader,
                    log,
                    this);

                // The base content is read only when PreRead accepts the object header for this
                // type id and version. The two values it reports are unused.
                var isRead = readHelper.PreRead(out byte ignored, out int ignoredToo);
                if (isRead)
                {
                    base.Read(reader, log, o);
                    readHelper.PostRead();
                }

                return isRead;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return writer.WriteObject(
                    context,
                    entityIdToUse,
                    ObjectTypeId,
                    Version,
                    FastWriteContent);
            }
        }

        /// <summary>
        /// The stored content is the base class's content, framed by this type's id and version.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        protected override IGeometry LoadGeometry(
            short objectTypeId,
            BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            // Always builds a clamp geometry, whatever object type id is passed.
            var geometry = new ElectroForceClampGeometry();
            ((ILegacyFormatReadable)geometry).Read(reader, log, o);
            return geometry;
        }

        protected override Sample LoadSample(
            short objectTypeId,
            BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            // Checks that the stored object type id equals the ElectroForce sample id before
            // reading the sample.
            CheckParameter.ForEquality((int) objectTypeId, (int) ElectroForceSampleObjectTypeId);
            var sample = new ElectroForceSample();
            sample.Read(reader, log, o);

            return sample;
        }

        protected override void LoadProcedure(
            short objectTypeId,
            BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            SetProcedure(new Procedure());
            ((ILegacyFormatReadable)Procedure).Read(reader, log, o);
        }
        #endregion

        public override object Clone()
        {
            lock (Key)
            {
                // The clone comes from the parameterless constructor, so it holds copied results
                // but no file name and cannot sync.
                var clone = new ResultsFileEsg();
                clone.CopyFrom(this);
                return clone;
            }
        }

        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var clone = new ResultsFileEsg();
                clone.CopyFromSelectedZones(this, zoneIndices);
                return clone;
            }
        }

        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            return new WinTestFileMatrixCalculator(matrix);
        }

        /// <summary>
        /// A live file serves as its own sync. Any other file gets a CompletedSync.
        /// </summary>
        public IFileSync CreateSync()
        {
            if (CanSync)
            {
                return this;
            }
            return new CompletedSync();
        }
    }
}
