/*
 * Converts raw direction codes from geometry blocks into SpecimenDirection values and rejects
 * codes with no named member. The cylindrical and rectangular variants reuse that check, then pick
 * the vertical or horizontal shape type from the result. An undefined code therefore fails before
 * any shape type is chosen.
 */
using System;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers
{
    public static class SpecimenDirectionParser
    {
        /// <summary>
        /// Casting any int to an enum succeeds in C#, so this IsDefined check is the only place
        /// unnamed codes are rejected.
        /// </summary>
        public static SpecimenDirection ParseSpecimenDirection(int rawDirection)
        {
            var direction = (SpecimenDirection)rawDirection;
            if (!Enum.IsDefined(typeof(SpecimenDirection), direction))
            {
                throw new InvalidOperationException($"Cannot identify specimen direction: {rawDirection}.");
            }

            return direction;
        }

        public static (SpecimenDirection direction, ShapeTypeEnum shapeType) ParseCylindrical(int rawDirection)
        {
            var direction = ParseSpecimenDirection(rawDirection);
            // Only Vertical yields the vertical shape; every other defined direction maps to the
            // horizontal one.
            var shapeType = direction == SpecimenDirection.Vertical
                ? ShapeTypeEnum.CylindricalVert
                : ShapeTypeEnum.CylindricalHoriz;

            return (direction, shapeType);
        }
        
        public static (SpecimenDirection direction, ShapeTypeEnum shapeType) ParseRectangular(int rawDirection)
        {
            var direction = ParseSpecimenDirection(rawDirection);
            var shapeType = direction == SpecimenDirection.Vertical
                ? ShapeTypeEnum.RectangularVert
                : ShapeTypeEnum.RectangularHoriz;

            return (direction, shapeType);
        }
    }
}
