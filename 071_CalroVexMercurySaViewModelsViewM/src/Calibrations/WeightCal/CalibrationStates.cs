namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// The enums to define the state in the manual calibration view model
    /// </summary>
    public enum CalibrationStates
    {
        /// <summary>
        /// Default state with no calibration running; it has the value 0, so an uninitialized field
        /// reads as Idle.
        /// </summary>
        Idle,

        /// <summary>
        /// The manual empty tare 
        /// </summary>
        ManualEmptyTaring = 1,

        /// <summary>
        /// The manual empty complete
        /// </summary>
        ManualEmptyComplete = 2,

        /// <summary>
        /// The manual weight 1 weighing
        /// </summary>
        ManualWeight1Weighing = 3,

        /// <summary>
        /// The manual weight 1 complete
        /// </summary>
        ManualWeight1Complete = 4,

        /// <summary>
        /// The manual weight 2 weighing
        /// </summary>
        ManualWeight2Weighing = 5,

        /// <summary>
        /// The auto calibration in process
        /// </summary>
        AutoInProcess
    }
}
