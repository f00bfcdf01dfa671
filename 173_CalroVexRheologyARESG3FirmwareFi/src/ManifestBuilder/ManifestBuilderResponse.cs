using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;
using CalroVex.Common.Response;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestBuilder
{
    /// <summary>
    /// Class ManifestBuilderResponse.
    /// </summary>
    /// <seealso cref="DataResponse{TData, TError}" />
    public sealed class ManifestBuilderResponse : DataResponse<Manifest, DetailedError<ManifestBuilderErrors, string>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManifestBuilderResponse"/> class.
        /// </summary>
        /// <param name="manifest">The manifest.</param>
        public ManifestBuilderResponse(Manifest manifest) : base(manifest)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifestBuilderResponse"/> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        public ManifestBuilderResponse(ManifestBuilderErrors errorCode) : base(new DetailedError<ManifestBuilderErrors, string>(errorCode, null))
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifestBuilderResponse"/> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="errorDetail">The error detail.</param>
        public ManifestBuilderResponse(ManifestBuilderErrors errorCode, string errorDetail) : base(new DetailedError<ManifestBuilderErrors, string>(errorCode, errorDetail))
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManifestBuilderResponse"/> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="format">The format.</param>
        /// <param name="args">The arguments.</param>
        public ManifestBuilderResponse(ManifestBuilderErrors errorCode, string format, params object[] args)
            : base(new DetailedError<ManifestBuilderErrors, string>(errorCode, string.Format(format, args)))
        {

        }
    }
}
