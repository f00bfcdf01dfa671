/*
 * Lists the error kinds a manifest builder can report, from exceptions and timeouts to malformed
 * or incomplete configuration.
 */
namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestBuilder
{
    /// <summary>Defines the error codes for the ManifestBuilder class.
    /// </summary>
    public enum ManifestBuilderErrors
    {
        /// <summary>
        /// Values are implicit, counting from zero in declaration order, so inserting or reordering
        /// members changes the number of each later member.
        /// </summary>
        Exception,
        Timeout,
        Cancelled,
        InvalidFormat,
        InvalidVersion,
        InvalidInstrumentType,
        MissingSection,
        MissingKey,
        UnknownKey,
        MissingReqiuredValue,
        ConfigurationProvider,
        InvalidComponentKey
    }
}
