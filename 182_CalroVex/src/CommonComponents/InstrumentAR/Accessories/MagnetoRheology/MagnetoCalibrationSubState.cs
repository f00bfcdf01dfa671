/*
 * Calibration sub-states; the values jump from 1 to 10, so the numbers are not contiguous.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
    public enum MagnetoCalibrationSubState
    {
        Idle = 0,
        Preload = 1,
        Degaussing = 10,
        SetCurrent = 11,
        PromptUser = 12,
        Failed = 13
    }
}
