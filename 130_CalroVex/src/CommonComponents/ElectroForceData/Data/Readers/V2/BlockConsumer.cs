using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.V2
{
    /// <summary>
    /// Turns a block stream into parse events. State lives in fields, so it carries across blocks
    /// and across repeated Consume calls on the same instance.
    /// </summary>
    public sealed class BlockConsumer
    {
        // ----- Accumulated state ------------------------------------------------
        Header? _header;
        /// <summary>
        /// Channel count and conversion factors come from here; channel data cannot be handled
        /// until it is set.
        /// </summary>
        ScanInfo? _scanInfo;

        /// <summary>
        /// The first time stamp fixes time zero; later stamps only move the current one.
        /// </summary>
        long? _firstTimeStamp;
        long? _currentTimeStamp;

        // Per-cycle-chunk accumulation buffers.
        List<List<double>>? _chunkData;
        /// <summary>
        /// The raw counts and the scaled values are kept in parallel, one list per channel.
        /// </summary>
        List<List<int>>? _chunkRawData;
        List<double>? _chunkExperimentTime;
        /// <summary>
        /// There is one list per mover; a cycle count index of n maps to list n-1.
        /// </summary>
        List<List<double>>? _chunkCycleCounts;

        // Buffered cycle counts. There can be multiple counts for a single point (cycle count before a space starts).
        readonly List<(short, uint)> _bufferedCycleCounts = new List<(short, uint)>();

        // Partial-block state.
        PartialDataReaderTimedData? _partialReader;
        /// <summary>
        /// This is the declared total payload across the Begin block and its Partial blocks.
        /// </summary>
        int? _partialTotalBlockLength;
        int? _partialBytesProcessed;

        // ----- Public API -------------------------------------------------------
        public IEnumerable<ParseEvent> Consume(IEnumerable<EsgDataBlock> blocks)
        {
            // Because this is an iterator, the null check and every other exception surface only
            // when the result is enumerated.
            if (blocks == null) throw new ArgumentNullException(nameof(blocks));

            foreach (var block in blocks)
            {
                switch (block.BlockType)
                {
                    // ----- Header -------------------------------------------------
                    case EsgBlockType.Hdr:
                        {
                            _header = HeaderSerializer.Deserialize(block);
                            // Ensures a cycle-count list exists for every mover, including when a
                            // new header lists more movers.
                            ResizeCycleCountsForHeader();
                            yield return new HeaderParsed(_header);
                            break;
                        }

                    // ----- Scan info ----------------------------------------------
                    case EsgBlockType.Timed_Scan_Info:
                        {
                            var scanInfo = ScanInfoSerializer.Deserialize(block);
                            UpdateScanInfo(scanInfo);
                            yield return new ScanInfoParsed(scanInfo);
                            break;
                        }

                    // ----- Cycle counts and time stamps (state) -------------------
                    case EsgBlockType.Count_Stamp:
                        {
                            // Counts are only buffered here. They are applied to the next appended
                            // points and discarded when a chunk is emitted.
                            (short, uint) countStamp = new CountStampReader(block).ReadCountStamp();
                            // A later count for the same mover replaces the one still buffered.
                            _bufferedCycleCounts.RemoveAll(c => c.Item1 == countStamp.Item1);
                            _bufferedCycleCounts.Add(countStamp);
                            break;
                        }
                    case EsgBlockType.Time_Stamp:
                        {
                            // No event is raised; the stamp only sets the time base for later
                            // samples.
                            AdvanceTimeStamps(block);
                            break;
                        }

                    // ----- Channel data -----
                    case EsgBlockType.Timed_Dacq:
                        {
                            CheckChannelDataPrerequisites();

                            IngestTimedDacq(block);
                            // A whole Timed_Dacq block is a complete chunk, so it is emitted at
                            // once.
                            yield return CurrentChunkToEmit();
                            break;
                        }
                    case EsgBlockType.Data_Block_Begin:
                        {
                            CheckChannelDataPrerequisites();

                            // The Begin block may already carry samples; any complete points it
                            // holds are appended now.
                            BeginPartialRead(block);
                            break;
                        }
                    case EsgBlockType.Data_Block_Partial:
                        {
                            CheckChannelDataPrerequisites();

                            ContinuePartialRead(block);
                            // The chunk is emitted only after the processed bytes reach the
                            // declared total, so one chunk can span many blocks.
                            if (!PartialComplete)
                                break;

                            FinishPartialRead();
                            yield return CurrentChunkToEmit();
                            break;
                        }

                    // ----- Stage transitions ----------
                    case EsgBlockType.Constant:
                        {
                            yield return new StepTransition((int)ConstantReader.Read(block));
                            break;
                        }

                    // ----- Metadata -----
                    case EsgBlockType.WaveformData:
                        yield return new WaveformDataParsed(WaveformDataReader.Read(block));
                        break;
                    case EsgBlockType.DataAcqSetup:
                        yield return new DataAcqSetupParsed(DataAcqSetupReader.Read(block));
                        break;
                    case EsgBlockType.DataAcqSetupBlockWave:
                        yield return new DataAcqSetupBlockWaveParsed(DataAcqSetupBlockWaveReader.Read(block));
                        break;
                    case EsgBlockType.FilePath:
                        yield return new FilePathParsed(ReadNullTerminatedString(block));
                        break;
                    case EsgBlockType.TestTypeCyclic:
                        yield return new TestTypeChanged(Ls1TestType.Cyclic);
                        break;
                    case EsgBlockType.TestTypeMonotonic:
                        yield return new TestTypeChanged(Ls1TestType.Monotonic);
                        break;
                    case EsgBlockType.FileDataSize:
                        // A payload that is not exactly 8 bytes is ignored and raises no event.
                        if (block.Data.Length != sizeof(ulong))
                            break;

                        yield return new FileDataSizeParsed(BitConverter.ToUInt64(block.Data, 0));

                        break;

                    case EsgBlockType.NoneSpecimen:
                        yield return new SpecimenParsed(Specimen.None);
                        break;
                    case EsgBlockType.CylindricalSpecimen:
                        yield return new SpecimenParsed(CylindricalSpecimenReader.Read(block));
                        break;
                    case EsgBlockType.RectangularSpecimen:
                        yield return new SpecimenParsed(RectangularSpecimenReader.Read(block));
                        break;
                    case EsgBlockType.ThreePtBendSpecimen:
                        yield return new SpecimenParsed(ThreePointBendingSpecimenReader.Read(block));
                        break;
                    case EsgBlockType.FourPtBendingSpecimen:
                        yield return new SpecimenParsed(FourPointBendingSpecimenReader.Read(block));
                        break;
                    case EsgBlockType.ClampBendingDualSpecimen:
                        yield return new SpecimenParsed(ClampBendingDualSpecimenReader.Read(block));
                        break;
                    case EsgBlockType.ShearSandwichSpecimen:
                        yield return new SpecimenParsed(ShearSandwichSpecimenReader.Read(block));
                        break;
                    case EsgBlockType.SpecialGeometrySpecimen:
                        yield return new SpecimenParsed(SpecialGeometrySpecimenReader.Read(block));
                        break;
                    case EsgBlockType.MonotonicPreloadStep:
                        yield return new MonotonicPreloadStepParsed(MonotonicPreloadStepReader.Read(block));
                        break;
                    case EsgBlockType.MonotonicTemperatureSoakStep:
                        yield return new MonotonicTemperatureSoakStepParsed(MonotonicTemperatureSoakStepReader.Read(block)); break;
                    case EsgBlockType.MonotonicPrecycleStep:
                        yield return new MonotonicPrecycleStepParsed(MontonicPrecycleStepReader.Read(block));
                        break;
                    case EsgBlockType.MonotonicTestStep:
                        yield return new MonotonicTestStepParsed(MonotonicTestStepReader.Read(block));
                        break;
                }
            }
        }

        // ------------------------------------------------------------------------
        // STATE HELPERS — do not yield.
        // ------------------------------------------------------------------------
        void UpdateScanInfo(ScanInfo scanInfo)
        {
            if (_header == null)
            {
                // Scan info depends on the header for the mover count and the scan interval, so
                // the order is enforced.
                throw new InvalidOperationException("Scan info block received before header. The header must be parsed first.");
            }

            _scanInfo = scanInfo;

            // Chunk accumulating data lists for the "first chunk" of this run of scan info.
            _chunkData = NewChannelLists<double>(scanInfo.ChannelCount);
            // New scan info starts fresh channel lists sized to the new channel count. Points from
            // before the change are not emitted with them.
            _chunkRawData = NewChannelLists<int>(scanInfo.ChannelCount);

            // Keep the time data if we already have it, otherwise initialize it 
            _chunkExperimentTime ??= new List<double>();

            // This does not shrink the cycle-count lists; it only adds lists up to the mover
            // count.
            ResizeCycleCountsForHeader();
        }

        void ResizeCycleCountsForHeader()
        {
            if (_header?.Movers == null)
            {
                return;
            }

            // The lists are created on first use; after that, missing ones are appended without
            // touching existing data.
            _chunkCycleCounts ??= NewChannelLists<double>(_header.Movers.Count);

            while (_chunkCycleCounts.Count < _header.Movers.Count)
            {
                _chunkCycleCounts.Add(new List<double>());
            }
        }

        void AdvanceTimeStamps(EsgDataBlock block)
        {
            var timeStamp = new TimeStampReader(block).ReadTimeStamp();
            // Only the first stamp ever seen sets time zero for this consumer.
            _firstTimeStamp ??= timeStamp.Ticks;
            _currentTimeStamp = timeStamp.Ticks;
        }

        void IngestTimedDacq(EsgDataBlock block)
        {
            // The channel count must equal the count the block was written with, or the length
            // check in TimedDataReader throws.
            var data = new TimedDataReader(block, _scanInfo!.ChannelCount).ReadData();
            AppendChunkPoints(data);
        }

        void BeginPartialRead(EsgDataBlock block)
        {
            if (_partialReader != null)
            {
                // Sequences cannot nest; a second Begin block before completion is an error.
                throw new InvalidOperationException("Data_Block_Begin received while a partial-read sequence is still in progress.");
            }
            _partialReader = new PartialDataReaderTimedData(_scanInfo!.ChannelCount);
            _partialTotalBlockLength = block.TotalContentLength;
            // The Begin payload counts toward the declared total.
            _partialBytesProcessed = block.Data.Length;

            var data = _partialReader.ReadData(block.Data);
            if (data != null)
            {
                AppendChunkPoints(data);
            }
        }

        void ContinuePartialRead(EsgDataBlock block)
        {
            if (_partialReader == null)
            {
                throw new InvalidOperationException("Data_Block_Partial received without a preceding Data_Block_Begin.");
            }

            // If the running total would exceed the declared length, an exception is thrown before
            // any bytes are consumed or counted.
            var projected = block.Data.Length + _partialBytesProcessed;
            if (projected > _partialTotalBlockLength)
            {
                throw new InvalidOperationException(
                    $"Partial data overflow: chunk length {block.Data.Length} + already-processed " +
                    $"{_partialBytesProcessed} exceeds declared total {_partialTotalBlockLength}.");
            }

            _partialBytesProcessed += block.Data.Length;

            // The reader may return null when the bytes so far do not yet form a whole point.
            var data = _partialReader.ReadData(block.Data);
            if (data != null)
            {
                AppendChunkPoints(data);
            }
        }

        /// <summary>
        /// The sequence is complete only on an exact match with the declared total.
        /// </summary>
        bool PartialComplete =>
            _partialReader != null && _partialBytesProcessed == _partialTotalBlockLength;

        /// <summary>Reset the partial buffer tracking for the next sequence.</summary>
        void FinishPartialRead()
        {
            _partialReader = null;
            _partialTotalBlockLength = null;
            _partialBytesProcessed = null;
        }

        // ------------------------------------------------------------------------
        // CHUNK APPEND: apply the current conversion factors to the newly arrived
        // raw points and add experiment time / cycle count entries in lockstep.
        // ------------------------------------------------------------------------
        void AppendChunkPoints(TimedData data)
        {
            // Every column has the same length, so the first column gives the point count. An
            // empty batch adds nothing, including no time or cycle entries.
            var pointCount = data.DataColumns.First().Count;
            if (pointCount == 0) return;

            // This is the block's start time relative to the first stamp. It needs both a time
            // stamp and a header to have been seen.
            var experimentTime = (_currentTimeStamp!.Value - _firstTimeStamp!.Value)
                                 * _header!.ScanInterval;

            var chunkExperimentTimeCount = _chunkExperimentTime!.Count;

            // Each point is offset by its position within the chunk. For example, with ScanTime 1
            // and PointsPerScan 100, a chunk that already holds 50 points places the next point
            // 0.5 after the block start.
            var perPointTimeIncrement = _scanInfo!.ScanTime / _scanInfo.PointsPerScan;
            for (int p = 0; p < pointCount; p++)
                _chunkExperimentTime.Add(experimentTime + (chunkExperimentTimeCount + p) * perPointTimeIncrement);

            // Buffered counts are cleared only at emit. A chunk built from several partial appends
            // therefore applies the same counts to each append.
            foreach (var (index, cycleCount) in _bufferedCycleCounts)
            {
                var target = _chunkCycleCounts![index - 1];

                // The cycle count applies to every subsequent point until the
                // next cycle-count block is seen.
                for (int p = 0; p < pointCount; p++)
                {
                    target.Add(cycleCount);
                }
            }

            for (int ch = 0; ch < _scanInfo.ChannelCount; ch++)
            {
                var channel = _scanInfo.ScanChannels[ch];
                var raw = data.DataColumns[ch];

                _chunkRawData![ch].AddRange(raw);
                // Scaling uses the conversion factors current when the points arrive, not the
                // factors at emit time.
                _chunkData![ch].AddRange(raw.Select(d => d * channel.ConversionFactor));
            }
        }

        // ------------------------------------------------------------------------
        // CHUNK EMIT: hand a finished chunk to the consumer and prepare a fresh
        // empty chunk to be filled by subsequent blocks.
        // ------------------------------------------------------------------------
        CycleChunkParsed CurrentChunkToEmit()
        {
            var toEmit = new CycleChunkParsed(
                _chunkData!, _chunkRawData!, _chunkExperimentTime!, _chunkCycleCounts!);

            // The emitted lists are handed off whole, and new empty ones take their place so the
            // event's data is not changed afterwards.
            _chunkData = NewChannelLists<double>(_scanInfo!.ChannelCount);
            _chunkRawData = NewChannelLists<int>(_scanInfo.ChannelCount);
            _chunkExperimentTime = new List<double>();
            _chunkCycleCounts = NewChannelLists<double>(_header!.Movers.Count);

            // Counts are consumed by the emitted chunk; the next chunk waits for new Count_Stamp
            // blocks.
            _bufferedCycleCounts.Clear();

            return toEmit;
        }

        // ------------------------------------------------------------------------
        // PREREQUISITE CHECKS for the small set of blocks that reference state.
        // ------------------------------------------------------------------------
        void CheckChannelDataPrerequisites()
        {
            // The scan info check comes first. UpdateScanInfo already refuses scan info without a
            // header, so this is the more common failure.
            if (_scanInfo == null)
            {
                throw new InvalidOperationException("Channel data received before scan info.");
            }
            if (_header == null)
            {
                throw new InvalidOperationException("Channel data received before header.");
            }
        }

        // ------------------------------------------------------------------------
        // SMALL HELPERS
        // ------------------------------------------------------------------------
        static List<List<T>> NewChannelLists<T>(int channelCount)
        {
            var lists = new List<List<T>>(channelCount);
            for (int i = 0; i < channelCount; i++)
                lists.Add(new List<T>());
            return lists;
        }

        /// <summary>
        /// Read a String from an EsgDataBlock.
        /// </summary>
        /// <param name="block">The data block.</param>
        /// <returns>The filepath read from the block data.</returns>
        static string ReadNullTerminatedString(EsgDataBlock block)
        {
            return new string(block.Data
                .Select(b => (char)b)
                .TakeWhile(c => c != '\0')
                .ToArray());
        }
    }
}
