/*
 * Reads a monotonic test block into a MonotonicTestStep and accepts two layouts. The short layout
 * holds only the segment id and stop amount; the extended one adds load-direction flags and return
 * level and rate. The block must hold at least 12 bytes, and the extra fields are read only when
 * 36 or more bytes are present; otherwise they keep false and 0.0.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{    public static class MonotonicTestStepReader
    {
        /// <summary>
        /// 12 = 4-byte segment id + 8-byte stop amount.
        /// </summary>
        public const uint ExpectedSize = 12;
        /// <summary>
        /// 36 = the 12 base bytes + two 4-byte flags + two 8-byte doubles.
        /// </summary>
        public const uint ExtendedSize = 36;

        public static MonotonicTestStep Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.MonotonicTest, ExpectedSize);
            
            // A block between 12 and 35 bytes, for example 20, counts as short, and its bytes
            // after offset 12 are left unread.
            var hasLoadDirectionData = block.Data.Length >= 36;
            var segmentId = default(int);
            var stopAmount = default(double);
            var toElongation = default(bool);
            var isRelative = default(bool);
            var returnLevel = 0.0;
            var returnRate = 0.0;
            
            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                segmentId = reader.ReadInt32();
                stopAmount = reader.ReadDouble();

                if (hasLoadDirectionData)
                {
                    // Any nonzero int is treated as true, not only 1.
                    toElongation = reader.ReadInt32() != 0;
                    isRelative = reader.ReadInt32() != 0;
                    returnLevel = reader.ReadDouble();
                    returnRate = reader.ReadDouble();
                }
            }
            
            return new MonotonicTestStep(segmentId, stopAmount, toElongation, isRelative, returnLevel, returnRate);
        }
    }
}
