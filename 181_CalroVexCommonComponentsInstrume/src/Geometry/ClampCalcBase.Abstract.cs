/*
 * Computes the linear strain and stress constants for an ElectroForce geometry from its length,
 * width, thickness, spacer width and Poisson's ratio, and writes both results back onto that same
 * geometry object. The constructor keeps a reference to the geometry, so each UpdateFactors call
 * reads its current dimensions. Each supported shape has its own closed-form pair of formulas. An
 * unknown shape, or any negative dimension, sets both constants to NaN. Derived calculators
 * override UpdateFactors and fall back to this version for shapes they don't handle.
 */
using System;
using CalroVex.Rheology.EvmeLio.ElectroForceData;

namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    public abstract class ClampCalcBase : IClampCalculator
    {
        protected IElectroForceGeometry geometry;


        protected ClampCalcBase(IElectroForceGeometry g)
        {
            this.geometry = g;
        }

        /// <summary>
        /// True when length, width and thickness are each zero or greater; a zero dimension passes,
        /// and only a negative one fails.
        /// </summary>
        protected bool IsValidLengthWidthAndThickness
        {
            get
            {
                return geometry.Length >= 0
                       && geometry.Width >= 0
                       && geometry.Thickness >= 0
                    ;
            }
        }

        /// <summary>
        /// Every path assigns both constants, either from a formula or as NaN, so no value from an
        /// earlier call is left in place.
        /// </summary>
        public virtual void UpdateFactors(double deltaLength)
        {
            if (IsValidLengthWidthAndThickness)
                switch (geometry.ShapeType)
                {
                    case ShapeTypeEnum.Shape3PointBend:
                        {
                            // Shear-correction divisor 1 + 2.4(1+ν)t²/L². With ν=0.5, t=1 and L=10
                            // it is 1 + 0.036 = 1.036, so the strain constant below is
                            // 6·1/1.036/100 ≈ 0.0579.
                            var opt = (1 + (0.6 * (1 + (double)geometry.PoissonsRatio) * 4 * (double)geometry.Thickness * (double)geometry.Thickness
                                                / (double)geometry.Length / (double)geometry.Length));

                            geometry.LinearStrainConstant = (6
                            * (double)geometry.Thickness / opt
                            / (double)geometry.Length / (double)geometry.Length);

                            // 6L/(t²·w); for L=10, t=1 and w=5 this gives 12.
                            geometry.LinearStressConstant = (6 * (double)geometry.Length
                                                             / ((double)geometry.Thickness * (double)geometry.Thickness * (double)geometry.Width));
                        }
                        break;
                    case ShapeTypeEnum.ShapeDualCantilever:
                        {
                            // The span is the length minus the spacer width, so L=20 with a spacer
                            // of 4 gives l1=16.
                            var l1 = geometry.Length - geometry.SpacerWidth;

                            var var = 12 * geometry.Thickness / (l1 * l1);

                            var tester = 8 * ((1 + geometry.PoissonsRatio) *
                                              geometry.Thickness * geometry.Thickness / (l1 * l1));

                            // With l1=16, t=1 and ν=0.5, 12/256 = 0.046875 is divided by 1 +
                            // 8·1.5/256 = 1.046875, giving about 0.0448.
                            var splr13 = var / (1 + tester);

                            // 0.75·l1/(w·t²); l1=16, w=5 and t=1 give 2.4.
                            var strs12 = 0.75 * l1 / (geometry.Width *
                                                     geometry.Thickness * geometry.Thickness);

                            geometry.LinearStrainConstant = splr13;
                            geometry.LinearStressConstant = strs12;

                        }

                        break;
                    case ShapeTypeEnum.ShapeCantilever:
                        {
                            geometry.LinearStrainConstant = (4 * geometry.Thickness / geometry.Length / geometry.Length);

                            geometry.LinearStressConstant = (6 * geometry.Length /
                                (geometry.Thickness * geometry.Thickness * geometry.Width));
                        }
                        break;
                    case ShapeTypeEnum.ShapeTension:
                        {
                            // Plain tension: L=10 gives a strain constant of 0.1, and t=2 with w=5
                            // gives a stress constant of 0.1.
                            geometry.LinearStrainConstant = (1.0 / geometry.Length);

                            geometry.LinearStressConstant = (1.0 / (geometry.Thickness * geometry.Width));
                        }
                        break;
                    case ShapeTypeEnum.ShapeCompression:
                        {
                            // Compression uses the tension formulas with the sign flipped, so the
                            // same sample gives -0.1 for both constants.
                            geometry.LinearStrainConstant = (-1.0 / geometry.Length);

                            geometry.LinearStressConstant = (-1.0 / (geometry.Thickness * geometry.Width));
                        }
                        break;
                    case ShapeTypeEnum.ShapeShear:
                        {
                            // Shear uses unit constants whatever the dimensions are.
                            geometry.LinearStrainConstant = 1.0;

                            geometry.LinearStressConstant = 1.0;
                        }
                        break;
                    default:
                        // Any shape not listed above yields NaN for both constants.
                        geometry.LinearStrainConstant = Double.NaN;
                        geometry.LinearStressConstant = Double.NaN;
                        break;
                }
            else
            {
                geometry.LinearStrainConstant = Double.NaN;
                geometry.LinearStressConstant = Double.NaN;
            }
        }
    }
}
