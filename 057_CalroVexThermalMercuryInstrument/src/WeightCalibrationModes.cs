/*
 * Weight calibration modes. The first ten take 0 to 9 by order, with Automatic as 0, and the
 * screen modes continue explicitly from 10 to 14.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum WeightCalibrationModes : int
    {
        Automatic,
        Manual,
        VerifyAfterCal,
        VerifyOnly,
        Advanced,
        AutomaticEmptyLowHighPan,
        AutomaticEmptyLowHighPanVerify,
        AutomaticVerifyEmptyLowHighPan,
        WeightCalSemiManual,
        WeightVerification,
        // Names the SA weight calibration screens use
        ReCalibration = 10,
        direct = 11,
        AutomaticEstimate = 12,
        Calibration = 13,
        Verify = 14,
    };
}
