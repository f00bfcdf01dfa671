/*
 * Reports the result of a firmware-link operation that returns no value. The parameterless form
 * carries no error, while the other constructors wrap an error code whose detail defaults to
 * string.Empty rather than null.
 */
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public sealed class FirmwareLinkErrorResponse : ErrorResponse<DetailedError<FirmwareLinkErrorCodes, string>>
    {
        public FirmwareLinkErrorResponse()
        { }

        public FirmwareLinkErrorResponse(FirmwareLinkErrorCodes error)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(error, string.Empty))
        { }

        public FirmwareLinkErrorResponse(FirmwareLinkErrorCodes error, string detail)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(error, detail))
        { }

        /// <summary>
        /// One shared instance built from the parameterless constructor, so it carries no error.
        /// </summary>
        public static readonly FirmwareLinkErrorResponse SUCCESS = new FirmwareLinkErrorResponse();
    }
}
