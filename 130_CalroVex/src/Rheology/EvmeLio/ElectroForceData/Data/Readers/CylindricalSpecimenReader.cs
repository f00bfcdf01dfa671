/*
 * Decodes a cylindrical geometry block into a CylindricalSpecimen after checking its type and that
 * it holds at least 28 bytes. Length, diameter and a direction code are read in order, and a
 * trailing double is consumed and discarded. The direction code then gives both the direction and
 * whether the shape is the vertical or horizontal cylinder type.
 */
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class CylindricalSpecimenReader
    {
        /// <summary>
        /// 28 = two 8-byte doubles + a 4-byte direction int + the 8-byte trailing double; because
        /// the size check covers that trailing read, it stays inside the data.
        /// </summary>
        public const uint ExpectedSize = 28;

        public static CylindricalSpecimen Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.CylindricalGeom, ExpectedSize);

            var buffer = block.Data;

            var length = default(double);
            var diameter = default(double);
            var rawDirection = int.MaxValue;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                length = reader.ReadDouble();
                diameter = reader.ReadDouble();
                rawDirection = reader.ReadInt32();

                // We need to skip over a dummy storage, so we can
                // get the entire data block.
                reader.ReadDouble();
            }

            // Vertical maps to CylindricalVert and every other defined direction to
            // CylindricalHoriz; an undefined code throws before any shape type is chosen.
            var (direction, shapeType) = SpecimenDirectionParser.ParseCylindrical(rawDirection);

            return new CylindricalSpecimen(length, diameter, shapeType, direction);
        }
    }
}
