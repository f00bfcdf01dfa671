using System.Globalization;
using CalroVex.Common.Response;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestComparer
{
    /// <summary>
    /// Response to <see cref="ManifestComparerVersion1.CompareAsync(Manifest, Manifest, bool, int, CancellationToken)"/> and <see cref="IManifestComparer.CompareAsync(Manifest, Manifest, bool, int, CancellationToken)"/> interface.
    /// </summary>
    public sealed class ManifestComparerResponse : DataResponse<ManifestDelta, DetailedError<ManifestComparerErrors, string>>
    {
        /// <summary>
        /// Construct OK response.
        /// </summary>
        /// <param name="manifestDelta">The <see cref="ManifestDelta"/>.</param>
        public ManifestComparerResponse(ManifestDelta manifestDelta) :
            base(manifestDelta)
        { }

        /// <summary>
        /// Construct error response with no detailed information.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        public ManifestComparerResponse(ManifestComparerErrors errorCode) :
            base(new DetailedError<ManifestComparerErrors, string>(errorCode, null))
        { }

        /// <summary>
        /// Construct error response with an error detail.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorDetail">Error detail.</param>
        public ManifestComparerResponse(ManifestComparerErrors errorCode, string errorDetail) :
            base(new DetailedError<ManifestComparerErrors, string>(errorCode, errorDetail))
        { }

        /// <summary>
        /// Construct error response with formatted error detail.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="format">Format string for error detail.</param>
        /// <param name="args">Format string arguments for error detail.</param>
        public ManifestComparerResponse(ManifestComparerErrors errorCode, string format, params object[] args) :
            base(new DetailedError<ManifestComparerErrors, string>(errorCode, string.Format(CultureInfo.InvariantCulture, format, args)))
        { }
    }
}
