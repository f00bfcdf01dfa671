/*
 * Wraps the outcome of a firmware-link operation that yields a value. The response holds either
 * the value itself or a DetailedError that pairs a FirmwareLinkErrorCodes member with an optional
 * text detail. The format overloads build that detail with string.Format before passing it to the
 * DataResponse base.
 */
using System.Globalization;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public class FirmwareLinkDataResponse<Tdata> : DataResponse<Tdata, DetailedError<FirmwareLinkErrorCodes, string>>
    {
        public FirmwareLinkDataResponse(Tdata data)
            : base(data)
        { }

        public FirmwareLinkDataResponse(FirmwareLinkErrorCodes error)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(error, null))
        { }

        public FirmwareLinkDataResponse(FirmwareLinkErrorCodes error, string detail)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(error, detail))
        { }

        public FirmwareLinkDataResponse(FirmwareLinkErrorCodes error, string format, params object[] args)
            : base(new DetailedError<FirmwareLinkErrorCodes, string>(error, string.Format(format, args)))
        { }

        /// <summary>
        /// Pairs a data value with an error in one response. The literal false and true flags go
        /// straight to the DataResponse base.
        /// </summary>
        public FirmwareLinkDataResponse(Tdata data, FirmwareLinkErrorCodes error, string detail)
            : base(false, data, new DetailedError<FirmwareLinkErrorCodes, string>(error, detail), true)
        { }

        /// <summary>
        /// Formats the detail with the invariant culture, so numbers in it read the same under any
        /// machine locale.
        /// </summary>
        public FirmwareLinkDataResponse(Tdata data, FirmwareLinkErrorCodes error, string format, params object[] args)
            : base(false, data, new DetailedError<FirmwareLinkErrorCodes, string>(error, string.Format(CultureInfo.InvariantCulture, format, args)), true)
        { }
    }
}
