/*
 * Numeric error codes for request-response failures. Each is pinned to an explicit value from 0 to
 * 11, so reordering the members does not change the numbers.
 */
namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public enum RequestResponseErrorCodes
    {
        MalformedRequestError = 0,
        BadOpcodeError = 1,
        BadUploadSizeError = 2,
        BadComponentIdError = 3,
        UploadFailedError = 4,
        BadArchiveError = 5,
        MissingFileError = 6,
        BadHashError = 7,
        UpdateFailureError = 8,
        MissingManifest = 9,
        BadManifest = 10,
        ProgFailureBase = 11
    }
}
