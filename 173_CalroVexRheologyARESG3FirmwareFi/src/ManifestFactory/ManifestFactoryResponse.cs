using System.Globalization;
using CalroVex.Common.Response;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestFactory
{
    /// <summary>
    /// Response for <see cref="IManifestFactory.GetClientManifestAsync(int, System.Threading.CancellationToken)"/> and <see cref="IManifestFactory.GetServerManifestAsync(int, System.Threading.CancellationToken)"/>
    /// </summary>
    public sealed class ManifestFactoryResponse : DataResponse<Manifest, DetailedError<ManifestFactoryErrors, string>>
    {
        /// <summary>
        /// Construct OK response.
        /// </summary>
        /// <param name="manifest">The <see cref="Manifest"/>.</param>
        public ManifestFactoryResponse(Manifest manifest) :
            base(manifest)
        { }

        /// <summary>
        /// Construct error response with no detailed information.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public ManifestFactoryResponse(ManifestFactoryErrors errorCode) :
            base(new DetailedError<ManifestFactoryErrors, string>(errorCode, null))
        { }

        /// <summary>
        /// Construct error response with an error message.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Error message.</param>
        public ManifestFactoryResponse(ManifestFactoryErrors errorCode, string errorMessage) :
            base(new DetailedError<ManifestFactoryErrors, string>(errorCode, errorMessage))
        { }

        /// <summary>
        /// Construct error response with formatted error message.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="format">Format string for error message.</param>
        /// <param name="args">Format string arguments for error message.</param>
        public ManifestFactoryResponse(ManifestFactoryErrors errorCode, string format, params object[] args) :
            base(new DetailedError<ManifestFactoryErrors, string>(errorCode, string.Format(CultureInfo.InvariantCulture, format, args)))
        { }
    }
}
