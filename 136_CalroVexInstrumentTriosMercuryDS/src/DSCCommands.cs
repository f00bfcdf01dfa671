namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>
    /// Class for holding DSC specific commands
    /// <remarks>
    ///     If the verb needs to be handled as a data-event vs. an instrument-action, etc... use this class to
    ///     decorate commands specifically as follows:
    ///     public const string LidAction = "LidAction";
    /// </remarks>
    /// </summary>
    public class DSCCommands
    {
        #region Action Commands

        /// <summary>
        /// DSC specific PrepareToLoadCommand & PrepareToUnloadCommand
        /// </summary>
        public const string LidAction = "LidAction";
        /// <summary>
        /// DSC specific results model.  TZeroCalibrationTransformation
        /// </summary>
        public const string ResultsManagerTZeroCalibrationTransformation = "ResultsManagerTZeroCalibrationTransformation";
        /// <summary>
        /// DSC specific results model.  TempCalSetTransformation
        /// </summary>
        public const string ResultsManagerTempCalSetTransformation = "ResultsManagerTempCalSetTransformation";
        /// <summary>
        /// DSC specific results model.  HeatCapCalTransformation
        /// </summary>
        public const string ResultsManagerHeatCapCalTransformation = "ResultsManagerHeatCapCalTransformation";
        /// <summary>
        /// DSC specific instrument action.  Calibration(heat cap and t-zero)
        /// </summary>
        public const string Calibrate = "Calibrate";
        #endregion
    }
}
