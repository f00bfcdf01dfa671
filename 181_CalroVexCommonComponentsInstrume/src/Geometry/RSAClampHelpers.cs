/*
 * Holds the RSA-style formulas for three-point bend and dual cantilever, and writes the linear
 * strain and stress constants onto the geometry the helper was built with.
 */
namespace CalroVex.CommonComponents.InstrumentElectroForce.Geometry
{
    /// <summary>
    /// Helpers to factor out RSA and RSA-G2 clamp functions
    /// </summary>
    public class RSAClampHelpers
    {
        private IElectroForceGeometry geom;
        /// <summary>
        /// Length, width, thickness and Poisson's ratio are captured once in the constructor and
        /// are not reread on each call.
        /// </summary>
        private readonly double length;
        private readonly double width;
        private readonly double thick;
        private readonly double poisson;

        public RSAClampHelpers(IElectroForceGeometry g)
        {
            geom = g;
            length = geom.Length;
            width = geom.Width;
            thick = geom.Thickness;
            poisson = geom.PoissonsRatio;
        }

        public void calcThreePtBending()
        {
            var b = 1 + (0.6 * (1 + poisson) * 4 * thick * thick / (length * length));
            var EF_strain = 6;
            geom.LinearStrainConstant = EF_strain * thick / (b * length * length);
            // 1.5L/(w·t²) is a quarter of ClampCalcBase's three-point value: L=10, w=5 and t=1
            // give 3 rather than 12.
            geom.LinearStressConstant = 1.5 * length / (width * thick * thick);
        }
        public void calcDualCantilever()
        {
            // Length and spacer width are read from the geometry at call time, while the other
            // inputs are the captured copies; the formulas match ClampCalcBase's dual cantilever
            // case.
            var l1 = geom.Length - geom.SpacerWidth;
            var stn = 12 * thick / (l1 * l1);
            var denom = (1 + (8 * (1 + poisson) * thick * thick / (l1 * l1)));
            stn = stn / denom;
            var stress = 0.75 * l1 / (width * thick * thick);
            geom.LinearStrainConstant = stn;
            geom.LinearStressConstant = stress;
        }
    }
}
