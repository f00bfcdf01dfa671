using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager.ConfigurationProvider.TartDBProvider
{
    /// <summary>Defines the interface for a super tart db variable manager.
    /// </summary>
    public interface ISuperTartDBVariableManager
    {
        /// <summary>Asynchronously tries to get a uint from the super tart db.
        /// </summary>
        /// <param name="tartKey">The tart key.</param>
        /// <param name="timeoutMS">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>True if the uint was found, false otherwise.</returns>
        Task<(bool, uint)> TryGetUIntAsync(TocDef tartKey, int timeoutMS, CancellationToken cancellationToken);
        /// <summary>Asynchronously tries to get an int from the super tart db.
        /// </summary>
        /// <param name="tartKey">The tart key.</param>
        /// <param name="timeoutMS">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>True if the int was found, false otherwise.</returns>
        Task<(bool, int)> TryGetIntAsync(TocDef tartKey, int timeoutMS, CancellationToken cancellationToken);
    }
}
