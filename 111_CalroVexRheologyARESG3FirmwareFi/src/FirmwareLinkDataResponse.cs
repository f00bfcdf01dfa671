using System.Globalization;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    /// <summary>
    /// Response carrying either data or a DetailedError of a link error code and message; the error
    /// constructors carry no data.
    /// </summary>
    public class FirmwareLinkDataResponse<Tdata> : DataResponse<Tdata, DetailedError<FirmwareLinkErrorCodes, string>>
    {
        public FirmwareLinkDataResponse(Tdata data)
            : base(data)
        { }

        public FirmwareLinkDataResponse(FirmwareLinkErrorCodes errorCode)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(errorCode, null))
        { }

        public FirmwareLinkDataResponse(FirmwareLinkErrorCodes errorCode, string errorMessage)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(errorCode, errorMessage))
        { }

        /// <summary>
        /// Formats with the current culture, unlike the data-and-error overload below, which uses
        /// the invariant culture.
        /// </summary>
        public FirmwareLinkDataResponse(FirmwareLinkErrorCodes errorCode, string format, params object[] args)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(errorCode, string.Format(format, args)))
        { }

        /// <summary>
        /// Carries data and an error together, for results that return partial data alongside a
        /// failure.
        /// </summary>
        public FirmwareLinkDataResponse(Tdata data, FirmwareLinkErrorCodes errorCode, string errorMessage)
            : base(false, data, new DetailedError<FirmwareLinkErrorCodes, string>(errorCode, errorMessage), true)
        { }

        public FirmwareLinkDataResponse(Tdata data, FirmwareLinkErrorCodes errorCode, string format, params object[] args)
            : base(false, data, new DetailedError<FirmwareLinkErrorCodes, string>(errorCode, string.Format(CultureInfo.InvariantCulture, format, args)), true)
        { }
    }
}
