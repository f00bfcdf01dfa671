/*
 * Turns a DMA clamp geometry's stored dimensions into linear strain and stress constants.
 * CalculateFactors copies the clamp's dimensions into the protected fields according to its shape.
 * It then picks a calculation by clamp type, and that calculation fills ksLinear and ktLinear.
 * Those two values go into the caller's bucket, while the general strain and stress constants are
 * set to NaN. The virtual per-type methods all read the fields set in fetchDimentions, so they are
 * only meaningful after it has run. A static constant-volume clamp factor and an internal volume
 * calculation reuse the same formulas and fields.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    using System;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.RheologyGeneral.Geometries;
    using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

    /// <summary>
    /// Each CalculateFactors call rewrites the working fields, so after a call they hold only that
    /// call's dimensions and constants.
    /// </summary>
    public class DMAClampCalculator
    {
 
       /// <summary>
       /// clamp geometry handle
       /// </summary>
        protected DMAClampGeometry clamp;

       /// <summary>
       /// length of sample dimension
       /// </summary>
        protected double length;

       /// <summary>
       /// width dimension of sample
       /// </summary>
        protected double width;

       /// <summary>
       ///  thickness dimension of sample
       /// </summary>
        protected double thickness;

       /// <summary>
       ///  gap value of clamp
       /// </summary>
        protected double gap;

       /// <summary>
       ///  diameter dimension of sample
       /// </summary>
        protected double radius;

       /// <summary>
       ///  inner diameter dimension of sample
       /// </summary>
        protected double innerRad;

       /// <summary>
       ///  outer diameter dimension of sample
       /// </summary>
        protected double outerRad;

       /// <summary>
       ///  shear strain constant 
       /// </summary>
        protected double ksShear;

       /// <summary>
       ///  shear stress constant 
       /// </summary>
        protected double ktShear;

       /// <summary>
       ///  linear strain constant 
       /// </summary>
        protected double ksLinear;

       /// <summary>
       ///  linear stress constant 
       /// </summary>
        protected double ktLinear;

       /// <summary>
       ///  calculated area 
       /// </summary>
        protected double area;

       /// <summary>
       ///  poisson's ratio for geometry 
       /// </summary>
        protected double poisson;

       /// <summary>
       ///  strain factor 
       /// </summary>
        protected double ksFactor;

       /// <summary>
       ///  stress factor 
       /// </summary>
        protected double ktFactor;

       /// <summary>
       /// Initializes a new instance of the <see cref="DMAClampCalculator"/> class.
       /// </summary>
       /// <param name="c"></param>
        public DMAClampCalculator(DMAClampGeometry c)
        {
            // Only stores the geometry. Nothing is computed until CalculateFactors runs, which
            // reads the clamp's property values as they are at that moment.
            clamp = c;
        }

       /// <summary>
       /// calculate the geometry's constants
       /// </summary>
       /// <param name="geometryFactors"> return geometry's constants value</param>
       /// <param name="dimensions">geometry's dimensions</param>
        public void CalculateFactors(ScalarBucket geometryFactors, ScalarBucket dimensions = null)
        {
            // Dimensions are loaded first because every calculate method reads length, width,
            // radius and the other fields set here. The dimensions bucket is only indexed for
            // constant-volume compression, film or fiber clamps with a positive reference volume,
            // so it may be null otherwise.
            fetchDimentions(dimensions);
            calculateKsKt(geometryFactors);
        }

       /// <summary>
       ///   returns true if the clamp type is valid
       /// </summary>
        protected bool ValidShape
        {
            get
            {
                // The generic clamp type accepts any shape without consulting the supported-shape
                // mask.
                if (clamp.GeomType == SimpleStepGeomType.ftGeneric) // never method dependent
                    return true;
                else
                {
                    // Each shape value selects one bit, e.g. a shape whose enum value is 3 becomes
                    // 1 << 3 = 8. That bit is then masked against the set of shapes the clamp type
                    // supports.
                    DMAShapeBits shape = (DMAShapeBits)(1 << (int)clamp.GeomShape);
                    return (shape & DMAClampHelpers.GetSampleShapes(clamp.GeomType)) == shape; // successful only if clamp supports the shape
                }
            }
        }

       /// <summary>
       ///  fetch fixture dimentions
       /// </summary>
       /// <param name="updateDimensions">return fixture dimentions</param>
        private void fetchDimentions(ScalarBucket updateDimensions)
        {
            // initialize all dims to NaN
            this.length = this.width = this.thickness = this.radius =
            this.innerRad = this.outerRad = double.NaN;

            // Gap and Poisson's ratio are copied whatever the shape.
            gap = clamp.Gap;
            poisson = clamp.PoissonsRatio;

            // Only the fields a shape needs get values and the rest stay NaN. Any formula that
            // reads a field its shape never sets therefore produces NaN.
            switch (clamp.GeomShape)
            {
                case DMAClampShape.Rectangular:
                    length = clamp.Length;
                    width = clamp.Width;
                    thickness = clamp.Thickness;
                    break;

                case DMAClampShape.Cylindrical:
                    length = clamp.Length;
                    // Diameters are halved into radii, e.g. a 6 mm diameter gives radius 3 mm.
                    radius = 0.5 * clamp.Diameter;
                    break;

                case DMAClampShape.Annular:
                    length = clamp.Length;
                    innerRad = 0.5 * clamp.InnerDiameter;
                    outerRad = 0.5 * clamp.OuterDiameter;
                    break;

                case DMAClampShape.FilmSquare:
                    // For square films the sample thickness serves as the length. Width is copied
                    // into both width and thickness, so calculateArea gives width squared.
                    length = clamp.Thickness;
                    width = clamp.Width;
                    thickness = clamp.Width;
                    break;

                case DMAClampShape.FilmRound:
                    // Round films also use the thickness as the length.
                    length = clamp.Thickness;
                    radius = 0.5 * clamp.Diameter;
                    break;

                case DMAClampShape.FilmRing:
                    // Ring films likewise use the thickness as the length.
                    length = clamp.Thickness;
                    innerRad = 0.5 * clamp.InnerDiameter;
                    outerRad = 0.5 * clamp.OuterDiameter;
                    break;

                case DMAClampShape.Generic:
                    // Generic shapes set area directly from the cross-section and take length from
                    // getGenericLength. No other dimension is read.
                    area = clamp.CrossSectionArea;
                    length = getGenericLength();
                    break;

                case DMAClampShape.Fiber:
                    length = clamp.Length;
                    break;

                case DMAClampShape.FilmMounting:
                    // Film mounting loads no dimensions, so all of them stay NaN.
                    break;

                default:
                    // An unknown shape is only traced, not thrown, so calculation continues with
                    // NaN dimensions.
                    System.Diagnostics.Trace.WriteLine("Invalid GeomShape:" + clamp.GeomShape.ToString());
                    break;
            }

            // With constant volume and a positive reference volume, the compression, film and
            // fiber types replace the clamp length with the length in the passed bucket. In that
            // case the bucket must not be null.
            if (clamp.UseConstantVolume)
            {
                // A NaN, zero or negative reference volume skips the override and keeps the
                // clamp's own length.
                if (!double.IsNaN(clamp.ReferenceVolume) && clamp.ReferenceVolume > 0)
                {
                    switch (clamp.GeomType)
                    {
                        case SimpleStepGeomType.ftCompressionConstVolume:
                        case SimpleStepGeomType.ftFilm:
                        case SimpleStepGeomType.ftFiber:
                            length = updateDimensions[RheologyScalarIds.Length].GetDouble();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

       /// <summary>
       /// get geometry length
       /// </summary>
       /// <returns>could be either of clamp's thickness or length value</returns>
        private double getGenericLength()
        {
            // Compression, shear sandwich and penetration clamps take the sample thickness as the
            // length; every other type uses the clamp length.
            switch (clamp.GeomType)
            {
                case SimpleStepGeomType.ftCompressionConstVolume:
                case SimpleStepGeomType.ftShearSandwich:
                case SimpleStepGeomType.ftPenetration:
                    return clamp.Thickness;
                default:
                    return clamp.Length;
            }
        }

       /// <summary>
       /// calculate geometry's constants
       /// </summary>
       /// <param name="geometryFactors">return constants</param>
        private void calculateKsKt(ScalarBucket geometryFactors)
        {
            // Reset first so that an invalid shape or an unlisted clamp type leaves NaN rather
            // than values from an earlier call.
            this.ksShear = this.ktShear = this.ksLinear = this.ktLinear = double.NaN;
            if (ValidShape)
            {
                // Sandwich tension, dual cantilever and three point bend all go to
                // calculateBending, which picks its coefficients by type. Unlisted types leave
                // NaN.
                switch (clamp.GeomType)
                {
                    case SimpleStepGeomType.ftSandwichTension:
                        calculateBending();
                        break;
                    case SimpleStepGeomType.ftFilm:
                        calculateFilm();
                        break;
                    case SimpleStepGeomType.ftCompressionConstVolume:
                        calculateCompression();
                        break;
                    case SimpleStepGeomType.ftShearSandwich:
                        calculateShearSandwich();
                        break;
                    case SimpleStepGeomType.ftDualCantilever:
                        calculateBending();
                        break;
                    case SimpleStepGeomType.ftFiber:
                        calculateFiber();
                        break;
                    case SimpleStepGeomType.ftPenetration:
                        calculatePenetration();
                        break;
                    case SimpleStepGeomType.ftGeneric:
                        calculateManual();
                        break;
                    case SimpleStepGeomType.ftThreePointBend:
                        calculateBending();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // An invalid type and shape combination is only traced, and the NaN constants are
                // still written below.
                System.Diagnostics.Trace.WriteLine("INVALID ClampType: " + clamp.GeomType.ToString() + " Shape: " + clamp.GeomShape.ToString());
            }

            // The general strain and stress constants are always published as NaN; only the linear
            // pair carries results.
            geometryFactors[RheologyScalarIds.StrainConstant].SetValue(double.NaN);
            geometryFactors[RheologyScalarIds.StressConstant].SetValue(double.NaN);
            geometryFactors[RheologyScalarIds.LinearStrainConstant].SetValue(ksLinear);
            geometryFactors[RheologyScalarIds.LinearStressConstant].SetValue(ktLinear);
        }

       /// <summary>
       /// calculate constants for Bending geometry
       /// </summary>
        protected virtual void calculateBending()
        {
            // Area and second moment of the cross-section come from the shape. For example, a
            // rectangle 10 mm wide and 2 mm thick gives area 20 and moment 20·2·2/12 ≈ 6.67.
            double sectionArea = double.NaN, secondMoment = double.NaN, beamThickness;

            switch (clamp.GeomShape)
            {
                case DMAClampShape.Rectangular:
                    sectionArea = width * thickness;
                    secondMoment = sectionArea * thickness * thickness / 12.0;
                    beamThickness = thickness;
                    break;
                case DMAClampShape.Cylindrical:
                    sectionArea = Math.PI * radius * radius;
                    secondMoment = sectionArea * radius * radius / 4.0;
                    beamThickness = 2.0 * radius;
                    break;
                case DMAClampShape.Annular:
                    sectionArea = Math.PI * ((outerRad * outerRad) - (innerRad * innerRad));
                    secondMoment = Math.PI * ((outerRad * outerRad * outerRad * outerRad) - (innerRad * innerRad * innerRad * innerRad)) / 4.0;
                    beamThickness = 2.0 * outerRad;
                    break;
                case DMAClampShape.Generic:
                    {
                        sectionArea = clamp.CrossSectionArea;
                        secondMoment = clamp.BendingMoment;
                        // Generic shapes derive an equivalent rectangular thickness from I =
                        // A·t²/12, that is t = sqrt(12·I/A).
                        beamThickness = Math.Sqrt(12.0 * secondMoment / sectionArea);
                        break;
                    }
                default:
                    // Film, fiber and mounting shapes throw here instead of yielding NaN.
                    throw new NotImplementedException("Invalid geometry shape");

            }

            // b, d, f, g and h are per-type coefficients for the formulas below. halfLength is
            // half the length for sandwich tension and dual cantilever, but the full length for
            // three point bend.
            double b, d, f, g, h, halfLength;
            double clampFactor = 1.0;
            switch (clamp.GeomType)
            {
                case SimpleStepGeomType.ftSandwichTension:
                    b = 24.0;
                    d = 1.0;
                    f = 8.0;
                    g = 2.4;
                    h = 8.0;
                    halfLength = length / 2.0;
                    clampFactor = calcBendingClampFactor(halfLength, beamThickness);
                    break;
                case SimpleStepGeomType.ftThreePointBend:
                    b = 24.0;
                    d = 1.0;
                    f = 4.0;
                    g = 2.4;
                    h = 8.0;
                    halfLength = length;
                    clampFactor = calcBendingClampFactor(halfLength, beamThickness);
                    break;
                case SimpleStepGeomType.ftDualCantilever: // cantilever
                // Dual cantilever, and any other type that reaches here, skips the clamp factor,
                // so it stays 1.0.
                default:
                    b = 6.0;
                    d = 2.0;
                    f = 4.0;
                    g = 0.6;
                    h = 4.0;
                    halfLength = length / 2.0;
                    break;
            }

            // Accounts for shaping of the ends of the specimen that encourage uniform deformation
            if (clamp.GeomShape == DMAClampShape.Rectangular ||
                clamp.GeomShape == DMAClampShape.Generic)
                ksLinear = 3.0 * beamThickness * clampFactor /
                    (d * (halfLength * halfLength + g * (1.0 + poisson) * beamThickness * beamThickness));
            else if (clamp.GeomShape == DMAClampShape.Cylindrical ||
                clamp.GeomShape == DMAClampShape.Annular)
            {
                // A solid cylinder uses a diameter ratio of 0; an annulus uses inner over outer
                // radius.
                double diamRatio = clamp.GeomShape == DMAClampShape.Cylindrical ? 0.0 : innerRad / outerRad;
                double easeOfDeformationFactor = calcBendingShearFactor(diamRatio);
                ksLinear = beamThickness * clampFactor /
                    (h * ((halfLength * halfLength / b) + easeOfDeformationFactor *
                     secondMoment * (1.0 + poisson) / sectionArea));
            }

            // Stress constant is halfLength·thickness/(f·I) for every shape. For the 10×2
            // rectangle in sandwich tension with length 20, halfLength is 10 and ktLinear =
            // 10·2/(8·6.67) ≈ 0.375.
            ktLinear = halfLength * beamThickness / (f * secondMoment);
        }

       /// <summary>
       ///  calculate  clamp's factors
       /// </summary>
       /// <param name="len">sample Length value</param>
       /// <param name="thick">sample Thickness value</param>
       /// <returns>clamp factor</returns>
        private double calcBendingClampFactor(double len, double thick)
        {
            // A zero thickness gives 1.0. Otherwise a fixed formula in len/thick applies, e.g.
            // len/thick = 5 gives 0.7616 − 0.02713·2.236 + 0.1083·1.609 ≈ 0.875.
            double clampFactor =
                (thick == 0.0) ? 1.0 : 0.7616 - (0.02713 * Math.Sqrt(len / thick)) + (0.1083 * Math.Log(len / thick));
            return clampFactor;
        }
       /// <summary>
       /// calculate Bending shear factor
       /// </summary>
       /// <param name="x">double value</param>
       /// <returns>calculated double value</returns>
        private double calcBendingShearFactor(double x)
        {
           // Fifth-order polynomial in x evaluated by nesting, which gives 1.1117 at x = 0. The
           // result passes through float, so it carries single precision.
           return (float)((((((((1.0293 * x) - 2.2259) * x) + 0.5935) * x) + 1.0329) * x - 0.0409) * x + 1.1117);
        }

       /// <summary>
       /// calculate ShearSandwich constants
       /// </summary>
        protected virtual void calculateShearSandwich()
        {
            // Strain uses 2/length and stress uses 1/(2·area). For example, length 2 and area 50
            // give 1.0 and 0.01.
            area = calculateArea(clamp.GeomShape);
            ksLinear = (validDim(length)) ? 2.0 / length : double.NaN;
            ktLinear = (validDim(area)) ? 1.0 / (2.0 * area) : double.NaN;
        }

       /// <summary>
       /// calculate Film constants
       /// </summary>
        protected virtual void calculateFilm()
        {
            // With constant volume, area is the reference volume divided by the current length, so
            // the cross-section shrinks as the length grows.
            ksLinear = (validDim(length)) ? 1.0 / length : double.NaN;
            if (clamp.UseConstantVolume && clamp.ReferenceVolume != 0 && validDim(length))
                area = clamp.ReferenceVolume / length;
            else
                area = calculateArea(clamp.GeomShape);
            ktLinear = (validDim(area)) ? 1.0 / area : double.NaN;
        }

       /// <summary>
       ///  calculate Fiber constants
       /// </summary>
        protected virtual void calculateFiber()
        {
            // The fiber shape gets its area from denier, tex or a direct area. Any other shape
            // follows the same path as film.
            if (clamp.GeomShape == DMAClampShape.Fiber)
            {
                ksLinear = (validDim(length)) ? 1.0 / length : double.NaN;
                area = calculateFiberArea(clamp);
                ktLinear = (validDim(area)) ? 1.0 / area : double.NaN;
            }
            else
            {
                ksLinear = (validDim(length)) ? 1.0 / length : double.NaN;
                if (clamp.UseConstantVolume && clamp.ReferenceVolume != 0 && validDim(length))
                    area = clamp.ReferenceVolume / length;
                else
                    area = calculateArea(clamp.GeomShape);
                ktLinear = (validDim(area)) ? 1.0 / area : double.NaN;
            }
        }

       /// <summary>
       ///  calculate Compression constants
       /// </summary>
        protected virtual void calculateCompression()
        {
            // Unlike film and fiber, these guards only test for zero, not for negative or NaN
            // values.
            ksLinear = length != 0 ? 1.0 / length : double.NaN;
            if (clamp.UseConstantVolume && clamp.ReferenceVolume != 0 && validDim(length))
                area = clamp.ReferenceVolume / length;
            else
                area = calculateArea(clamp.GeomShape);

            // The area-based stress is scaled by a shape-dependent clamp factor, which is 1.0 for
            // shapes without a formula.
            double clampFactor = calcCompressionClampFactor();
            ktLinear = (area != 0.0) ? clampFactor / area : double.NaN;
        }

       /// <summary>
       ///  calculate Compression clamp factors
       /// </summary>
       /// <returns>calculated compression value</returns>
        private double calcCompressionClampFactor()
        {
            double clampFactor = 1.0;
            if (clamp.GeomShape == DMAClampShape.FilmRound)
            {
                // Round films use length over diameter as the aspect ratio in a ratio of
                // polynomials that also depends on Poisson's ratio.
                double l_2r = length / (2 * radius);
                clampFactor = (1 - poisson * 1.999 + l_2r * (.03745 + l_2r * (2.457 - l_2r * 1.244))) /
                    (1.009 + poisson * (-1.814 + poisson * .8257) + l_2r * (-.1303 + l_2r * (2.776 - l_2r * 1.461)));
            }
            else if (clamp.GeomShape == DMAClampShape.FilmRing)
            {
                // Ring films build their variable from the ring's wall width and the length.
                double x = Math.Log((2000 * (outerRad - innerRad))) / (1000.0 * length);
                clampFactor = (1 - poisson * 1.296 + x * (-.2895 + x * (.07989 - x * .007355))) /
                    (0.9405 - poisson * .8639 + x * (-.3012 + x * (.0944 - x * .01019)));
            }
            else if ((clamp.GeomShape == DMAClampShape.FilmSquare ||
                     clamp.GeomShape == DMAClampShape.Generic))
            {
                // Square films use length over the side of an equal-area square; generic shapes
                // use the clamp's cross-section area for the same ratio.
                double shapePwr = (clamp.GeomShape == DMAClampShape.FilmSquare ?
                    length / Math.Sqrt(width * thickness) : length / Math.Sqrt(clamp.CrossSectionArea));
                clampFactor = (1 - poisson * 2.001 + shapePwr * (.06237 + shapePwr * (1.838 - shapePwr * .9334))) /
                    (1.004 + poisson * (-1.793 + poisson * .7736) + shapePwr * (-.05294 + shapePwr * (2.006 - shapePwr * 1.027)));
            }
            return clampFactor;
        }

       /// <summary>
       ///  constants for ConstVolume Clamp
       /// </summary>
       /// <param name="clamp">clamp geometry</param>
       /// <param name="length">reference Length</param>
       /// <param name="area">cross sectional area</param>
       /// <returns>constnt const volume clamp</returns>
        public static double ConstVolumeClampFactor(DMAClampGeometry clamp, double length, double area)
        {
            // Static form of calcCompressionClampFactor for callers that have only a length and an
            // area. Round films recover the radius from the area, and every other shape uses the
            // square formula.
            double poisson = clamp.PoissonsRatio;

            double clampFactor = 1.0;
            if (clamp.GeomShape == DMAClampShape.FilmRound)
            {
                // The radius comes from area = π·r², e.g. area 3.1416 gives radius 1.
                double radius = (Math.Sqrt(area / Math.PI));

                double l_2r = length / (2 * radius);
                clampFactor = (1 - poisson * 1.999 + l_2r * (.03745 + l_2r * (2.457 - l_2r * 1.244))) /
                    (1.009 + poisson * (-1.814 + poisson * .8257) + l_2r * (-.1303 + l_2r * (2.776 - l_2r * 1.461)));
            }
            else // annular not implemented
            {
                // Length over the square root of the area, e.g. length 2 and area 4 give 1.
                double shapePwr = (length / Math.Sqrt(area));
                clampFactor = (1 - poisson * 2.001 + shapePwr * (.06237 + shapePwr * (1.838 - shapePwr * .9334))) /
                    (1.004 + poisson * (-1.793 + poisson * .7736) + shapePwr * (-.05294 + shapePwr * (2.006 - shapePwr * 1.027)));
            }
            return clampFactor;
        }

       /// <summary>
       ///  calculate clamp volume
       /// </summary>
       /// <returns>calculated volume value</returns>
        internal double CalculateVolume()
        {
            // Reads the clamp's Length or Thickness directly, but calculateArea reads fields set
            // by the last CalculateFactors call (0 before any call). Types other than film, fiber
            // and compression return 0.
            double volume = 0;
            switch (clamp.GeomType)
            {
                case SimpleStepGeomType.ftFilm:
                    volume = clamp.Length * calculateArea(clamp.GeomShape);
                    break;
                case SimpleStepGeomType.ftFiber:
                    volume = clamp.Length * calculateFiberArea(clamp);
                    break;
                case SimpleStepGeomType.ftCompressionConstVolume:
                    volume = clamp.Thickness * calculateArea(clamp.GeomShape);
                    break;
            }
            return volume;
        }

       /// <summary>
       ///  calculate penetration constants
       /// </summary>
        private void calculatePenetration()
        {
            // Same area rules as compression, but without the clamp factor.
            ksLinear = length != 0.0 ? 1.0 / length : double.NaN;
            if (clamp.UseConstantVolume && clamp.ReferenceVolume != 0 && validDim(length))
                area = clamp.ReferenceVolume / length;
            else
                area = calculateArea(clamp.GeomShape);

            ktLinear = (area != 0.0) ? 1.0 / area : double.NaN;
        }
       /// <summary>
       /// calculates manual geometry's constants
       /// </summary>
        private void calculateManual()
        {
            // The generic type copies the constants stored on the clamp and uses none of the
            // dimensions.
            this.ksLinear = clamp.LinearStrainConstDim;
            this.ktLinear = clamp.LinearStressConstDim;
        }

       /// <summary>
       /// check if the the parameter value is > 0 and double 
       /// </summary>
       /// <param name="x">double</param>
       /// <returns>true if parameter is valid</returns>
        protected bool validDim(double x)
        {
            // Zero and negative values fail the x > 0 test, and so does NaN, because any
            // comparison with NaN is false.
            return x != double.NaN && x > 0;
        }

       /// <summary>
       /// calculates
       /// </summary>
       /// <param name="shape"></param>
       /// <returns></returns>
        protected double calculateArea(DMAClampShape shape)
        {
            // Shapes not listed, such as Fiber and FilmMounting, give NaN.
            switch (shape)
            {
                case DMAClampShape.Rectangular:
                case DMAClampShape.FilmSquare:
                    return width * thickness;

                case DMAClampShape.Cylindrical:
                case DMAClampShape.FilmRound:
                    return Math.PI * radius * radius;

                case DMAClampShape.Annular:
                case DMAClampShape.FilmRing:
                    return Math.PI * ((outerRad * outerRad) - (innerRad * innerRad));

                case DMAClampShape.Generic:
                    return clamp.CrossSectionArea;
                
                default:
                    return double.NaN;
            }
        }

       /// <summary>
       /// calculates cross sectional area of fiber
       /// </summary>
       /// <param name="clamp">geometry</param>
       /// <returns></returns>
        protected double calculateFiberArea(DMAClampGeometry clamp)
        {
            // Any measurement type other than 0, 1 or 2 leaves the area as NaN.
            int measurementType = clamp.DimensionsBucket[RheologyScalarIds.FiberMeasurementType].GetInt(); // denier = 0, tex = 1, area = 2;
            double area = double.NaN;
            if (measurementType == 0)  // if denier
            {
                double denier = clamp.GetDimension(RheologyScalarIds.FiberDenier); // grams
                // Denier is divided by 9 to get tex, e.g. 90 denier gives 10 tex.
                double tex = denier / 9.0; // grams / 1000 meters
                area = fiberCrossSectionFromTex(clamp, tex);
            }
            else if (measurementType == 1) // if tex
            {
                double tex = clamp.GetDimension(RheologyScalarIds.FiberTex);
                area = fiberCrossSectionFromTex(clamp, tex);
            }
            else if (measurementType == 2) // if area
            {
                area = clamp.CrossSectionArea;
            }
            return area;
       }

       /// <summary>
       /// calculates fiber cross sectional area from tex measurement
       /// </summary>
       /// <param name="clamp"></param>
       /// <param name="tex"></param>
       /// <returns></returns>
        private double fiberCrossSectionFromTex(DMAClampGeometry clamp, double tex)
        {
            // Chains tex through density, e.g. tex 10 and density 1000 give 0.001·10/1000/1000 =
            // 1e-8.
            double density = clamp.GetDimension(RheologyScalarIds.ProcedureSolidDensity);
            double volumePerMeter = 0.001 * tex;
            double massPerMeter = volumePerMeter / density;
            double area = massPerMeter / 1000.0;
            return area;
        }
    }
}
