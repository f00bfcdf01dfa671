/*
 * Builds EsgData from header, scan info, time stamp and cycle count, and data blocks, handling
 * each in the order given; the header must precede the scan info, and both must precede any data.
 * Data arrives either in single blocks or as a begin block followed by partial blocks whose byte
 * total must reach the length declared by the begin block. Each time stamp block sets the start
 * time for the points that follow and buffers per-mover cycle counts, which are repeated once per
 * point of the next data. All values are scaled by their channel's conversion factor. After
 * collecting, the lists are replaced for a new read, while the header, scan info and first time
 * stamp are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files
{
    public class ScoFileReader : IEsgFileBuilder
    {
        private Header _header;
        private ScanInfo _scanInfo;
        
        /// <summary>
        /// -1 marks that no time stamp has been seen yet; while both stay -1 the start time is 0.
        /// </summary>
        private long _firstTimeStamp = -1;
        private long _currentTimeStamp = -1;


        private List<List<double>> _experimentData = new List<List<double>>();
        private List<double> _experimentTime = new List<double>();
        /// <summary>
        /// Pairs of 1-based mover index and cycle count from the latest time stamp block; each
        /// point of the following data gets these counts.
        /// </summary>
        private List<(int moverIndex, uint cycleCount)> _bufferedCycles = new List<(int moverIndex, uint cycleCount)>();
        /// <summary>
        /// One list per header mover, filled with one cycle count per data point while counts are
        /// buffered.
        /// </summary>
        private List<List<double>> _cycleCounts = new List<List<double>>();

        private List<DataChannel> _channels = new List<DataChannel>();

        // Required to be stored temporarily when reading data blocks marked "partial" - 
        // in other words, the data were too big for one block to fit in.
        private int? _totalBlockLength;
        /// <summary>
        /// Bytes of the current sequence read so far; the sequence ends when this equals
        /// _totalBlockLength.
        /// </summary>
        private int? _totalBytesProcessed;
        /// <summary>
        /// Points appended so far in the sequence, used as the starting offset for the next piece's
        /// time values.
        /// </summary>
        private int? _totalPointsProcessed;
        /// <summary>
        /// Created at the begin block and kept for the rest of the sequence, so all of its pieces
        /// go through one reader.
        /// </summary>
        private PartialDataReaderTimedData _partialReader;

        public EsgData ReadData(IEnumerable<EsgDataBlock> blocks)
        {
            foreach (var block in FilterBlocks(blocks))
            {
                switch (block.BlockType)
                {
                    case EsgBlockType.Hdr:
                        ReadHeader(block);
                        break;

                    case EsgBlockType.Sco_Scan_Info:
                    case EsgBlockType.Timed_Scan_Info:
                        ReadScanInfo(block);
                        break;

                    case EsgBlockType.Time_Stamp_Cycle_Counts:
                        ReadTimeStampCycleCounts(block);
                        break;

                    case EsgBlockType.Data:
                    case EsgBlockType.Timed_Dacq:
                        ReadChannelData(block);
                        break;

                    case EsgBlockType.Data_Block_Begin:
                        BeginReadingChannelData(block);
                        break;

                    case EsgBlockType.Data_Block_Partial:
                        ContinueReadingPartialChannelData(block);
                        break;

                    default:
                        throw new InvalidOperationException(
                            $"Unexpected block type: {block.BlockType} at {block.Offset}");
                }
            }

            // CollectData passes these list instances to the result; ClearData swaps in new lists,
            // so a later read does not alter the returned data.
            var data = CollectData();
            ClearData();
            return data;
        }

        private EsgData CollectData()
        {
            return new EsgData
            {
                Channels = _channels.ToList(),
                Data = _experimentData, 
                ExperimentTime = _experimentTime,
                Movers = _header.Movers.ToList(),
                CycleCounts = _cycleCounts
            };
        }

        private void BeginReadingChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckBeginReadingStatePrerequisites();

            // TotalContentLength is the byte length of the whole sequence; reading stops, and the
            // state resets, only when the counted bytes match it exactly.
            _totalBlockLength = block.TotalContentLength;
            _totalPointsProcessed = 0;
            _totalBytesProcessed = 0;

            _partialReader = new PartialDataReaderTimedData(_scanInfo.ChannelCount);
            var data = _partialReader.ReadData(block.Data);

            if (data != null)
            {
                // The reader may return null when the bytes so far hold no complete point; then
                // the point counter does not move.
                GatherPartialData(data, _totalPointsProcessed.Value);
                // This piece's point count is added so the next piece's time values continue from
                // here.
                _totalPointsProcessed += data.DataColumns.First().Count;
            }

            // Every byte handed to the reader is counted, whether or not it produced data yet.
            _totalBytesProcessed += block.Data.Length;

            // A begin block can hold the whole sequence, in which case the read finishes straight
            // away.
            if (_totalBytesProcessed == _totalBlockLength)
            {
                FinishPartialRead();
            }
        }

        private void ContinueReadingPartialChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckContinueReadingStatePrerequisuites();

            TimedData data;
            // Example: with a total of 1000 bytes, 600 already processed and a 500-byte block,
            // 1100 exceeds 1000 and this throws before any bytes are read.
            if (block.Data.Length + _totalBytesProcessed > _totalBlockLength)
            {
                throw new Exception(
                    $"Partial data read error: block length {block.Data.Length} and previously processed bytes {_totalBytesProcessed} exceed given total block length {_totalBlockLength}");
            }

            data = _partialReader.ReadData(block.Data);

            if (data != null)
            {
                GatherPartialData(data, _totalPointsProcessed.Value);
                _totalPointsProcessed += data.DataColumns.First().Count;
            }

            _totalBytesProcessed += block.Data.Length;

            if (_totalBytesProcessed == _totalBlockLength)
            {
                FinishPartialRead();
            }
        }

        private void FinishPartialRead()
        {
            // Setting these back to null lets the next begin block pass
            // CheckBeginReadingStatePrerequisites and makes a stray partial block fail
            // CheckContinueReadingStatePrerequisuites.
            _totalBlockLength = default(int?);
            _totalBytesProcessed = default(int?);
            _totalPointsProcessed = default(int?);
            _partialReader = default(PartialDataReaderTimedData);

            // Buffered cycles last for the whole partial sequence, since GatherPartialData never
            // clears them; they are dropped only here.
            _bufferedCycles.Clear();
        }

        private void GatherPartialData(TimedData data, int startingPoint)
        {
            // Example: a first tick of 1000, a current tick of 1005 and a ScanInterval of 2 give a
            // start time of 10 for this sequence.
            var startTime = (_currentTimeStamp - _firstTimeStamp) * _header.ScanInterval;
            var timePerPoint = _scanInfo.ScanTime / _scanInfo.PointsPerScan;
            // Points are numbered from startingPoint, so times continue across pieces: with 2 per
            // point and 3 points already gathered, the next piece starts at startTime + 6.
            var timeSeries = Enumerable
                .Range(startingPoint, data.DataColumns.First().Count)
                .Select(p => startTime + p * timePerPoint);

            _experimentTime.AddRange(timeSeries);

            foreach (var cycleCounter in _bufferedCycles)
            {
                // "cycleCounter" is a tuple with indices 1-indexed => 1 == Mover 0, 2 == Mover 1, etc.
                var moverIndex = cycleCounter.moverIndex;
                var cycle = cycleCounter.cycleCount;
                for (var i = 0; i < data.DataColumns.First().Count; i++)
                {
                    _cycleCounts[moverIndex - 1].Add(cycle);
                }
            }
            
            for (var i = 0; i < _scanInfo.ChannelCount; i++)
            {
                var scanChannel = _scanInfo.ScanChannels[i];
                var existingDataset = _experimentData[i];
                var nextDataset = data.DataColumns[i];
                // Each stored value is the raw reading times its scan channel's conversion factor.
                existingDataset.AddRange(nextDataset.Select(d => d * scanChannel.ConversionFactor));
            }
        }

        private void CheckChannelDataPrerequisites()
        {
            if (_scanInfo == null)
            {
                throw new Exception($"Scan info missing while reading channel data.");
            }

            if (_header == null)
            {
                throw new Exception($"Header info missing while reading channel data.");
            }
        }

        private void CheckBeginReadingStatePrerequisites()
        {
            // These checks make a begin block throw if it arrives before the previous sequence
            // reached its declared length.
            if (_totalBlockLength.HasValue)
            {
                throw new Exception(
                    "Total block length is already set - it should have been cleared on the completion of the previous partial read sequence.");
            }

            if (_totalPointsProcessed.HasValue)
            {
                throw new Exception(
                    "Total points processed is already set - it should have been cleared on the completion of the previous partial read sequence.");
            }

            if (_partialReader != null)
            {
                throw new Exception(
                    "Found instantiated partial block reader - it should have been cleared on the completion of the previous partial read sequence.");
            }
        }

        private void CheckContinueReadingStatePrerequisuites()
        {
            if (!_totalBlockLength.HasValue)
            {
                throw new Exception(
                    "Total block length is not set - it should have been set at the beginning of this partial read sequence.");
            }

            if (!_totalPointsProcessed.HasValue)
            {
                throw new Exception(
                    "Total points processed is not set - it should have been set at the beginning of this partial read sequence.");
            }

            if (_partialReader == null)
            {
                throw new Exception(
                    "Found uninstantiated partial block reader - it should have been instantiated at the beginning of this partial read sequence.");
            }
        }

        private void ClearData()
        {
            // The header, scan info and both time stamps are kept, so a later call starts with
            // channel and mover lists sized as before and measures time from the same first time
            // stamp.
            _experimentData = new List<List<double>>(_scanInfo.ChannelCount);
            for (var i = 0; i < _scanInfo.ChannelCount; i++)
            {
                _experimentData.Add(new List<double>());
            }

            _cycleCounts = new List<List<double>>();
            for (var i = 0; i < _header.Movers.Count; i++)
            {
                _cycleCounts.Add(new List<double>());
            }

            _experimentTime = new List<double>();
        }

        private void ReadChannelData(EsgDataBlock block)
        {
            if (_scanInfo == null)
            {
                throw new Exception($"Scan info missing while reading channel data.");
            }

            if (_header == null)
            {
                throw new Exception($"Header info missing while reading channel data.");
            }

            var data = new TimedDataReader(block, _scanInfo.ChannelCount).ReadData();
            // Each column holds one channel's points; the first column's count sets how many time
            // values and cycle counts are added.
            var pointsToAdd = data.DataColumns.First().Count;

            var startTime = (_currentTimeStamp - _firstTimeStamp) * _header.ScanInterval;
            var timePerPoint = _scanInfo.ScanTime / _scanInfo.PointsPerScan;
            // Unlike the partial path, point numbering restarts at 0 for each block, so a block's
            // times begin at startTime.
            var timeSeries = Enumerable.Range(0, pointsToAdd).Select(p => startTime + p * timePerPoint);

            _experimentTime.AddRange(timeSeries);

            foreach (var cycleCounter in _bufferedCycles)
            {
                // "cycleCounter" is a tuple with indices 1-indexed => 1 == Mover 0, 2 == Mover 1, etc.
                var moverIndex = cycleCounter.moverIndex;
                var cycle = cycleCounter.cycleCount;
                var cycleCounts = _cycleCounts[moverIndex - 1];
                for (var i = 0; i < pointsToAdd; i++)
                {
                    cycleCounts.Add(cycle);
                }
            }

            // Once used, the cycles are dropped, so data blocks after this one get no cycle counts
            // until another time stamp block arrives.
            _bufferedCycles.Clear();

            // "data" contains one dataset per channel.
            // We need one dataset per channel in the final output (e.g. 1 channel, 1 dataset)
            for (var i = 0; i < _scanInfo.ChannelCount; i++)
            {
                var scanChannel = _scanInfo.ScanChannels[i];
                var existingDataset = _experimentData[i]; 
                var nextDataset = data.DataColumns[i];
                existingDataset.AddRange(nextDataset.Select(d => d * scanChannel.ConversionFactor));
            }
        }

        private void ReadHeader(EsgDataBlock block)
        {
            _header = HeaderSerializer.Deserialize(block);
            
            if (_cycleCounts.Count < _header.Movers.Count)
            {
                // i holds the starting count, so the bound does not shrink as lists are added;
                // with 1 list and 3 movers, 2 lists are added.
                for (int i = _cycleCounts.Count, p = 0; p < _header.Movers.Count - i; p++)
                {
                    _cycleCounts.Add(new List<double>());
                }
            }
        }

        private void ReadScanInfo(EsgDataBlock block)
        {
            // Only the first scan info block, of either type, counts; later ones are ignored.
            if (_scanInfo != null)
                return;

            if (_header == null)
            {
                throw new Exception($"Header info missing while reading scan info.");
            }

            _scanInfo = ScanInfoSerializer.Deserialize(block);
            
            var channels = new List<DataChannel>(_scanInfo.ChannelCount);

            for (var i = 0; i < _scanInfo.ChannelCount; i++)
            {
                // ChannelId is 1-based: ChannelId 3 reads ChannelDefinitions[2].
                var channelIdx = _scanInfo.ScanChannels[i].ChannelId - 1;
                var channelDef = _header.ChannelDefinitions[channelIdx];
                channels.Add(new DataChannel
                {
                    Name = channelDef.Name,
                    Unit = channelDef.Unit
                });
            }

            // Existing per-channel lists, such as those recreated by ClearData, are kept; new ones
            // get capacity for one scan.
            if (!_experimentData.Any())
            {
                var data = new List<List<double>>(_scanInfo.ChannelCount);
                for (var i = 0; i < _scanInfo.ChannelCount; i++)
                {
                    data.Add(new List<double>(_scanInfo.PointsPerScan));
                }

                _experimentData = data;
            }

            _channels = channels;
        }

        private void ReadTimeStampCycleCounts(EsgDataBlock block)
        {
            var timeStampAndCycleCount = new TimeStampCycleCountReader(block).ReadTimeStamp();
            // The time stamp is applied before the cycles are buffered; both affect only data read
            // after this block.
            AdvanceTimeStamps(timeStampAndCycleCount.Ticks);
            BufferCycleCounts(timeStampAndCycleCount.Cycles);
        }

        private void AdvanceTimeStamps(long ticks)
        {
            // Only the first time stamp block sets the origin; every later one just moves the
            // current stamp.
            if (_firstTimeStamp == -1)
            {
                _firstTimeStamp = ticks;
            }

            _currentTimeStamp = ticks;
        }

        private void BufferCycleCounts(uint[] cycles)
        {
            _bufferedCycles.Clear();
            for (var i = 0; i < cycles.Length; i++)
            {
                // Stored 1-based: the first element of cycles becomes mover 1. The latest time
                // stamp block replaces any cycles buffered before it.
                _bufferedCycles.Add((i + 1, cycles[i]));
            }
        }

        private IEnumerable<EsgDataBlock> FilterBlocks(IEnumerable<EsgDataBlock> blocks)
        {
            // Other block types are dropped here, so they never reach the switch in ReadData.
            return blocks.Where(b =>
                b.BlockType == EsgBlockType.Hdr ||
                b.BlockType == EsgBlockType.Sco_Scan_Info ||
                b.BlockType == EsgBlockType.Timed_Scan_Info ||
                b.BlockType == EsgBlockType.Time_Stamp_Cycle_Counts ||
                b.BlockType == EsgBlockType.Timed_Dacq ||
                b.BlockType == EsgBlockType.Data ||
                b.BlockType == EsgBlockType.Data_Block_Begin ||
                b.BlockType == EsgBlockType.Data_Block_Partial);
        }
    }
}
