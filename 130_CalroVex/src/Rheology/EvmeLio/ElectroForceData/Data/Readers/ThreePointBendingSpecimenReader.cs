/*
 * Reads a three-point bending geometry block into a ThreePointBendingSpecimen after checking its
 * type and a 36-byte minimum. Length, width and thickness come first, then the direction int, then
 * the inner length double at offset 28. The direction code is validated before the specimen is
 * built.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class ThreePointBendingSpecimenReader
    {
        /// <summary>
        /// 36 = three 8-byte doubles + a 4-byte direction int + one 8-byte double.
        /// </summary>
        public const uint ExpectedSize = 36;

        public static ThreePointBendingSpecimen Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.ThreePointBendingShape, ExpectedSize);

            var length = default(double);
            var width = default(double);
            var thickness = default(double);
            var rawDirection = int.MaxValue;
            var innerLength = default(double);

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                length = reader.ReadDouble();
                width = reader.ReadDouble();
                thickness = reader.ReadDouble();
                // Here the direction int comes before innerLength, whereas the four-point layout
                // puts it last; the read order must match the stored layout.
                rawDirection = reader.ReadInt32();
                innerLength = reader.ReadDouble();
            }

            var direction = SpecimenDirectionParser.ParseSpecimenDirection(rawDirection);
            return new ThreePointBendingSpecimen(length, width, thickness, innerLength, direction);
        }
    }
}
