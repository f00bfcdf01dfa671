/*
 * Turns a clamped dual-cantilever bending geometry block into a ClampedBendingDualSpecimen. The
 * block's type and a 36-byte minimum are checked first. Fields are then read little-endian in a
 * fixed order: three doubles, an int direction code, then the thickness double.
 * SpecimenDirectionParser validates the direction code, and the object is built with the shape
 * type fixed to DualCant.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class ClampBendingDualSpecimenReader
    {
        /// <summary>
        /// 36 = three 8-byte doubles + a 4-byte direction int + an 8-byte thickness; ValidateBlock
        /// treats this as a minimum, so longer blocks pass and their trailing bytes are ignored.
        /// </summary>
        public const uint ExpectedSize = 36;

        public static ClampedBendingDualSpecimen Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.ClampedBendingDualShape, ExpectedSize);

            var innerLength = default(double);
            var length = default(double);
            var width = default(double);
            var rawDirection = int.MaxValue;
            var thickness = double.NaN;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                innerLength = reader.ReadDouble();
                length = reader.ReadDouble();
                width = reader.ReadDouble();
                // The direction sits between width and thickness, so thickness starts at byte
                // offset 28; reordering these reads would shift every later field.
                rawDirection = reader.ReadInt32();
                thickness = reader.ReadDouble();
            }

            // Throws InvalidOperationException for a code with no SpecimenDirection name; the
            // shape type stays DualCant whatever the direction.
            var direction = SpecimenDirectionParser.ParseSpecimenDirection(rawDirection);
            return new ClampedBendingDualSpecimen(innerLength, length, width, thickness, ShapeTypeEnum.DualCant, direction);
        }
    }
}
