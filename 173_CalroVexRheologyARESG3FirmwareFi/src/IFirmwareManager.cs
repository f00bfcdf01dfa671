using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareManager
{
    /// <summary>Defines the interface for a firmware manager.
    /// </summary>
    public interface IFirmwareManager: IDisposable
    {
        /// <summary>Event triggered when a component's progress is updated.
        /// </summary>
        event EventHandler<ComponentProgress> ComponentProgressUpdate;
        /// <summary>Asynchronously gets the manifest delta.
        /// </summary>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The manifest delta response.</returns>
        Task<ManifestDeltaResponse> GetManifestDeltaAsync(int timeoutMs, CancellationToken cancellationToken);
        /// <summary>Asynchronously updates the firmware.
        /// </summary>
        /// <param name="clientManifest">The client manifest.</param>
        /// <param name="componentsToUpdate">The components to update.</param>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The update firmware response.</returns>
        Task<UpdateFirmwareResponse> UpdateFirmwareAsync(Manifest clientManifest, IImmutableList<FirmwareComponent> componentsToUpdate, int timeoutMs, CancellationToken cancellationToken);
        /// <summary>Asynchronously updates the firmware.
        /// </summary>
        /// <param name="manifestDelta">The manifest delta.</param>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The update firmware response.</returns>
        Task<UpdateFirmwareResponse> UpdateFirmwareAsync(ManifestDelta manifestDelta, int timeoutMs, CancellationToken cancellationToken);
        /// <summary>Asynchronously updates the firmware.
        /// </summary>
        /// <param name="manifestDelta">The manifest delta.</param>
        /// <param name="firmwareComponentNeedsToBeUploaded">The firmware component needs to be uploaded.</param>
        /// <param name="timeoutMs">The timeout in milliseconds.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The update firmware response.</returns>
        Task<UpdateFirmwareResponse> UpdateFirmewareAsync(ManifestDelta manifestDelta, Func<ComponentDelta, bool> firmwareComponentNeedsToBeUploaded, int timeoutMs, CancellationToken cancellationToken);
    }
}
