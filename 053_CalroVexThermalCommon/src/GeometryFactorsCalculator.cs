/*
 * Turns a sample's shape, probe type, Poisson ratio and dimensions into three scale factors:
 * geometry, strain and stress. CalculateFactors first derives a cross-sectional area and a second
 * moment of area from the shape. Only when Size1, the area and the moment are all positive and the
 * shape is not Generic does it pass to a helper, chosen by probe type, for flexural,
 * expansion/parallel-plate or film/fiber/penetration formulas. Every other case, including probe
 * types not listed in the switch, returns all-zero factors. The helpers share no state and work
 * only on their arguments.
 */
using System;

namespace CalroVex.ThermalCommon
{
    /// <summary>
    /// Calculates geometry factors based on sample shape, probe and dimensions.
    /// </summary>
    public static class GeometryFactorsCalculator
    {
        /// <summary>
        /// Carries both results of GetCrossAreaAndMoment. For Generic and FFGeneric flexural
        /// samples the fields hold thickness and width instead. For SquareDisk and unlisted shapes,
        /// Moment is a fixed 1 so the gate in CalculateFactors still passes.
        /// </summary>
        public struct CrossAreaAndMoment
        {
            public double Moment;
            public double CrossArea;
        }

        /// <summary>
        /// Calculates the geometry factors.
        /// </summary>
        /// <param name="shape">Sample shape.</param>
        /// <param name="probeType">Probe type.</param>
        /// <param name="poissonRatio">Poisson ratio.</param>
        /// <param name="dimensions">Dimensions.</param>
        /// <returns>Calculated geometry factors.</returns>
        public static Factors CalculateFactors(SampleShape shape, ProbeType probeType, double poissonRatio, Dimensions dimensions)
        {
            CrossAreaAndMoment result = GetCrossAreaAndMoment(shape, probeType, dimensions);

            // FFGeneric passes this gate and Generic does not, so Generic always gets zero factors
            // even when its numbers are positive.
            if (dimensions.Size1 > 0 && result.CrossArea > 0 && result.Moment > 0 && shape != SampleShape.Generic)
            {
                switch (probeType)
                {
                    case ProbeType.Flexural:
                        return GetFlexuralFactors(shape, poissonRatio, result, dimensions);
                    case ProbeType.Expansion:
                    case ProbeType.Macroexpansion:
                    case ProbeType.Dilatometer:
                    case ProbeType.ParallelPlateRheometer:
                        return GetExpansionAndParallelFactors(shape, result, poissonRatio, dimensions);
                    case ProbeType.Penetration:
                    case ProbeType.Hemispherical:
                    case ProbeType.FilmORFiber:
                        return GetFilmFiberHemispherialPenetrationFactors(result, dimensions.Size1);
                }
            }

            // Reached when the gate fails or the probe type has no case in the switch.
            return new Factors() { Geometry = 0, Strain = 0, Stress = 0 };
        }

        /// <summary>
        /// Geometry is length over area, Strain is 1 over length, and Stress is 1 over area. Each
        /// division is guarded, leaving 0 instead of infinity. Example: Size1 = 10 and area = 2
        /// give 5, 0.1 and 0.5.
        /// </summary>
        private static Factors GetFilmFiberHemispherialPenetrationFactors(CrossAreaAndMoment crossAreaMoment, double size1)
        {
            var result = new Factors { Geometry = 0, Strain = 0, Stress = 0 };

            if (crossAreaMoment.CrossArea != 0)
            {
                result.Geometry = size1 / crossAreaMoment.CrossArea;
            }
            if (size1 != 0)
            {
                result.Strain = 1 / size1;
            }
            if (crossAreaMoment.CrossArea != 0)
            {
                result.Stress = 1 / crossAreaMoment.CrossArea;
            }

            return result;
        }

        /// <summary>
        /// Computes a correction F as a ratio of polynomials in the aspect ratio and the Poisson
        /// ratio. The coefficients differ by shape family. F then scales the length-over-area and
        /// 1-over-area factors.
        /// </summary>
        private static Factors GetExpansionAndParallelFactors(SampleShape shape, CrossAreaAndMoment crossAreaMoment, double poissonRatio, Dimensions dimensions)
        {
            var result = new Factors { Geometry = 0, Strain = 0, Stress = 0 };
            double F;
            double aspectRatio;
            double crossArea = crossAreaMoment.CrossArea;
            double Size1 = dimensions.Size1;
            double Size2 = dimensions.Size2;
            double Size3 = dimensions.Size3;

            switch (shape)
            {
                case SampleShape.RoundDisk:
                case SampleShape.Cylindrical:
                    // Length over diameter. Size2 is nonzero here because a positive area required
                    // it.
                    aspectRatio = dimensions.Size1 / dimensions.Size2;
                    F = (1.0 - (poissonRatio * 1.999) + (aspectRatio * (0.03745 + (aspectRatio * (2.4570 - 1.2440 * aspectRatio))))) /
                        (1.0090 + (poissonRatio * (-1.814 + (poissonRatio * 0.8257))) + (aspectRatio * (-0.1303 + (aspectRatio * (2.7760 - 1.4610 * aspectRatio)))));

                    break;
                case SampleShape.Ring:
                    // Orders the two sizes as inner and outer, the same way GetCrossAreaAndMoment
                    // does, so callers may pass them in either order.
                    if (Size2 > Size3)
                    {
                        Size2 = dimensions.Size3;
                        Size3 = dimensions.Size2;
                    }
                    // Math.Log with base Math.E is the natural log. A wall difference below 1
                    // makes the aspect ratio negative. Example: difference e and Size1 = 2 give
                    // 0.5.
                    aspectRatio = Math.Log(Size3 - Size2, Math.E) / Size1;
                    F = (1.0 - (poissonRatio * 1.296) + (aspectRatio * (-0.2895 + (aspectRatio * (0.07989 - aspectRatio * 0.007355))))) /
                        (0.9405 - (poissonRatio * 0.8639) + (aspectRatio * (-0.3012 + (aspectRatio * (0.0944 - (aspectRatio * 0.01019))))));
                    break;
                default:
                    // Covers SquareDisk and every shape not handled above. Non-square shapes
                    // divide Size1 by the square root of Size2.
                    if (shape == SampleShape.SquareDisk)
                    {
                        aspectRatio = Size1 / Size2;
                    }
                    else
                    {
                        aspectRatio = Size1 / Math.Sqrt(Size2);
                    }

                    F = (1.0 - (poissonRatio * 2.001) + (aspectRatio * (0.06237 + (aspectRatio * (1.8380 - (0.9334 * aspectRatio)))))) /
                        (1.0040 + (poissonRatio * (-1.793 + (poissonRatio * 0.7736))) + (aspectRatio * (-0.05294 + (aspectRatio * (2.0060 - (1.0270 * aspectRatio))))));
                    break;
            }

            // Always true when called from CalculateFactors, whose gate requires a positive area.
            if (crossArea != 0)
            {
                result.Geometry = F * dimensions.Size1 / crossArea;
                result.Stress = F / crossArea;
            }

            result.Strain = 1 / dimensions.Size1;
            return result;
        }

        private static Factors GetFlexuralFactors(SampleShape shape, double poissonRatio, CrossAreaAndMoment crossAreaMoment, Dimensions dimensions)
        {
            double bendFactor1 = 6.0;
            double bendFactor2 = 1.0;
            double bendFactor3 = 6.0;
            double bendFactor4 = 2.0;
            double bendFactor5 = 4.0;
            double bendFactor6 = 0.6;
            double bendFactor7 = 4.0;
            double bendFactor8 = 1.0;
            double shearFactor = 0.0;
            // Half of Size1. For example, 40 gives 20.
            double stretchLength = dimensions.Size1 / 2;
            double moment = crossAreaMoment.Moment;
            double crossArea = crossAreaMoment.CrossArea;
            var result = new Factors();

            double thickness = GetFlexuralThickness(shape, crossAreaMoment, dimensions);

            switch (shape)
            {
                case SampleShape.Tubular:
                case SampleShape.Cylindrical:
                    // A solid cylinder uses ratio 0, giving a shear factor of 1.1117. A tube uses
                    // Size2/Size3 as passed, without the inner/outer swap applied to its area.
                    shearFactor = shape == SampleShape.Cylindrical ?
                                         GetCylinderShearFactor(0.0) :
                                         GetCylinderShearFactor(dimensions.Size2 / dimensions.Size3);

                    // bendFactor8 is 1, so the division leaves the sum unchanged.
                    result.Geometry = (stretchLength * stretchLength * stretchLength / (bendFactor1 * moment) +
                                       bendFactor2 * shearFactor * (1.0 + poissonRatio) * stretchLength / crossArea)
                                       / bendFactor8;
                    result.Strain = thickness * bendFactor8 / (bendFactor7 * (stretchLength * stretchLength / bendFactor3 + shearFactor * moment * (1.0 + poissonRatio) / crossArea));
                    break;
                default:
                    // Example for a rectangle with Size1=40, Size2=10, Size3=2 and Poisson 0.5:
                    // area is 20, moment is 6.667, half-length is 20 and thickness is 2. Geometry
                    // = 8000/40 × (1 + 0.6×1.5×4/400) = 200 × 1.009 = 201.8. Strain = 6/(2×403.6)
                    // ≈ 0.00743.
                    result.Geometry = stretchLength * stretchLength * stretchLength / (bendFactor8 * bendFactor1 * moment) *
                                        (1.0 + bendFactor6 * (1 + poissonRatio) * thickness * thickness / (stretchLength * stretchLength));
                    result.Strain = 3 * thickness * bendFactor8 / (bendFactor4 * (stretchLength * stretchLength + bendFactor6 * (1.0 + poissonRatio) * thickness * thickness));
                    break;
            }
            // Same formula for all shapes. In the example above, 20×2/(4×6.667) = 1.5.
            result.Stress = stretchLength * thickness / (bendFactor5 * moment);
            return result;
        }

        private static double GetFlexuralThickness(SampleShape shape, CrossAreaAndMoment crossAreaMoment, Dimensions dimensions)
        {
            double thickness;

            switch (shape)
            {
                case SampleShape.Rectangular:
                case SampleShape.Tubular:
                    thickness = dimensions.Size3;
                    break;
                case SampleShape.Cylindrical:
                    thickness = dimensions.Size2;
                    break;
                default:
                    // Inverts moment = area × t²/12 to recover an equivalent thickness. For a
                    // round disk, where moment = area × d²/16, this gives about 0.866 × d.
                    thickness = Math.Sqrt(12.0 * crossAreaMoment.Moment / crossAreaMoment.CrossArea);
                    break;
            }
            return thickness;
        }

        private static double GetCylinderShearFactor(double input)
        {
            // Horner form of a fifth-degree polynomial in the input ratio. At 0 it reduces to the
            // constant 1.1117.
            return ((((((1.0293 * input - 2.2259) * input) + 0.5935) * input) + 1.0329) * input - 0.0409) * input + 1.1117;
        }

        private static CrossAreaAndMoment GetCrossAreaAndMoment(SampleShape shape, ProbeType probeType, Dimensions dimensions)
        {
            double moment, crossArea;

            switch (shape)
            {
                case SampleShape.Rectangular:
                    crossArea = dimensions.Size2 * dimensions.Size3;
                    // Width Size2 times height Size3, with moment b·h³/12.
                    moment = crossArea * dimensions.Size3 * dimensions.Size3 / 12;
                    break;

                case SampleShape.RoundDisk:
                case SampleShape.Cylindrical:
                    // Size2 is the diameter. Area × d²/16 equals π·d⁴/64.
                    crossArea = Math.PI * dimensions.Size2 * dimensions.Size2 / 4.0;
                    moment = crossArea * dimensions.Size2 * dimensions.Size2 / 16.0;
                    break;

                case SampleShape.Ring:
                case SampleShape.Tubular:
                    double innerSize = dimensions.Size2;
                    double outerSize = dimensions.Size3;

                    // Whichever size is larger is treated as outer. Equal sizes give zero area and
                    // moment, so the gate returns zero factors.
                    if (dimensions.Size2 > dimensions.Size3)
                    {
                        innerSize = dimensions.Size3;
                        outerSize = dimensions.Size2;
                    }
                    crossArea = Math.PI * (outerSize * outerSize - innerSize * innerSize) / 4;
                    moment = Math.PI * (outerSize * outerSize * outerSize * outerSize - innerSize * innerSize * innerSize * innerSize) / 64;
                    break;

                case SampleShape.SquareDisk:
                    crossArea = dimensions.Size2 * dimensions.Size2;
                    // Only the area is used. A moment of 1 just lets the sample pass the
                    // positivity gate.
                    moment = 1.0;
                    break;

                case SampleShape.Generic:
                case SampleShape.FFGeneric:
                    // Flexural samples store thickness and width here, which the flexural default
                    // branch then feeds into the thickness formula. Other probes store Size2
                    // directly as the area.
                    if (probeType == ProbeType.Flexural)
                    {
                        crossArea = dimensions.Size3; // Thickness
                        moment = dimensions.Size2;    // Width
                    }
                    else
                    {
                        crossArea = dimensions.Size2; // Area
                        moment = 1.0;
                    }
                    break;
                default:
                    // Unlisted shapes get unit area and moment, so the factors reduce to formulas
                    // in Size1 alone.
                    moment = 1;
                    crossArea = 1.0;
                    break;
            }

            return new CrossAreaAndMoment { CrossArea = crossArea, Moment = moment };
        }
    }
}
