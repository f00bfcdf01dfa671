using System.Threading;
using System.Threading.Tasks;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider
{
    /// <summary>Defines the interface for a configuration provider.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>Asynchronously gets the configuration.
        /// </summary>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The configuration provider response.</returns>
        Task<ConfigurationProviderResponse> GetConfigurationAsync(int timeoutMs, CancellationToken cancellationToken);
    }
}
