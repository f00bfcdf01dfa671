namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestFactory
{
    /// <summary>Defines the error codes for the ManifestFactory class.
    /// </summary>
    public enum ManifestFactoryErrors
    {
        /// <summary>
        /// The first three members name the stage that failed: provider, then validator, then
        /// builder.
        /// </summary>
        ConfigurationProvider,
        ConfigurationValidator,
        ManifestBuilder,
        Exception,
        Timeout,
        Cancelled
    }
}
