/*
 * Reads and tracks a results file backed by an .efd text file, including while another writer is
 * still adding to it. When the file is live, a FileSystemWatcher on it triggers a reread of the
 * header's point count and live flag. The newest point lines are then read from the end of the
 * file, scaled into result-matrix columns, split into zones when a zone column exists, and paired
 * with waveform point files found beside the .efd. A 65 minute timer restarts after every sync
 * that finds the file still live. Either a cleared live flag or the timer firing posts one
 * conclude step to the captured UI context, which tears down the monitors, ends the run and stops
 * the instrument; on timeout it also rewrites the live flag to 0. The rest covers fast
 * serialization, legacy loading, zone naming, parameter lists and turning the clamp geometry into
 * a specimen for the event hub.
 */
namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    using ElectroForce.FileSyncing.Syncing;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
    using CalroVex.CommonComponents.InstrumentElectroForce.Results.Efd;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.General;
    using CalroVex.Common.General.DataExport;
    using CalroVex.Common.General.EAVDataFormat;
    using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
    using CalroVex.Common.RenmeDor;
    using CalroVex.Rheology.EvmeLio.ElectroForceData;
    using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
    using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
    using CalroVex.Utils;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using ELF = ElectroForce;

    /// <summary>
    /// Specialized results file parser for ElectroForce LS1.
    /// </summary>
    public class ResultsFileELF : ResultsFile, IExperimentSampleParameters, IExperimentGeometryParameters, ELF.FileSyncing.Syncing.ISyncableResults, IPointAttachmentHandler, ELF.FileSyncing.Syncing.IFileSync, ILs1DataRouterSource
    {
        /// <summary>
        /// Watches the .efd for LastWrite changes while the run is live; created in
        /// InitializeFileWatcher and disposed and set to null by CleanUpMonitors.
        /// </summary>
        private FileSystemWatcher _fileWatcher;

        /// <summary>
        /// Fires FileWatcherTimeout when nothing has restarted it within its interval; it is
        /// stopped when a change arrives and started again after a sync that finds the file still
        /// live.
        /// </summary>
        private System.Timers.Timer _timeOutMonitor;

        /// <summary>
        /// Metadata key compared, ignoring case, with the text before the first tab of each
        /// metadata key line; the line after a matching key holds the live flag value.
        /// </summary>
        private const string _fileLiveFlagKey = "File Live Flag";

        /// <summary>
        /// Path of the watched .efd, kept so WriteLiveFlagOnTimeout can reopen the file after the
        /// watcher has been disposed.
        /// </summary>
        private string _efdFilePath;

        /// <summary>Posts UI continuations back to the UI thread.</summary>
        private SynchronizationContext _uiSyncContext;

        /// <summary>
        /// 0 until a conclude has been posted, then 1. It is set with Interlocked.Exchange from
        /// both the watcher thread and the timer thread, so ConcludeWatch is posted at most once
        /// per instance; nothing in this class resets it.
        /// </summary>
        private int _concludeRequested;

        /// <summary>
        /// Debug trace sink; the constructor requires it and clones receive the same instance.
        /// </summary>
        private readonly INotifyable2 _logger;

        /// <summary>
        /// Separators for data lines; they are used with RemoveEmptyEntries, so a run of spaces or
        /// tabs counts as a single separator.
        /// </summary>
        private readonly char[] splitCharacters = new[] { ' ', '\t' };

        /// <summary>
        /// Event hub created once per instance; SyncData pushes the test type and then the specimen
        /// into it.
        /// </summary>
        public ILs1EventHub DataRouter { get; } = new Ls1EventHub();

        /// <summary>
        /// Class default constructor.
        /// </summary>
        /// <param name="logger"></param>
        public ResultsFileELF(INotifyable2 logger)
            : base(false, false)
        {
            // Called on every construction, clones included, so each instance runs this check
            // before any matrix work.
            ElectroForceVariablesLoader.Instance.EnsureLoaded();

            this.InstrumentType = InstrumentType.MultiTechLS1;
            // A null logger throws ArgumentNullException, which lets every later debug call use
            // _logger without a null check.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Variable id used when each zone's oscillation ramp type is resolved.
        /// </summary>
        internal Guid XVariable { get; set; }

        /// <summary>
        /// Variable whose average is appended to a zone's name when that zone's matrix contains it.
        /// </summary>
        internal Guid InnerVariable { get; set; }

        /// <summary>
        /// Create the ER-specific calculator.  This calculator needs to know about geometry immutable
        /// properties to properly calculate the updated properties, such as Strain.
        /// </summary>
        /// <param name="matrix">The matrix whose data points we will calculate.</param>
        /// <returns>The target calculator.</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            IElectroForceGeometry erGeometry = null;

            // Null when there is no geometry or it does not implement IElectroForceGeometry; the
            // calculator is then built with a null geometry.
            erGeometry = base.Geometry as IElectroForceGeometry;

            return new ElectroForceMatrixCalculator(matrix, erGeometry);
        }

        /// <summary>
        /// Reports whether this results file is being updated by data in real time.
        /// </summary>
        public bool IsLive { get; internal set; }
        /// <summary>
        /// Parsers for the file's variables; only entries with Found set become columns of zones
        /// created in AddPointsMultiZone.
        /// </summary>
        internal List<VariableParser> VariableList { get; set; }
        /// <summary>
        /// Per-column multipliers indexed like the data columns; each raw value is multiplied by
        /// its column's factor before it is stored.
        /// </summary>
        public List<double> ScaleFactors { get; internal set; }
        /// <summary>
        /// Maps each data column to a matrix variable index; -1 means the column is not stored.
        /// </summary>
        public List<int> VariableIndexList { get; internal set; }
        /// <summary>
        /// Number of point lines already consumed from the file. The header count is compared with
        /// it to find how many lines at the end are new, and it seeds the hidden display number of
        /// each new point.
        /// </summary>
        public int FilePointCount { get; internal set; }
        /// <summary>
        /// Chooses between grouping new points by zone and appending them all to the first zone.
        /// </summary>
        public bool IsMultiZone { get; internal set; }
        /// <summary>
        /// Number of data columns, which is also the number of column spec lines skipped in the
        /// header.
        /// </summary>
        public int ColumnCount { get; internal set; }
        /// <summary>
        /// Column holding each point's zone number, or -1 to give every point zone key 1.
        /// </summary>
        public int ZoneIdIndex { get; internal set; }
        /// <summary>
        /// Expected number of metadata key/value line pairs; a different count found in the file is
        /// reported, but this value is still used for reading.
        /// </summary>
        public int MetadataPairCount { get; internal set; }

        public void InitializeFileWatcher(string filename, IResultsDoc doc)
        {
            // The watcher and the timer raise their events on worker threads, and their conclude
            // work is posted back through this context, so this method must be called on a thread
            // that has one or it throws.
            _uiSyncContext = SynchronizationContext.Current
                ?? throw new InvalidOperationException(
                    "InitializeFileWatcher requires a UI SynchronizationContext on the calling thread.");

            ((IResultsDocEx)doc).RunningState = RunningState.Running;

            _efdFilePath = filename;

            // Set up a file watcher to handle updates while the file is live
            _fileWatcher = new FileSystemWatcher();
            // Only last-write changes raise Changed. The watcher covers the file's directory with
            // the file name as its filter, so other files there are ignored.
            _fileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            _fileWatcher.Changed += ResultsFileChanged;
            _fileWatcher.Path = Path.GetDirectoryName(filename);
            _fileWatcher.Filter = Path.GetFileName(filename);
            _fileWatcher.EnableRaisingEvents = true;

            // Set up a timeout monitor that will fire if no updates are found after 65 minutes
            _timeOutMonitor = new System.Timers.Timer();
            // 65 minutes in milliseconds: 65 * 60 * 1000 = 3,900,000. System.Timers.Timer repeats
            // by default, so the Interlocked guard in FileWatcherTimeout stops any later firing
            // from posting again.
            _timeOutMonitor.Interval = 65 * 60 * 1000;
            _timeOutMonitor.Elapsed += FileWatcherTimeout;
            _timeOutMonitor.Start();
            _logger.NotifyNoDialogDebug($"InitializeFileWatcher: watching {filename} for changes.");
        }

        public void Start()
        {
            // Completed files get no watcher; the document's file name is the path that gets
            // watched.
            if (IsLive)
            {
                InitializeFileWatcher(((IAppDocMain)Doc).FileName, this.Doc);
            }
        }

        /// <summary>
        /// Reached once the data collection has completed. To stop monitoring the live
        /// experiment, both the fileWatcher and timeOutMonitor must be closed and handed
        /// over to the garbage collector for disposal.
        /// </summary>
        public void Stop()
        {
            // The monitors go first, so the watcher raises no further Changed events while the run
            // is being ended.
            _logger.NotifyNoDialogDebug("Stop: entering CleanUpMonitors");
            // Clean up the file watcher and timeout monitor
            CleanUpMonitors();

            _logger.NotifyNoDialogDebug("Stop: CleanUpMonitors complete, calling EndRun");
            // End the run. Run GUI components may be updated to reflect finished status
            IResultsDocEx docEx = (IResultsDocEx)this.Doc;
            // The run is ended on the document before the instrument is told to stop its test.
            docEx.EndRun(true);

            // The instrument is stopped only when the document's instrument is an
            // InstrumentElectroForce; otherwise the null-conditional call is skipped.
            _logger.NotifyNoDialogDebug("Stop: EndRun complete, stopping instrument");
            // Stop executing threads of the physical instrument
            (((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)this.Doc)
                .Instrument as InstrumentElectroForce)?.StopTest(false);

            _logger.NotifyNoDialogDebug("Stop: complete");
        }

        /// <summary>
        /// A live file reports Running until ConcludeWatch clears IsLive.
        /// </summary>
        public SyncStatus Status => IsLive ? SyncStatus.Running : SyncStatus.AlreadyCompleted;

        /// <summary>
        /// This method is used to process new data points once the .efd file has been updated on disk.
        /// Since the .efd file is directly manipulated by Multiscale to store results, the file watcher
        /// in this class monitors that file for updates. If it reveals a change, this method is called
        /// to open the file, process the lines of interest, and back up the new points in real time.
        /// </summary>
        /// <param name="sender">The file watcher object. This parameter is not used.</param>
        /// <param name="e">Event args that can be parsed to discover the path to the file that was changed.</param>
        private void ResultsFileChanged(object sender, FileSystemEventArgs e)
        {
            // The timer stays stopped while the sync runs; SyncFileChanges starts it again only
            // when parsing finishes and the file is still live, so the 65 minutes count from the
            // last live sync.
            _timeOutMonitor?.Stop();
            _logger.NotifyNoDialogDebug(
                $"Updates found for {e.FullPath}. Previous point count: {FilePointCount}.");
            Thread.Sleep(50);
            TryToSyncFileChanges(e.FullPath);
        }

        private void TryToSyncFileChanges(string filePath)
        {
            try
            {
                // Any exception from opening, parsing or adding points is caught here and reported
                // as a warning, so a failed change event does not stop the watcher from handling
                // later ones.
                SyncFileChanges(filePath);
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning,
                    17004, $"Failed to sync changes for {filePath}.", e);
            }
        }

        private void SyncFileChanges(string filePath)
        {
            _logger.NotifyNoDialogDebug("SyncFileChanges: opening efd stream");
            using (var fileStream = OpenEfdFileStream(filePath))
            {
                // Stream.Null means OpenEfdFileStream could not open the file and has already
                // reported it; this change is skipped.
                if (fileStream == Stream.Null)
                {
                    _logger.NotifyNoDialogDebug("SyncFileChanges: file stream null.");
                    return;
                }

                _logger.NotifyNoDialogDebug("SyncFileChanges: parsing file changes");
                // The stored count is passed in so that only lines beyond it come back; a stored
                // 40 and a header count of 43 yield the last 3 lines of the file.
                var parseResults = ParseFileChanges(fileStream, FilePointCount);
                var keepAlive = parseResults.KeepAlive;
                var newlines = parseResults.NewDataPoints;
                _logger.NotifyNoDialogDebug(
                    $"{nameof(SyncFileChanges)}: parsed; keepAlive={keepAlive}, newLines={newlines.Count}");

                if (newlines.Any())
                {
                    _logger.NotifyNoDialogDebug(
                        $"{nameof(SyncFileChanges)}: {newlines.Count} new lines.");
                    // Backup points to avoid premature file delete.
                    using (Transaction.On(this))
                    {
                        // Multi-zone files start from the last zone, because new zones are only
                        // inserted after it.
                        if (IsMultiZone)
                        {
                            var lastZone = this[this.Count - 1];
                            AddPointsMultiZone(lastZone, ZoneIdIndex, newlines, ColumnCount, ScaleFactors, VariableIndexList, VariableList);
                        }
                        else
                        {
                            // Single-zone files always append to the first zone.
                            IResultsZone zone = this[0];
                            var points = newlines
                                .Select(l => ParseRawPoint(l, ColumnCount))
                                .ToList();
                            _logger.NotifyNoDialogDebug(
                                $"{nameof(SyncFileChanges)}: parsed {points.Count} points from {newlines.Count} lines.");
                            AddPointsSingleZone(zone, points, ColumnCount, ScaleFactors, VariableIndexList);
                        }
                        
                        // Update the zone names for the charts.
                        SetZoneNames();

                        // Advanced only after the points are added, because AddPointsSingleZone
                        // derives each point's display number from the value held before this
                        // batch.
                        FilePointCount += newlines.Count;
                    }
                }

                if (!keepAlive)
                {
                    // Whichever of this path and the timeout first swaps the flag from 0 posts
                    // ConcludeWatch; the other sees 1 and posts nothing.
                    if (Interlocked.Exchange(ref _concludeRequested, 1) == 0)
                    {
                        _logger.NotifyNoDialogDebug(
                            "SyncFileChanges: keepAlive false, posting ConcludeWatch to UI thread");
                        // Posted rather than called, so Stop and EndRun run on the captured UI
                        // context instead of the watcher thread.
                        _uiSyncContext.Post(_ => ConcludeWatch(), null);
                    }
                    else
                    {
                        _logger.NotifyNoDialogDebug(
                            "SyncFileChanges: conclude already posted, ignoring duplicate");
                    }
                }
                else
                {
                    // Restarting here makes the timeout measure time since the last sync that
                    // found the file still live.
                    _timeOutMonitor.Start();
                }
            }
        }

        /// <summary>
        /// Condition to terminate file watcher/stop data collection. 65 minutes have elapsed since
        /// the last file update, and it can be assumed that the experiment has finished/the client
        /// no longer needs to wait for further updates and can close the instrument.
        /// </summary>
        private void FileWatcherTimeout(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Shares the flag with SyncFileChanges, so a timeout after the file has already
            // reported not live posts nothing.
            if (Interlocked.Exchange(ref _concludeRequested, 1) == 0)
            {
                _logger.NotifyNoDialogDebug("FileWatcherTimeout: posting ConcludeWatch to UI thread");
                // ConcludeWatch runs first and disposes the watcher, so the rewrite done by
                // WriteLiveFlagOnTimeout raises no Changed event for this instance.
                _uiSyncContext.Post(_ => { ConcludeWatch(); WriteLiveFlagOnTimeout(); }, null);
            }
        }

        private void ConcludeWatch()
        {
            _logger.NotifyNoDialogDebug("ConcludeWatch: entering Stop");
            // Stop disposes the monitors, ends the run and stops the instrument. IsLive is cleared
            // only afterwards, so Status and InferredRunningState switch to completed once all of
            // that has returned.
            this.Stop();

            _logger.NotifyNoDialogDebug("ConcludeWatch: Stop returned, clearing IsLive");
            this.IsLive = false;

            _logger.NotifyNoDialogDebug("ConcludeWatch: complete");
        }

        private Stream OpenEfdFileStream(string filePath,
            FileAccess fileAccess = FileAccess.Read, FileShare fileShare = FileShare.Read)
        {
            try
            {
                // FileMode.Open fails if the file is gone. With the default FileShare.Read, the
                // open also fails while any other handle has the file open for writing.
                return new FileStream(filePath, FileMode.Open, fileAccess, fileShare);
            }
            catch (IOException e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning,
                    17004, $"Failed to gain access to {filePath}. Access type: {fileAccess}. Share type: {fileShare}.", e);
                // An IOException becomes Stream.Null after a warning; other exception types, such
                // as UnauthorizedAccessException, pass through to the caller.
                return Stream.Null;
            }
        }

        private EsgFileChanges ParseFileChanges(Stream fileStream, int oldPointCount)
        {
            // Disposes the stream it was given; the caller's own using disposes it again, which
            // streams allow.
            using (fileStream)
            using (var reader = new StreamReader(fileStream))
            {
                // These reads must run in this order, because each consumes the header lines the
                // next one expects: the point count, the column specs, the metadata, then a seek
                // to the end for the new lines.
                var currentPointCount = ExtractPointCount(reader);
                AdvanceStreamToMetadata(reader, ColumnCount);
                var keepAlive = ExtractLiveStatus(reader, MetadataPairCount);
                // After the live flag the reader sits partway through the header;
                // ExtractNewPointLines seeks from the end of the stream, so the remaining metadata
                // lines are never read.
                var newPointLines = ExtractNewPointLines(reader, currentPointCount, oldPointCount);

                return new EsgFileChanges
                {
                    KeepAlive = keepAlive,
                    NewDataPoints = newPointLines
                };
            }
        }

        /// <summary>
        /// Groups a batch of point lines by zone number and appends each group through
        /// AddPointsSingleZone, inserting at most one new zone for each group whose key exceeds the
        /// current zone count. Zones inserted here get the found file variables, a hidden point
        /// display column, a ramp type and a name. After the loop they also get their calculated
        /// variables and a full backup.
        /// </summary>
        private void AddPointsMultiZone(
            IResultsZone resultsZone, int zoneIdIndex, List<string> rawPointLines,
            int columnCount, List<double> scaleList, List<int> variableIndices, List<VariableParser> variableList)
        {
            //this current implementation is for multiple zones in an initial .efd file

            var points = rawPointLines
                .Select(l => ParseRawPoint(l, columnCount))
                .ToList();
            // This parsed list is used only for the count in the log; the grouping below parses
            // the lines again.
            _logger.NotifyNoDialogDebug(
                $"{nameof(AddPointsMultiZone)}: parsed {points.Count} points from {rawPointLines.Count} lines.");

            // Zone keys come from the zone column cast to int (3.0 becomes 3), or are all 1 when
            // there is no zone column; groups are handled in ascending key order.
            var groupedPoints = rawPointLines
                .Select(l => ParseRawPoint(l, columnCount))
                .GroupBy(data => zoneIdIndex != -1 ? (int)data[zoneIdIndex] : 1)
                .OrderBy(g => g.Key);

            // Counts the zones inserted in this call, so the loop after it visits only those
            // zones.
            var zonesAdded = 0;
            // Saved so FilePointCount can be advanced per group and then restored.
            var startPointCount = FilePointCount;
            foreach (var pointGroup in groupedPoints)
            {
                // A key above the current zone count inserts one zone at the end. A key at or
                // below it leaves resultsZone as the passed last zone or as the zone inserted most
                // recently. With 2 zones and keys 2 and 3, key 2 goes to the passed zone and key 3
                // creates zone 3.
                var currentZoneCount = Count;
                //there are more zones to be added than zones that exist
                if (pointGroup.Key > currentZoneCount)
                {
                    zonesAdded++;

                    resultsZone = InsertZone(Count, ProcedureType.Oscillation,
                        AddDefaultVariables.Full, FromExperiment.True);

                    setProcRampType(resultsZone);

                    ResultsMatrix dataMatrix = resultsZone.Matrix;

                    for (int vl = 0; vl < variableList.Count; vl++)
                    {
                        VariableParser varp = variableList[vl];
                        if (varp.Found)
                        {
                            dataMatrix.AddVariable(varp.VarId);
                        }
                    }

                    // Hidden column that records each point's position in the file, used later to
                    // find its point file.
                    dataMatrix.AddVariable(ElectroForceVariableConstants.PointDisplayId, ValueStorageType.SinglePrecision);
                    dataMatrix.SetColumnHiddenFromUser(ElectroForceVariableConstants.PointDisplayId, true);

                    setZoneName(resultsZone);
                }

                var groupPoints = pointGroup.ToList();
                // Advancing FilePointCount per group makes display numbers continue across groups:
                // with a start of 10 and groups of 4 and 3 points, the second group starts at 14.
                AddPointsSingleZone(resultsZone, groupPoints,
                    columnCount, scaleList, variableIndices);
                FilePointCount += groupPoints.Count;
            }

            // The caller advances FilePointCount by the whole batch.
            FilePointCount = startPointCount;

            // Make sure calculated variables are available.
            for (int i = Count - zonesAdded; i < this.Count; i++)
            {
                // Only the zones inserted in this call are finished here. Their calculated
                // variables are added, the strain and stress constant columns are hidden when
                // present, and every point is backed up from 0.
                IResultsZone zone = this[i];
                zone.Matrix.AddAvailableCalculatedVariables();

                if (zone.Matrix.ContainsVariable(RheologyVariableConstants.StrainConstant))
                {
                    zone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.StrainConstant, true);
                }

                if (zone.Matrix.ContainsVariable(RheologyVariableConstants.StressConstant))
                {
                    zone.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.StressConstant, true);
                }

                zone.BackupPoints(0, zone.Matrix.PointCount, false);
            }
        }

        /// <summary>
        /// Appends a batch of parsed points to the end of one zone's matrix inside a transaction.
        /// It stores each mapped column scaled by its factor, a hidden display number and any
        /// matching waveform attachment, and backs up each point in turn.
        /// </summary>
        private void AddPointsSingleZone(
            IResultsZone resultsZone, IList<IList<double>> pointBatch,
            int columnCount, List<double> scaleList, List<int> variableIndices)
        {
            // Initialize starting at the first new point and backing up results at each new point.
            ResultsMatrix m = resultsZone.Matrix;
            // New points follow the existing ones; with 5 points already in the matrix, batch
            // entry 0 becomes point 5.
            int pointOffset = m.PointCount;

            using (Transaction.On(m))
            {
                // Rows for the whole batch are added in one call before any value is set.
                m.AddPoint(pointBatch.Count);

                for (int i = 0; i < pointBatch.Count; i++)
                {
                    IList<double> newData = pointBatch[i];
                    int pointNumber = pointOffset + i;

                    // Add the values.
                    for (int j = 0; j < columnCount; j++)
                    {
                        // Columns mapped to -1 are not stored; a raw 2.5 in a column with factor
                        // 0.001 is stored as 0.0025.
                        if (variableIndices[j] != -1)
                        {
                            m.SetValue(variableIndices[j], pointNumber, scaleList[j] * newData[j], FromExperiment.True);
                        }
                    }

                    // Set point number of testpoint.
                    var currentPointDisplay = FilePointCount + i;
                    // The display value is the zero-based position of the line in the file: a
                    // FilePointCount of 10 and batch entry 2 give 12. FilePointCount must not yet
                    // include this batch.
                    m.SetValue(ElectroForceVariableConstants.PointDisplayId, pointNumber, currentPointDisplay, FromExperiment.True);

                    // Attach point data.
                    int resolvedPointNumber = currentPointDisplay + 1;
                    // Point files are numbered from 1, so display 12 looks for point 13; a null
                    // path leaves the point without an attachment.
                    var pointPath = SearchParentDirectoryForPointFiles(resolvedPointNumber);
                    if (pointPath != null)
                    {
                        AttachPointData(m, pointPath, pointNumber);
                        if (((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)this.Doc)
                            ?.Instrument is IInstrumentPointData ild)
                        {
                            // Takes the point's first attachment, which is the one just added when
                            // the point had none before. It is handed to the instrument as its
                            // latest waveform through both the property and the method.
                            var ls1Matrix = m.GetPointAttachments(pointNumber)
                                .First().TheAttachment as ResultsMatrix;

                            ild.LastWaveformMatrix = ls1Matrix;
                            ild.SetLastWaveformMatrix(ls1Matrix, Guid.Empty);
                        }
                    }

                    // Each point is backed up individually as soon as its values and attachment
                    // are set.
                    resultsZone.BackupPoint(pointNumber);
                }
            }
        }

        /// <summary>
        /// Disables file watching, whether due to disconnection of live experiment or disconnection of results file.
        /// </summary>
        private void CleanUpMonitors()
        {
            // Close and dump file watcher.
            if (_fileWatcher != null)
            {
                _logger.NotifyNoDialogDebug("CleanUpMonitors: disabling file watcher");
                // Raising is turned off before disposal. Each field is set to null afterwards, so
                // a second call, such as Stop followed by Dispose, does nothing.
                _fileWatcher.EnableRaisingEvents = false;
                _logger.NotifyNoDialogDebug("CleanUpMonitors: disposing file watcher");
                _fileWatcher.Dispose();
                _logger.NotifyNoDialogDebug("CleanUpMonitors: file watcher disposed");

                _fileWatcher = null;
            }

            // Close and dump timeout monitor.
            if (_timeOutMonitor != null)
            {
                _logger.NotifyNoDialogDebug("CleanUpMonitors: closing timeout monitor");
                _timeOutMonitor.Close();
                _logger.NotifyNoDialogDebug("CleanUpMonitors: disposing timeout monitor");
                _timeOutMonitor.Dispose();
                _logger.NotifyNoDialogDebug("CleanUpMonitors: timeout monitor disposed");

                _timeOutMonitor = null;
            }
        }

        /// <summary>
        /// Reads the .efd header lines in order and returns them with the live flag's value line
        /// replaced by 0, or returns null when no metadata key matches. The layout read here is
        /// four lines, ColumnCount column lines, one settings line, the pair count line,
        /// MetadataPairCount key/value pairs and one trailing line. That matches what
        /// ExtractPointCount, AdvanceStreamToMetadata and ExtractLiveStatus consume.
        /// </summary>
        private List<string> ReadEfdHeader(StreamReader reader)
        {
            var allLines = new List<string>();

            allLines.Add(reader.ReadLine());
            allLines.Add(reader.ReadLine());
            allLines.Add(reader.ReadLine());
            allLines.Add(reader.ReadLine());

            for (int i = 0; i < ColumnCount; i++)
            {
                allLines.Add(reader.ReadLine());
            }
            allLines.Add(reader.ReadLine());

            var pairLine = reader.ReadLine();
            allLines.Add(pairLine);
            // A differing count is only reported; the loop below still reads MetadataPairCount
            // pairs.
            if (int.TryParse(pairLine, out var parsedMetadataPairCount) && parsedMetadataPairCount != MetadataPairCount)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    17003, $"Metadata pair count {parsedMetadataPairCount} doesn't match initial count {MetadataPairCount}.", null);
            }

            var lineModified = false;
            for (int i = 0; i < MetadataPairCount; i++)
            {
                var currentLine = reader.ReadLine();
                var currentValue = reader.ReadLine();
                // Keys are compared on the text before the first tab, ignoring case; a null key
                // line at the end of the file does not match.
                if (string.Equals(currentLine?.Split('\t').First(), _fileLiveFlagKey,
                        StringComparison.OrdinalIgnoreCase))
                {
                    // Every matching key gets its value set to 0, not only the first one.
                    currentValue = "0";
                    lineModified = true;
                }

                allLines.Add(currentLine);
                allLines.Add(currentValue);
            }

            if (lineModified)
            {
                // One more line after the pairs is kept as part of the header, so the data lines
                // start after it.
                allLines.Add(reader.ReadLine());
                return allLines;
            }

            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning,
                17002, "Failed to find live flag info on time out. Aborting live flag update.", null);
            return null;
        }

        /// <summary>
        /// Rewrites the whole .efd with the live flag set to 0 and keeps the header and every later
        /// line; nothing is written when the file cannot be opened or the flag is not found.
        /// </summary>
        private void WriteLiveFlagOnTimeout()
        {
            // Exclusive access to write.
            var fileStream = OpenEfdFileStream(_efdFilePath, FileAccess.ReadWrite, FileShare.None);

            // With FileShare.None the open fails while any other handle has the file open; nothing
            // is written in that case.
            if (fileStream == Stream.Null)
            {
                return;
            }

            List<string> allLines = null;
            List<string> allDataLines = null;

            using (fileStream)
            using (var reader = new StreamReader(fileStream))
            {
                allLines = ReadEfdHeader(reader);

                // Returning here leaves the file on disk untouched.
                if (allLines == null)
                {
                    // This indicates unexpected format.
                    // We already notified inside ReadEfdHeader.
                    return;
                }

                allDataLines = null;
                allDataLines = new List<string>();

                // Everything after the header is collected as data lines until ReadLine returns
                // null at the end of the file.
                var dataLine = reader.ReadLine();
                while (dataLine != null)
                {
                    allDataLines.Add(dataLine);
                    dataLine = reader.ReadLine();
                }
            }

            // The using blocks close the reading handle before File.WriteAllText opens the file
            // again. Header lines are joined with Environment.NewLine and data lines with \n, and
            // each part ends with its own separator.
            var allResults = string.Join(Environment.NewLine, allLines) + Environment.NewLine;
            allResults = allResults + string.Join("\n", allDataLines) + "\n";

            File.WriteAllText(_efdFilePath, allResults);
        }

        /// <summary>
        /// Splits on spaces and tabs, ignoring empty tokens, and keeps the first columnCount
        /// values; a token that does not parse becomes NaN. "1.5 - 3" with 3 columns gives 1.5, NaN
        /// and 3. Extra tokens are ignored, and fewer tokens than columnCount throw
        /// IndexOutOfRangeException.
        /// </summary>
        private IList<double> ParseRawPoint(string rawPoint, int columnCount)
        {
            var data = new List<double>(columnCount);
            var dataSplit = rawPoint.Split(splitCharacters, StringSplitOptions.RemoveEmptyEntries);

            foreach (var columnIndex in Enumerable.Range(0, columnCount))
            {
                var success = double.TryParse(dataSplit[columnIndex], out var result);
                data.Add(success ? result : double.NaN);
            }

            return data;
        }

        /// <summary>
        /// Skips the first two lines and reads the point count from the third, using the text
        /// before its first tab, or the whole line when there is no tab: "43\tpoints" gives 43. A
        /// missing or unparsable line is reported and gives null.
        /// </summary>
        private int? ExtractPointCount(StreamReader reader)
        {
            reader.ReadLine();
            reader.ReadLine();

            var pointCountLine = reader.ReadLine() ?? string.Empty;
            var firstTabIndex = pointCountLine.IndexOf('\t');
            firstTabIndex = firstTabIndex >= 0 ? firstTabIndex : pointCountLine.Length;
            if (int.TryParse(pointCountLine.Substring(0, firstTabIndex), out var result))
            {
                return result;
            }

            MainAppNotify.NotifyNoDialog(
                NotificationLevel.Warning, 17001, $"Failed to parse EFD header for point count at line 3. Received: \"{pointCountLine}\".", null);
            return null;
        }

        /// <summary>
        /// Skips the line after the point count, one spec line per column and the settings header,
        /// which leaves the reader on the metadata pair count line.
        /// </summary>
        private void AdvanceStreamToMetadata(StreamReader reader, int columnCount)
        {
            // Advance reader through current point and column spec lines.
            reader.ReadLine();
            for (int c = 0; c < columnCount; c++)
            {
                reader.ReadLine();
            }

            // Advance reader through instrument setting header.
            reader.ReadLine();
        }

        /// <summary>
        /// Reads metadata key/value pairs until it finds the live flag key and returns whether the
        /// file is still live. A missing key and an unparsable value both count as live. A parsed
        /// value counts as live only when it is 1, so "0" and "2" both end the watch.
        /// </summary>
        private bool ExtractLiveStatus(StreamReader sr, int metadataPairCount)
        {
            if (int.TryParse(sr.ReadLine(), out var parsedMetadataPairCount) && parsedMetadataPairCount != metadataPairCount)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    17003, $"Metadata pair count {parsedMetadataPairCount} doesn't match initial count {metadataPairCount}.", null);
            }

            string keepAliveLine = null;

            for (var i = 0; i < metadataPairCount; i++)
            {
                if (
                    string.Equals(
                        sr.ReadLine().Split('\t').First(),
                        _fileLiveFlagKey,
                        StringComparison.OrdinalIgnoreCase))
                {
                    // Reading stops at the first match and leaves later pairs unread.
                    keepAliveLine = sr.ReadLine();
                    break;
                }

                // Skips the value line of a key that did not match.
                sr.ReadLine();
            }

            var result = true; //true until otherwise found
            if (keepAliveLine == null)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning,
                    17002, "Failed to find live flag info.", null);
            }
            else
            {
                var parsed = int.TryParse(keepAliveLine, out var keepAliveValue);
                if (!parsed)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Warning,
                        17002, $"Found file live flag key, but failed to parse value {keepAliveLine}. Expected 0 or 1.", null);
                }
                result = !parsed || keepAliveValue == 1;
            }

            return result;
        }

        /// <summary>
        /// Returns the last (current - old) lines of the file when the header count has grown. A
        /// null or smaller count is reported as an error and yields no lines; an unchanged count
        /// yields none without a report.
        /// </summary>
        private List<string> ExtractNewPointLines(
            StreamReader reader, int? currentPointCount, int oldPointCount)
        {
            var newPointLines = new List<string>();

            // A null current count makes this comparison false, so it falls to the error branch.
            if (currentPointCount > oldPointCount)
            {
                var pointsToRead = currentPointCount.Value - oldPointCount;
                SeekToNextPoint(reader, pointsToRead);

                for (var i = 0; i < pointsToRead; i++)
                {
                    newPointLines.Add(reader.ReadLine());
                }
            }
            else if (currentPointCount != oldPointCount)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    17006, $"Failed to parse valid point count from EFD file header. Previous point count: {oldPointCount}. Parsed point count: {(currentPointCount.HasValue ? currentPointCount.Value.ToString() : "Not found")}.", null);
            }

            return newPointLines;
        }

        /// <summary>
        /// Positions the stream so that the next ReadLine returns the first of the last
        /// pointsToRead lines. It does this by scanning bytes backwards from the end and counting
        /// '\n'.
        /// </summary>
        private void SeekToNextPoint(StreamReader streamReader, int pointsToRead)
        {
            //seek backwards for the right amout of lines.  Lines are defined by presens of '\n'
            //we search from the end backwards.
            var stream = streamReader.BaseStream;
            // Starts on the second-to-last byte, skipping the file's final newline. Each ReadByte
            // moves forward one byte, so seeking back 2 steps one byte earlier. For a file ending
            // ...\nA\nB\n with 2 lines wanted, the scan passes B, counts the newline before B,
            // passes A, counts the newline before A and stops just after it, at A.
            stream.Seek(-2, SeekOrigin.End);

            var currentLineReads = 0;
            while (currentLineReads != pointsToRead)
            {
                var rawByte = stream.ReadByte();
                if (rawByte == '\n')
                {
                    currentLineReads++;
                }

                if (currentLineReads == pointsToRead)
                {
                    break;
                }
                
                stream.Seek(-2, SeekOrigin.Current);
            }

            // Drops the text the reader buffered during earlier reads, so the next ReadLine starts
            // at the new position.
            streamReader.DiscardBufferedData();
        }

        #region Title Bar

        public override InstrumentRange InstrumentRange => InstrumentRange.TwoTenMilliNewtons;

        /// <summary>
        /// A live file reports Running whatever the base would infer.
        /// </summary>
        public override RunningState InferredRunningState => IsLive ? RunningState.Running : base.InferredRunningState;

        #endregion

        /// <summary>
        /// Marks every zone as an oscillation procedure and resolves its ramp type from XVariable
        /// and the zone's matrix.
        /// </summary>
        internal void SetProcRampType()
        {
            foreach (var rz in this)
            {
                setProcRampType(rz);
            }
        }

        internal void SetSample(ElectroForceMetaHelper metaHelp)
        {
            this.Sample = new ElectroForceSample(metaHelp);
        }

        internal void SetEmptyProcedure()
        {
            // Unlike CreateDefaultProcedure, this also sets the instrument type on the new
            // procedure.
            this.SetProcedure(new Procedure());
            this.Procedure.InstrumentType = InstrumentType.MultiTechLS1;
        }

        private void setProcRampType(IResultsZone rz)
        {
            rz.ProcedureType = ProcedureType.Oscillation;
            rz.RampType = ElectroForceHelpers.ResolveOscillationRampType(this.XVariable, rz?.Matrix);
        }

        /// <summary>
        /// Renames every zone; SyncFileChanges calls it after each live batch, so names such as the
        /// inner variable's average follow the current data.
        /// </summary>
        internal void SetZoneNames()
        {
            foreach (var rz in this)
            {
                   setZoneName(rz);
            }
        }

        /// <summary>
        /// Builds the name from the procedure and ramp type and appends the Sweep word when the
        /// name contains neither the Sweep nor the Ramp word. For oscillation zones whose matrix
        /// has InnerVariable, it then appends that variable's average as text.
        /// </summary>
        internal void setZoneName(IResultsZone rz)
        {
            string zoneName = ProcedureFactoryGeneral.GetSubTypeNameStatic(rz.ProcedureType,
                                                                           rz.RampType,
                                                                           false);

            //Oscillation procedure type names are displayed as "Frequency" or "Strain", so we need to adjust.
            if (!zoneName.Contains(Properties.Resources.Sweep) &&
                !zoneName.Contains(Properties.Resources.Ramp))
            {
                zoneName += " " + Properties.Resources.Sweep;
            }

            // Append average frequency value for Strain sweeps
            if (rz.ProcedureType == ProcedureType.Oscillation)
            {
                ResultsMatrix rm = rz.Matrix;

                if (rm.ContainsVariable(this.InnerVariable))
                {
                    zoneName += " " + ElectroForceHelpers.AverageValueString(this.InnerVariable, rm);
                }
            }

            rz.Name = zoneName;
        }


        #region IDataTypeFastSerialization Members

        /// <summary>
        /// Reads the results file.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Reads under the Key lock, which Write, Clone and the other locked members also take.
            // Content is read only when PreRead allows it, and PostRead follows only a content
            // read.
            lock (Key)
            {
                //This method reads the next block to determine everything is correct(no additional literal data over and above this object) and whether it's time to read the contents and performs the read if so
                FastSerializationReadHelper2 serializationReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;

                bool readContents = serializationReadHelper.PreRead(out thisVersion, out thisByteCount);

                if (readContents)
                {
                    FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    serializationReadHelper.PostRead();
                }

                return readContents;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // ObjectTypeId and Version are the same pair given to the read helper, so both
                // directions identify this type alike; the content itself is written by the base
                // class.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>
        /// Fast reads file results.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="log"></param>
        /// <param name="thisVersion"></param>
        /// <param name="thisByteCount"></param>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            // Adds nothing to the base content; the version and byte count are not used.
            return base.Read(reader, log, o);
        }

        /// <summary>
        /// Write (file) results.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }

        /// <summary>
        /// Type Id for fast serialization.
        /// </summary>
        private short ObjectTypeId => 11393;

        /// <summary>
        /// Fast serialization version.
        /// </summary>
        private byte Version => 1;

        #endregion

        #region Loading Legacy results files

        public override void CreateDefaultProcedure()
        {
            lock (Key)
            {
                this.SetProcedure(new Procedure());
            }
        }

        /// <summary>
        /// Disconnect from file event monitor.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            // Clean up file monitor.
            CleanUpMonitors();

            // The monitors are released before the base disposes, so a disposed file raises no
            // more watcher or timer events.
            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Returns the file parameters list, with each parameter's string id set from its id.
        /// </summary>
        /// <returns></returns>
        public override IParameterInformationList GetListOfParameters(IAppDoc doc, ParameterInformationExportMode exportModes,
            HashSet<ResultsParameterSection> excludedSections = null)
        {
            var fileParameters = base.GetFileParametersWithId(exportModes, excludedSections);
            fileParameters.UpdateAll((pi, _) => pi.UpdateWith(resourceId: pi.Id.ToString()));

            return fileParameters;
        }

        /// <summary>
        /// Load the geometry from legacy Tri file.
        /// </summary>
        protected override IGeometry LoadGeometry(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The type id is not checked; every legacy geometry is read as a clamp geometry.
            ElectroForceClampGeometry geometry = new ElectroForceClampGeometry();

            ((ILegacyFormatReadable)geometry).Read(reader, log, o);

            return geometry;
        }

        /// <summary>
        /// Load the sample out of a legacy Tri file.
        /// </summary>
        protected override Sample LoadSample(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // Checks the legacy type id against the expected sample id before anything is read.
            CheckParameter.ForEquality((int)objectTypeId, 11395, null);

            Sample sample = new ElectroForceSample();
            sample.Read(reader, log, o);

            return sample;
        }

        protected override void LoadProcedure(short objectTypeId, BinaryReader reader,
            IFastSerializationLog log, object o)
        {
            // A fresh procedure is installed first and then filled from the legacy stream through
            // its legacy reader.
            SetProcedure(new Procedure());
            ((ILegacyFormatReadable)Procedure).Read(reader, log, o);
        }

        /// <summary>
        /// Just a clone routine.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                // The clone gets the same logger; CopyFrom fills in the rest of its state.
                var tclone = new ResultsFileELF(_logger);
                tclone.CopyFrom(this);

                return tclone;
            }
        }

        /// <summary>
        /// Clones results file with a subset of selected zones.
        /// </summary>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var tclone = new ResultsFileELF(_logger);
                tclone.CopyFromSelectedZones(this, zoneIndices);

                return tclone;
            }
        }

        #endregion

        #region IExperimentSampleParameters Members

        /// <summary>
        /// Reports whether there is a sample object.
        /// </summary>
        public virtual bool HasSample => this.Sample != null;

        /// <summary>
        /// Gets the sample parameters list.
        /// </summary>
        public virtual IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes)
        {
            // The sample is passed with as, so a sample of another type arrives as null.
            return new RheologyFileSampleParameters().GetSampleParameters(this.Sample as RheologySample, exportModes);
        }

        /// <summary>
        /// Gets a sample change monitoring object.
        /// </summary>
        public virtual IParametersChange GetSampleMonitor()
        {
            // Direct cast: a sample that does not implement IHasScalars throws
            // InvalidCastException.
            return GetScalarPoolMonitor((IHasScalars)this.Sample);
        }

        #endregion

        #region IExperimentGeometryParameters Members

        /// <summary>
        /// Reports whether there is a geometry object.
        /// </summary>
        public virtual bool HasGeometry => this.Geometry != null;

        /// <summary>
        /// Gets geometry title.
        /// </summary>
        public virtual string GeometryTitle => Properties.Resources.ClampTitle;

        /// <summary>
        /// Gets geometry type string.
        /// </summary>
        public virtual string GeometryTypeLabel => "Unknown";

        /// <summary>
        /// Gets the geometry parameters list.
        /// </summary>
        public virtual IParameterInformationList GetGeometryParameters(ParameterInformationExportMode exportModes)
        {
            // Geometries without IGeometryParameters get an empty list for the same export modes.
            if (this.HasGeometry && this.Geometry is IGeometryParameters geometryParameters)
            {
                return geometryParameters.GetGeometryParameters(new ElectroForceGeometryParametersHelper(), exportModes, this);
            }

            return new ParameterInformationList(exportModes);
        }

        /// <summary>
        /// Gets a sample change monitoring object.
        /// </summary>
        public virtual IParametersChange GetGeometryMonitor() => GetScalarPoolMonitor(this.Geometry as IHasScalars);

        #endregion

        /// <summary>
        /// Returns a point's attachments and loads its waveform file on first request. Attachments
        /// that already exist are returned as they are. Otherwise the hidden display column gives
        /// the file position, and the point file numbered one above it is looked up and attached;
        /// local point 0 with display 47 loads point file 48. Without the display column or a file,
        /// the result is an empty list.
        /// </summary>
        public AttachmentList GetPointAttachments(ResultsMatrix data, int pointNumber)
        {
            //find in .efd parent directory all files that start with the efd file path and are after the point number in the name
            AttachmentList c = data.GetPointAttachments(pointNumber);

            if (c.Any())
            {
                return c;
            }

            if (!data.ContainsVariable(ElectroForceVariableConstants.PointDisplayId))
            {
                _logger.NotifyNoDialogDebug(
                    $"{nameof(GetPointAttachments)}: matrix for zone {data.Zone} has no {nameof(ElectroForceVariableConstants.PointDisplayId)} column; cannot map local point {pointNumber} to a point file.");
                return new AttachmentList();
            }

            var indx = data.GetVariableIndex(ElectroForceVariableConstants.PointDisplayId);
            var fileIndex = data.GetInt(indx, pointNumber);
            var folder = SearchParentDirectoryForPointFiles(fileIndex + 1);
            if (folder == null)
            {
                return new AttachmentList();
            }

            AttachPointData(data, folder, pointNumber);

            return data.GetPointAttachments(pointNumber);
        }

        private EfdPointAttachmentResolver _pointResolver;

        /// <summary>
        /// Created on first use from FullFileName and reused for the rest of the instance's life.
        /// </summary>
        private EfdPointAttachmentResolver PointResolver =>
            _pointResolver ?? (_pointResolver = new EfdPointAttachmentResolver(this.FullFileName));

        /// <summary>
        /// Point numbers here are one-based; IsLive is passed through to the resolver unchanged.
        /// </summary>
        private string SearchParentDirectoryForPointFiles(int pointNumber) =>
            PointResolver.FindPointFile(pointNumber, IsLive);

        private void AttachPointData(ResultsMatrix data, string pointPath, int pointNumber)
        {
            var matrix = PointResolver.BuildPointMatrix(pointPath);
            // Each point file becomes a Waveform attachment holding the matrix the resolver builds
            // from it.
            var attachment = new Attachment(AttachmentType.Waveform, matrix, AttachmentVisualNotification.Notify);
            data.AddPointAttachment(pointNumber, attachment);
        }

        /// <summary>
        /// A live file is its own sync object, so its Start and Stop drive the watch; a completed
        /// file gets a CompletedSync instead.
        /// </summary>
        public IFileSync CreateSync()
        {
            if (IsLive)
            {
                _logger.NotifyNoDialogDebug("ResultsFileELF.CreateSync: LIVE .efd detected.");
                return this;
            }
            _logger.NotifyNoDialogDebug("ResultsFileELF.CreateSync: COMPLETED .efd detected.");
            return new CompletedSync();
        }

        public void SyncData()
        {
            // The test type is sent to the hub before the specimen.
            DataRouter.HandleTestTypeChange(Ls1TestType.Modulus);

            // Direct cast: the geometry must be an ElectroForceClampGeometry, or this throws
            // InvalidCastException.
            var specimen = RepopulateSpecimen((ElectroForceClampGeometry)base.Geometry);
            DataRouter.HandleSpecimen(specimen);
        }

        /// <summary>
        /// Both arguments are ignored.
        /// </summary>
        public void SyncWithDocument(Guid documentId, bool isOnline) => SyncData();

        #region Geometry

        /// <summary>
        /// Maps the clamp geometry's shape type to a specimen. Two pairs of shapes share a builder,
        /// None maps to the shared none specimen, and any other value throws.
        /// </summary>
        public static Specimen RepopulateSpecimen(
            ElectroForceClampGeometry clampGeometry)
        {
            switch (clampGeometry.ShapeType)
            {
                case ShapeTypeEnum.Tensile:
                case ShapeTypeEnum.Shear:
                    return RepopulateRectangular(clampGeometry);
                case ShapeTypeEnum.Axial:
                case ShapeTypeEnum.Torsion:
                    return RepopulateCylindrical(clampGeometry);
                case ShapeTypeEnum.ClampedBendingDual:
                    return RepopulateClampedBendingDual(clampGeometry);
                case ShapeTypeEnum.ThreePointBend:
                    return RepopulateThreePointBending(clampGeometry);
                case ShapeTypeEnum.ShearSandwich:
                    return RepopulateShearSandwich(clampGeometry);
                case ShapeTypeEnum.FourPointBend:
                    return RepopulateFourPointBending(clampGeometry);
                case ShapeTypeEnum.SpecialGeometry:
                    return RepopulateSpecialGeometry(clampGeometry);
                case ShapeTypeEnum.None:
                    return RepopulateNoneSpecimen();
                default:
                    throw new InvalidOperationException($"Unhandled shape type: {clampGeometry.ShapeType}");
            }
        }

        private static SpecialGeometrySpecimen RepopulateSpecialGeometry(ElectroForceClampGeometry clampGeometry)
        {
            // The stress and strain constants and the direction are passed unscaled.
            return new SpecialGeometrySpecimen(clampGeometry.LinearStressConstDim,
                clampGeometry.LinearStrainConstDim,
                clampGeometry.Direction);
        }

        private static ShearSandwichSpecimen RepopulateShearSandwich(ElectroForceClampGeometry clampGeometry)
        {
            // Each length is divided by 0.001, which multiplies it by 1000, so a stored 0.025
            // becomes 25. Every builder below that takes lengths uses the same scaling.
            return new ShearSandwichSpecimen(
                clampGeometry.Length / 0.001,
                clampGeometry.Width / 0.001,
                clampGeometry.Thickness / 0.001,
                clampGeometry.Direction);
        }

        private static FourPointBendingSpecimen RepopulateFourPointBending(ElectroForceClampGeometry clampGeometry)
        {
            return new FourPointBendingSpecimen(
                clampGeometry.Length / 0.001,
                clampGeometry.Width / 0.001,
                clampGeometry.Thickness / 0.001,
                clampGeometry.SpacerWidth / 0.001,
                clampGeometry.Direction);
        }

        private static ThreePointBendingSpecimen RepopulateThreePointBending(ElectroForceClampGeometry clampGeometry)
        {
            // Poisson's ratio is passed unscaled; only the lengths are scaled.
            return new ThreePointBendingSpecimen(
                clampGeometry.Length / 0.001,
                clampGeometry.Width / 0.001,
                clampGeometry.Thickness / 0.001,
                clampGeometry.PoissonsRatio,
                clampGeometry.Direction);
        }

        private static ClampedBendingDualSpecimen RepopulateClampedBendingDual(ElectroForceClampGeometry clampGeometry)
        {
            // Also passes the shape type itself along with the scaled lengths and Poisson's ratio.
            return new ClampedBendingDualSpecimen(
                clampGeometry.Length / 0.001,
                clampGeometry.Width / 0.001,
                clampGeometry.Thickness / 0.001,
                clampGeometry.PoissonsRatio,
                clampGeometry.ShapeType,
                clampGeometry.Direction);
        }

        private static CylindricalSpecimen RepopulateCylindrical(ElectroForceClampGeometry clampGeometry)
        {
            var shape = clampGeometry.ShapeType;
            // Direction follows the shape, Axial to Axial and Torsion to Torsional; the geometry's
            // own Direction is not used.
            var direction = shape == ShapeTypeEnum.Axial
                ? SpecimenDirection.Axial
                : SpecimenDirection.Torsional;

            return new CylindricalSpecimen(
                clampGeometry.Diameter / 0.001,
                clampGeometry.Length / 0.001,
                shape,
                direction);
        }

        private static RectangularSpecimen RepopulateRectangular(ElectroForceClampGeometry clampGeometry)
        {
            var shape = clampGeometry.ShapeType;
            // Tensile maps to Axial and Shear to Torsional; the geometry's own Direction is not
            // used.
            var direction = shape == ShapeTypeEnum.Tensile
                ? SpecimenDirection.Axial
                : SpecimenDirection.Torsional;

            // Thickness is passed before width here, while the other builders pass width and then
            // thickness.
            return new RectangularSpecimen(
                clampGeometry.Length / 0.001,
                clampGeometry.Thickness / 0.001,
                clampGeometry.Width / 0.001,
                shape,
                direction);
        }

        private static Specimen.NoneSpecimen RepopulateNoneSpecimen()
        {
            // Returns the shared Specimen.None value.
            return Specimen.None;
        }

        #endregion


        /// <summary>
        /// Result of one parse: whether the live flag still reads live, and the raw new point
        /// lines, oldest first.
        /// </summary>
        public class EsgFileChanges
        {
            #region Properties

            public bool KeepAlive { get; set; }

            public List<string> NewDataPoints { get; set; }

            #endregion
        }
    }
}
