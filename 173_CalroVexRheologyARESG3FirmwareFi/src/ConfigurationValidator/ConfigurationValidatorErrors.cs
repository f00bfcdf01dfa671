namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationValidator
{
    /// <summary>Defines the error codes for the ConfigurationValidator class.
    /// </summary>
    public enum ConfigurationValidatorErrors
    {
        /// <summary>
        /// Members are distinct from the provider codes. ConfigurationProvider wraps a failure
        /// reported by the provider itself.
        /// </summary>
        MissingSection,
        UnknownSection,
        InvalidVersion,
        MissingKey,
        UnknownKey,
        Exception,
        Timeout,
        Cancelled,
        ConfigurationProvider,
        ValueIsIncorrectFormat,
        InvalidParameter,
    }
}
