/*
 * Decodes a monotonic precycle block into a MonotonicPrecycleStep after checking its type and a
 * 36-byte minimum. Fields are read in a fixed sequence: two ints, three doubles, then the cycle
 * count int. They are passed through without validation.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class MontonicPrecycleStepReader
    {
        /// <summary>
        /// 36 = 4 + 4 + 8 + 8 + 8 + 4 bytes, so the final cycles int ends exactly at offset 36.
        /// </summary>
        public const uint ExpectedSize = 36;

        public static MonotonicPrecycleStep Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.MonotonicPrecycle, ExpectedSize);

            // Keep buffer around to debug to make sure a data item didn't move.
            var buffer = block.Data;
            // These placeholders are all overwritten by the reads below; if the stream ran short,
            // BinaryReader would throw EndOfStreamException rather than leave them in place.
            var segmentId = int.MaxValue;
            var controlMode = int.MaxValue;
            var endLevel = double.NaN;
            var rate = double.NaN;
            var period = double.NaN;
            var cycles = int.MaxValue;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                segmentId = reader.ReadInt32();
                controlMode = reader.ReadInt32();
                endLevel = reader.ReadDouble();
                rate = reader.ReadDouble();
                period = reader.ReadDouble();
                cycles = reader.ReadInt32();
            }

            return new MonotonicPrecycleStep(segmentId, controlMode, endLevel, rate, period, cycles);
        }
    }
}
