using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    /// <summary>
    /// Block layout, 36 bytes: length, width and thickness as doubles, an int32 direction, and 8
    /// bytes that are skipped.
    /// </summary>
    public static class RectangularSpecimenReader
    {
        public const uint ExpectedSize = 36;

        public static RectangularSpecimen Read(EsgDataBlock block)
        {
            // The minimum size passed here is the expected block size, so a short block is
            // rejected by this check before any data is read.
            DataReadHelper.ValidateBlock(block, EsgBlockType.RectangularGeom, ExpectedSize);

            var buffer = block.Data;
            
            var length = default(double);
            var width = default(double);
            var thickness = default(double);
            var rawDirection = int.MaxValue;

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                length = reader.ReadDouble();
                width = reader.ReadDouble();
                thickness = reader.ReadDouble();
                rawDirection = reader.ReadInt32();
                
                // We need to skip over a dummy storage, so we can
                // get the entire data block.
                reader.ReadDouble();
            }
            
            // Vertical gives RectangularVert, and every other defined direction gives
            // RectangularHoriz.
            var (direction, shapeType) = SpecimenDirectionParser.ParseRectangular(rawDirection);
            
            // Thickness goes first to the constructor, although it is read third from the block.
            return new RectangularSpecimen(thickness, length, width, shapeType, direction);
        }
    }
}
