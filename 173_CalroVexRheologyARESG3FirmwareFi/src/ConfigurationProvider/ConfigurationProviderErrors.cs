namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider
{
    /// <summary>Defines the error codes for the ConfigurationProvider class.
    /// </summary>
    public enum ConfigurationProviderErrors
    {
        /// <summary>
        /// The member order sets the underlying values, so inserting a member changes any numeric
        /// code already stored or logged.
        /// </summary>
        NotFound,
        Exception,
        InvalidInstrumentId,
        Timeout,
        Cancelled,
    }
}
