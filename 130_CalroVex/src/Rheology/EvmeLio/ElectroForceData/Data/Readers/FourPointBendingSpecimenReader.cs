/*
 * Reads a four-point bending geometry block into a FourPointBendingSpecimen once its type and
 * 44-byte minimum are confirmed. Four doubles (length, width, thickness, inner length) come first
 * and the direction code comes last, at offset 32. The direction code is then validated against
 * SpecimenDirection.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class FourPointBendingSpecimenReader
    {
        /// <summary>
        /// 44 = four 8-byte doubles + one 4-byte direction int.
        /// </summary>
        public const uint ExpectedSize = 44;

        public static FourPointBendingSpecimen Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.FourPointBendingShape, ExpectedSize);

            var buffer = block.Data;

            var length = default(double);
            var width = default(double);
            var thickness = default(double);
            var innerLength = default(double);
            var rawDirection = int.MaxValue;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                length = reader.ReadDouble();
                width = reader.ReadDouble();
                thickness = reader.ReadDouble();
                innerLength = reader.ReadDouble();
                rawDirection = reader.ReadInt32();
            }

            // Throws InvalidOperationException when the stored code has no SpecimenDirection name.
            var direction = SpecimenDirectionParser.ParseSpecimenDirection(rawDirection);
            return new FourPointBendingSpecimen(length, width, thickness, innerLength, direction);
        }
    }
}
