/*
 * Works out the compliance of a steel calibration bar for a DMA clamp and stores it on the clamp.
 * CalculateComplianceBar builds a temporary rectangular geometry from the clamp's spacer sizes and
 * lets it compute its own linear constants. It then turns their ratio into compliance using a
 * fixed steel modulus; only bending and film types give a nonzero value. SetDefault writes
 * per-type spacer sizes onto the clamp and then recomputes the compliance, and GetGapSpacer
 * reports which spacer size serves as the gap.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
    using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

    /// <summary>
    /// DMA Clamp Compliance Bar Calculator
    /// </summary>
    public class DMAClampComplianceBar
    {
       /// <summary>
       /// default steel modulus value => 2.07e+11
       /// </summary>
        private const double steelModulus = 2.07e+11;

       /// <summary>
       /// default steel poisson value 0.3
       /// </summary>
        private const double steelPoissonsRatio = 0.3;

       /// <summary>
       /// calculate compliance bar
       /// </summary>
       /// <param name="clamp">geometry handle</param>
       /// <param name="bFilmTension">if true film tension else film mode three point bend</param>
       /// <returns>compliance bar value for the geometry</returns>
        public static double CalculateComplianceBar(DMAClampGeometry clamp, bool bFilmTension)
        {
            // Stays 0 for types other than bending and film, and that 0 is still written to the
            // clamp.
            double compliance = 0.0;
            // The temporary geometry is disposed at the end of the block; only its computed
            // constants are kept.
            using (DMAClampGeometry complBar = new DMAClampGeometry())
            {
                // The bar is always given steel's Poisson's ratio, whatever the clamp sample's own
                // value.
                complBar.PoissonsRatio = steelPoissonsRatio;

                bool didCompute = false;
                if (clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.ftSandwichTension ||
                    clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.ftDualCantilever ||
                    clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.ftThreePointBend)
                    didCompute = calcBending(clamp, complBar);
                else if (clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.ftFilm)
                    didCompute = calcFilmRect(clamp, complBar);

                if (didCompute)
                {
                    // Constants are forced to recompute after the shape and sizes are set, so they
                    // reflect the bar rather than defaults.
                    complBar.ForceCalc();
                    // Compliance is the stress constant divided by the strain constant times the
                    // steel modulus, then scaled by the fixed factors 0.00980665 and 1000.
                    compliance = (complBar.LinearStressConstant) /
                        (complBar.LinearStrainConstant * steelModulus) *
                        0.00980665 * 1000.0;
                }

                clamp.ClampSpacerCompliance = compliance;
            }

            return compliance;
        }

       /// <summary>
       ///  compute Bending compliance bar
       /// </summary>
       /// <param name="clamp">geometry handle</param>
       /// <param name="complBar">compliance bar value</param>
       /// <returns>computed compliance for Bending</returns>
        private static bool calcBending(DMAClampGeometry clamp, DMAClampGeometry complBar)
        {
            // Bending bars take the clamp type and all three spacer sizes, always as a rectangle.
            complBar.GeomSet = SimpleStepGeometry.SimpleStepGeomSet.ssg00;
            complBar.GeomType = clamp.GeomType;
            complBar.GeomShape = DMAClampShape.Rectangular;
            complBar.Length = clamp.ClampSpacerLength;
            complBar.Width = clamp.ClampSpacerWidth;
            complBar.Thickness = clamp.ClampSpacerThickness;
            return true;
        }

       /// <summary>
       /// compute FilmRectangular compliance bar
       /// </summary>
       /// <param name="clamp">geometry handle</param>
       /// <param name="complBar">compliance bar value</param>
       /// <returns>computed compliance for FilmRect</returns>
        private static bool calcFilmRect(DMAClampGeometry clamp, DMAClampGeometry complBar)
        {
            complBar.GeomSet = SimpleStepGeometry.SimpleStepGeomSet.ssg00;
            complBar.GeomType = clamp.GeomType;
            complBar.GeomShape = DMAClampShape.Rectangular;
            // The film bar takes the clamp's own sample length instead of the spacer length.
            complBar.Length = clamp.Length;
            complBar.Width = clamp.ClampSpacerWidth;
            complBar.Thickness = clamp.ClampSpacerThickness;
            return true;
        }

       /// <summary>
       /// set default geometry dimentions
       /// </summary>
       /// <param name="clamp">geometry handle</param>
        public static void SetDefault(DMAClampGeometry clamp)
        {
            // Types not listed keep all spacer sizes at 0 and the spacer hidden.
            double length = 0.0;
            double width = 0.0;
            double thick = 0.0;
            bool showSpacer = false;
            bool isTension = false;
            switch (clamp.GeomType)
            {
                case SimpleStepGeometry.SimpleStepGeomType.ftDualCantilever:
                    width = 0.0125;
                    thick = 0.003175;
                    length = clamp.Length;
                    // Only dual cantilever shows the spacer.
                    showSpacer = true;
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.ftThreePointBend:
                    width = 0.0125;
                    thick = 0.003175;
                    length = clamp.Length;
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.ftSandwichTension:
                    width = 0.0125;
                    thick = 0.003175;
                    length = clamp.Length;
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.ftFilm:
                    length = 0.01275; // main arm length
                    width = 0.0063;  // hardcoded
                    thick = 0.00012;  // spacer thickness
                    // Only film sets this flag, and it is passed on to CalculateComplianceBar.
                    isTension = true;
                    break;
                case SimpleStepGeometry.SimpleStepGeomType.ftFiber:
                    length = 0.01275; // main arm length
                    // Fiber sets only a spacer length, so its width and thickness stay 0.
                    break;
            }

            clamp.ClampSpacerLength = length;
            clamp.ClampSpacerWidth = width;
            clamp.ClampSpacerThickness = thick;
            clamp.ClampShowSpacer = showSpacer;
            // Recomputed so that ClampSpacerCompliance matches the spacer sizes just written.
            CalculateComplianceBar(clamp, isTension);
        }

       /// <summary>
       /// return gap spacer value for a geometry
       /// </summary>
       /// <param name="clamp">geometry handle</param>
       /// <returns>clamp spacer for a geometry</returns>
        public static double GetGapSpacer(DMAClampGeometry clamp)
        {
            // Bending and compression types use the spacer thickness as the gap, film and fiber
            // use the spacer length, and other types get 0.
            switch (clamp.GeomType)
            {
                case SimpleStepGeometry.SimpleStepGeomType.ftDualCantilever:
                case SimpleStepGeometry.SimpleStepGeomType.ftSandwichTension:
                case SimpleStepGeometry.SimpleStepGeomType.ftThreePointBend:
                    return clamp.ClampSpacerThickness;

                case SimpleStepGeometry.SimpleStepGeomType.ftFilm:
                case SimpleStepGeometry.SimpleStepGeomType.ftFiber:
                    return clamp.ClampSpacerLength;

                case SimpleStepGeometry.SimpleStepGeomType.ftCompressionConstVolume:
                    return clamp.ClampSpacerThickness;
                default:
                    return 0.0;
            }
        }
    }
}
