namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// Button visibility states for semi-automatic weight calibration; each member notes which
    /// buttons show or hide.
    /// </summary>
    public enum WeightCalibrationState
    {
        /// <summary>
        /// Show Start Button
        /// </summary>
        Ready,

        /// <summary>
        /// Show Continue Button
        /// Hide Start Button
        /// </summary>
        Started,

        /// <summary>
        /// Show Continue Button
        /// </summary>
        Continue,

        /// <summary>
        /// Show Continue Button
        /// disable flags and parameter
        /// Hide Cancel Button
        /// </summary>
        Continued,

        /// <summary>
        /// Hide Start Button
        /// Hide Continue Button
        /// </summary>
        NotReady,

        Idle,

        WaitingForWeights,

        Measurement,

        Done
    }
}
