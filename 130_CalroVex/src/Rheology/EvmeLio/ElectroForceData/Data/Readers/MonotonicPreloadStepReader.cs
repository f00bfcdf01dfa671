/*
 * Decodes a monotonic preload block into a MonotonicPreloadStep after checking its type and a
 * 24-byte minimum. It reads two ints (segment id, control mode) and two doubles (final value,
 * rate) in that order. The values are passed through unchanged, with no range or enum check on the
 * control mode.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class MonotonicPreloadStepReader
    {
        /// <summary>
        /// 24 = 4-byte segment id + 4-byte control mode + two 8-byte doubles.
        /// </summary>
        public const uint ExpectedSize = 24;

        public static MonotonicPreloadStep Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.MonotonicPreload, ExpectedSize);

            var segmentId = int.MaxValue;
            var controlMode = int.MaxValue;
            var finalValue = double.NaN;
            var rate = double.NaN;
            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                segmentId = reader.ReadInt32();
                controlMode = reader.ReadInt32();
                finalValue = reader.ReadDouble();
                rate = reader.ReadDouble();
            }

            return new MonotonicPreloadStep(segmentId, controlMode, finalValue, rate);
        }
    }
}
