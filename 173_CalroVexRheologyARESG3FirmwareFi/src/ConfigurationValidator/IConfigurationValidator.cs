using System.Threading;
using System.Threading.Tasks;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationValidator
{
    /// <summary>Defines the interface for a configuration validator.
    /// </summary>
    public interface IConfigurationValidator
    {
        /// <summary>Asynchronously validates a configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The configuration validator response.</returns>
        Task<ConfigurationValidatorResponse> ValidateConfigurationAsync(Microsoft.Extensions.Configuration.IConfiguration configuration, int timeoutMs, CancellationToken cancellationToken);
    }
}
