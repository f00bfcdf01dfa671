using System.Globalization;
using CalroVex.Common.Response;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>
    /// Response for <see cref="ManifestDelta"/>.
    /// </summary>
    public sealed class ManifestDeltaResponse : DataResponse<ManifestDelta, DetailedError<ManifestDeltaErrorCodes, string>>
    {
        /// <summary>
        /// Construct OK response.
        /// </summary>
        /// <param name="data">The <see cref="ManifestDelta"/>.</param>
        public ManifestDeltaResponse(ManifestDelta data) :
            base(data)
        { }

        /// <summary>
        /// Construct error response with no detailed information.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public ManifestDeltaResponse(ManifestDeltaErrorCodes errorCode) :
            base(new DetailedError<ManifestDeltaErrorCodes, string>(errorCode, null))
        { }

        /// <summary>
        /// Construct error response with an error message.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Error message.</param>
        public ManifestDeltaResponse(ManifestDeltaErrorCodes errorCode, string errorMessage) :
            base(new DetailedError<ManifestDeltaErrorCodes, string>(errorCode, errorMessage))
        { }

        /// <summary>
        /// Construct error response with formatted error message.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="format">Format string for error message.</param>
        /// <param name="args">Format string arguments for error message.</param>
        public ManifestDeltaResponse(ManifestDeltaErrorCodes errorCode, string format, params object[] args) :
            base(new DetailedError<ManifestDeltaErrorCodes, string>(errorCode, string.Format(CultureInfo.InvariantCulture, format, args)))
        { }
    }
}
