using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport
{
    /// <summary>
    /// Represent the error encountered by the firmware Transport.
    /// </summary>
    public sealed class FirmwareTransportErrorResponse : 
        ErrorResponse<DetailedError<FirmwareTransportErrorCodes, string>>
    {
        /// <summary>
        /// The success response.
        /// </summary>
        public static readonly FirmwareTransportErrorResponse SUCCESS = new FirmwareTransportErrorResponse();

        /// <summary>
        /// Initializes a new instance of the FirmwareTransportError class.
        /// </summary>
        public FirmwareTransportErrorResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the FirmwareTransportError class.
        /// </summary>
        public FirmwareTransportErrorResponse(FirmwareTransportErrorCodes errorCode)
            : base(new DetailedError<FirmwareTransportErrorCodes, string>(errorCode, string.Empty))
        {
        }

        /// <summary>
        /// Initializes a new instance of the FirmwareTransportError class.
        /// </summary>
        public FirmwareTransportErrorResponse(FirmwareTransportErrorCodes errorCode, string errorMessage)
            : base(new DetailedError<FirmwareTransportErrorCodes, string>(errorCode, errorMessage))
        {
        }
    }
}
