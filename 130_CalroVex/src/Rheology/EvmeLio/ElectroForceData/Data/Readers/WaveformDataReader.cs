/*
 * Decodes a waveform block into a WaveformData whose payload depends on the wave type. A fixed
 * header of six ints is read first, and its wave type selects which setup section follows, if any.
 * Inside a Block section, the block wave type selects a further sub-layout. Every nested reader
 * takes bytes strictly in order from the same BinaryReader, so each section starts where the
 * previous read stopped. Only the 24-byte header is covered by the size check, so a short section
 * surfaces as EndOfStreamException, while unnamed enum codes raise InvalidBlockException.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class WaveformDataReader
    {
        /// <summary>
        /// 24 = six 4-byte header ints; the size check does not cover any section bytes beyond
        /// this.
        /// </summary>
        public const uint MinimumSize = 24;

        public static WaveformData Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.WaveForm, MinimumSize);

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                var displayPrecision = reader.ReadInt32();
                var displayDigits = reader.ReadInt32();
                var rawWaveType = reader.ReadInt32();
                // Checked before the cast, so an unnamed wave type fails with
                // InvalidBlockException instead of reaching the branches below.
                DataReadHelper.AssertEnumDefined(typeof(WaveType), rawWaveType);
                var waveType = (WaveType) rawWaveType;

                var moverId = reader.ReadInt32();
                var controlChannel = reader.ReadInt32();
                var orientation = reader.ReadInt32();

                // Relies on the numeric order of WaveType: every named value at or below Stability
                // is read as a periodic waveform setup. The matching WaveformData constructor
                // accepts only Sine, Constant, Triangle, Stability or Square, so any other named
                // value in this range would throw ArgumentException there.
                if (waveType <= WaveType.Stability)
                {
                    return new WaveformData(waveType, displayPrecision, displayDigits, moverId, controlChannel, orientation,
                        ReadWaveFormSetup(reader));
                }

                if (waveType == WaveType.Ramp)
                {
                    return new WaveformData(displayPrecision, displayDigits, moverId, controlChannel, orientation,
                        ReadRampSetup(reader));
                }

                if (waveType == WaveType.Block)
                {
                    return new WaveformData(displayPrecision, displayDigits, moverId, controlChannel, orientation,
                        ReadBlockSetup(reader));
                }

                if (waveType == WaveType.AD)
                {
                    // The AD section is a single int.
                    return new WaveformData(displayPrecision, displayDigits, moverId, controlChannel, orientation,
                        new ADSetup(reader.ReadInt32()));
                }

                // Remaining types carry no section; that WaveformData constructor throws
                // ArgumentException for values below 7 or equal to AD.
                return new WaveformData(waveType, displayPrecision, displayDigits, moverId, controlChannel, orientation);
            }
        }

        /// <summary>
        /// Layout: level1, level2 and frequency doubles, the cycles int, then three more doubles,
        /// 52 bytes in all.
        /// </summary>
        private static WaveformSetup ReadWaveFormSetup(BinaryReader reader)
        {
            var level1 = reader.ReadDouble();
            var level2 = reader.ReadDouble();
            var frequency = reader.ReadDouble();
            var cycles = reader.ReadInt32();

            var startFrequency = reader.ReadDouble();
            var doneFrequency = reader.ReadDouble();
            var doneLevel = reader.ReadDouble();

            return new WaveformSetup(level1, level2, frequency, cycles, startFrequency, doneFrequency, doneLevel);
        }

        private static RampSetup ReadRampSetup(BinaryReader reader)
        {
            // Level is stored before rate and is passed to RampSetup in that order.
            var level = reader.ReadDouble();
            var rate = reader.ReadDouble();

            return new RampSetup(level, rate);
        }

        private static BlockSetup ReadBlockSetup(BinaryReader reader)
        {
            var rawSegment = reader.ReadInt32();
            // An unnamed block type throws here, before the segment id and cycle count are read.
            DataReadHelper.AssertEnumDefined(typeof(BlockWaveType), rawSegment);
            var blockWaveType = (BlockWaveType)rawSegment;

            var segmentId = reader.ReadInt32();
            var cycles = reader.ReadInt32();

            // Each case reads a different-sized payload after the segment id and cycle count, and
            // the default case reads nothing more. For example, Dwell takes 8 more bytes, while
            // Repeat and DOut each take two 4-byte ints.
            switch (blockWaveType)
            {
                case BlockWaveType.Sine:
                case BlockWaveType.Triangle:
                case BlockWaveType.Square:
                case BlockWaveType.FastSine:
                    return new BlockSetup(blockWaveType, segmentId, cycles, ReadBlockWaveformSetup(reader));
                case BlockWaveType.Ramp:
                    return new BlockSetup(segmentId, cycles, ReadBlockRampSetup(reader));
                case BlockWaveType.Dwell:
                    return new BlockSetup(segmentId, cycles, new DwellSetup(reader.ReadDouble()));
                case BlockWaveType.HaverSine:
                case BlockWaveType.HaverTriangle:
                    return new BlockSetup(blockWaveType, segmentId, cycles, ReadHaversineSetup(reader));
                case BlockWaveType.RampToLevel:
                    return new BlockSetup(segmentId, cycles, ReadRampToLevelSetup(reader));
                case BlockWaveType.CycleIndirect:
                    return new BlockSetup(segmentId, cycles, ReadCycleIndirectSetup(reader));
                case BlockWaveType.Sync:
                    return new BlockSetup(segmentId, cycles, new SyncSetup(reader.ReadInt32()));
                case BlockWaveType.Repeat:
                    return new BlockSetup(segmentId, cycles, ReadRepeatSetup(reader));
                case BlockWaveType.DOut:
                    return new BlockSetup(segmentId, cycles, ReadDOutSetup(reader));
                default:
                    return new BlockSetup(blockWaveType, segmentId, cycles);
            }
        }

        /// <summary>
        /// Layout: two doubles, the start phase int, then the phase angle double, 28 bytes.
        /// </summary>
        private static BlockWaveformSetup ReadBlockWaveformSetup(BinaryReader reader)
        {
            var level1 = reader.ReadDouble();
            var level2 = reader.ReadDouble();
            var startPhase = reader.ReadInt32();
            var phaseAngle = reader.ReadDouble();

            return new BlockWaveformSetup(level1, level2, startPhase, phaseAngle);
        }

        private static RampSetup ReadBlockRampSetup(BinaryReader reader)
        {
            var level = reader.ReadDouble();
            var rate = reader.ReadDouble();

            return new RampSetup(rate, level);
        }

        private static HaversineSetup ReadHaversineSetup(BinaryReader reader)
        {
            // Frequency is stored before level.
            var frequency = reader.ReadDouble();
            var level = reader.ReadDouble();

            return new HaversineSetup(frequency, level);
        }

        /// <summary>
        /// Two doubles then an int, 20 bytes.
        /// </summary>
        private static RampToLevelSetup ReadRampToLevelSetup(BinaryReader reader)
        {
            var level = reader.ReadDouble();
            var rate = reader.ReadDouble();
            var data = reader.ReadInt32();

            return new RampToLevelSetup(level, rate, data);
        }

        /// <summary>
        /// Five doubles then two ints, 48 bytes.
        /// </summary>
        private static CycleIndirectSetup ReadCycleIndirectSetup(BinaryReader reader)
        {
            var level1 = reader.ReadDouble();
            var rate1 = reader.ReadDouble();
            var level2 = reader.ReadDouble();
            var rate2 = reader.ReadDouble();
            var time = reader.ReadDouble();
            var points = reader.ReadInt32();
            var startSegment = reader.ReadInt32();

            return new CycleIndirectSetup(level1, rate1, level2, rate2, time, points, startSegment);
        }

        private static RepeatSetup ReadRepeatSetup(BinaryReader reader)
        {
            // The segment to repeat comes first, then how many times.
            var repeatSegment = reader.ReadInt32();
            var repeatCount = reader.ReadInt32();

            return new RepeatSetup(repeatSegment, repeatCount);
        }

        private static DOutSetup ReadDOutSetup(BinaryReader reader)
        {
            // out1 is stored before out0, and the reads follow that order.
            var out1 = reader.ReadInt32();
            var out0 = reader.ReadInt32();

            return new DOutSetup(out1, out0);
        }
    }
}
