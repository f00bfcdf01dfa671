/*
 * Turns a special geometry block into a SpecialGeometrySpecimen once its type and 28-byte minimum
 * are checked. It reads two doubles (the length sum and total area), then the direction int, then
 * an unused double that is dropped. The direction code must name a SpecimenDirection or parsing
 * throws.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class SpecialGeometrySpecimenReader
    {
        /// <summary>
        /// 28 = two 8-byte doubles + a 4-byte direction int + the 8-byte skipped double.
        /// </summary>
        public const uint ExpectedSize = 28;

        public static SpecialGeometrySpecimen Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.SpecialGeom, ExpectedSize);

            var shapeLengthSum = default(double);
            var shapeTotalArea = default(double);
            var rawDirection = int.MaxValue;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                shapeLengthSum = reader.ReadDouble();
                shapeTotalArea = reader.ReadDouble();
                rawDirection = reader.ReadInt32();
                
                // skip dummy storage
                reader.ReadDouble();
            }

            var direction = SpecimenDirectionParser.ParseSpecimenDirection(rawDirection);
            return new SpecialGeometrySpecimen(shapeLengthSum, shapeTotalArea, direction);
        }
    }
}
