/*
 * Splits a stream of test-data chunks into load cycles by following the turning points of the
 * axial command channel, and reports each channel's peak and valley for every cycle. Chunks are
 * buffered in a linked list of buckets, with one bucket for each run of consecutive chunks that
 * share the same first cycle-count value. ReadPvCycleData buffers a chunk at once but analyses it
 * only when the returned sequence is enumerated. The analysis is a state machine stepped by Step,
 * which resumes from a saved cursor so that a search can span several calls. A cycle closes each
 * time a second turning point of the same kind is found, and its end is placed midway between the
 * two most recent turning points. FinishReadingCycleData flushes what remains, and after finishing
 * or after the buffer limit trips, Clear is needed before the reader does any more work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class CycleReader
    {
        /// <summary>
        /// Counted in chunks (ICycleData sections) summed over all buckets, not in rows.
        /// </summary>
        public const int MaxBufferedChunks = 10000;

        /// <summary>
        /// Buckets in arrival order; ids come from the increasing _nextBucketId counter, so list
        /// order and id order agree, which lets Math.Min on ids pick the earliest bucket and lets
        /// ClearSurpassedData trim from the front up to an id.
        /// </summary>
        private readonly LinkedList<CacheBucket> _cachedData = new LinkedList<CacheBucket>();
        /// <summary>
        /// Not reset by Clear, so bucket ids stay distinct for the reader's whole lifetime.
        /// </summary>
        private int _nextBucketId;
        private readonly IPvSetupData _testSetup;
        /// <summary>
        /// Made zero-based by subtracting one from the waveform setup's control channel number.
        /// </summary>
        private readonly int _controlChannelIndex;
        /// <summary>
        /// Index of the channel whose direction changes define the cycles; located by name in the
        /// constructor.
        /// </summary>
        private readonly int _commandChannelIndex;
        /// <summary>
        /// Number given to the next emitted cycle, starting at 0 after Clear; incremented in
        /// FindPvInRange.
        /// </summary>
        private uint _cycleCount;
        /// <summary>
        /// Incremented for every appended chunk but not reduced when EmitCycle trims buckets, so it
        /// can run above the true count until RecountCachedChunks corrects it at the limit.
        /// </summary>
        private int _totalCachedChunks;

        /// <summary>
        /// Location and command value of the last sample a search examined; the next search resumes
        /// here and re-reads this sample, which compares equal to itself and so never counts as a
        /// change.
        /// </summary>
        private CacheLocation _nextSearchLocation;
        private double _nextSearchValue;
        /// <summary>
        /// Most recent unpaired peak and valley of the command channel; finding a turning point
        /// whose kind already has a filled slot completes a cycle.
        /// </summary>
        private CacheLocation? _lastCommandPeakLocation;
        private CacheLocation? _lastCommandValleyLocation;
        /// <summary>
        /// Start of the next cycle to emit: the first cached sample at first, then one sample past
        /// the end of each emitted cycle.
        /// </summary>
        private CacheLocation _lowerBoundCycleLocation;
        private PeakValleyAlgorithmStep _phase;
        /// <summary>
        /// Chooses the comparison used by FindDirectionChange and the slot that StoreLocation
        /// writes.
        /// </summary>
        private bool _searchingForPeak;

        /// <summary>
        /// Initialize a peak-valley data reader.
        /// </summary>
        /// <param name="testSetup">Test setup parameters for PV data.</param>
        public CycleReader(IPvSetupData testSetup)
        {
            _testSetup = testSetup ?? throw new ArgumentNullException(nameof(testSetup));

            _controlChannelIndex = _testSetup.WaveformData.ControlChannel - 1;
            // Throws ArgumentException from FindAxialCmdChannel when no channel name starts with
            // Axial cmd.
            _commandChannelIndex = FindAxialCmdChannel(_testSetup);
        }

        /// <summary>
        /// Per-channel locations of the largest and smallest sample in a cycle, filled by
        /// FindChannelPeaksAndValleys.
        /// </summary>
        private class PeakValleyStats
        {
            public PeakOrValleyIndex Peak { get; set; } = new PeakOrValleyIndex();
            public PeakOrValleyIndex Valley { get; set; } = new PeakOrValleyIndex();
        }

        /// <summary>
        /// CyclePosition is the sample's offset from the cycle start; Stamp, Section and Row locate
        /// the sample by bucket stamp, chunk index and row.
        /// </summary>
        private class PeakOrValleyIndex
        {
            public int CyclePosition { get; set; }
            public int Stamp { get; set; }
            public int Section { get; set; }
            public int Row { get; set; }
        }

        /// <summary>
        /// The number of cycles emitted by this reader.
        /// </summary>
        public uint EmittedCycleCount { get { return _cycleCount; } }

        /// <summary>
        /// If set, the buffered data exceeded <see cref="MaxBufferedChunks"/> and analysis
        /// was aborted. Partial results may have been returned before this was set.
        /// </summary>
        public bool IsBufferLimitExceeded { get; private set; }

        /// <summary>
        /// Returns the reader to it's initial state. 
        /// </summary>
        public void Clear()
        {
            _cachedData.Clear();
            _totalCachedChunks = 0;
            _cycleCount = 0;
            IsBufferLimitExceeded = false;
            _nextSearchValue = 0;
            _nextSearchLocation = default(CacheLocation);
            _lowerBoundCycleLocation = default(CacheLocation);
            _lastCommandPeakLocation = null;
            _lastCommandValleyLocation = null;
            _searchingForPeak = false;
            // Back at Start, the next enumeration reads the waveform levels again to choose the
            // first direction; because the cache is now empty, the next chunk also resets the
            // cursor and the cycle lower bound.
            _phase = PeakValleyAlgorithmStep.Start;
        }

        /// <summary>
        /// Performs a peak valley analysis on the given data.
        /// </summary>
        /// <param name="data">Data to perform peak valley analysis on.</param>
        /// <returns>Streamed analysis data that completed in the given run.</returns>
        public IEnumerable<CycleAnalysisResults> ReadPvCycleData(ICycleData data)
        {
            // Buffering happens now, at call time, but the analysis runs lazily while the caller
            // enumerates; data that is never enumerated stays buffered and is consumed by a later
            // enumeration.
            CacheData(data);

            return StreamData();
        }

        /// <summary>
        /// Returns the remaining data, even if the data isn't a complete cycle.
        /// Resets the peak valley analyzer, even if no data is available.
        /// </summary>
        /// <returns>The remaining data, or no data if the analyzer has not started.</returns>
        public IEnumerable<CycleAnalysisResults> FinishReadingCycleData()
        {
            // Only a reader that has already found its first turning point has a cycle in
            // progress; Finishing makes Step emit any remaining complete cycles and then one
            // partial cycle up to the last sample.
            if (_phase == PeakValleyAlgorithmStep.Searching)
            {
                _phase = PeakValleyAlgorithmStep.Finishing;
            }
            else if (_phase != PeakValleyAlgorithmStep.Finishing)
            {
                _phase = PeakValleyAlgorithmStep.Finished;
            }

            return StreamData();
        }

        private void CacheData(ICycleData data)
        {
            // Chunks without samples or without a cycle count are skipped, since the bucket stamp
            // comes from the first cycle count.
            if (data.ExperimentTime.Count == 0 || data.CycleCounts.Count == 0 || data.CycleCounts[0].Count == 0)
            {
                return;
            }

            // The chunk's first cycle count, truncated to int, becomes its bucket stamp.
            int stamp = (int)data.CycleCounts[0][0];
            CacheInList(stamp, data);
        }

        private void CacheInList(int cycleStamp, ICycleData data)
        {
            if (IsBufferLimitExceeded)
            {
                return;
            }

            // A chunk joins the last bucket only if its stamp matches that bucket's first chunk;
            // otherwise it opens a new bucket, so a stamp that returns to an earlier value still
            // gets its own bucket.
            LinkedListNode<CacheBucket> cachedKv = _cachedData.Last;
            if (cachedKv == null)
            {
                // The list is empty at start, after Clear, or after a final cycle or the buffer
                // limit cleared it; the first chunk then places both the search cursor and the
                // cycle lower bound at its first sample.
                int bucketId = _nextBucketId++;
                SetInitialSearchBounds(cycleStamp, bucketId);

                _cachedData.AddLast(new CacheBucket(bucketId, cycleStamp, new List<ICycleData>()));
            }
            else if (cachedKv.Value.Sections[0].CycleCounts[0][0] != cycleStamp)
            {
                _cachedData.AddLast(new CacheBucket(_nextBucketId++, cycleStamp, new List<ICycleData>()));
            }

            _cachedData.Last.Value.Sections.Add(data);
            _totalCachedChunks++;

            // When the limit is passed, buckets before the earliest bucket still referenced by the
            // search cursor, the cycle lower bound or a stored turning point are dropped first.
            // Analysis is abandoned only if the data still exceeds the limit after that,
            // which means a single unfinished search spans too many chunks.
            if (_totalCachedChunks > MaxBufferedChunks)
            {
                // Ids rise in list order, so the smallest referenced id marks the earliest bucket
                // that must survive.
                int keepBucketId = Math.Min(_nextSearchLocation.BucketId, _lowerBoundCycleLocation.BucketId);
                if (_lastCommandPeakLocation.HasValue)
                {
                    keepBucketId = Math.Min(keepBucketId, _lastCommandPeakLocation.Value.BucketId);
                }

                if (_lastCommandValleyLocation.HasValue)
                {
                    keepBucketId = Math.Min(keepBucketId, _lastCommandValleyLocation.Value.BucketId);
                }

                ClearSurpassedData(keepBucketId);
                // ClearSurpassedData does not adjust the counter, so it is recomputed from the
                // buckets that remain.
                RecountCachedChunks();

                if (_totalCachedChunks > MaxBufferedChunks)
                {
                    // From now on the early return above ignores new chunks until Clear resets the
                    // flag, and Finished makes every Step return null.
                    IsBufferLimitExceeded = true;
                    _cachedData.Clear();
                    _totalCachedChunks = 0;
                    _phase = PeakValleyAlgorithmStep.Finished;
                }
            }
        }

        private void SetInitialSearchBounds(int firstStamp, int firstBucketId)
        {
            _nextSearchLocation = new CacheLocation(firstStamp, firstBucketId, 0, 0);
            _lowerBoundCycleLocation = new CacheLocation(firstStamp, firstBucketId, 0, 0);
        }

        private IEnumerable<CycleAnalysisResults> StreamData()
        {
            // A null from Step means that more data is needed or that analysis has ended; either
            // way the enumeration stops.
            while (Step() is CycleAnalysisResults result)
            {
                yield return result;
            }
        }

        /// <summary>
        /// Each handler updates _phase itself, so successive calls move from Start to
        /// SearchingFirst, then Searching, then Finishing, then Finished.
        /// </summary>
        private CycleAnalysisResults Step()
        {
            switch (_phase)
            {
                case PeakValleyAlgorithmStep.Start:
                    return Initialize();

                case PeakValleyAlgorithmStep.SearchingFirst:
                    return SearchForFirstDirectionChange();

                case PeakValleyAlgorithmStep.Searching:
                    return SearchForNextDirectionChange(false);

                case PeakValleyAlgorithmStep.Finishing:
                    return SearchForNextDirectionChange(true);

                case PeakValleyAlgorithmStep.Finished:
                    return null;

                default:
                    throw new InvalidOperationException($"Unhandled state: {_phase}.");
            }
        }

        private CycleAnalysisResults Initialize()
        {
            _testSetup.WaveformData.TryGetWaveformSetup(out WaveformSetup ws);
            // When Level1 is below Level2 the first turning point sought is a valley; otherwise,
            // equal levels included, it is a peak.
            if (ws.Level1 < ws.Level2)
            {
                // No finite value exceeds double.MaxValue, so IsAscending fails on the first
                // sample and it just becomes the running value; double.MinValue below does the
                // same for IsDescending.
                _nextSearchValue = double.MaxValue;
                _searchingForPeak = false;
            }
            else
            {
                _nextSearchValue = double.MinValue;
                _searchingForPeak = true;
            }

            _phase = PeakValleyAlgorithmStep.SearchingFirst;
            return SearchForFirstDirectionChange();
        }

        private CycleAnalysisResults SearchForFirstDirectionChange()
        {
            // Covers the cursor's bucket and every later one, resuming inside the cursor's bucket
            // at its section and row.
            IEnumerable<CacheBucket> localCachedData = FindNextSequence(_nextSearchLocation.BucketId);
            List<CacheBucket> localSearchData = localCachedData.ToList();
            DirectionChangeResult result = FindDirectionChange(localSearchData);

            UpdateSearchCursor(result);
            // Stored even when nothing is found, so the slot for the sought kind follows the
            // cursor until the first turning point replaces it.
            StoreLocation(result.Location);

            if (!result.Found)
            {
                return null;
            }

            // The other slot is still empty, so the next turning point found is only stored and
            // does not emit a cycle.
            FlipDirection();
            _phase = PeakValleyAlgorithmStep.Searching;
            return SearchForNextDirectionChange(false);
        }

        private CycleAnalysisResults SearchForNextDirectionChange(bool isFinishing)
        {
            // Loops so that a turning point which only fills an empty slot does not end the call;
            // the search continues in the new direction over the same buffered data.
            while (true)
            {
                IEnumerable<CacheBucket> localCachedData = FindNextSequence(_nextSearchLocation.BucketId);
                List<CacheBucket> localSearchData = localCachedData.ToList();
                DirectionChangeResult result = FindDirectionChange(localSearchData);

                UpdateSearchCursor(result);
                if (!result.Found)
                {
                    // When finishing, running out of data closes a partial cycle from the lower
                    // bound to the last examined sample.
                    if (isFinishing)
                    {
                        return EmitFinalCycle(result.Location);
                    }

                    return null;
                }

                // A filled slot of the sought kind means both kinds have been seen since it was
                // stored, so one cycle is complete. Trace starting with a valley: V1 is stored,
                // then P1 is stored, then V2 finds V1 and emits; P1's slot is then cleared, so P2
                // is only stored and V3 emits the next cycle.
                if (GetSameTypeLocation() != null)
                {
                    // EmitCycle reads the opposite slot, so it must run before
                    // ClearOppositeLocation empties it.
                    CycleAnalysisResults cycleData = EmitCycle(result.Location);
                    StoreLocation(result.Location);
                    ClearOppositeLocation();
                    FlipDirection();
                    if (isFinishing)
                    {
                        _phase = PeakValleyAlgorithmStep.Finishing;
                    }

                    return cycleData;
                }

                StoreLocation(result.Location);
                FlipDirection();
            }
        }

        /// <summary>
        /// The comparisons are strict, so equal neighbours never count as a change, and on a
        /// plateau the turning point is the last sample before the value reverses.
        /// </summary>
        private static bool IsAscending(double nextValue, double lastValue)
        {
            return nextValue > lastValue;
        }

        private static bool IsDescending(double nextValue, double lastValue)
        {
            return nextValue < lastValue;
        }

        /// <summary>
        /// For a peak, a change is the first sample lower than the one before it; for a valley, the
        /// first sample higher. Example for a peak: command values 1, 3, 5, 5, 4 give the second 5
        /// as the peak, with value 5.
        /// </summary>
        private DirectionChangeResult FindDirectionChange(List<CacheBucket> dataOrderedByStamp)
        {
            return FindCommandDirectionChange(
                _searchingForPeak ? (Func<double, double, bool>)IsDescending : IsAscending,
                dataOrderedByStamp,
                _commandChannelIndex,
                _nextSearchValue,
                _nextSearchLocation);
        }

        private void FlipDirection()
        {
            _searchingForPeak = !_searchingForPeak;
        }

        /// <summary>
        /// The cursor moves to the turning point when one is found, or else to the last sample
        /// examined, so the next search starts where this one stopped.
        /// </summary>
        private void UpdateSearchCursor(DirectionChangeResult result)
        {
            _nextSearchValue = result.Value;
            _nextSearchLocation = result.Location;
        }

        /// <summary>
        /// Slot of the kind currently sought; GetOppositeTypeLocation below returns the other
        /// kind's slot.
        /// </summary>
        private CacheLocation? GetSameTypeLocation()
        {
            return _searchingForPeak ? _lastCommandPeakLocation : _lastCommandValleyLocation;
        }

        private CacheLocation? GetOppositeTypeLocation()
        {
            return _searchingForPeak ? _lastCommandValleyLocation : _lastCommandPeakLocation;
        }

        private void StoreLocation(CacheLocation location)
        {
            if (_searchingForPeak)
            {
                _lastCommandPeakLocation = location;
            }
            else
            {
                _lastCommandValleyLocation = location;
            }
        }

        private void ClearOppositeLocation()
        {
            if (_searchingForPeak)
            {
                _lastCommandValleyLocation = null;
            }
            else
            {
                _lastCommandPeakLocation = null;
            }
        }

        /// <summary>
        /// Ends the cycle at the midpoint between the unpaired opposite turning point and the one
        /// just found; the next cycle starts one sample later.
        /// </summary>
        private CycleAnalysisResults EmitCycle(CacheLocation currentLocation)
        {
            // Not null here: in SearchForNextDirectionChange, whenever the sought kind's slot is
            // filled, the opposite slot was filled after it.
            CacheLocation oppositeLocation = GetOppositeTypeLocation().Value;
            (CacheLocation boundedLocation, CacheLocation nextLocation) = PartitionRange(oppositeLocation, currentLocation);

            CacheLocation lowerBound = _lowerBoundCycleLocation;
            CycleAnalysisResults pvData = FindPeakValleyDataInCycle(_controlChannelIndex, lowerBound, boundedLocation);
            // Buckets before the previous lower bound's bucket are dropped; that bucket and every
            // later one stay cached.
            int surpassedBucketId = _lowerBoundCycleLocation.BucketId;
            _lowerBoundCycleLocation = nextLocation;
            ClearSurpassedData(surpassedBucketId);
            return pvData;
        }

        private CycleAnalysisResults EmitFinalCycle(CacheLocation endLocation)
        {
            // Clears the cache but not the cursor fields, which are set again only when a chunk
            // arrives in the empty list, or by Clear.
            CycleAnalysisResults data = FindPeakValleyDataInCycle(_controlChannelIndex, _lowerBoundCycleLocation, endLocation);
            _phase = PeakValleyAlgorithmStep.Finished;
            _cachedData.Clear();
            _totalCachedChunks = 0;
            return data;
        }

        /// <summary>
        /// Walks the command channel forward, comparing each sample with the one before it, and on
        /// a change reports that earlier sample, which is the turning point itself. Section and row
        /// start at the cursor only in the first bucket and restart at 0 in later buckets.
        /// </summary>
        private static DirectionChangeResult FindCommandDirectionChange(Func<double, double, bool> directionChanged, List<CacheBucket> dataOrderedByStamp, int commandChannelIndex, double lastValue,
            CacheLocation lastLocation)
        {
            int section = lastLocation.Section;
            int row = lastLocation.Row;
            int stamp = lastLocation.Stamp;
            int bucketId = lastLocation.BucketId;
            int lastSection = section;
            int lastRow = row;

            for (int i = 0; i < dataOrderedByStamp.Count; i++)
            {
                for (CacheBucket cacheKv = dataOrderedByStamp[i]; section < cacheKv.Sections.Count; section++)
                {
                    for (List<double> data = cacheKv.Sections[section].Data[commandChannelIndex]; row < data.Count; row++)
                    {
                        double nextValue = data[row];
                        if (directionChanged(nextValue, lastValue))
                        {
                            return new DirectionChangeResult(true, lastValue, new CacheLocation(stamp, bucketId, lastSection, lastRow));
                        }

                        lastValue = nextValue;
                        stamp = cacheKv.Stamp;
                        bucketId = cacheKv.BucketId;
                        lastSection = section;
                        lastRow = row;
                    }

                    row = 0;
                }

                section = 0;
            }

            // With an empty bucket list, the incoming value and location come back unchanged.
            return new DirectionChangeResult(false, lastValue, new CacheLocation(stamp, bucketId, lastSection, lastRow));
        }

        /// <summary>
        /// Yields the bucket with the given id and every later bucket, or nothing if that id is no
        /// longer cached.
        /// </summary>
        private IEnumerable<CacheBucket> FindNextSequence(int nextBucketId)
        {
            LinkedListNode<CacheBucket> node = _cachedData.First;
            while (node != null && node.Value.BucketId != nextBucketId)
            {
                node = node.Next;
            }

            while (node != null)
            {
                yield return node.Value;
                node = node.Next;
            }
        }

        /// <summary>
        /// Yields buckets from the lower id through the upper id inclusive, or to the end of the
        /// list if the upper id is never reached; nothing if the lower id is absent.
        /// </summary>
        private IEnumerable<CacheBucket> TakeInclusiveRange(int lowerBoundBucketId, int upperBoundBucketId)
        {
            LinkedListNode<CacheBucket> node = _cachedData.First;
            while (node != null && node.Value.BucketId != lowerBoundBucketId)
            {
                node = node.Next;
            }

            while (node != null)
            {
                yield return node.Value;
                if (node.Value.BucketId == upperBoundBucketId)
                {
                    yield break;
                }

                node = node.Next;
            }
        }

        /// <summary>
        /// Removes buckets from the front until it reaches the given id, which is kept; if that id
        /// is not cached, every bucket is removed.
        /// </summary>
        private void ClearSurpassedData(int lowerBoundBucketId)
        {
            LinkedListNode<CacheBucket> kv = _cachedData.First;
            while (kv != null)
            {
                if (kv.Value.BucketId == lowerBoundBucketId)
                {
                    return;
                }

                LinkedListNode<CacheBucket> last = kv;
                kv = kv.Next;
                _cachedData.Remove(last);
            }
        }

        private void RecountCachedChunks()
        {
            int total = 0;
            for (LinkedListNode<CacheBucket> node = _cachedData.First; node != null; node = node.Next)
            {
                total += node.Value.Sections.Count;
            }

            _totalCachedChunks = total;
        }

        private CycleAnalysisResults FindPeakValleyDataInCycle(int controlChannelIndex, CacheLocation lowerBound, CacheLocation upperBound)
        {
            return FindPvInRange(_testSetup.Channels, lowerBound, upperBound, _testSetup.Header.ScanInterval, controlChannelIndex);
        }

        /// <summary>
        /// Builds one cycle result from lowerBound through upperBound inclusive; the start time is
        /// the experiment time at lowerBound, converted to a scan-count timestamp.
        /// </summary>
        private CycleAnalysisResults FindPvInRange(List<DataChannel> channels, CacheLocation lowerBound, CacheLocation upperBound,
            double scanInterval, int controlChannelIndex)
        {
            List<CacheBucket> capturedData = TakeInclusiveRange(lowerBound.BucketId, upperBound.BucketId).ToList();

            int channelCount = channels.Count;
            // capturedData[0] is the lower bound's bucket, because TakeInclusiveRange begins
            // there.
            double experimentTime = capturedData[0].Sections[lowerBound.Section].ExperimentTime[lowerBound.Row];
            long controlChannelStamp = TimeToTimeStamp(experimentTime, scanInterval);
            // pvData[0] holds the start time, and channel i has its peak at 1 + 2i and its valley
            // at 2 + 2i; rawData has no time slot, so the peak is at 2i and the valley at 2i + 1.
            // With two channels, pvData has 5 entries and channel 1's peak sits in pvData[3] and
            // rawData[2].
            double[] pvData = new double[1 + 2 * channelCount];
            int[] rawData = new int[2 * channelCount];
            pvData[0] = experimentTime;

            Dictionary<int, PeakValleyStats> channelPvPoints =
                Enumerable.Range(0, channelCount).Aggregate(new Dictionary<int, PeakValleyStats>(channelCount), (dict, i) =>
                {
                    dict.Add(i, new PeakValleyStats());
                    return dict;
                });

            FindChannelPeaksAndValleys(capturedData, lowerBound, upperBound, channelCount, pvData, rawData, channelPvPoints);

            // Cycles are numbered from 0 in emission order, so afterwards EmittedCycleCount equals
            // the number emitted.
            uint cycle = _cycleCount;
            _cycleCount++;
            return new CycleAnalysisResults((pvData, controlChannelStamp, rawData), cycle);
        }

        /// <summary>
        /// Scans each channel separately over the same range, keeping the running maximum and
        /// minimum with their raw values and locations; strict comparisons keep the first
        /// occurrence of a repeated extreme. If no sample is scanned, the sentinel starting values
        /// are written as the results. Returns the sample count scanned for the last channel.
        /// </summary>
        private int FindChannelPeaksAndValleys(List<CacheBucket> cachedRange, CacheLocation lowerBound, CacheLocation upperBound, int channelCount,
            double[] pvData, int[] rawData, Dictionary<int, PeakValleyStats> channelPvPoints)
        {
            int resultCount = 0;
            for (int i = 0; i < channelCount; i++)
            {
                int cyclePosition = 0;
                int section = lowerBound.Section;
                int row = lowerBound.Row;

                int rawValleyValue = int.MaxValue;
                int rawPeakValue = int.MinValue;
                double valleyValue = double.MaxValue;
                double peakValue = double.MinValue;
                foreach (CacheBucket cacheKv in cachedRange)
                {
                    // In the upper bound's bucket the scan stops at upperBound's section, and
                    // within that section at upperBound's row, inclusive.
                    int maxSection = cacheKv.BucketId == upperBound.BucketId ? upperBound.Section : cacheKv.Sections.Count - 1;
                    for (int j = section; j <= maxSection; j++)
                    {
                        List<double> section_data = cacheKv.Sections[j].Data[i];
                        int lastRow2 = cacheKv.BucketId == upperBound.BucketId && j == upperBound.Section ? upperBound.Row : section_data.Count - 1;
                        for (int k = row; k <= lastRow2; k++)
                        {
                            double dataPoint = section_data[k];
                            if (dataPoint < valleyValue)
                            {
                                valleyValue = dataPoint;
                                rawValleyValue = cacheKv.Sections[j].RawData[i][k];

                                channelPvPoints[i].Valley.CyclePosition = cyclePosition;
                                channelPvPoints[i].Valley.Stamp = cacheKv.Stamp;
                                channelPvPoints[i].Valley.Section = j;
                                channelPvPoints[i].Valley.Row = k;
                            }

                            if (dataPoint > peakValue)
                            {
                                peakValue = dataPoint;
                                rawPeakValue = cacheKv.Sections[j].RawData[i][k];

                                channelPvPoints[i].Peak.CyclePosition = cyclePosition;
                                channelPvPoints[i].Peak.Stamp = cacheKv.Stamp;
                                channelPvPoints[i].Peak.Section = j;
                                channelPvPoints[i].Peak.Row = k;
                            }

                            cyclePosition++;
                        }

                        // Only the first chunk scanned starts partway through; later chunks and
                        // buckets start at row 0 and section 0.
                        row = 0;
                    }

                    section = 0;
                }

                int pvDataIndex = 1 + 2 * i;
                int valleyIndex = pvDataIndex + 1;
                pvData[pvDataIndex] = peakValue;
                pvData[valleyIndex] = valleyValue;
                rawData[pvDataIndex - 1] = rawPeakValue;
                rawData[valleyIndex - 1] = rawValleyValue;

                resultCount = cyclePosition;
            }

            return resultCount;
        }

        /// <summary>
        /// Rounds to the nearest scan index; time 0.625 with an interval of 0.25 gives 2.5, which
        /// Math.Round's default round-to-even rule turns into 2.
        /// </summary>
        private static long TimeToTimeStamp(double time, double scanInterval)
        {
            return (long)Math.Round(time / scanInterval);
        }

        /// <summary>
        /// Splits the stretch between two turning points at its middle sample: CountRows gives the
        /// inclusive sample count, FindUpperBound steps (count − 1) / 2 samples forward from
        /// lowerBound, and FindNextBound takes the following sample. In one chunk, rows 10 to 20
        /// give 11 samples, so the cycle ends at row 15 and the next starts at row 16; rows 10 to
        /// 19 give 10 samples, an offset of 4, and an end at row 14.
        /// </summary>
        private (CacheLocation lowerLocation, CacheLocation upperLocation) PartitionRange(CacheLocation lowerBound, CacheLocation upperBound)
        {
            List<CacheBucket> data = TakeInclusiveRange(lowerBound.BucketId, upperBound.BucketId).ToList();

            int rowCount = CountRows(lowerBound, upperBound, data);

            CacheLocation upperBoundLocation = FindUpperBound(lowerBound, data, rowCount);
            CacheLocation nextLocation = FindNextBound(data, upperBoundLocation);

            return (upperBoundLocation, nextLocation);
        }
        /// <summary>
        /// Advances one sample, rolling over first to the next chunk of the same bucket and then to
        /// the first chunk of the following bucket.
        /// </summary>
        private CacheLocation FindNextBound(List<CacheBucket> data, CacheLocation upperBoundLocation)
        {
            CacheBucket upperDict = data.First(kv => kv.BucketId == upperBoundLocation.BucketId);
            ICycleData currentChunk = upperDict.Sections[upperBoundLocation.Section];
            int nextBoundStamp = upperBoundLocation.Stamp;
            int nextBoundBucketId = upperBoundLocation.BucketId;
            int nextBoundSection = upperBoundLocation.Section;
            int nextBoundRow = upperBoundLocation.Row + 1;
            if (nextBoundRow >= currentChunk.ExperimentTime.Count)
            {
                nextBoundRow = 0;
                nextBoundSection++;
                if (nextBoundSection >= upperDict.Sections.Count)
                {
                    nextBoundSection = 0;

                    // The following bucket is looked up in the whole cache, not only in the
                    // partitioned range.
                    List<(int bucketId, int stamp)> orderedBuckets = _cachedData.Select(kv => (kv.BucketId, kv.Stamp)).ToList();
                    int upperIndex = orderedBuckets.FindIndex(b => b.bucketId == nextBoundBucketId);
                    if (upperIndex >= 0 && upperIndex + 1 < orderedBuckets.Count)
                    {
                        (int bucketId, int stamp) nextBucket = orderedBuckets[upperIndex + 1];
                        nextBoundBucketId = nextBucket.bucketId;
                        nextBoundStamp = nextBucket.stamp;
                    }
                }
            }

            return new CacheLocation(nextBoundStamp, nextBoundBucketId, nextBoundSection, nextBoundRow);
        }

        /// <summary>
        /// Steps forward across chunk and bucket borders. Example: from row 8 of a 10-row chunk
        /// with an offset of 5, rows 8 and 9 use 2, leaving 3, so the result is row 3 of the next
        /// chunk.
        /// </summary>
        private static CacheLocation FindUpperBound(CacheLocation lowerBound, List<CacheBucket> data, int rowCount)
        {
            int remaining = (rowCount - 1) / 2;

            int upperBoundStamp = lowerBound.Stamp;
            int upperBoundBucketId = lowerBound.BucketId;
            int section = lowerBound.Section;
            int row = lowerBound.Row;
            bool complete = false;

            for (int i = 0; i < data.Count && remaining >= 0; i++)
            {
                upperBoundBucketId = data[i].BucketId;
                upperBoundStamp = data[i].Stamp;
                List<ICycleData> dict = data[i].Sections;
                while (section < dict.Count && remaining >= 0)
                {
                    int n = dict[section].ExperimentTime.Count - row;
                    if (remaining < n)
                    {
                        row += remaining;
                        remaining = 0;
                        complete = true;
                        break;
                    }

                    remaining -= n;
                    row = 0;
                    section++;
                }

                if (complete)
                {
                    break;
                }

                section = 0;
            }

            return new CacheLocation(upperBoundStamp, upperBoundBucketId, section, row);
        }

        /// <summary>
        /// Counts samples from lowerBound to upperBound inclusive; in the list's final bucket,
        /// sections stop at upperBound's section, and within it rows stop at upperBound's row.
        /// </summary>
        private int CountRows(CacheLocation lowerBound, CacheLocation upperBound, List<CacheBucket> data)
        {
            int count = 0;
            int section = lowerBound.Section;
            int row = lowerBound.Row;
            int upperBoundBucketId = upperBound.BucketId;
            int upperBoundSection = upperBound.Section;
            int upperBoundRow = upperBound.Row;
            int lastBucketList = data.Count - 1;
            for (int i = 0; i <= lastBucketList; i++)
            {
                CacheBucket dict = data[i];
                int maxSection = i == lastBucketList ? upperBoundSection : dict.Sections.Count - 1;
                for (int j = section; j <= maxSection; j++)
                {
                    if (dict.BucketId == upperBoundBucketId && j == upperBoundSection)
                    {
                        // The + 1 counts both end samples.
                        count += upperBoundRow - row + 1;
                    }
                    else
                    {
                        count += dict.Sections[j].ExperimentTime.Count - row;
                    }

                    row = 0;
                }

                section = 0;
            }

            return count;
        }

        /// <summary>
        /// Returns the first channel, in setup order, whose name begins with Axial cmd, ignoring
        /// case.
        /// </summary>
        private static int FindAxialCmdChannel(IPvSetupData testSetup)
        {
            List<DataChannel> channels = testSetup.Channels;
            for (int i = 0; i < testSetup.Channels.Count; i++)
            {
                if (channels[i].Name.StartsWith("Axial cmd", StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }

            throw new ArgumentException("testSetup must have a channel called Axial cmd.");
        }
    }
}
