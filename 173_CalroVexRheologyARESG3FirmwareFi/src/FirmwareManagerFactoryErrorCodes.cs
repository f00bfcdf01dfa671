namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>Defines the error codes returned by the FirmwareManagerFactory methods.
    /// </summary>
    public enum FirmwareManagerFactoryErrorCodes
    {
        /// <summary>
        /// Lower-case member names differ from the other error enums, so name-based parsing or
        /// logging sees "timeout", not "Timeout".
        /// </summary>
        timeout,
        cancelled,
    }
}
