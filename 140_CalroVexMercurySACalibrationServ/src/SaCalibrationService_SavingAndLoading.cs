namespace CalroVex.MercurySACalibrationService
{
    /// <summary>
    /// Partial class containing all the serialization and loading functionalities for the calibration 
    /// </summary>
    internal partial class SACalibrationService
    {
        /// <summary>
        /// Written as the first int of the last used file; loading reads it but does not compare
        /// it.
        /// </summary>
        private const int LastUsedVersion = 1;
    }
}
