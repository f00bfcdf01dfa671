using System;
using System.Threading;
using System.Threading.Tasks;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ManifestFactory
{
    /// <summary>Defines the interface for a manifest factory.
    /// </summary>
    public interface IManifestFactory : IDisposable
    {
        /// <summary>Asynchronously gets the client manifest.
        /// </summary>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The manifest factory response.</returns>
        Task<ManifestFactoryResponse> GetClientManifestAsync(int timeoutMs, CancellationToken cancellationToken);
        /// <summary>Asynchronously gets the server manifest.
        /// </summary>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The manifest factory response.</returns>
        Task<ManifestFactoryResponse> GetServerManifestAsync(int timeoutMs, CancellationToken cancellationToken);
    }
}
