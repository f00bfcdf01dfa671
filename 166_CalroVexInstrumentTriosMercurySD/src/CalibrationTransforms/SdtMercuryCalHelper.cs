/*
 * Holds two shared upper temperature constants, 1500 and 1200, for calibration transforms.
 */
namespace CalroVex.InstrumentTriosMercurySDT.CalibrationTransforms
{
    static class SDTMercuryCalHelper
    {
        public const double UpperTemperatureTypeR = 1500;
        public const double UpperTemperaturePlatinel = 1200;
    }
}
