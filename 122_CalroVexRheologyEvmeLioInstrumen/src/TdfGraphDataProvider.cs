namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using CalroVex.Common.CachedDataGraph;
    using CalroVex.Common.CachedDataGraph.GraphDataProvider;
    using CalroVex.CommonComponents.ElectroForceData.Blocks;
    using CalroVex.CommonComponents.ElectroForceData.Data;
    using CalroVex.CommonComponents.ElectroForceData.Data.Readers;
    using CalroVex.Rheology.EvmeLio.ElectroForceData;
    using CalroVex.Rheology.EvmeLio.ElectroForceData.Readers;

    /// <summary>
    /// A disk-based graph data provider backed by a completed LS1 TDF file.
    /// Reads data points on demand instead of loading them all into memory.
    /// </summary>
    public class TdfGraphDataProvider : ILs1GraphDataProvider,
        IDisposable
    {
        /// <summary>
        /// Guards the header, scan info and the min/max fields, which live indexing and graph reads
        /// can touch from different threads.
        /// </summary>
        private readonly object _metadataLock = new object();
        private readonly TdfTimeIndex _index;
        private string _tdfFilePath;

        // Cached metadata from the TDF file
        private Header _header;
        private ScanInfo _scanInfo;

        // Working copies of min/max values (updated when index changes)
        private double _minX = double.MaxValue;
        /// <summary>
        /// Min starts at MaxValue and max at MinValue so the first value seen replaces both.
        /// </summary>
        private double _maxX = double.MinValue;
        private double _minY = double.MaxValue;
        private double _maxY = double.MinValue;
        private double _minY2 = double.MaxValue;
        private double _maxY2 = double.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="TdfGraphDataProvider"/> class.
        /// </summary>
        /// <param name="tdfFilePath">Full path to the completed TDF file.</param>
        /// <param name="settings">Graph data provider settings.</param>
        /// <param name="header">Pre-loaded header from the TDF file.</param>
        /// <param name="scanInfo">Pre-loaded scan info from the TDF file.</param>
        public TdfGraphDataProvider(string tdfFilePath, Ls1GraphDataProviderSettings settings, Header header, ScanInfo scanInfo)
        {
            _tdfFilePath = tdfFilePath ?? throw new ArgumentNullException(nameof(tdfFilePath));
            this.Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _header = header ?? throw new ArgumentNullException(nameof(header));
            _scanInfo = scanInfo ?? throw new ArgumentNullException(nameof(scanInfo));
            _index = new TdfTimeIndex();
        }

        /// <summary>Gets the graph data provider settings.</summary>
        public Ls1GraphDataProviderSettings Settings { get; }

        /// <summary>Gets the minimum X value across all indexed data.</summary>
        public double MinX
        {
            get
            {
                lock (_metadataLock)
                {
                    return _minX;
                }
            }
        }

        /// <summary>Gets the maximum X value across all indexed data.</summary>
        public double MaxX
        {
            get
            {
                lock (_metadataLock)
                {
                    return _maxX;
                }
            }
        }

        /// <summary>Gets the minimum Y value across all indexed data.</summary>
        public double MinY
        {
            get
            {
                lock (_metadataLock)
                {
                    return _minY;
                }
            }
        }

        /// <summary>Gets the maximum Y value across all indexed data.</summary>
        public double MaxY
        {
            get
            {
                lock (_metadataLock)
                {
                    return _maxY;
                }
            }
        }

        /// <summary>Gets the minimum Y2 value across all indexed data.</summary>
        public double MinY2
        {
            get
            {
                lock (_metadataLock)
                {
                    return _minY2;
                }
            }
        }

        /// <summary>Gets the maximum Y2 value across all indexed data.</summary>
        public double MaxY2
        {
            get
            {
                lock (_metadataLock)
                {
                    return _maxY2;
                }
            }
        }

        /// <summary>
        /// Builds the spatial index by scanning all data blocks in the TDF file.
        /// </summary>
        public void BuildIndexFromFile()
        {
            _index.Clear();
            ResetMinMaxXY();

            // -1 marks "no timestamp seen yet".
            long firstTimeStamp = -1;
            long lastTimeStamp = -1;

            var reader = new Ls1StreamReader();

            // Header/scanInfo read from the file
            Header fileHeader = null;
            ScanInfo fileScanInfo = null;

            using (var stream = new FileStream(_tdfFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                foreach (var block in reader.ReadBlocks(stream))
                {
                    switch (block.BlockType)
                    {
                        case EsgBlockType.FileHeader:
                            fileHeader = HeaderSerializer.Deserialize(block);
                            break;

                        case EsgBlockType.Timed_Scan_Info:
                            fileScanInfo = ScanInfoSerializer.Deserialize(block);
                            break;

                        case EsgBlockType.TimeStamp:
                            var timeStampReader = new TimeStampReader(block);
                            var timeStamp = timeStampReader.ReadTimeStamp();
                            // The first timestamp is the zero point; block start times are offsets
                            // from it.
                            if (firstTimeStamp == -1)
                            {
                                firstTimeStamp = timeStamp.Ticks;
                            }

                            // Each data block takes its time from the most recent timestamp block
                            // before it, so block order in the file matters.
                            lastTimeStamp = timeStamp.Ticks;
                            break;

                        case EsgBlockType.Data:
                            // Data blocks are indexed only once the header and scan info have been read from the file
                            if (fileHeader != null && fileScanInfo != null)
                            {
                                IndexDataBlock(block, fileHeader, fileScanInfo, firstTimeStamp, lastTimeStamp);
                            }

                            break;
                    }
                }
            }

            // Update cached metadata with what we found in the file
            // ReSharper disable once InconsistentlySynchronizedField
            lock (_metadataLock)
            {
                if (fileHeader != null)
                {
                    _header = fileHeader;
                }

                if (fileScanInfo != null)
                {
                    _scanInfo = fileScanInfo;
                }
            }

            // Compute min/max X and Y from the index headers
            ComputeMinMaxFromIndex();
        }

        /// <summary>
        /// Incrementally indexes a newly completed data block during live data monitoring.
        /// </summary>
        /// <param name="block">The data block to index.</param>
        /// <param name="firstTimeStamp">The first timestamp tick seen (for time offset calculation).</param>
        /// <param name="currentTimeStamp">The current timestamp tick value.</param>
        /// <param name="header">Current header.</param>
        /// <param name="scanInfo">Current scan info.</param>
        public void IndexLiveBlock(EsgDataBlock block, long firstTimeStamp, long currentTimeStamp, Header header, ScanInfo scanInfo)
        {
            // Non-data blocks are ignored; the caller tracks timestamps and metadata itself.
            if (block.BlockType != EsgBlockType.Data)
            {
                return;
            }

            IndexDataBlock(block, header, scanInfo, firstTimeStamp, currentTimeStamp);
            // Min/max are updated incrementally instead of rescanning the whole file.
            UpdateMinMaxFromBlock(block, scanInfo);
        }

        /// <summary>
        /// Updates the TDF file path (used when a provider transitions from live to post-processed).
        /// </summary>
        /// <param name="newPath">New file path.</param>
        public void UpdateFilePath(string newPath)
        {
            _tdfFilePath = newPath ?? throw new ArgumentNullException(nameof(newPath));
        }

        #region Graph Data Provider API

        /// <inheritdoc/>
        public GraphDataPoint GetDataPoint(long ticks)
        {
            // Converts to seconds to match the index, which stores times as fractional seconds.
            double timeSec = ticks / (double)TimeSpan.TicksPerSecond;
            var (firstMatch, _) = _index.FindEntriesForTimeRange(timeSec, timeSec);
            if (firstMatch < 0)
            {
                return new GraphDataPoint();
            }

            var entry = _index.GetEntry(firstMatch);
            // Reads only points whose tick time equals the request exactly, so a time between two
            // samples yields an empty point.
            var points = ReadPointsFromEntry(entry, ticks, ticks);
            return points.Count > 0 ? points[0] : new GraphDataPoint();
        }

        /// <inheritdoc/>
        public List<GraphDataPoint> GetDataPointRange(long startTicks, long endTicks)
        {
            double startSec = startTicks / (double)TimeSpan.TicksPerSecond;
            double endSec = endTicks / (double)TimeSpan.TicksPerSecond;

            var (firstMatch, lastMatch) = _index.FindEntriesForTimeRange(startSec, endSec);
            if (firstMatch < 0)
            {
                return new List<GraphDataPoint>();
            }

            var result = new List<GraphDataPoint>();

            ScanInfo si;
            lock (_metadataLock)
            {
                si = _scanInfo;
            }

            // One stream serves every matching entry instead of reopening the file per block.
            using (var stream = new FileStream(_tdfFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new BinaryReader(stream))
            {
                for (var i = firstMatch; i <= lastMatch; i++)
                {
                    var entry = _index.GetEntry(i);
                    ReadPointsFromEntry(reader, entry, si, startTicks, endTicks, result);
                }
            }

            return result;
        }

        /// <inheritdoc/>
        public GraphDataPoint GetPoint(long index)
        {
            // Walks the entries, summing point counts, to turn a global point index into an entry
            // plus a local offset; this cost grows with the number of entries.
            long runningCount = 0;

            var entryCount = _index.EntryCount;
            for (var i = 0; i < entryCount; i++)
            {
                var entry = _index.GetEntry(i);

                if (runningCount + entry.PointCount > index)
                {
                    // Found the entry containing this point - read the specific point
                    var localIndex = (int)(index - runningCount);
                    return ReadSinglePoint(entry, localIndex);
                }

                runningCount += entry.PointCount;
            }

            // An index past the last point returns an empty point instead of throwing.
            return new GraphDataPoint();
        }

        /// <inheritdoc/>
        public List<GraphDataPoint> GetDataPoints(long index, long count)
        {
            // The initial capacity is capped so a very large count does not allocate a huge list
            // up front.
            var result = new List<GraphDataPoint>((int)Math.Min(count, 10000));
            long runningCount = 0;

            ScanInfo si;
            lock (_metadataLock)
            {
                si = _scanInfo;
            }

            var entryCount = _index.EntryCount;
            long remaining = count;

            using (var stream = new FileStream(_tdfFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new BinaryReader(stream))
            {
                for (var i = 0; i < entryCount && remaining > 0; i++)
                {
                    var entry = _index.GetEntry(i);
                    var entryEnd = runningCount + entry.PointCount;

                    // Skips entries that end before the requested start index.
                    if (entryEnd <= index)
                    {
                        runningCount = entryEnd;
                        continue;
                    }

                    // Compute the overlap between [index, index+count) and [runningCount, entryEnd)
                    var overlapStart = (int)Math.Max(0, index - runningCount);
                    // Example: index 150 with entries of 100 points starts at offset 50 of the
                    // second entry and reads at most 50 from it.
                    var overlapCount = (int)Math.Min(entry.PointCount - overlapStart, remaining);

                    ReadPointsByLocalIndex(reader, entry, si, overlapStart, overlapCount, result);

                    remaining -= overlapCount;
                    runningCount = entryEnd;
                }
            }

            return result;
        }

        /// <inheritdoc/>
        public GraphDataPoint GetLastDataPoint()
        {
            var total = _index.TotalPointCount;
            if (total == 0)
            {
                return new GraphDataPoint();
            }

            return GetPoint(total - 1);
        }

        /// <inheritdoc/>
        public GraphDataPoint GetFirstDataPoint()
        {
            if (_index.TotalPointCount == 0)
            {
                return new GraphDataPoint();
            }

            return GetPoint(0);
        }

        /// <inheritdoc/>
        public long GetCount()
        {
            return _index.TotalPointCount;
        }

        /// <inheritdoc/>
        public void Clear()
        {
            _index.Clear();
            ResetMinMaxXY();
        }

        /// <inheritdoc/>
        public void ResetMinMaxXY()
        {
            lock (_metadataLock)
            {
                _minX = double.MaxValue;
                _maxX = double.MinValue;
                _minY = double.MaxValue;
                _maxY = double.MinValue;
                _minY2 = double.MaxValue;
                _maxY2 = double.MinValue;
            }
        }

        /// <summary>
        /// Releases resources. The index is in-memory only.
        /// </summary>
        public void Dispose()
        {
            // Nothing to dispose
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Adds an index entry for a data block, computing its time span and payload offset.
        /// </summary>
        private void IndexDataBlock(EsgDataBlock block, Header header, ScanInfo scanInfo, long firstTimeStamp, long currentTimeStamp)
        {
            // Each point stores one 32-bit integer per channel, interleaved.
            var bytesPerPoint = sizeof(int) * scanInfo.ChannelCount;
            // No channels means the point size cannot be known, so the block is skipped.
            if (bytesPerPoint == 0)
            {
                return;
            }

            // Trailing bytes that do not fill a whole point are dropped by integer division.
            var pointCount = block.Data.Length / bytesPerPoint;
            if (pointCount == 0)
            {
                return;
            }

            // Start time is the tick distance from the first timestamp scaled by the header scan
            // interval.
            double startTimeSec = (currentTimeStamp - firstTimeStamp) * header.ScanInterval;
            var scanTimeSec = scanInfo.ScanTime / scanInfo.PointsPerScan;
            // The end time is the time of the last point, not the one after it; a one-point block
            // has equal start and end.
            double endTimeSec = startTimeSec + ((pointCount - 1) * scanTimeSec);

            // The data payload begins 4 bytes after the block offset
            var dataPayloadOffset = block.Offset + 4L;

            // Entries must be added in time order, since the index lookups are binary searches.
            _index.AddEntry(new TdfBlockEntry
            {
                DataPayloadOffset = dataPayloadOffset,
                PointCount = pointCount,
                StartTimeSec = startTimeSec,
                EndTimeSec = endTimeSec,
                DataLengthBytes = block.Data.Length,
                ChannelCount = scanInfo.ChannelCount,
            });
        }

        /// <summary>
        /// Reads all data points from a single block entry that fall within the time range.
        /// </summary>
        private List<GraphDataPoint> ReadPointsFromEntry(TdfBlockEntry entry, long startTicks, long endTicks)
        {
            var result = new List<GraphDataPoint>();

            ScanInfo si;
            lock (_metadataLock)
            {
                si = _scanInfo;
            }

            using (var stream = new FileStream(_tdfFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new BinaryReader(stream))
            {
                ReadPointsFromEntry(reader, entry, si, startTicks, endTicks, result);
            }

            return result;
        }

        /// <summary>
        /// Reads points from a block entry using a pre-opened BinaryReader (for batch reads across multiple entries).
        /// </summary>
        private void ReadPointsFromEntry(BinaryReader reader, TdfBlockEntry entry, ScanInfo scanInfo, long startTicks, long endTicks, List<GraphDataPoint> result)
        {
            // Reads from the start of the block even when the range begins mid-block, because the
            // point times are computed in order.
            reader.BaseStream.Position = entry.DataPayloadOffset;

            var channelCount = entry.ChannelCount;
            var scanTimeSec = scanInfo.ScanTime / scanInfo.PointsPerScan;
            var hasY2 = !string.IsNullOrEmpty(this.Settings.YAxis2Name);
            var yIdx = this.Settings.YAxisColumnIndex;
            var y2Idx = this.Settings.YAxis2ColumnIndex;

            for (var i = 0; i < entry.PointCount; i++)
            {
                var timeSec = entry.StartTimeSec + (i * scanTimeSec);
                var timeTicks = (long)(timeSec * TimeSpan.TicksPerSecond);

                // Read interleaved raw values for this time point
                var rawValues = ReadOnePoint(reader, channelCount);

                if (timeTicks < startTicks)
                {
                    continue;
                }

                // Point times rise within a block, so the first point past the end ends the scan.
                if (timeTicks > endTicks)
                {
                    break;
                }

                var yVal = rawValues[yIdx] * scanInfo.ScanChannels[yIdx].ConversionFactor;
                // MinValue marks a point with no second Y value.
                var y2Val = hasY2 ? rawValues[y2Idx] * scanInfo.ScanChannels[y2Idx].ConversionFactor : double.MinValue;

                result.Add(new GraphDataPoint(timeTicks, yVal, y2Val));
            }
        }

        /// <summary>
        /// Reads a specific range of points from a block entry using a BinaryReader.
        /// Uses the channel count to compute byte offsets directly.
        /// </summary>
        private void ReadPointsByLocalIndex(BinaryReader reader, TdfBlockEntry entry, ScanInfo scanInfo, int localStart, int localCount, List<GraphDataPoint> result)
        {
            var channelCount = entry.ChannelCount;
            var bytesPerPoint = sizeof(int) * channelCount;
            var scanTimeSec = scanInfo.ScanTime / scanInfo.PointsPerScan;
            var hasY2 = !string.IsNullOrEmpty(this.Settings.YAxis2Name);
            var yIdx = this.Settings.YAxisColumnIndex;
            var y2Idx = this.Settings.YAxis2ColumnIndex;

            // Position the reader at the start of the data we want
            reader.BaseStream.Position = entry.DataPayloadOffset + (localStart * (long)bytesPerPoint);

            for (var i = 0; i < localCount; i++)
            {
                var globalPointIndex = localStart + i;
                // Time comes from the point position inside its block, not from the position in
                // the output list.
                var timeSec = entry.StartTimeSec + (globalPointIndex * scanTimeSec);
                var timeTicks = (long)(timeSec * TimeSpan.TicksPerSecond);

                // Read raw integer values for this time point
                var rawValues = ReadOnePoint(reader, channelCount);

                var yVal = rawValues[yIdx] * scanInfo.ScanChannels[yIdx].ConversionFactor;
                var y2Val = hasY2 ? rawValues[y2Idx] * scanInfo.ScanChannels[y2Idx].ConversionFactor : double.MinValue;

                result.Add(new GraphDataPoint(timeTicks, yVal, y2Val));
            }
        }

        /// <summary>
        /// Reads a single point from a block entry by opening the file only long enough for one point.
        /// </summary>
        private GraphDataPoint ReadSinglePoint(TdfBlockEntry entry, int localIndex)
        {
            ScanInfo si;
            lock (_metadataLock)
            {
                si = _scanInfo;
            }

            var channelCount = entry.ChannelCount;
            var bytesPerPoint = sizeof(int) * channelCount;
            var scanTimeSec = si.ScanTime / si.PointsPerScan;
            var hasY2 = !string.IsNullOrEmpty(this.Settings.YAxis2Name);
            var yIdx = this.Settings.YAxisColumnIndex;
            var y2Idx = this.Settings.YAxis2ColumnIndex;

            using (var stream = new FileStream(_tdfFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new BinaryReader(stream))
            {
                stream.Position = entry.DataPayloadOffset + (localIndex * (long)bytesPerPoint);

                var rawValues = ReadOnePoint(reader, channelCount);

                var timeSec = entry.StartTimeSec + (localIndex * scanTimeSec);
                var ticks = (long)(timeSec * TimeSpan.TicksPerSecond);
                var yVal = rawValues[yIdx] * si.ScanChannels[yIdx].ConversionFactor;
                var y2Val = hasY2 ? rawValues[y2Idx] * si.ScanChannels[y2Idx].ConversionFactor : double.MinValue;

                return new GraphDataPoint(ticks, yVal, y2Val);
            }
        }

        /// <summary>
        /// Reads one time point's worth of raw integer values (one per channel) from the current stream position.
        /// </summary>
        private static int[] ReadOnePoint(BinaryReader reader, int channelCount)
        {
            var values = new int[channelCount];
            for (var ch = 0; ch < channelCount; ch++)
            {
                values[ch] = reader.ReadInt32();
            }

            return values;
        }

        /// <summary>
        /// Computes overall min/max X and Y from the indexed data.
        /// </summary>
        private void ComputeMinMaxFromIndex()
        {
            if (_index.TotalPointCount == 0)
            {
                return;
            }

            // For X, we can compute from the first and last entries
            var firstPoint = this.GetFirstDataPoint();
            var lastPoint = this.GetLastDataPoint();
            lock (_metadataLock)
            {
                _minX = firstPoint.X;
                _maxX = lastPoint.X;
            }

            // For Y, scan all data points
            ScanInfo si;
            lock (_metadataLock)
            {
                si = _scanInfo;
            }

            var yIdx = this.Settings.YAxisColumnIndex;
            var hasY2 = !string.IsNullOrEmpty(this.Settings.YAxis2Name);
            var y2Idx = this.Settings.YAxis2ColumnIndex;

            // Every stored point must be read from the file to get the Y range.
            using (var stream = new FileStream(_tdfFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new BinaryReader(stream))
            {
                var entryCount = _index.EntryCount;
                for (var e = 0; e < entryCount; e++)
                {
                    var entry = _index.GetEntry(e);
                    reader.BaseStream.Position = entry.DataPayloadOffset;

                    for (var p = 0; p < entry.PointCount; p++)
                    {
                        var rawValues = ReadOnePoint(reader, entry.ChannelCount);

                        // These writes happen outside _metadataLock, unlike the live update path.
                        UpdateMinMax(rawValues[yIdx] * si.ScanChannels[yIdx].ConversionFactor, ref _minY, ref _maxY);
                        if (hasY2)
                        {
                            UpdateMinMax(rawValues[y2Idx] * si.ScanChannels[y2Idx].ConversionFactor, ref _minY2, ref _maxY2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates min/max from a newly indexed live block (used during IndexLiveBlock).
        /// </summary>
        private void UpdateMinMaxFromBlock(EsgDataBlock block, ScanInfo scanInfo)
        {
            var channelCount = scanInfo.ChannelCount;
            var bytesPerPoint = sizeof(int) * channelCount;
            if (bytesPerPoint == 0)
            {
                return;
            }

            var pointCount = block.Data.Length / bytesPerPoint;
            var yIdx = this.Settings.YAxisColumnIndex;
            var hasY2 = !string.IsNullOrEmpty(this.Settings.YAxis2Name);
            var y2Idx = this.Settings.YAxis2ColumnIndex;

            using (var ms = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(ms))
            {
                for (var i = 0; i < pointCount; i++)
                {
                    var rawValues = ReadOnePoint(reader, channelCount);

                    var yVal = rawValues[yIdx] * scanInfo.ScanChannels[yIdx].ConversionFactor;
                    lock (_metadataLock)
                    {
                        // Each point updates the X range with its own time, counted back from the
                        // end time of the last indexed block.
                        UpdateMinMax((long)((_index.LastTimeSec - ((pointCount - 1 - i) * (scanInfo.ScanTime / scanInfo.PointsPerScan))) * TimeSpan.TicksPerSecond), ref _minX, ref _maxX);
                        UpdateMinMax(yVal, ref _minY, ref _maxY);
                        if (hasY2)
                        {
                            UpdateMinMax(rawValues[y2Idx] * scanInfo.ScanChannels[y2Idx].ConversionFactor, ref _minY2, ref _maxY2);
                        }
                    }
                }
            }
        }

        private static void UpdateMinMax(double value, ref double min, ref double max)
        {
            if (value < min)
            {
                min = value;
            }

            if (value > max)
            {
                max = value;
            }
        }
        #endregion
    }
}
