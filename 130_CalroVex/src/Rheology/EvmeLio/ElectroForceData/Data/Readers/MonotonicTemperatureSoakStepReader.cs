/*
 * Reads a monotonic temperature soak block into a MonotonicTemperatureSoakStep after checking its
 * type and a 20-byte minimum. The int segment id is followed directly by two doubles, temperature
 * and soak time, and all three are passed on unchanged.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class MonotonicTemperatureSoakStepReader
    {
        /// <summary>
        /// 20 = 4-byte segment id + two 8-byte doubles; there is no padding after the int, so
        /// temperature starts at offset 4.
        /// </summary>
        public const uint ExpectedSize = 20;

        public static MonotonicTemperatureSoakStep Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.MonotonicTemperatureSoak, ExpectedSize);

            var segmentId = int.MaxValue;
            var temperature = double.NaN;
            var soakTime = double.NaN;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                segmentId = reader.ReadInt32();
                temperature = reader.ReadDouble();
                soakTime = reader.ReadDouble();
            }

            return new MonotonicTemperatureSoakStep(segmentId, temperature, soakTime);
        }
    }
}
