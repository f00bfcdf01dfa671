/*
 * UV calibration choices: none, by power level, or by Irradation.
 */
namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
    public enum UvCalibrationType
    {
        None,
        PowerLevel,
        Irradation
    }
}
