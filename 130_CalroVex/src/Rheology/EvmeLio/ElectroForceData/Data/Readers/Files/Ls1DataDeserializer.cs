/*
 * Turns a sequence of typed data blocks into a stream of Ls1Data records. ReadData filters the
 * blocks, then sends each one to a handler that updates fields shared across the whole read:
 * header, scan info, specimen, test steps, waveform setups and buffered cycle counts. Channel
 * samples build up in per-channel lists, either from a single timed block or from a begin block
 * followed by partial blocks. A record is emitted through CollectData and then ClearData after a
 * complete timed block, after a finished partial sequence, at each step boundary after the first,
 * and once at the end. A header must come before scan info, and both must come before any channel
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers.Files
{
    /// <summary>
    /// Every field keeps its state between blocks and across calls to ReadData, and nothing resets
    /// the fields when a new read starts.
    /// </summary>
    public class Ls1DataDeserializer
    {
        /// <summary>
        /// Stays empty until a FilePath block arrives, so records emitted before that block carry
        /// an empty path.
        /// </summary>
        private string _fileName = string.Empty;
        private readonly List<WaveformData> _waveFormData = new List<WaveformData>();
        private readonly List<BlockSetup> _blockWaveSetupSections = new List<BlockSetup>();
        private readonly List<DataAcqSetupBlockWave> _blockWaveDataAcqSections = new List<DataAcqSetupBlockWave>();
        /// <summary>
        /// Rebuilt lazily by CollectBlockWaveSettings, so records emitted between rebuilds share
        /// this same list instance.
        /// </summary>
        private List<(BlockSetup, DataAcqSetupBlockWave)> _collectedBlockWaveSettings = new List<(BlockSetup, DataAcqSetupBlockWave)>();
        private Header _header;
        private ScanInfo _scanInfo;
        private DataAcqSetup _dataAcqSetup;
        private bool _isBlockWaveform = false;

        private Ls1TestType _testType;

        private Specimen _specimen;
        private MonotonicPreloadStep _preloadStep;
        private MonotonicPrecycleStep _precycleStep;
        private MonotonicTemperatureSoakStep _soakStep;
        private MonotonicTestStep _testStep;

        /// <summary>
        /// Both stamps use -1 to mean that no time stamp has been seen. Until one arrives, the
        /// start offset works out to (-1 - -1) * interval = 0.
        /// </summary>
        private long _firstTimeStamp = -1;
        private long _currentTimeStamp = -1;

        private List<List<double>> _experimentData = new List<List<double>>();
        private List<List<int>> _rawData = new List<List<int>>();
        private List<double> _experimentTime = new List<double>();
        private List<List<double>> _cycleCounts = new List<List<double>>();
        /// <summary>
        /// Each entry holds a 1-based mover index and its latest cycle count, waiting to be spread
        /// over the next channel samples.
        /// </summary>
        private readonly List<(short, uint)> _bufferedCycleCounts = new List<(short, uint)>();
        
        /// <summary>
        /// Stays at -1 until the first Constant block. That block raises it to 0 without emitting a
        /// record.
        /// </summary>
        private int _stepIndex = -1;
        private int _stepId;

        /// <summary>
        /// Stays null unless a FileDataSize block with exactly 8 bytes is read.
        /// </summary>
        private ulong? _estimatedFileSize;

        /// <summary>
        /// These four fields are non-null only while a begin/partial sequence is open. The Check
        /// methods use that to detect blocks arriving out of order.
        /// </summary>
        private int? _totalBlockLength;
        private int? _totalBytesProcessed;
        private int? _totalPointsProcessed;
        private PartialDataReaderTimedData _partialReader;

        private List<DataChannel> _channels = new List<DataChannel>();

        public IEnumerable<Ls1Data> ReadData(IEnumerable<EsgDataBlock> blocks)
        {
            // Block types outside AllowedBlockTypes are dropped here without a word, so they never
            // reach the switch.
            foreach (var block in FilterBlocks(blocks))
            {
                switch (block.BlockType)
                {
                    case EsgBlockType.Hdr:
                        ReadHeader(block);
                        break;
                    case EsgBlockType.Timed_Scan_Info:
                        ReadScanInfo(block);
                        break;
                    case EsgBlockType.Count_Stamp:
                        ReadCountStamp(block);
                        break;
                    case EsgBlockType.Time_Stamp:
                        AdvanceTimeStamps(block);
                        break;
                    case EsgBlockType.Timed_Dacq:
                        ReadChannelData(block);
                        // ClearData puts new list instances in place rather than emptying the old
                        // ones, so the yielded record keeps the samples it was handed.
                        var channelData = CollectData();
                        ClearData();
                        yield return channelData;
                        break;
                    case EsgBlockType.Data_Block_Begin:
                        BeginReadingChannelData(block);
                        // A begin block can carry the whole declared content on its own. In that
                        // case the sequence ends here instead of waiting for partial blocks.
                        if(_totalBytesProcessed == _totalBlockLength)
                        {
                            FinishPartialRead();
                            var beginData = CollectData();
                            ClearData();
                            yield return beginData;
                        }
                        break;
                    case EsgBlockType.Data_Block_Partial:
                        ContinueReadingPartialChannelData(block);
                        // When ContinueReadingPartialChannelData has just completed the sequence,
                        // FinishPartialRead has already set both counters to null. The lifted
                        // comparison null == null is true, so the record is still emitted.
                        if(_totalBytesProcessed == _totalBlockLength)
                        {
                            FinishPartialRead();
                            var partialData = CollectData();
                            ClearData();
                            yield return partialData;
                        }
                        break;
                    case EsgBlockType.FilePath:
                        // Each byte maps to one char and the text stops at the first NUL. For
                        // example, the bytes 'a','b',0,'c' give "ab".
                        _fileName = new string(block.Data.Select(b => (char)b).TakeWhile(c => c != '\0').ToArray());
                        break;
                    case EsgBlockType.TestTypeCyclic:
                        _testType = Ls1TestType.Cyclic;
                        break;
                    case EsgBlockType.TestTypeMonotonic:
                        _testType = Ls1TestType.Monotonic;
                        break;
                    case EsgBlockType.FileDataSize:
                        TryReadEstimatedFileSize(block);
                        break;
                    case EsgBlockType.Constant:
                        // A Constant block marks a step boundary. Data gathered since the previous
                        // boundary is emitted under the old step index and id before they advance.
                        // Samples read before the first Constant stay in the lists and end up in
                        // step 0's record.
                        if(_stepIndex >= 0)
                        {
                            var stepData = CollectData();
                            ClearData();
                            yield return stepData;
                        }
                        _stepIndex++;
                        _stepId = (int)global::CalroVex.CommonComponents.ElectroForceData.Data.Readers.ConstantReader.Read(block);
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
                    case EsgBlockType.CylindricalSpecimen:
                        _specimen = CylindricalSpecimenReader.Read(block);
                        break;
                    case EsgBlockType.RectangularSpecimen:
                        _specimen = RectangularSpecimenReader.Read(block);
                        break;
                    case EsgBlockType.ThreePtBendSpecimen:
                        _specimen = ThreePointBendingSpecimenReader.Read(block);
                        break;
                    case EsgBlockType.FourPtBendingSpecimen:
                        _specimen = FourPointBendingSpecimenReader.Read(block);
                        break;
                    case EsgBlockType.ClampBendingDualSpecimen:
                        _specimen = ClampBendingDualSpecimenReader.Read(block);
                        break;
                    case EsgBlockType.ShearSandwichSpecimen:
                        _specimen = ShearSandwichSpecimenReader.Read(block);
                        break;
                    case EsgBlockType.SpecialGeometrySpecimen:
                        _specimen = SpecialGeometrySpecimenReader.Read(block);
                        break;
                    case EsgBlockType.NoneSpecimen:
                        _specimen = Specimen.None;
                        break;
                    case EsgBlockType.MonotonicPreloadStep:
                        ReadPreloadStep(block);
                        break;
                    case EsgBlockType.MonotonicPrecycleStep:
                        ReadPrecycleStep(block);
                        break;
                    case EsgBlockType.MonotonicTemperatureSoakStep:
                        ReadSoakStep(block);
                        break;
                    case EsgBlockType.MonotonicTestStep:
                        ReadMonotonicTestStep(block);
                        break;
                    default:
                        throw new InvalidOperationException($"Unexpected block type: {block.BlockType} at {block.Offset}");
                }
            }

            // CollectData reads _header.Movers and _header.RunDateTime. Without a header the read
            // ends without a final record.
            if (_header == null)
            {
                yield break;
            }

            // The final record is yielded even when no samples arrived after the last emission, so
            // its lists may be empty.
            var lastData = CollectData();
            ClearData();
            yield return lastData;
        }

        /// <summary>
        /// Blocks of any length other than 8 are ignored and leave any earlier value in place.
        /// BitConverter reads the bytes in the machine's byte order.
        /// </summary>
        private void TryReadEstimatedFileSize(EsgDataBlock block)
        {
            if (block.Data.Length != 8)
            {
                return;
            }

            _estimatedFileSize = BitConverter.ToUInt64(block.Data, 0);
        }

        /// <summary>
        /// Returns null unless all four step kinds have been read. A partial set of steps is not
        /// reported.
        /// </summary>
        private MonotonicTest CollectMonotonicSteps()
        {
            if (!HasMonotonicSteps())
            {
                return null;
            }

            return new MonotonicTest(_preloadStep, _precycleStep, _soakStep, _testStep);
        }

        private bool HasMonotonicSteps()
        {
            return _preloadStep != null
                && _precycleStep != null
                && _soakStep != null
                && _testStep != null;
        }

        private void ReadMonotonicTestStep(EsgDataBlock block)
        {
            _testStep = MonotonicTestStepReader.Read(block);
        }

        private void ReadSoakStep(EsgDataBlock block)
        {
            _soakStep = MonotonicTemperatureSoakStepReader.Read(block);
        }

        private void ReadPrecycleStep(EsgDataBlock block)
        {
            _precycleStep = MontonicPrecycleStepReader.Read(block);
        }

        private void ReadPreloadStep(EsgDataBlock block)
        {
            _preloadStep = MonotonicPreloadStepReader.Read(block);
        }

        private void ReadDataAcqSetupBlockWave(EsgDataBlock block)
        {
            // Acquisition sections are kept in arrival order because CollectBlockWaveSettings
            // pairs them by position with the block setups.
            _blockWaveDataAcqSections.Add(DataAcqSetupBlockWaveReader.Read(block));
        }

        private void ReadDataAcqSetup(EsgDataBlock block)
        {
            _dataAcqSetup = DataAcqSetupReader.Read(block);
        }

        private void ReadWaveformData(EsgDataBlock block)
        {
            var waveformData = WaveformDataReader.Read(block);
            // Only waveforms that carry a block setup add a section. After one does,
            // _isBlockWaveform stays true for the rest of the read.
            if (waveformData.TryGetBlockSetup(out var blockSection))
            {
                _blockWaveSetupSections.Add(blockSection);
                _isBlockWaveform = true;
            }
            // Every waveform is stored, but CollectData passes on only the first one.
            _waveFormData.Add(waveformData);
        }

        /// <summary>
        /// For example, the stamps (2, 40) and then (2, 41) for mover 2 leave only (2, 41) in the
        /// buffer.
        /// </summary>
        private void ReadCountStamp(EsgDataBlock block)
        {
            (short index, uint cycleCount) count = new CountStampReader(block).ReadCountStamp();
            // Counts are buffered until the next channel data arrives. They are then repeated once
            // per data point for their mover. A later count for the same mover replaces the one
            // still buffered.
            _bufferedCycleCounts.RemoveAll(c => c.Item1 == count.index);
            _bufferedCycleCounts.Add(count);
        }

        /// <summary>
        /// Channels and Movers are copied with ToList. The sample, raw, time and cycle-count lists
        /// are handed over as they are, which is why each call is followed by ClearData.
        /// </summary>
        private Ls1Data CollectData()
        {
            return new Ls1Data
            {
                FilePath = _fileName,
                Channels = _channels.ToList(),
                Data = _experimentData,
                RawData = _rawData,
                ExperimentTime = _experimentTime,
                Movers = _header.Movers.ToList(),
                CycleCounts = _cycleCounts,
                WaveformData = _waveFormData.FirstOrDefault(),
                DataAcqSetup = _dataAcqSetup,
                IsBlockWaveform = _isBlockWaveform,
                BlockWaveformSettings = CollectBlockWaveSettings(),
                Specimen = _specimen,
                MonotonicTest = CollectMonotonicSteps(),
                StepId = _stepId,
                StepIndex = _stepIndex,
                TestType = _testType,
                RunDateTime = _header.RunDateTime,
                EstimatedFileSize = _estimatedFileSize
            };
        }

        /// <summary>
        /// Zip stops at the shorter list, so setups without a matching acquisition section are left
        /// out. With 3 setups and 2 sections the result has 2 pairs, and because 2 &lt; 3 the list
        /// is rebuilt on every call.
        /// </summary>
        private List<(BlockSetup, DataAcqSetupBlockWave)> CollectBlockWaveSettings()
        {
            if (_isBlockWaveform && _collectedBlockWaveSettings.Count < _blockWaveSetupSections.Count)
            {
                _collectedBlockWaveSettings = _blockWaveSetupSections
                    .Zip(_blockWaveDataAcqSections, (blockSetup, dataAcq) => (blockSetup, dataAcq))
                    .ToList();
            }

            return _collectedBlockWaveSettings;
        }

        private void ClearData()
        {
            // Without scan info the sample lists are not replaced. Channel data cannot be appended
            // in that state anyway, because the prerequisite checks throw first.
            if (_scanInfo != null)
            {
                _experimentData = new List<List<double>>(_scanInfo.ChannelCount);
                for (int i = 0; i < _scanInfo.ChannelCount; i++)
                {
                    _experimentData.Add(new List<double>());
                }

                _rawData = new List<List<int>>(_scanInfo.ChannelCount);
                for (int i = 0; i < _scanInfo.ChannelCount; i++)
                {
                    _rawData.Add(new List<int>());
                }
            }

            // Cycle-count lists are renewed only once a header with movers exists, one list per
            // mover.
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
        /// Starts a sequence: it stores the declared total content length, zeroes the counters and
        /// creates a reader sized to the channel count. That reader carries incomplete data from
        /// one chunk to the next.
        /// </summary>
        private void BeginReadingChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckBeginReadingStatePrerequisites();

            _totalBlockLength = block.TotalContentLength;
            _totalPointsProcessed = 0;
            _totalBytesProcessed = 0;
            _partialReader = new PartialDataReaderTimedData(_scanInfo.ChannelCount);

            var partialData = _partialReader.ReadData(block.Data);
            _totalBytesProcessed += block.Data.Length;
            // When the reader returns null, only the byte count advances and no points are
            // gathered.
            if (partialData != null)
            {
                GatherPartialData(partialData, _totalPointsProcessed.Value);
                // The point count comes from the first column, so the next chunk's times carry on
                // from here. For example, 100 points here make the next chunk start at point 100.
                _totalPointsProcessed += partialData.DataColumns.First().Count;
            }
        }

        private void ContinueReadingPartialChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckContinueReadingStatePrerequisuites();

            // Adding this block must not push the byte total past the declared length. If it
            // would, the read fails before any of the block is decoded.
            var totalBytesAfterPartialRead = block.Data.Length + _totalBytesProcessed;
            if(totalBytesAfterPartialRead > _totalBlockLength)
            {
                throw new Exception($"Partial data read error: block length {block.Data.Length} and previously processed bytes {_totalBytesProcessed} exceed given total block length {_totalBlockLength}");
            }

            var partialData = _partialReader.ReadData(block.Data);
            _totalBytesProcessed += block.Data.Length;
            if (partialData != null)
            {
                GatherPartialData(partialData, _totalPointsProcessed.Value);
                _totalPointsProcessed += partialData.DataColumns.First().Count;
            }

            // Completing here clears the sequence state. ReadData relies on that null state to
            // emit the record.
            if (_totalBytesProcessed == _totalBlockLength)
            {
                FinishPartialRead();
            }
        }

        private void FinishPartialRead()
        {
            _totalBlockLength = null;
            _totalBytesProcessed = null;
            _totalPointsProcessed = null;
            _partialReader = null;
            // Within a partial sequence the same buffered counts are applied to every chunk, and
            // they are dropped only here at the end.
            _bufferedCycleCounts.Clear();
        }

        /// <summary>
        /// Times are the time-stamp offset plus the point position multiplied by the scan time per
        /// point. For example, offset 0.5, ScanTime 0.01 and PointsPerScan 10 give 0.001 per point,
        /// so 5 points starting at point 100 get times 0.600 to 0.604.
        /// </summary>
        private void GatherPartialData(TimedData data, int startingPoint)
        {
            double startTime = (_currentTimeStamp - _firstTimeStamp) * _header.ScanInterval;
            double timePerPoint = _scanInfo.ScanTime / _scanInfo.PointsPerScan;
            _experimentTime.AddRange(Enumerable.Range(startingPoint, data.DataColumns.First().Count)
                .Select(p => startTime + p * timePerPoint));

            foreach (var bufferedCount in _bufferedCycleCounts)
            {
                var (index, count) = bufferedCount;
                for (int i = 0; i < data.DataColumns.First().Count; i++)
                {
                    // Mover indices are 1-based, so an index of 0 or one above the mover count
                    // throws ArgumentOutOfRangeException.
                    _cycleCounts[index - 1].Add(count);
                }
            }

            // Gather the rest of the data
            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                // Data columns are matched to scan channels by position. The scaled values and the
                // unscaled raw values are stored side by side.
                var scanChannel = _scanInfo.ScanChannels[i];
                var column = data.DataColumns[i];
                _experimentData[i].AddRange(column.Select(d => d * scanChannel.ConversionFactor));
                _rawData[i].AddRange(column);
            }
        }

        /// <summary>
        /// Both header and scan info must exist because timing uses the header's scan interval and
        /// the layout uses the scan info's channels.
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
        /// A begin block that arrives while a sequence is still open fails here instead of silently
        /// dropping the unfinished data.
        /// </summary>
        private void CheckBeginReadingStatePrerequisites()
        {
            if (_totalBlockLength.HasValue)
            {
                throw new Exception("Total block length is already set - it should have been cleared on the completion of the previous partial read sequence.");
            }

            if (_totalPointsProcessed.HasValue)
            {
                throw new Exception("Total points processed is already set - it should have been cleared on the completion of the previous partial read sequence.");
            }

            if (_partialReader != null)
            {
                throw new Exception("Found instantiated partial block reader - it should have been cleared on the completion of the previous partial read sequence.");
            }
        }

        /// <summary>
        /// A partial block with no open sequence fails here because it would have no reader or
        /// declared length.
        /// </summary>
        private void CheckContinueReadingStatePrerequisuites()
        {
            if (!_totalBlockLength.HasValue)
            {
                throw new Exception("Total block length is not set - it should have been set at the beginning of this partial read sequence.");
            }

            if (!_totalPointsProcessed.HasValue)
            {
                throw new Exception("Total points processed is not set - it should have been set at the beginning of this partial read sequence.");
            }

            if (_partialReader == null)
            {
                throw new Exception("Found uninstantiated partial block reader - it should have been instantiated at the beginning of this partial read sequence.");
            }
        }

        /// <summary>
        /// Reads one self-contained timed block. Its points count from 0, so each block's times
        /// start at the current time stamp's offset.
        /// </summary>
        private void ReadChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();

            var data = new TimedDataReader(block, _scanInfo.ChannelCount).ReadData();

            double startTime = (_currentTimeStamp - _firstTimeStamp) * _header.ScanInterval;
            double timePerPoint = _scanInfo.ScanTime / _scanInfo.PointsPerScan;
            _experimentTime.AddRange(Enumerable.Range(0, data.DataColumns.First().Count)
                .Select(p => startTime + p * timePerPoint));

            foreach (var bufferedCount in _bufferedCycleCounts)
            {
                var (index, count) = bufferedCount;
                for (int i = 0; i < data.DataColumns.First().Count; i++)
                {
                    _cycleCounts[index - 1].Add(count);
                }
            }
            // Buffered counts cover only this one block and must be stamped again before the next.
            _bufferedCycleCounts.Clear();

            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                var scanChannel = _scanInfo.ScanChannels[i];
                var column = data.DataColumns[i];
                _experimentData[i].AddRange(column.Select(d => d * scanChannel.ConversionFactor));
                _rawData[i].AddRange(column);
            }
        }

        /// <summary>
        /// The cycle-count list grows to match the mover count but never shrinks. A later header
        /// with fewer movers leaves the extra lists in place.
        /// </summary>
        private void ReadHeader(EsgDataBlock block)
        {
            _header = HeaderSerializer.Deserialize(block);
            if (_cycleCounts.Count >= _header.Movers.Count)
            {
                return;
            }

            var additionalCycleCountsLength = _header.Movers.Count - _cycleCounts.Count;
            for (var i = 0; i < additionalCycleCountsLength; i++)
            {
                _cycleCounts.Add(new List<double>());
            }
        }

        /// <summary>
        /// A header is required because channel names and units are looked up in its channel
        /// definitions.
        /// </summary>
        private void ReadScanInfo(EsgDataBlock block)
        {
            if (_header == null)
            {
               throw new Exception("Header info missing while reading scan info.");
            }

            _scanInfo = ScanInfoSerializer.Deserialize(block);
            var channels = new List<DataChannel>(_scanInfo.ChannelCount);
            var data = new List<List<double>>(_scanInfo.ChannelCount);
            var rawData = new List<List<int>>(_scanInfo.ChannelCount);
            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                data.Add(new List<double>());
                rawData.Add(new List<int>());
                // ChannelId is 1-based. For example, ChannelId 3 takes its name and unit from
                // ChannelDefinitions[2].
                var channelIndex = _scanInfo.ScanChannels[i].ChannelId - 1;
                var channelDef = _header.ChannelDefinitions[channelIndex];
                channels.Add(new DataChannel
                {
                    Name = channelDef.Name,
                    Unit = channelDef.Unit
                });
            }
            // Replacing these lists discards any per-channel samples not yet emitted under the
            // previous scan layout.
            _channels = channels;
            _experimentData = data;
            _rawData = rawData;
        }

        /// <summary>
        /// The first time stamp sets the zero point for all sample times. Later stamps only move
        /// the current offset.
        /// </summary>
        private void AdvanceTimeStamps(EsgDataBlock block)
        {
            var timeStamp = new TimeStampReader(block).ReadTimeStamp();
            if (_firstTimeStamp == -1)
            {
                _firstTimeStamp = timeStamp.Ticks;
            }

            _currentTimeStamp = timeStamp.Ticks;
        }

        private static IEnumerable<EsgDataBlock> FilterBlocks(IEnumerable<EsgDataBlock> blocks)
        {
            return blocks.Where(b => AllowedBlockTypes.Contains(b.BlockType));
        }

        /// <summary>
        /// Block types must appear in this set to be processed at all. A type left out here is
        /// skipped even if the switch has a case for it.
        /// </summary>
        private static readonly HashSet<EsgBlockType> AllowedBlockTypes = new HashSet<EsgBlockType>
        {
            EsgBlockType.Hdr,
            EsgBlockType.Timed_Scan_Info,
            EsgBlockType.Time_Stamp,
            EsgBlockType.Timed_Dacq,
            EsgBlockType.Constant,
            EsgBlockType.TestTypeMonotonic,
            EsgBlockType.TestTypeCyclic,
            EsgBlockType.FileDataSize,
            EsgBlockType.Count_Stamp,
            EsgBlockType.Data_Block_Begin,
            EsgBlockType.Data_Block_Partial,
            EsgBlockType.WaveformData,
            EsgBlockType.DataAcqSetup,
            EsgBlockType.DataAcqSetupBlockWave,
            EsgBlockType.CylindricalSpecimen,
            EsgBlockType.RectangularSpecimen,
            EsgBlockType.ThreePtBendSpecimen,
            EsgBlockType.FourPtBendingSpecimen,
            EsgBlockType.ClampBendingDualSpecimen,
            EsgBlockType.ShearSandwichSpecimen,
            EsgBlockType.SpecialGeometrySpecimen,
            EsgBlockType.NoneSpecimen,
            EsgBlockType.MonotonicPreloadStep,
            EsgBlockType.MonotonicPrecycleStep,
            EsgBlockType.MonotonicTemperatureSoakStep,
            EsgBlockType.MonotonicTestStep,
            EsgBlockType.FilePath
        };
    }
}
