/*
 * Applies the Q800 clamp equations. The three bending shapes (three-point bend, dual cantilever
 * and cantilever) use one shared formula with shape-specific factors, and every other shape is
 * handed to ClampCalcBase. The bending path reads the geometry directly, without the base class's
 * non-negative dimension check. For the dual and single cantilevers, the strain constant is also
 * scaled by a clamp factor computed from the ratio of clamp length to thickness.
 */
using System;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Rheology.EvmeLio.ElectroForceData;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public class Q800ClampCalculator : ClampCalcBase
    {
        /// <summary>
        /// These are scratch copies of the geometry's values, overwritten on every calculateBending
        /// call; no other member reads them.
        /// </summary>
        private double length;

        private double width;

        private double thick;

        private double poisson;

        private double cross_area;

        private double moment;

        public Q800ClampCalculator(IElectroForceGeometry g)
            : base(g)
        {
        }

        public override void UpdateFactors(double deltaLength)
        {
            // Only the three bending shapes reach calculateBending, so its default branch is never
            // hit from here.
            switch (geometry.ShapeType)
            {
                case ShapeTypeEnum.Shape3PointBend:
                case ShapeTypeEnum.ShapeDualCantilever:
                case ShapeTypeEnum.ShapeCantilever:
                    calculateBending();
                    break;
                default:
                    base.UpdateFactors(deltaLength);
                    break;
            }
        }

        // I want the bending cases all to be consistent
        private void calculateBending()
        {
            length = geometry.Length;
            width = geometry.Width;
            thick = geometry.Thickness;
            poisson = geometry.PoissonsRatio;
            cross_area = (width * thick);
            // Second moment of area w·t³/12 for a rectangular section.
            moment = (cross_area * thick * thick) / 12;
            double scale_factor, moment_factor, shear_factor, clamp_length;
            // Default multiplier on the strain constant; only the two cantilever cases replace it.
            double modified_length = 1;
            switch (geometry.ShapeType)
            {
                case ShapeTypeEnum.ShapeDualCantilever:
                    scale_factor = 1;
                    moment_factor = 8;
                    shear_factor = 2.4;
                    clamp_length = length / 2;
                    modified_length = this.calcBendingClampFactor(clamp_length, thick);
                    break;
                case ShapeTypeEnum.ShapeCantilever:
                    scale_factor = 1;
                    moment_factor = 4;
                    shear_factor = 2.4;
                    clamp_length = length;
                    modified_length = this.calcBendingClampFactor(clamp_length, thick);
                    break;
                case ShapeTypeEnum.Shape3PointBend:
                    scale_factor = 2;
                    moment_factor = 4;
                    shear_factor = 0.6;
                    clamp_length = length / 2;
                    // modified_length stays at 1
                    break;
                default:
                    throw new NotImplementedException("calculateBending() invalid ShapeTypeEnum");
            }

            // For three-point bend this reduces to 6t/(L² + 2.4(1+ν)t²), the same value
            // ClampCalcBase gives for that shape.
            geometry.LinearStrainConstant = 3 * thick * modified_length /
                (scale_factor * (clamp_length * clamp_length + shear_factor * (1 + poisson) * thick * thick));

            // Equivalent to 12·clamp_length/(moment_factor·w·t²); for a three-point bend with
            // L=10, w=5 and t=1 that is 12·5/(4·5) = 3.
            geometry.LinearStressConstant = clamp_length * thick / (moment_factor * moment);
        }

        /// <summary>
        /// This is the Thiele and Timoshenko equation for a thin rectangular cantilever.
        /// </summary>
        private double calcBendingClampFactor(double len, double thick)
        {
            // With len=10 and thick=1 this gives 0.7616 − 0.02713·3.162 + 0.1083·2.303 ≈ 0.925. A
            // zero thickness returns 1 and leaves the strain constant unscaled.
            if (thick != 0)
                return 0.7616 - 0.02713 * Math.Sqrt(len / thick) + 0.1083 * (Math.Log(len / thick));
            return 1;
        }
    }
}
