namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// Runs the bearing friction calibration of the current geometry as an instrument activity.
    /// </summary>
    public interface IBearingFrictionCalibrationHandler : IActivityHandler
    {
    }
}
