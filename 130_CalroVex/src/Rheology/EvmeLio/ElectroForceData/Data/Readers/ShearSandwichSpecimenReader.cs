/*
 * Reads a shear sandwich geometry block into a ShearSandwichSpecimen after checking its type and a
 * 36-byte minimum. Three doubles (the length sum and two lengths) come before the direction int,
 * and a final double is read only to step over it. The direction code is then checked against
 * SpecimenDirection.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class ShearSandwichSpecimenReader
    {
        /// <summary>
        /// 36 = three 8-byte doubles + a 4-byte direction int + the 8-byte skipped double.
        /// </summary>
        public const uint ExpectedSize = 36;

        public static ShearSandwichSpecimen Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.ShearSandwichGeom, ExpectedSize);

            var shapeLengthSum = default(double);
            var l1 = default(double);
            var l2 = default(double);
            var rawDirection = int.MaxValue;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                shapeLengthSum = reader.ReadDouble();
                l1 = reader.ReadDouble();
                l2 = reader.ReadDouble();
                rawDirection = reader.ReadInt32();
                
                // skip dummy storage
                reader.ReadDouble();
            }

            // An undefined direction code throws InvalidOperationException.
            var direction = SpecimenDirectionParser.ParseSpecimenDirection(rawDirection);
            return new ShearSandwichSpecimen(shapeLengthSum, l1, l2, direction);
        }
    }
}
