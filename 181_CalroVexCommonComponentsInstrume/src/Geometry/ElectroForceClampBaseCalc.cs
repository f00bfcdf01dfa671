/*
 * Extends the base constant calculation with bending and cantilever shapes. Each pair of linear
 * constants comes from Length, Width and Thickness, plus SpacerWidth for the cantilevers and
 * four-point bending. UpdateFactors handles these six shapes itself and passes every other shape,
 * with deltaLength, to the base, so deltaLength has no effect on the shapes here. Invalid
 * dimensions set both linear constants to NaN through the base helpers. The base trace line is
 * written only for shapes that fall through.
 */
using ShapeTypeEnum = CalroVex.Rheology.EvmeLio.ElectroForceData.ShapeTypeEnum;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public class ElectroForceClampBaseCalc : ClampCalcBase
    {
        public ElectroForceClampBaseCalc(IElectroForceGeometry g) : base(g) {}

        public override void UpdateFactors(double deltaLength)
        {
            switch (geometry.ShapeType)
            {
                case ShapeTypeEnum.ThreePointBending:      // Electro Force, 3 Pt. Bending
                    calcThreePointBending();
                    break;

                case ShapeTypeEnum.SingleFilmMixed:        // Sgl Fil Mix
                    calcSingleMixed();
                    break;

                case ShapeTypeEnum.DualFilmMixed:          // Dual Fil Mix
                    calcDualMixed();
                    break;

                case ShapeTypeEnum.SingleCantilever:       // Single Cantilever
                    calcSingleCant();
                    break;

                case ShapeTypeEnum.DualCantilever:         // Dual Cantilever
                    calcDualCant();
                    break;

                case ShapeTypeEnum.FourPtBending:
                    calcFourPtBend();
                    break;

                default:
                    base.UpdateFactors(deltaLength);
                    break;
            }
        }

        /// <summary>
        /// Length must exceed SpacerWidth so the effective length Length - SpacerWidth is positive;
        /// equal values would otherwise divide by zero.
        /// </summary>
        bool AreSpacerGeometryDimensionsValid() => IsValidLengthWidthAndThickness && IsValidDimension(geometry.SpacerWidth) && geometry.Length > geometry.SpacerWidth;

        void calcThreePointBending()
        {
            if (IsValidLengthWidthAndThickness)
            {
                // Thickness 2, Length 40 and Width 10 give 6·2/1600 = 0.0075 and 3·40/(2·10·4) =
                // 1.5.
                LinearStrainConstant = 6.0 * geometry.Thickness / (geometry.Length * geometry.Length);
                LinearStressConstant = 3.0 * geometry.Length / (2.0 * geometry.Width * geometry.Thickness * geometry.Thickness);
            }
            else
            {
                invalidLinear();
            }
        }

        void calcSingleMixed() => calcInvalidGeom();// this one exists the Labview code so someone could
                                                    // implement it if they knew the correct geometry
                                                    // functions.

        void calcDualMixed()
        {
            if (IsValidLengthWidthAndThickness)
            {
                // The same sample gives 0.015 and 0.75, which is twice the three-point strain
                // constant and half its stress constant.
                LinearStrainConstant = 12.0 * geometry.Thickness / (geometry.Length * geometry.Length);
                LinearStressConstant = 3.0 * geometry.Length / (4.0 * geometry.Width * geometry.Thickness * geometry.Thickness);
            }
            else
            {
                invalidLinear();
            }
        }

        void calcSingleCant()
        {
            if (AreSpacerGeometryDimensionsValid())
            {
                // Length 20 and SpacerWidth 5 give 15. With Thickness 1 and Width 10 the constants
                // are 12/225 ≈ 0.053 and 22.5/40 = 0.5625.
                var effectiveLength = (geometry.Length - geometry.SpacerWidth);
                LinearStrainConstant = 12.0 * geometry.Thickness / (effectiveLength * effectiveLength);
                LinearStressConstant = 1.5 * effectiveLength / (4.0 * geometry.Width * geometry.Thickness * geometry.Thickness);
            }
            else
            {
                invalidLinear();
            }
        }

        void calcDualCant()
        {
            if (AreSpacerGeometryDimensionsValid())
            {
                var effectiveLength = (geometry.Length - geometry.SpacerWidth);
                LinearStrainConstant = 12.0 * geometry.Thickness / (effectiveLength * effectiveLength);
                // Same strain constant as the single cantilever, but the stress constant uses 3.0
                // instead of 1.5, so it doubles to 1.125 for that sample.
                LinearStressConstant = 3.0 * effectiveLength / (4.0 * geometry.Width * geometry.Thickness * geometry.Thickness);
            }
            else
            {
                invalidLinear();
            }
        }
        void calcFourPtBend()
        {
            if (AreSpacerGeometryDimensionsValid())
            {
                var effectiveLength = (geometry.Length - geometry.SpacerWidth);
                // With effective length e and length L, K = e(3L - 4e). If e = 0.75L, K is zero
                // and the factors are marked invalid. For example, L 20 and e 16 give 960 -
                // 1024 = -64, which is also marked invalid.
                var K = (3.0 * effectiveLength * geometry.Length) - (4.0 * effectiveLength * effectiveLength);
                // K is positive only while the effective length stays below three quarters of
                // Length, that is while SpacerWidth is above a quarter of it.
                if (K <= 0)
                {
                    invalidLinear();
                    return;
                }
                // Length 40 and SpacerWidth 20 give an effective length of 20 and K = 2400 - 1600
                // = 800. With Thickness 2 and Width 10 the constants are 6/800 = 0.0075 and 60/40
                // = 1.5.
                LinearStrainConstant = 3 * geometry.Thickness / K;
                LinearStressConstant = 3 * effectiveLength / (geometry.Width * geometry.Thickness * geometry.Thickness);
            }
            else
            {
                invalidLinear();
            }
        }
    }
}
