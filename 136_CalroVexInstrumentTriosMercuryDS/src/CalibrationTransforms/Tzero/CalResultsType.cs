/*
 * Names the kinds of result a Tzero calibration tells apart.
 */
namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms.Tzero
{
    public enum CalResultsType
    {
        /// <summary>
        /// Invalid is listed first, so it is the enum's zero default value.
        /// </summary>
        Invalid,
        BaselineBare,
        BaselinePans,
        SapphireBare,
        SapphirePans,
        Baseline,
        CrucibleMass,
        HousingMass,
        HoustingAndCrucible,
        Sans,
        Sapphire,
        Unknown,
    }
}
