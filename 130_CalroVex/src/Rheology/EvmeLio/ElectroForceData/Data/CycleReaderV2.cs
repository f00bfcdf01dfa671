/*
 * Splits a stream of sampled data chunks into load cycles and reports each cycle's per-channel
 * extremes. Incoming chunks are grouped into buckets by the axial mover's cycle count and kept in
 * arrival order in a linked list. Enumerating a returned sequence walks the command channel from a
 * saved cursor, alternating between peak and valley searches. Once a turning point of a kind
 * already stored is found, the cycle runs from the current lower bound to the midpoint between the
 * last opposite turning point and this one, and the next cycle starts one row later. The cursor,
 * bounds and phase persist between calls, so FinishReadingCycleData closes a run and Clear starts
 * a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class CycleReaderV2
    {
        /// <summary>
        /// Cap on the number of cached chunks across all buckets. Going over it first trims buckets
        /// before the open cycle and, if still over, drops everything and stops the reader.
        /// </summary>
        public const int MaxBufferedChunks = 10000;

        /// <summary>
        /// Buckets in arrival order, each holding consecutive chunks that share one cycle stamp.
        /// Searches walk it from front to back and find buckets by id.
        /// </summary>
        private readonly LinkedList<CacheBucket> _cachedData = new LinkedList<CacheBucket>();
        private readonly IPvSetupData _testSetup;
        private readonly int _controlChannelIndex;
        private readonly int _commandChannelIndex;
        private readonly int _axialMoverIndex;
        /// <summary>
        /// Where the command-channel scan resumes, with the last value seen and whether a peak or a
        /// valley is being sought.
        /// </summary>
        private readonly SearchCursor _cursor = new SearchCursor();
        /// <summary>
        /// Start of the cycle being built, plus the last peak and valley turning points found.
        /// </summary>
        private readonly CycleBounds _bounds = new CycleBounds();

        private uint _cycleCount;
        private int _totalCachedChunks;
        /// <summary>
        /// Grows with every new bucket and is not reset by Clear, so bucket ids stay unique for the
        /// reader's lifetime, which the id-based lookups depend on.
        /// </summary>
        private int _nextBucketId;
        /// <summary>
        /// Set to Start by Clear and to Searching once enumeration begins. FinishReadingCycleData
        /// moves it to Finishing or Finished, and it also becomes Finished after the final cycle or
        /// a buffer overflow.
        /// </summary>
        private PeakValleyAlgorithmStep _phase;
        
        public CycleReaderV2(IPvSetupData testSetup)
        {
            _testSetup = testSetup ?? throw new ArgumentNullException(nameof(testSetup));
            // Subtracting one turns the setup's channel number into a zero-based index into each
            // chunk's Data.
            _controlChannelIndex = _testSetup.WaveformData.ControlChannel - 1;
            // Both lookups throw ArgumentException when the setup lacks the channel or the mover,
            // so no reader can be built for such a setup.
            _commandChannelIndex = FindAxialCmdChannel(_testSetup);
            _axialMoverIndex = FindAxialMoverIndex(_testSetup);
        }

        public uint EmittedCycleCount => _cycleCount;

        /// <summary>
        /// Set once the cache could not be trimmed below MaxBufferedChunks. While it is set, new
        /// chunks are dropped and no cycles are produced until Clear.
        /// </summary>
        public bool IsBufferLimitExceeded { get; private set; }
        
        public void Clear()
        {
            _cachedData.Clear();
            _totalCachedChunks = 0;
            // The next chunk seeds the cursor and lower bound again, and Start sets the direction.
            _cycleCount = 0;
            IsBufferLimitExceeded = false;
            // Both stored turning points are dropped, so the first cycle of the new run again
            // needs two turning points of the same kind.
            _bounds.LastCommandPeakLocation = null;
            _bounds.LastCommandValleyLocation = null;
            _phase = PeakValleyAlgorithmStep.Start;
        }
        
        /// <summary>
        /// Caching happens at once, but the search only runs while the caller enumerates the
        /// result. A sequence that is never enumerated just leaves the chunk buffered for the next
        /// call.
        /// </summary>
        public IEnumerable<CycleAnalysisResults?> ReadPvCycleData(ICycleData data)
        {
            CacheData(data);
            return StreamData();
        }

        /// <summary>
        /// Searching moves to Finishing so that the trailing partial cycle can be emitted. Start,
        /// where no search was ever enumerated, and Finished both go to Finished and yield nothing.
        /// Finishing stays as it is, so a repeated call keeps draining.
        /// </summary>
        public IEnumerable<CycleAnalysisResults?> FinishReadingCycleData()
        {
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
            // Chunks without samples, or without a cycle count for the axial mover, are dropped,
            // because the bucket stamp comes from that count.
            if (data.ExperimentTime.Count == 0 ||
                data.CycleCounts.Count <= _axialMoverIndex ||
                data.CycleCounts[_axialMoverIndex].Count == 0)
            {
                return;
            }

            var cycleStamp = (int)data.CycleCounts[_axialMoverIndex][0];

            CacheInList(cycleStamp, data);
        }

        private void CacheInList(int cycleStamp, ICycleData data)
        {
            // Once the limit has been hit, chunks are ignored until Clear.
            if (IsBufferLimitExceeded)
            {
                return;
            }

            var lastNode = _cachedData.Last;
            // An empty list means this is the first chunk, or a restart after Clear, an overflow
            // or the final emit. The scan start and the cycle's lower bound are therefore placed
            // at this chunk's first row.
            if (lastNode is null)
            {
                var bucketId = _nextBucketId++;
                SetInitialSearchBounds(cycleStamp, bucketId);
                _cachedData.AddLast(new CacheBucket(bucketId, cycleStamp, new List<ICycleData>()));
            }
            else if (lastNode.Value.Sections[0].CycleCounts[_axialMoverIndex][0] != cycleStamp)
            {
                _cachedData.AddLast(new CacheBucket(_nextBucketId++, cycleStamp, new List<ICycleData>()));
            }

            _cachedData.Last!.Value.Sections.Add(data);
            _totalCachedChunks++;

            if (_totalCachedChunks > MaxBufferedChunks)
            {
                // Keeps the current cycle's lower-bound bucket and everything after it, because
                // those rows are still needed by the search and the next emit.
                ClearSurpassedData(_bounds.LowerBound.BucketId);
                RecountCachedChunks();
                // When trimming is not enough, meaning the open cycle and the later data alone
                // exceed the cap, all data is dropped and the reader stops.
                if (_totalCachedChunks > MaxBufferedChunks)
                {
                    IsBufferLimitExceeded = true;
                    _cachedData.Clear();
                    _totalCachedChunks = 0;
                    _phase = PeakValleyAlgorithmStep.Finished;
                }
            }
        }

        private void SetInitialSearchBounds(int firstStamp, int firstBucketId)
        {
            var firstLocation = new CacheLocation(firstStamp, firstBucketId, 0, 0);
            _cursor.Location = firstLocation;
            _bounds.LowerBound = firstLocation;
        }

        private IEnumerable<CycleAnalysisResults?> StreamData()
        {
            // Pulls one result per step until a step makes no progress, which means more data is
            // needed or the reader is finished.
            while (TryStep(out var emitted))
            {
                yield return emitted;
            }
        }

        private bool TryStep(out CycleAnalysisResults? emitted)
        {
            switch (_phase)
            {
                // Only on the first step is the search direction picked from the waveform levels;
                // the same step then goes on searching.
                case PeakValleyAlgorithmStep.Start:
                    InitializeSearchDirection();
                    _phase = PeakValleyAlgorithmStep.Searching;
                    return TrySearchForNextDirectionChange(isFinishing: false, out emitted);

                case PeakValleyAlgorithmStep.Searching:
                    return TrySearchForNextDirectionChange(isFinishing: false, out emitted);

                case PeakValleyAlgorithmStep.Finishing:
                    return TrySearchForNextDirectionChange(isFinishing: true, out emitted);

                case PeakValleyAlgorithmStep.Finished:
                    emitted = null;
                    return false;

                default:
                    throw new InvalidOperationException($"Unhandled state: {_phase}.");
            }
        }
        
        private void InitializeSearchDirection()
        {
            _testSetup.WaveformData.TryGetWaveformSetup(out var waveformSetup);

            // With Level1 below Level2 the scan first seeks a valley. Starting from
            // double.MaxValue means the first sample can never count as a rise, so it only seeds
            // the comparison. The peak case mirrors this with double.MinValue.
            if (waveformSetup.Level1 < waveformSetup.Level2)
            {
                _cursor.Value = double.MaxValue;
                _cursor.SearchingForPeak = false;
            }
            else
            {
                _cursor.Value = double.MinValue;
                _cursor.SearchingForPeak = true;
            }
        }

        /// <summary>
        /// Scans forward until a cycle can be emitted or the cached data runs out. Each turning
        /// point is stored and the direction flipped, and a full cycle closes when a point of the
        /// same kind is already stored. Example from a peak search: P1 is stored, then valley V1 is
        /// stored, then peak P2 finds P1 stored. The cycle closes using V1 and P2, P2 replaces P1,
        /// V1 is cleared, and a valley search follows.
        /// </summary>
        private bool TrySearchForNextDirectionChange(bool isFinishing, out CycleAnalysisResults? emitted)
        {
            while (true)
            {
                var dataOrderedByStamp = FindNextSequence(_cursor.BucketId).ToList();
                var foundDirectionChange = FindDirectionChange(dataOrderedByStamp);

                // Runs on both outcomes, so a miss also hands the last examined row and value to
                // the next scan.
                _cursor.UpdateFrom(foundDirectionChange);

                if (!foundDirectionChange.Found)
                {
                    // When finishing, running out of data closes the trailing partial cycle at the
                    // last examined row, but only if at least one turning point was ever found.
                    // Otherwise nothing is emitted and false is returned.
                    if (isFinishing && _bounds.HasFoundFirstDirectionChange)
                    {
                        emitted = EmitFinalCycle(foundDirectionChange.Location);
                        return true;
                    }

                    emitted = null;
                    return false;
                }

                if (_bounds.GetSameType(_cursor.SearchingForPeak) is not null)
                {
                    // EmitCycle must run before ClearOpposite, because it reads the opposite
                    // turning point to place the split.
                    emitted = EmitCycle(foundDirectionChange.Location);
                    _bounds.Store(_cursor.SearchingForPeak, foundDirectionChange.Location);
                    _bounds.ClearOpposite(_cursor.SearchingForPeak);
                    _cursor.FlipDirection();

                    if (isFinishing)
                    {
                        _phase = PeakValleyAlgorithmStep.Finishing;
                    }

                    return true;
                }

                // First sighting of this kind: remember it and keep scanning in the other
                // direction within the same call.
                _bounds.Store(_cursor.SearchingForPeak, foundDirectionChange.Location);
                _cursor.FlipDirection();
            }
        }
        
        /// <summary>
        /// Strict comparisons mean equal samples never count as a turn, so a flat top or bottom is
        /// passed over and its last sample becomes the turning point.
        /// </summary>
        private static bool IsAscending(double nextValue, double lastValue) => nextValue > lastValue;
        private static bool IsDescending(double nextValue, double lastValue) => nextValue < lastValue;

        /// <summary>
        /// A peak is confirmed by the first sample that falls below the running value, and a valley
        /// by the first that rises above it.
        /// </summary>
        private DirectionChangeResult FindDirectionChange(List<CacheBucket> dataOrderedByStamp)
        {
            return FindCommandDirectionChange(
                _cursor.SearchingForPeak ? IsDescending : IsAscending,
                dataOrderedByStamp,
                _commandChannelIndex,
                _cursor.Value,
                _cursor.Location);
        }

        /// <summary>
        /// Closes the cycle at the midpoint between the opposite turning point and the current one,
        /// then moves the lower bound to the row after that midpoint. Only buckets before the old
        /// lower bound's bucket are dropped, so that bucket and everything after it stay cached.
        /// </summary>
        private CycleAnalysisResults EmitCycle(CacheLocation currentLocation)
        {
            var upperBound = _bounds.GetOppositeType(_cursor.SearchingForPeak)!.Value;
            var (endingLocation, nextUpperBound) = PartitionRange(upperBound, currentLocation);
            var currentLowerBound = _bounds.LowerBound;
            var emitted = FindPeakValleyDataInCycle(_controlChannelIndex, currentLowerBound, endingLocation);

            var oldLowerBoundBucketId = _bounds.LowerBound.BucketId;
            _bounds.LowerBound = nextUpperBound;
            ClearSurpassedData(oldLowerBoundBucketId);

            return emitted;
        }

        /// <summary>
        /// Closes the trailing partial cycle from the lower bound to the last examined row and ends
        /// the run. Only Clear restarts it, because a Finished phase stops all further steps.
        /// </summary>
        private CycleAnalysisResults EmitFinalCycle(CacheLocation endLocation)
        {
            var currentLowerBound = _bounds.LowerBound;
            var emitted = FindPeakValleyDataInCycle(
                _controlChannelIndex,
                currentLowerBound,
                endLocation);

            _phase = PeakValleyAlgorithmStep.Finished;
            _cachedData.Clear();
            _totalCachedChunks = 0;

            return emitted;
        }

        /// <summary>
        /// Returns the last sample before the direction change, which is the turning point itself.
        /// Example seeking a peak from MinValue over 1, 3, 5, 4: the values 1, 3 and 5 each become
        /// the running value, then 4 is below 5, so Found is true at the row of 5 with value 5. If
        /// no change occurs, the last row scanned and its value come back with Found false.
        /// </summary>
        private static DirectionChangeResult FindCommandDirectionChange(
            Func<double, double, bool> directionChanged,
            List<CacheBucket> dataOrderedByStamp,
            int commandChannelIndex,
            double lastValue,
            CacheLocation lastLocation)
        {
            var section = lastLocation.Section;
            var row = lastLocation.Row;
            var stamp = lastLocation.Stamp;
            var bucketId = lastLocation.BucketId;
            var lastSection = section;
            var lastRow = row;

            for (var idx = 0; idx < dataOrderedByStamp.Count; idx++)
            {
                var kv = dataOrderedByStamp[idx];

                var b = section;
                for (; b < kv.Sections.Count; b++)
                {
                    var channel = kv.Sections[b].Data[commandChannelIndex];
                    // The first row scanned is the saved row itself. Its value normally equals the
                    // saved value, so with strict comparisons it cannot trigger a turn, and a
                    // resumed scan does not report the previous turning point again.
                    var i = row;
                    for (; i < channel.Count; i++)
                    {
                        var next = channel[i];
                        if (directionChanged(next, lastValue))
                        {
                            return new DirectionChangeResult(true, lastValue, new CacheLocation(stamp, bucketId, lastSection, lastRow));
                        }

                        lastValue = next;
                        stamp = kv.Stamp;
                        bucketId = kv.BucketId;
                        lastSection = b;
                        lastRow = i;
                    }

                    // Only the first section visited starts part-way through; later sections start
                    // at row 0, and section resets to 0 for every later bucket.
                    row = 0;
                }

                section = 0;
            }

            return new DirectionChangeResult(false, lastValue, new CacheLocation(stamp, bucketId, lastSection, lastRow));
        }
        
        /// <summary>
        /// Yields the bucket with the given id and every bucket after it. If that id is no longer
        /// cached, nothing is yielded and the search reports no change.
        /// </summary>
        private IEnumerable<CacheBucket> FindNextSequence(int nextBucketId)
        {
            var node = _cachedData.First;

            while (node is not null && node.Value.BucketId != nextBucketId)
            {
                node = node.Next;
            }

            while (node is not null)
            {
                yield return node.Value;
                node = node.Next;
            }
        }
        
        /// <summary>
        /// Yields buckets from the lower id through the upper id inclusive. If the upper id never
        /// appears, it runs to the end of the list.
        /// </summary>
        private IEnumerable<CacheBucket> TakeInclusiveRange(int lowerBoundBucketId, int upperBoundBucketId)
        {
            var node = _cachedData.First;
            while (node is not null && node.Value.BucketId != lowerBoundBucketId)
            {
                node = node.Next;
            }

            while (node is not null)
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
        /// Removes buckets from the front until it reaches the one with the given id, which stays
        /// along with all later buckets. If the id is absent, the whole list is emptied.
        /// </summary>
        private void ClearSurpassedData(int lowerBoundBucketId)
        {
            var node = _cachedData.First;
            while (node is not null)
            {
                if (node.Value.BucketId == lowerBoundBucketId)
                {
                    return;
                }

                var next = node.Next;
                _cachedData.Remove(node);
                node = next;
            }
        }

        /// <summary>
        /// Recomputes the chunk total after trimming, because ClearSurpassedData removes buckets
        /// without adjusting the counter.
        /// </summary>
        private void RecountCachedChunks()
        {
            var count = 0;
            for (var node = _cachedData.First; node is not null; node = node.Next)
            {
                count += node.Value.Sections.Count;
            }

            _totalCachedChunks = count;
        }

        private CycleAnalysisResults FindPeakValleyDataInCycle(
            int controlChannelIndex,
            CacheLocation lowerBound,
            CacheLocation upperBound)
        {
            return FindPvInRange(
                _testSetup.Channels,
                lowerBound,
                upperBound,
                _testSetup.Header.ScanInterval,
                controlChannelIndex);
        }

        /// <summary>
        /// Builds one cycle result. pvData holds the start time at index 0 followed by one pair per
        /// channel, and rawData holds the matching raw readings in pairs without the leading slot.
        /// With three channels, pvData has 7 entries and rawData has 6.
        /// </summary>
        private CycleAnalysisResults FindPvInRange(
            List<DataChannel> channels,
            CacheLocation lowerBound,
            CacheLocation upperBound,
            double scanInterval,
            int controlChannelIndex)
        {
            var cachedRange = TakeInclusiveRange(lowerBound.BucketId, upperBound.BucketId).ToList();

            var cycleChannelsCount = channels.Count;
            var cycleStart = cachedRange[0].Sections[lowerBound.Section].ExperimentTime[lowerBound.Row];
            var stamp = TimeToTimeStamp(cycleStart, scanInterval);

            var pvData = new double[1 + 2 * cycleChannelsCount];
            var rawData = new int[2 * cycleChannelsCount];
            pvData[0] = cycleStart;
            // Per-channel records of where the extremes fall, filled in during the scan.
            var channelPvPoints = Enumerable
                .Range(0, cycleChannelsCount)
                .Aggregate(
                    new Dictionary<int, PeakValleyStats>(cycleChannelsCount),
                    (dict, i) =>
                    {
                        dict.Add(i, new PeakValleyStats());
                        return dict;
                    });

            FindChannelPeaksAndValleys(
                cachedRange,
                lowerBound,
                upperBound,
                cycleChannelsCount,
                pvData,
                rawData,
                channelPvPoints);

            // Cycle numbers start at zero, and again after Clear.
            var emittedCycleNo = _cycleCount;
            _cycleCount++;
            return new CycleAnalysisResults((pvData, stamp, rawData), emittedCycleNo);
        }

        /// <summary>
        /// Scans every channel over the same inclusive range. For each channel it writes the
        /// maximum into the first slot of its pair and the minimum into the second, with the raw
        /// readings at those rows in rawData. Strict comparisons keep the earliest row on ties.
        /// Returns the row count of the last channel scanned.
        /// </summary>
        private int FindChannelPeaksAndValleys(
            List<CacheBucket> cachedRange,
            CacheLocation lowerBound,
            CacheLocation upperBound,
            int channelCount,
            double[] pvData,
            int[] rawData,
            Dictionary<int, PeakValleyStats> channelPvPoints)
        {
            var durationInScanIntervals = 0;
            for (var i = 0; i < channelCount; i++)
            {
                var channelCycleDuration = 0;
                var sectionStart = lowerBound.Section;
                var rowStart = lowerBound.Row;
                // If the range held no rows, these starting values would be written out unchanged.
                var min = int.MaxValue;
                var max = int.MinValue;
                var minValue = double.MaxValue;
                var maxValue = double.MinValue;
                
                foreach (var bucket in cachedRange)
                {
                    // Sections and rows stop at the upper bound only inside its own bucket and
                    // section; everywhere else they run to the end.
                    var sectionEnd = bucket.BucketId == upperBound.BucketId ? upperBound.Section : bucket.Sections.Count - 1;
                    for (var section = sectionStart; section <= sectionEnd; section++)
                    {
                        var rawDataChannel = bucket.Sections[section].Data[i];
                        var rowEnd = bucket.BucketId == upperBound.BucketId && section == upperBound.Section 
                            ? upperBound.Row 
                            : rawDataChannel.Count - 1;

                        for (var j = rowStart; j <= rowEnd; j++)
                        {
                            var value = rawDataChannel[j];
                            if (value < minValue)
                            {
                                minValue = value;
                                min = bucket.Sections[section].RawData[i][j];
                                channelPvPoints[i].Valley.CyclePosition = channelCycleDuration;
                                channelPvPoints[i].Valley.Stamp = bucket.Stamp;
                                channelPvPoints[i].Valley.Section = section;
                                channelPvPoints[i].Valley.Row = j;
                            }

                            if (value > maxValue)
                            {
                                maxValue = value;
                                max = bucket.Sections[section].RawData[i][j];
                                channelPvPoints[i].Peak.CyclePosition = channelCycleDuration;
                                channelPvPoints[i].Peak.Stamp = bucket.Stamp;
                                channelPvPoints[i].Peak.Section = section;
                                channelPvPoints[i].Peak.Row = j;
                            }

                            channelCycleDuration++;
                        }
                        // Only the first section of the range starts at the lower bound's row.
                        rowStart = 0;
                    }
                    sectionStart = 0;
                }

                var valleyDataIndex = 1 + (2 * i);
                var peakIndex = valleyDataIndex + 1;
                pvData[valleyDataIndex] = maxValue;
                pvData[peakIndex] = minValue;
                rawData[valleyDataIndex - 1] = max;
                rawData[peakIndex - 1] = min;
                durationInScanIntervals = channelCycleDuration;
            }
        
            return durationInScanIntervals;
        }

        /// <summary>
        /// Example: a time of 2.5 with a 0.01 interval gives 250. Math.Round defaults to rounding
        /// halves to even, so an exact half goes to the even count.
        /// </summary>
        private static long TimeToTimeStamp(double time, double scanInterval) => (long)Math.Round(time / scanInterval);

        /// <summary>
        /// Splits the stretch from the opposite turning point to the current one at its middle row.
        /// The first location returned ends the emitted cycle, and the second, one row later,
        /// starts the next cycle.
        /// </summary>
        private (CacheLocation current, CacheLocation next) PartitionRange(CacheLocation lowerBound, CacheLocation upperBound)
        {
            var data = TakeInclusiveRange(lowerBound.BucketId, upperBound.BucketId).ToList();
            var rowCount = CountRows(lowerBound, upperBound, data);

            var upperBoundLocation = FindUpperBound(lowerBound, data, rowCount);
            var next = FindNextBound(data, upperBoundLocation);

            return (upperBoundLocation, next);
        }

        /// <summary>
        /// Returns the id and stamp of the bucket that follows current in the cache. If there is
        /// none, current's own id is kept with the given stamp.
        /// </summary>
        private (int bucketId, int stamp) LocateNext(CacheBucket current, int stamp)
        {
            var segments = _cachedData.Select(kv => (kv.BucketId, kv.Stamp)).ToList();
            var index = segments.FindIndex(b => b.BucketId == current.BucketId);
            if (index < 0 || index + 1 >= segments.Count)
            {
                return (current.BucketId, stamp);
            }

            return segments[index + 1];
        }

        /// <summary>
        /// Advances one row past the split, moving to the next section when the row runs off the
        /// end and to the next bucket when the sections run out. When the counted range has at
        /// least two rows, the split lies before the current turning point, so a following row
        /// exists in the cached range.
        /// </summary>
        private CacheLocation FindNextBound(List<CacheBucket> data, CacheLocation upperBoundLocation)
        {
            var currentSection = data.First(kv => kv.BucketId == upperBoundLocation.BucketId);
            var currentRows = currentSection.Sections[upperBoundLocation.Section];

            var stamp = upperBoundLocation.Stamp;
            var nextBoundBucketId = upperBoundLocation.BucketId;
            var nextSection = upperBoundLocation.Section;
            var nextRow = upperBoundLocation.Row + 1;

            if (nextRow >= currentRows.ExperimentTime.Count)
            {
                nextRow = 0;
                nextSection++;
            }

            if (nextSection >= currentSection.Sections.Count)
            {
                nextSection = 0;
                (nextBoundBucketId, stamp) = LocateNext(currentSection, stamp);
            }

            return new (stamp, nextBoundBucketId, nextSection, nextRow);
        }

        /// <summary>
        /// Walks (rowCount - 1) / 2 rows forward from the lower bound, carrying the remainder
        /// across sections and buckets. Example: the lower bound is at row 8 of a bucket's only
        /// section of 10 rows, and 5 rows in all end at row 2 of the next bucket. Half is 2, but
        /// the first section offers only rows 8 and 9, so half drops to 0. The result is row 0 of
        /// the next bucket, the third of the five rows. An even count picks the earlier of the two
        /// middle rows.
        /// </summary>
        private static CacheLocation FindUpperBound(CacheLocation lowerBound, List<CacheBucket> data, int rowCount)
        {
            var half = (rowCount-1) / 2;


            var upperBoundStamp = lowerBound.Stamp;
            var upperBoundBucketId = lowerBound.BucketId;
            var upperSection = lowerBound.Section;
            var upperRow = lowerBound.Row;

            var foundEnd = false;
            for (var idxPower = 0; idxPower < data.Count && half >= 0; idxPower++)
            {
                upperBoundBucketId = data[idxPower].BucketId;
                upperBoundStamp = data[idxPower].Stamp;

                var sections = data[idxPower].Sections;
                for (; upperSection < sections.Count && half >= 0; upperSection++)
                {
                    var currentRows = sections[upperSection].ExperimentTime.Count - upperRow;
                    if (half < currentRows)
                    {
                        upperRow += half;
                        half = 0;
                        foundEnd = true;
                        break;
                    }

                    half -= currentRows;
                    upperRow = 0;
                }
                if(foundEnd)
                {
                    break;
                }
                upperSection = 0;
            }

            return new CacheLocation(upperBoundStamp, upperBoundBucketId, upperSection, upperRow);
        }

        /// <summary>
        /// Counts rows from the lower bound through the upper bound inclusive. The last bucket in
        /// data stops at the upper bound's section and row, while the others run to their end. For
        /// the example above: 10 - 8 = 2 rows, then 2 - 0 + 1 = 3, for a total of 5.
        /// </summary>
        private int CountRows(
            CacheLocation lowerBound,
            CacheLocation upperBound,
            List<CacheBucket> data)
        {
            var rowsIn = 0;
            var lowerSection = lowerBound.Section;
            var lowerRow = lowerBound.Row;

            var upperBoundBucketId = upperBound.BucketId;
            var upperSection = upperBound.Section;
            var upperRow = upperBound.Row;
            
            var lastIndex = data.Count - 1;

            for (var idx = 0; idx <= lastIndex; idx++)
            {
                var kv = data[idx];
                var lastSectionIdx = idx != lastIndex ? kv.Sections.Count - 1 : upperSection;
                for (var section = lowerSection; section <= lastSectionIdx; section++)
                {
                    if (kv.BucketId == upperBoundBucketId && section == upperSection)
                    {
                        rowsIn += upperRow - lowerRow + 1;
                    }
                    else
                    {
                        rowsIn += kv.Sections[section].ExperimentTime.Count - lowerRow;
                    }
                    lowerRow = 0;
                } 
                lowerSection = 0;
            }

            return rowsIn;
        }

        /// <summary>
        /// Returns the first channel whose name starts with "Axial cmd", ignoring case. This is the
        /// channel scanned for turning points.
        /// </summary>
        private static int FindAxialCmdChannel(IPvSetupData testSetup)
        {
            var channels = testSetup.Channels;
            for (var i = 0; i < testSetup.Channels.Count; i++)
            {
                if (channels[i].Name.StartsWith("Axial cmd", StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }

            throw new ArgumentException("testSetup must have a channel called Axial cmd.");
        }

        /// <summary>
        /// Returns the position of the first mover whose name starts with "Axial", ignoring case.
        /// That position selects the cycle count used as the bucket stamp. A missing header or
        /// mover list also throws ArgumentException.
        /// </summary>
        private static int FindAxialMoverIndex(IPvSetupData testSetup)
        {
            var movers = testSetup.Header?.Movers;
            if (movers is null)
            {
                throw new ArgumentException("testSetup.Header.Movers must be populated.");
            }

            for (var i = 0; i < movers.Count; i++)
            {
                if (movers[i] is not null && movers[i].StartsWith("Axial", StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }

            throw new ArgumentException("testSetup.Header.Movers must include a mover starting with \"Axial\".");
        }

        /// <summary>
        /// Per-channel locations of the highest and lowest samples found in the cycle.
        /// </summary>
        private class PeakValleyStats
        {
            public PeakOrValleyIndex Peak { get; set; } = new PeakOrValleyIndex();
            public PeakOrValleyIndex Valley { get; set; } = new PeakOrValleyIndex();
        }

        private class PeakOrValleyIndex
        {
            /// <summary>
            /// Number of rows from the start of the cycle to that sample.
            /// </summary>
            public int CyclePosition { get; set; }
            public int Stamp { get; set; }
            public int Section { get; set; }
            public int Row { get; set; }
        }
    }
}
