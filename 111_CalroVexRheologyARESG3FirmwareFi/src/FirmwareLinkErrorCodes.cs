/*
 * Lists the kinds of failure a firmware link reports. No member has an explicit value, so each
 * number follows declaration order from 0, and inserting a member renumbers every later one.
 */
namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public enum FirmwareLinkErrorCodes
    {
        InvalidIPAddress,
        InvalidPortNumber,
        NotConnected,
        AlreadyConnected,
        Exception,
        TransportError,
        Timeout,
        PayloadTooLarge,
        RequestResponseError,
        UnknownComponent,
        UnknownSupportFile,
        ChecksumMismatch,
        ConfigurationProvider,
        ConfigurationValidator,
        AresRebootTriggered,
        ProcessingError
    }
}
