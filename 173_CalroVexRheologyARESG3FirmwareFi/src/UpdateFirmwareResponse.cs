using System.Globalization;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>
    /// Response for updating firmware package.
    /// </summary>
    public sealed class UpdateFirmwareResponse : ErrorResponse<DetailedError<UpdateFirmwareErrorCodes, string>>
    {
        /// <summary>
        /// Successful response.
        /// </summary>
        public static readonly UpdateFirmwareResponse SUCCESS = new UpdateFirmwareResponse();

        /// <summary>
        /// Construct OK response.
        /// </summary>
        public UpdateFirmwareResponse()
        { }

        /// <summary>
        /// Construct error response with no detailed information.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public UpdateFirmwareResponse(UpdateFirmwareErrorCodes errorCode) :
            base(new DetailedError<UpdateFirmwareErrorCodes, string>(errorCode, string.Empty))
        { }


        /// <summary>
        /// Construct error response with an error message.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Error message.</param>
        public UpdateFirmwareResponse(UpdateFirmwareErrorCodes errorCode, string errorMessage) :
            base(new DetailedError<UpdateFirmwareErrorCodes, string>(errorCode, errorMessage))
        { }

        /// <summary>
        /// Construct error response with formatted error message.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="format">Format string for error message.</param>
        /// <param name="args">Format string arguments for error message.</param>
        public UpdateFirmwareResponse(UpdateFirmwareErrorCodes errorCode, string format, params object[] args) :
            base(new DetailedError<UpdateFirmwareErrorCodes, string>(errorCode, string.Format(CultureInfo.InvariantCulture, format, args)))
        { }
        
    }
}
