using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Indexes, samples and reduces Apex timed-DAcq .ZSW payloads block by block for cyclic materials.
    /// </summary>
    public class CyclicDataSource
    {
        /// <summary>
        /// Source file and setup are fixed for the lifetime of the instance; every read reopens the
        /// file through this wrapper.
        /// </summary>
        private readonly IFileInfoWrapper _sourceFile;
        private readonly ApexTestSetup _testSetup;
        /// <summary>
        /// One entry per distinct axial count stamp, in file order: the stamp, the offset of its
        /// first block and the offset just past its last block. Index i is cycle i.
        /// </summary>
        private readonly List<(uint Stamp, long Offset, long NextBlockOffset)> _ranges = new List<(uint Stamp, long Offset, long NextBlockOffset)>();
        private List<EsgDataBlock> _cachedBlocks = new List<EsgDataBlock>();
        private List<EsgDataBlock> _sameStamp = new List<EsgDataBlock>();
        /// <summary>
        /// Only count stamps from this mover key decide cycle boundaries; stamps from other movers
        /// are ignored.
        /// </summary>
        private const int AxialCountMover = 1;
        /// <summary>
        /// If one stamp collects more than this many blocks, indexing stops and no more cycles are
        /// recorded.
        /// </summary>
        private const int MaxBlocksPerStamp = 50_000;
        private uint? _previousStamp;
        private bool _stopIndexing;

        /// <summary>
        /// Binds a source file and parsed setup at a single cycle-reduction call boundary.
        /// </summary>
        public CyclicDataSource(IFileInfoWrapper sourceFile, ApexTestSetup testSetup)
        {
            _sourceFile = sourceFile ?? throw new ArgumentNullException(nameof(sourceFile));
            _testSetup = testSetup ?? throw new ArgumentNullException(nameof(testSetup));
        }

        /// <summary>
        /// Gets the number of complete waveform cycles detected during indexing.
        /// </summary>
        public long TotalCycleCount => _ranges.Count;

        /// <summary>
        /// Reduces cycles with linear middle sampling: takes every Nth of M total cycles.
        /// </summary>
        public void ReduceCyclicData(Stream destination, int startCycles, int endCycles, int middleCyclesNumerator, int middleCyclesDenominator)
        {
            // Invalid arguments or a missing file produce no output at all, not even the preamble.
            if (!CanProcessRequest(startCycles, endCycles, middleCyclesNumerator, middleCyclesDenominator))
            {
                return;
            }

            // Order matters: preamble, then front, middle and back sections, so the output keeps
            // file order.
            CopyPreamble(destination);
            AppendCycles(destination, ReadBeginningCycles(startCycles));
            AppendCycles(destination, SampleMiddleCycles(startCycles, endCycles, middleCyclesNumerator, middleCyclesDenominator));
            AppendCycles(destination, ReadEndCycles(endCycles));
        }

        /// <summary>
        /// Reduces cycles with logarithmic middle sampling: block [lo, lo+M-1] for each decade lo = 10, 100, 1000, … below the back section.
        /// </summary>
        public void ReduceCyclicData(Stream destination, int startCycles, int endCycles, int middleCyclesPerDecade)
        {
            if (!CanProcessRequest(startCycles, endCycles, middleCyclesPerDecade))
            {
                return;
            }

            CopyPreamble(destination);
            AppendCycles(destination, ReadBeginningCycles(startCycles));
            AppendCycles(destination, SampleMiddleCycles(startCycles, endCycles, middleCyclesPerDecade));
            AppendCycles(destination, ReadEndCycles(endCycles));
        }

        /// <summary>
        /// Copies the preamble, full front section and full back section with no middle sampling.
        /// </summary>
        public void ReduceCyclicData(Stream destination, int startCycles, int endCycles)
        {
            if (!CanProcessRequest(startCycles, endCycles))
            {
                return;
            }

            CopyPreamble(destination);
            AppendCycles(destination, ReadBeginningCycles(startCycles));
            AppendCycles(destination, ReadEndCycles(endCycles));
        }

        /// <summary>
        /// Computes the byte length of <see cref="ReduceCyclicData(Stream, int, int, int, int)"/> output without producing it.
        /// </summary>
        public long EstimateReducedSize(int startCycles, int endCycles, int middleCyclesNumerator, int middleCyclesDenominator)
        {
            if (!CanProcessRequest(startCycles, endCycles, middleCyclesNumerator, middleCyclesDenominator))
            {
                return 0;
            }

            // Each term mirrors one write in the matching ReduceCyclicData overload, so the
            // estimate equals the written length only while the two stay in step.
            return GetPreambleByteCount()
                + GetBeginningCyclesByteCount(startCycles)
                + GetMiddleCyclesByteCountLinear(startCycles, endCycles, middleCyclesNumerator, middleCyclesDenominator)
                + GetEndCyclesByteCount(endCycles);
        }

        /// <summary>
        /// Computes the byte length of <see cref="ReduceCyclicData(Stream, int, int, int)"/> output without producing it.
        /// </summary>
        public long EstimateReducedSize(int startCycles, int endCycles, int middleCyclesPerDecade)
        {
            if (!CanProcessRequest(startCycles, endCycles, middleCyclesPerDecade))
            {
                return 0;
            }

            return GetPreambleByteCount()
                + GetBeginningCyclesByteCount(startCycles)
                + GetMiddleCyclesByteCountLog(startCycles, endCycles, middleCyclesPerDecade)
                + GetEndCyclesByteCount(endCycles);
        }

        /// <summary>
        /// Computes the byte length of <see cref="ReduceCyclicData(Stream, int, int)"/> output without producing it.
        /// </summary>
        public long EstimateReducedSize(int startCycles, int endCycles)
        {
            if (!CanProcessRequest(startCycles, endCycles))
            {
                return 0;
            }

            return GetPreambleByteCount() + GetBeginningCyclesByteCount(startCycles) + GetEndCyclesByteCount(endCycles);
        }

        /// <summary>
        /// Calculates the preamble byte length, including the replaced first timestamp.
        /// </summary>
        private long GetPreambleByteCount()
        {
            byte[] firstStampBytes = TimeStampReader.Serialize(_testSetup.FirstTimeStampValue);
            // Example: a 512-byte header and an 8-byte serialized stamp give 520.
            return _testSetup.LengthOfHeaderSection + firstStampBytes.Length;
        }

        /// <summary>
        /// Calculates front-section byte length from data section start through the last front cycle.
        /// </summary>
        private long GetBeginningCyclesByteCount(int frontCycles)
        {
            if (frontCycles < 1)
            {
                return 0;
            }

            // The front section starts at the data section, not the header end, so any bytes
            // between them are not counted; the preamble accounts for the header separately.
            return _ranges[frontCycles - 1].NextBlockOffset - _testSetup.DataSectionOffset;
        }

        /// <summary>
        /// Calculates back-section byte length from the first back cycle to end of file.
        /// </summary>
        private long GetEndCyclesByteCount(int endCycles)
        {
            if (endCycles < 1)
            {
                return 0;
            }

            // Example: 100 cycles and 5 back cycles give index 95, read through end of file, so
            // trailing non-cycle bytes are included.
            int firstEndCycleIndex = _ranges.Count - endCycles;
            return _sourceFile.Length - _ranges[firstEndCycleIndex].Offset;
        }

        /// <summary>
        /// Sums middle-section byte counts for linear sampling without opening a stream.
        /// </summary>
        private long GetMiddleCyclesByteCountLinear(int frontCycles, int endCycles, int middleCyclesNumerator, int middleCyclesDenominator)
        {
            if (middleCyclesDenominator < 1 || middleCyclesNumerator < 1)
            {
                return 0;
            }

            long total = 0;
            int backSectionStart = _ranges.Count - endCycles;
            int interval = middleCyclesDenominator;
            // Last start index that still leaves room for a full group of N cycles before the back
            // section.
            int limit = backSectionStart - middleCyclesNumerator + 1;

            // Example: front 10, back 10, 100 cycles, N=2, M=5 gives groups starting at 10, 15,
            // ... 85, each two cycles long.
            for (int i = frontCycles; i < limit; i += interval)
            {
                (_, long startOffset, _) = _ranges[i];
                (_, _, long blockEndOffset) = _ranges[i + middleCyclesNumerator - 1];
                total += blockEndOffset - startOffset;
            }

            return total;
        }

        /// <summary>
        /// Sums middle-section byte counts for logarithmic sampling without opening a stream.
        /// </summary>
        private long GetMiddleCyclesByteCountLog(int startCycles, int endCycles, int middleCyclesPerDecade)
        {
            if (middleCyclesPerDecade < 1)
            {
                return 0;
            }

            long total = 0;
            int backSectionStart = _ranges.Count - endCycles;
            // A decade block must fit wholly before the back section.
            int middleLimit = backSectionStart - middleCyclesPerDecade + 1;

            // Decade starts are 10, 100, 1000, ... counted from cycle zero; long keeps the
            // multiply from overflowing int.
            for (long lo = 10; lo < middleLimit; lo *= 10)
            {
                // Decades that start inside the front section are skipped rather than clipped.
                if (lo < startCycles)
                {
                    continue;
                }

                int startIndex = (int)lo;
                (_, long startOffset, _) = _ranges[startIndex];
                (_, _, long blockEndOffset) = _ranges[startIndex + middleCyclesPerDecade - 1];
                total += blockEndOffset - startOffset;
            }

            return total;
        }

        /// <summary>
        /// Writes each byte chunk from the pipeline to the destination stream.
        /// </summary>
        private static void AppendCycles(Stream destination, IEnumerable<byte[]> cycleChunks)
        {
            foreach (byte[] chunk in cycleChunks)
            {
                destination.Write(chunk, 0, chunk.Length);
            }
        }

        /// <summary>
        /// Evaluates whether linear cycle reduction can run for this wrapper state and arguments.
        /// </summary>
        private bool CanProcessRequest(int frontCycles, int backCycles, int middleCyclesNumerator, int middleCyclesDenominator)
        {
            if (!_sourceFile.Exists || frontCycles < 0 || backCycles < 0
                || middleCyclesNumerator < 0 || middleCyclesDenominator <= 0)
            {
                return false;
            }

            // The front and back sections together may not exceed the cycle count, so they never
            // overlap, though they may meet exactly.
            return frontCycles + backCycles <= TotalCycleCount;
        }

        /// <summary>
        /// Evaluates whether logarithmic cycle reduction can run for this wrapper state and arguments.
        /// </summary>
        private bool CanProcessRequest(int frontCycles, int backCycles, int middleCyclesPerDecade)
        {
            if (!_sourceFile.Exists || frontCycles < 0 || backCycles < 0 || middleCyclesPerDecade < 0)
            {
                return false;
            }

            return frontCycles + backCycles <= TotalCycleCount;
        }

        /// <summary>
        /// Evaluates whether reduction can run when the middle section is omitted.
        /// </summary>
        private bool CanProcessRequest(int frontCycles, int backCycles)
        {
            if (!_sourceFile.Exists || frontCycles < 0 || backCycles < 0)
            {
                return false;
            }

            return frontCycles + backCycles <= TotalCycleCount;
        }

        /// <summary>
        /// Flushes the last timestamp's accumulated blocks into ranges.
        /// </summary>
        public void FinishIndex()
        {
            if (!_stopIndexing && _previousStamp.HasValue)
            {
                // Flushes the group still open when indexing ends. This runs only if at least one
                // stamp was recorded and indexing was not stopped.
                _ranges.Add((_previousStamp.Value, _sameStamp.First().Offset, _sameStamp.Last().NextBlockOffset));
            }

            // Buffers are released once done; IndexBlock must not be called after this.
            _sameStamp = null;
            _cachedBlocks = null;
        }

        /// <summary>
        /// Buffers a data block until its stamp is known, then indexes it into per-timestamp ranges.
        /// </summary>
        public void IndexBlock(EsgDataBlock block)
        {
            if (_stopIndexing)
            {
                return;
            }

            // Blocks are held until the next timed acquisition block arrives, because that is when
            // their count stamp becomes known.
            _cachedBlocks.Add(block);
            // Guards against unbounded memory when the stamp never changes.
            if (_sameStamp is not null && _sameStamp.Count + _cachedBlocks.Count > MaxBlocksPerStamp)
            {
                _stopIndexing = true;
                _sameStamp = null;
                _cachedBlocks = null;
                return;
            }

            if (block.BlockType == EsgBlockType.Timed_Dacq)
            {
                var countStamp = _cachedBlocks.Where(b => b.BlockType == EsgBlockType.Count_Stamp)
                .Select(b => new CountStampReader(b).ReadCountStamp())
                .FirstOrDefault(s => s.controlMode == AxialCountMover);

                // A default tuple means no axial count stamp preceded this acquisition block;
                // indexing stops here, and what was recorded so far is kept.
                if ((countStamp.controlMode, countStamp.count) == (0, 0u))
                {
                    _stopIndexing = true;
                    return;
                }

                uint stamp = countStamp.count;
                if (!_previousStamp.HasValue)
                {
                    _previousStamp = stamp;
                }
                else if (_previousStamp.Value != stamp)
                {
                    // A new stamp closes the previous cycle, whose range runs from its first block
                    // to just past its last block.
                    _ranges.Add((_previousStamp.Value, _sameStamp.First().Offset, _sameStamp.Last().NextBlockOffset));
                    _sameStamp = new List<EsgDataBlock>();
                    _previousStamp = stamp;
                }

                // Blocks before and including this acquisition block belong to the current stamp.
                _sameStamp.AddRange(_cachedBlocks);
                _cachedBlocks = new List<EsgDataBlock>();
            }
        }

        /// <summary>
        /// Yields bytes from the head of the test through the last complete cycle in the front section.
        /// </summary>
        private IEnumerable<byte[]> ReadBeginningCycles(int frontCycles)
        {
            if (frontCycles < 1)
            {
                yield break;
            }

            long dataStart = _testSetup.DataSectionOffset;
            // This covers everything from the data section start through the last front cycle,
            // including any leading non-cycle blocks.
            long length = _ranges[frontCycles - 1].NextBlockOffset - dataStart;

            using Stream fs = _sourceFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read);

            fs.Position = dataStart;
            var buffer = new byte[length];
            // A single Read call is trusted to fill the whole buffer.
            fs.Read(buffer, 0, buffer.Length);
            yield return buffer;
        }

        /// <summary>
        /// Yields bytes from the first cycle in the back section through the end of file.
        /// </summary>
        private IEnumerable<byte[]> ReadEndCycles(int endCycles)
        {
            if (endCycles < 1)
            {
                yield break;
            }

            int firstEndCycleIndex = _ranges.Count - endCycles;
            long startOffset = _ranges[firstEndCycleIndex].Offset;
            long length = _sourceFile.Length - startOffset;

            using Stream fs = _sourceFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read);

            fs.Position = startOffset;
            var buffer = new byte[length];
            fs.Read(buffer, 0, buffer.Length);
            yield return buffer;
        }

        /// <summary>
        /// Yields fragments for each linearly skipped middle cycle using indexed byte offsets.
        /// </summary>
        private IEnumerable<byte[]> SampleMiddleCycles(int frontCycles, int endCycles, int middleCyclesNumerator, int middleCyclesDenominator)
        {
            if (middleCyclesDenominator < 1)
            {
                yield break;
            }

            if (middleCyclesNumerator < 1)
            {
                yield break;
            }

            int backSectionStart = _ranges.Count - endCycles;
            int interval = middleCyclesDenominator;
            int limit = backSectionStart - middleCyclesNumerator + 1;

            using Stream fs = _sourceFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            // One stream serves all groups; each read seeks to its indexed offset before reading.
            for (int i = frontCycles; i < limit; i += interval)
            {
                (_, long startOffset, _) = _ranges[i];
                (_, _, long blockEndOffset) = _ranges[i + middleCyclesNumerator - 1];
                long length = blockEndOffset - startOffset;
                var buffer = new byte[length];
                fs.Position = startOffset;
                fs.Read(buffer, 0, buffer.Length);
                yield return buffer;
            }
        }

        /// <summary>
        /// Yields one fragment per decade block [10^k, 10^k+M-1] within the middle window on a log cycle axis.
        /// </summary>
        private IEnumerable<byte[]> SampleMiddleCycles(int startCycles, int endCycles, int middleCyclesPerDecade)
        {
            if (middleCyclesPerDecade < 1)
            {
                yield break;
            }

            int backSectionStart = _ranges.Count - endCycles;
            int middleLimit = backSectionStart - middleCyclesPerDecade + 1;

            using Stream fs = _sourceFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            for (long lo = 10; lo < middleLimit; lo *= 10)
            {
                if (lo < startCycles)
                {
                    continue;
                }
                int startIndex = (int)lo;
                (_, long startOffset, _) = _ranges[startIndex];
                (_, _, long blockEndOffset) = _ranges[startIndex + middleCyclesPerDecade - 1];
                long length = blockEndOffset - startOffset;
                var buffer = new byte[length];
                fs.Position = startOffset;
                fs.Read(buffer, 0, buffer.Length);
                yield return buffer;
            }
        }

        /// <summary>
        /// Writes the original header plus the first timestamp serialized as an absolute value.
        /// </summary>
        private void CopyPreamble(Stream destination)
        {
            long headerLength = _testSetup.LengthOfHeaderSection;

            using Stream source = _sourceFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            var buffer = new byte[headerLength];
            // The header is read from offset zero of a freshly opened stream.
            source.Read(buffer, 0, buffer.Length);
            destination.Write(buffer, 0, buffer.Length);

            // The first timestamp is written straight after the header, ahead of the data section
            // bytes.
            byte[] firstStampBytes = TimeStampReader.Serialize(_testSetup.FirstTimeStampValue);
            destination.Write(firstStampBytes, 0, firstStampBytes.Length);
        }
    }
}
