/*
 * Builds an EsgData from a stream of file blocks by dispatching each kept block to a handler that
 * updates this instance's fields, then snapshots and resets the accumulators. The handlers depend
 * on order: Hdr must come before Timed_Scan_Info, and both must come before any channel data.
 * Time_Stamp blocks set the time base for the points that follow, and Count_Stamp blocks buffer
 * cycle counts that are applied to the next data. Channel data arrives either whole in Timed_Dacq
 * or split across a Data_Block_Begin followed by Data_Block_Partial blocks until their byte total
 * is reached. The header, scan info, channels and timestamps outlive each ReadData call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files
{
    public class TdfFileReader : IEsgFileBuilder
    {
        /// <summary>
        /// Replaced by every Hdr block; ReadScanInfo and both channel-data paths throw while it is
        /// null.
        /// </summary>
        private Header _header;
        /// <summary>
        /// Only the first Timed_Scan_Info is kept, and ClearData does not reset it, so later
        /// ReadData calls on this instance reuse it.
        /// </summary>
        private ScanInfo _scanInfo;
        private CalroVex.Rheology.EvmeLio.ElectroForceData.Data.WaveformData _waveFormData;
        private CalroVex.Rheology.EvmeLio.ElectroForceData.Data.DataAcqSetup _dataAcqSetup;
        private CalroVex.Rheology.EvmeLio.ElectroForceData.Data.DataAcqSetupBlockWave _dataAcqSetupBlockWave;

        /// <summary>
        /// These three are null when no split data sequence is open; BeginReadingChannelData sets
        /// them and FinishPartialRead nulls them together.
        /// </summary>
        private int? _totalBlockLength;
        private int? _totalBytesProcessed;
        private int? _totalPointsProcessed;

        /// <summary>
        /// One reader serves a whole split sequence, so whatever it keeps between calls carries
        /// from one partial block to the next.
        /// </summary>
        private PartialDataReaderTimedData _partialReader;
        /// <summary>
        /// Blocks of other types are dropped before dispatch. Each listed type has a case in
        /// ReadData; a type added here without a case makes ReadData throw
        /// InvalidOperationException.
        /// </summary>
        private static readonly HashSet<EsgBlockType> AllowedBlockTypes = new HashSet<EsgBlockType>()
            {
                EsgBlockType.Hdr,
                EsgBlockType.WaveformData,
                EsgBlockType.DataAcqSetup,
                EsgBlockType.DataAcqSetupBlockWave,
                EsgBlockType.Timed_Scan_Info,
                EsgBlockType.Timed_Dacq,
                EsgBlockType.Count_Stamp,
                EsgBlockType.Time_Stamp,
                EsgBlockType.Data_Block_Begin,
                EsgBlockType.Data_Block_Partial
            };

        public EsgData ReadData(IEnumerable<EsgDataBlock> blocks)
        {
            // Where is lazy, so blocks are filtered as the loop pulls them. If a handler throws,
            // ClearData is not reached and the fields keep whatever was read so far.
            var filteredBlocks = FilterBlocks(blocks);

            foreach (var block in filteredBlocks)
            {
                switch (block.BlockType)
                {
                    case EsgBlockType.Hdr:
                        ReadHeader(block);
                        break;
                    case EsgBlockType.Timed_Scan_Info:
                        ReadScanInfo(block);
                        break;
                    case EsgBlockType.Timed_Dacq:
                        ReadChannelData(block);
                        break;
                    case EsgBlockType.Data_Block_Begin:
                        BeginReadingChannelData(block);
                        break;
                    case EsgBlockType.Data_Block_Partial:
                        ContinueReadingPartialChannelData(block);
                        break;
                    case EsgBlockType.WaveformData:
                        ReadWaveformData(block);
                        break;
                    case EsgBlockType.DataAcqSetup:
                        ReadDataAcqSetup(block);
                        break;
                    case EsgBlockType.DataAcqSetupBlockWave:
                        ReadDataAcqSetupBlockWave(block);
                        break;

                    case EsgBlockType.Count_Stamp:
                        ReadCountStamp(block);
                        break;
                    case EsgBlockType.Time_Stamp:
                        AdvanceTimeStamps(block);
                        break;
                    default:
                        throw new InvalidOperationException($"Unexpected block type: {block.BlockType} at {block.Offset}");
                }
            }

            // CollectData hands over the live data, time and cycle-count lists. ClearData then
            // assigns new lists rather than emptying these, so the returned object keeps its
            // contents.
            var data = CollectData();
            ClearData();
            return data;
        }

        private void ReadDataAcqSetupBlockWave(EsgDataBlock block)
        {
            _dataAcqSetupBlockWave = DataAcqSetupBlockWaveReader.Read(block);
        }

        private void ReadDataAcqSetup(EsgDataBlock block)
        {
            _dataAcqSetup = DataAcqSetupReader.Read(block);
        }

        private void ReadWaveformData(EsgDataBlock block)
        {
            _waveFormData = CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers.WaveformDataReader.Read(block);
        }

        /// <summary>
        /// Buffered counts are written once per point into the next channel data. For example,
        /// mover 1 with count 500 and a 10-point block adds ten values of 500 to the first
        /// cycle-count list.
        /// </summary>
        private void ReadCountStamp(EsgDataBlock block)
        {
            (short moverNumber, uint cycleCount) = new CountStampReader(block).ReadCountStamp();
            // A later count for the same mover replaces the one still buffered.
            _bufferedCycleCounts.RemoveAll(c => c.moverNumber == moverNumber);
            _bufferedCycleCounts.Add((moverNumber, cycleCount));
        }

        /// <summary>
        /// Channels and movers are copied with ToList, and Movers is null when no header has been
        /// read.
        /// </summary>
        private EsgData CollectData()
        {
            var result = new EsgData
            {
                Channels = _channels.ToList(),
                Data = _experimentData,
                Movers = _header?.Movers.ToList(),
                ExperimentTime = _experimentTime,
                CycleCounts = _cycleCounts,
                WaveformData = _waveFormData,
                DataAcqSetup = _dataAcqSetup,
                DataAcqSetupBlockWave = _dataAcqSetupBlockWave,
            };
            return result;
        }

        /// <summary>
        /// A new inner list is created per scan channel and per header mover, but only when the
        /// scan info or the movers are known; the time list is always replaced.
        /// </summary>
        private void ClearData()
        {
            if (_scanInfo != null)
            {
                _experimentData = new List<List<double>>(_scanInfo.ChannelCount);

                for (int i = 0; i < _scanInfo.ChannelCount; i++)
                {
                    _experimentData.Add(new List<double>());
                }
            }

            if (_header?.Movers != null)
            {
                _cycleCounts = new List<List<double>>();

                for (int i = 0; i < _header.Movers.Count; i++)
                {
                    _cycleCounts.Add(new List<double>());
                }
            }

            _experimentTime = new List<double>();
        }

        /// <summary>
        /// Opens a split sequence: the block's TotalContentLength becomes the byte total that all
        /// its parts must reach, and the begin block's own bytes count toward it.
        /// </summary>
        private void BeginReadingChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckBeginReadingStatePrerequisites();

            int totalDataChannels = _scanInfo.ChannelCount;

            _totalBlockLength = block.TotalContentLength;
            _totalPointsProcessed = 0;
            _totalBytesProcessed = 0;

            // A fresh reader is created for each sequence, sized by the scan channel count.
            _partialReader = new PartialDataReaderTimedData(totalDataChannels);
            TimedData data = _partialReader.ReadData(block.Data);

            // A null result gathers nothing and leaves the byte and point counts unchanged.
            if (data != null)
            {
                GatherPartialData(data, _totalPointsProcessed.Value);
                // The point count advances so that the next part's times continue from here
                // instead of restarting at zero.
                _totalPointsProcessed += data.DataColumns.First().Count;
                _totalBytesProcessed += block.Data.Length;
            }
        }

        /// <summary>
        /// Continues an open sequence and throws if no Data_Block_Begin has opened one.
        /// </summary>
        private void ContinueReadingPartialChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckContinueReadingStatePrerequisuites();

            // Rejects a part that would overrun the total. With a total of 1000 and 800 bytes
            // already read, a 300-byte part gives 1100 and throws, while a 200-byte part reaches
            // exactly 1000 and completes the sequence.
            if (block.Data.Length + _totalBytesProcessed > _totalBlockLength)
            {
                throw new Exception($"Partial data read error: block length {block.Data.Length} and previously processed bytes {_totalBytesProcessed} exceed given total block length {_totalBlockLength}");
            }

            TimedData data = _partialReader.ReadData(block.Data);

            if (data != null)
            {
                GatherPartialData(data, _totalPointsProcessed.Value);
                _totalPointsProcessed += data.DataColumns.First().Count;
                _totalBytesProcessed += block.Data.Length;

                // Only an exact match closes the sequence, and a null read result skips this
                // check.
                if (_totalBytesProcessed == _totalBlockLength)
                {
                    FinishPartialRead();
                }
            }
        }

        /// <summary>
        /// Clearing these fields lets the next Data_Block_Begin pass its state checks. Buffered
        /// cycle counts are dropped only here, so during a split sequence they apply to every part.
        /// </summary>
        private void FinishPartialRead()
        {
            _totalBlockLength = null;
            _totalBytesProcessed = null;
            _totalPointsProcessed = null;
            _partialReader = null;
            _bufferedCycleCounts.Clear();
        }

        private void GatherPartialData(TimedData data, int startingPoint)
        {
            // The start time is the ticks since the first time stamp multiplied by the header's
            // scan interval. If no time stamp has been read, both fields are -1 and the start time
            // is 0.
            double startTime = (_currentTimeStamp - _firstTimeStamp) * _header.ScanInterval;
            double timePerPoint = _scanInfo.ScanTime / _scanInfo.PointsPerScan;

            // Point p gets startTime + p × timePerPoint. With startTime 1.5, ScanTime 4,
            // PointsPerScan 2 and startingPoint 8, three points get 17.5, 19.5 and 21.5.
            _experimentTime.AddRange(Enumerable.Range(startingPoint, data.DataColumns.First().Count).Select(p => startTime + p * timePerPoint));

            foreach (var (moverNumber, cycleCount) in _bufferedCycleCounts)
            {
                for (int point = 0; point < data.DataColumns.First().Count; point++)
                {
                    // Mover numbers are 1-based; a number of 0, or one above the header's mover
                    // count, indexes outside the list and throws.
                    _cycleCounts[moverNumber - 1].Add(cycleCount);
                }
            }

            // Column i is scaled by scan channel i's conversion factor, so column order must match
            // scan channel order; a raw 250 with factor 0.01 stores 2.5.
            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                var scanChannel = _scanInfo.ScanChannels[i];
                var experimentData = _experimentData[i];
                var partialData = data.DataColumns[i];

                experimentData.AddRange(partialData.Select(d => d * scanChannel.ConversionFactor));
            }
        }

        /// <summary>
        /// Both channel-data paths need the scan info for channel count and scaling, and the header
        /// for the scan interval.
        /// </summary>
        private void CheckChannelDataPrerequisites()
        {
            if (_scanInfo == null)
            {
                throw new Exception("Scan info missing while reading channel data.");
            }

            if (_header == null)
            {
                throw new Exception("Header info missing while reading channel data.");
            }
        }

        /// <summary>
        /// Throws if a Data_Block_Begin arrives while an earlier split sequence is still open.
        /// </summary>
        private void CheckBeginReadingStatePrerequisites()
        {
            if (_totalBlockLength.HasValue)
            {
                throw new Exception("Total block length is already set - it should have been cleared on the completion of the previous partial read sequence.");
            }

            if (_totalPointsProcessed != null)
            {
                throw new Exception("Total points processed is already set - it should have been cleared on the completion of the previous partial read sequence.");
            }

            if (_partialReader != null)
            {
                throw new Exception("Found instantiated partial block reader - it should have been cleared on the completion of the previous partial read sequence.");
            }
        }

        /// <summary>
        /// Throws if a Data_Block_Partial arrives with no open sequence.
        /// </summary>
        private void CheckContinueReadingStatePrerequisuites()
        {
            if (_totalBlockLength == null)
            {
                throw new Exception("Total block length is not set - it should have been set at the beginning of this partial read sequence.");
            }

            if (_totalPointsProcessed == null)
            {
                throw new Exception("Total points processed is not set - it should have been set at the beginning of this partial read sequence.");
            }

            if (_partialReader == null)
            {
                throw new Exception("Found uninstantiated partial block reader - it should have been instantiated at the beginning of this partial read sequence.");
            }
        }

        /// <summary>
        /// Reads a complete data block in one step, numbering its points from 0 so that its times
        /// start at the current time stamp's start time.
        /// </summary>
        private void ReadChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();

            int totalDataChannels = _scanInfo.ChannelCount;

            TimedData data = new TimedDataReader(block, totalDataChannels).ReadData();

            double startTime = (_currentTimeStamp - _firstTimeStamp) * _header.ScanInterval;
            double timePerPoint = _scanInfo.ScanTime / _scanInfo.PointsPerScan;

            // First throws InvalidOperationException if the result has no columns.
            _experimentTime.AddRange(Enumerable.Range(0, data.DataColumns.First().Count).Select(p => startTime + p * timePerPoint));

            foreach (var (moverNumber, cycleCount) in _bufferedCycleCounts)
            {
                for (int point = 0; point < data.DataColumns.First().Count; point++)
                {
                    _cycleCounts[moverNumber - 1].Add(cycleCount);
                }
            }
            // Unlike the split path, buffered counts are consumed by this single block.
            _bufferedCycleCounts.Clear();

            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                var scanChannel = _scanInfo.ScanChannels[i];
                var experimentData = _experimentData[i];
                var partialData = data.DataColumns[i];

                experimentData.AddRange(partialData.Select(d => d * scanChannel.ConversionFactor));
            }
        }

        private void ReadHeader(EsgDataBlock block)
        {
            _header = HeaderSerializer.Deserialize(block);

            // The cycle-count lists only grow: with 2 lists, a 3-mover header adds one, while a
            // header with fewer movers leaves the extra lists in place.
            if (_cycleCounts.Count < _header.Movers.Count)
            {
                int existingMovers = _cycleCounts.Count;
                int moversToAdd = _header.Movers.Count - existingMovers;

                for (int i = 0; i < moversToAdd; i++)
                {
                    _cycleCounts.Add(new List<double>());
                }
            }

        }

        private void ReadScanInfo(EsgDataBlock block)
        {
            if (_scanInfo != null)
            {
                //ignoring subsequent scan infos
                return;
            }

            // Requisites
            if (_header == null)
            {
                throw new Exception("Header info missing while reading scan info.");
            }

            _scanInfo = ScanInfoSerializer.Deserialize(block);

            List<DataChannel> channels = new List<DataChannel>(_scanInfo.ChannelCount);
            List<List<double>> experimentData = new List<List<double>>(_scanInfo.ChannelCount);

            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                experimentData.Add(new List<double>());

                // ChannelId is a 1-based index into the header's ChannelDefinitions, so ChannelId
                // 3 reads ChannelDefinitions[2] and the header must define that entry or indexing
                // throws.
                int channelIndex = _scanInfo.ScanChannels[i].ChannelId - 1;
                var channelDefinition = _header.ChannelDefinitions[channelIndex];

                channels.Add(new DataChannel()
                {
                    Name = channelDefinition.Name,
                    Unit = channelDefinition.Unit,
                });
            }

            // Channels and data lists are replaced together, so each data list index matches its
            // channel.
            _channels = channels;
            _experimentData = experimentData;

        }

        /// <summary>
        /// The first stamp becomes the fixed zero for all later times. ClearData does not reset it,
        /// so later calls measure from the first stamp this instance ever read.
        /// </summary>
        private void AdvanceTimeStamps(EsgDataBlock block)
        {
            var timestamp = new TimeStampReader(block).ReadTimeStamp();

            if (_firstTimeStamp == -1)
            {
                _firstTimeStamp = timestamp.Ticks;
            }

            _currentTimeStamp = timestamp.Ticks;
        }

        private static IEnumerable<EsgDataBlock> FilterBlocks(IEnumerable<EsgDataBlock> blocks)
        {
            return blocks.Where(b => AllowedBlockTypes.Contains(b.BlockType));
        }

        /// <summary>
        /// -1 marks that no Time_Stamp block has been read yet.
        /// </summary>
        private long _firstTimeStamp = -1;
        private long _currentTimeStamp = -1;

        /// <summary>
        /// Holds one inner list per scan channel, filled with scaled values.
        /// </summary>
        private List<List<double>> _experimentData = new List<List<double>>();
        private List<double> _experimentTime = new List<double>();
        /// <summary>
        /// Holds one inner list per header mover, indexed by mover number minus one, with a cycle
        /// count for each data point.
        /// </summary>
        private List<List<double>> _cycleCounts = new List<List<double>>();

        // Intended for buffering cycle counts when the end of block and block length are misaligned, resulting in a situation where cycle count data is appended to the start of a new block.
        private List<(short moverNumber, uint cycleCount)> _bufferedCycleCounts = new List<(short moverNumber, uint cycleCount)>();
        /// <summary>
        /// Built from the header's channel definitions in scan channel order.
        /// </summary>
        private List<DataChannel> _channels = new List<DataChannel>();
    }
}
