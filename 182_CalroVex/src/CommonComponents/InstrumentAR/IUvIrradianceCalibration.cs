/*
 * Exposes only the current sub-state of a UV irradiance calibration.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    using CalroVex.CommonComponents.InstrumentAR.Calibrations;

    public interface IUvIrradianceCalibration
    {
        UvIrradianceCalibrationSubState SubState { get; }
    }
}
