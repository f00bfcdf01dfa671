/*
 * Test kinds numbered 0 to 15. NotSet reads as None (7), while SDT falls on Standard (0) and
 * FeperimentMenu on Calibration (2).
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryTestMode : int
    {
        Standard = 0,
        Modulated = 1,
        Calibration = 2,
        T1Calibration = 3,
        Verification = 4,
        Mfg = 5,
        HiRes = 6,
        None = 7,
        DualSample = 8,
        // Names the test services use
        NotSet = None,
        CalibrationAndCompensation = Calibration,
        SDT = Standard,
        ADVANCED = 9,
        Contamination = 10,
        Default = 11,
        Manufacturing = 12,
        FeperimentMenu = Calibration,
        QUICK_CAL = 13,
        DSC = 14,
        MODULATED_DSC = 15,
    };
}
