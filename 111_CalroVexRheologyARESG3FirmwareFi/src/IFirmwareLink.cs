/*
 * Declares a connection to a firmware server over which a firmware update is driven: connecting
 * and disconnecting, uploading a manifest and per-component firmware images, updating a component
 * and finalizing. Every operation is asynchronous, takes a timeout in milliseconds and a
 * cancellation token, and returns a FirmwareLinkErrorResponse rather than a value. Progress of
 * component work is pushed through the ComponentProgressUpdate event, and the link is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Immutable2;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public interface IFirmwareLink : IDisposable
    {
        bool IsConnected { get; }
        string ServerName { get; }
        Task<FirmwareLinkErrorResponse> ConnectAsync(int timeoutMs, CancellationToken cancellationToken);
        Task<FirmwareLinkErrorResponse> DisconnectAsync(int timeoutMs, CancellationToken cancellationToken);
        Task<FirmwareLinkErrorResponse> UploadManifestAsync(IImmutableList<byte> manifestBytes, int timeoutMs, CancellationToken cancellationToken);
        Task<FirmwareLinkErrorResponse> UploadComponentFirmwareAsync(FirmwareShared.FirmwareComponents firmwareComponent, IImmutableList<byte> componentFirmwareBytes, int timeoutMs, CancellationToken cancellationToken);
        Task<FirmwareLinkErrorResponse> UpdateComponentAsync(FirmwareShared.FirmwareComponents firmwareComponent, int timeoutMs, CancellationToken cancellationToken);
        Task<FirmwareLinkErrorResponse> FinalizeFirmwareUpdateAsync(int timeoutMs, CancellationToken cancellationToken);
        event EventHandler<ComponentProgress> ComponentProgressUpdate;
    }
}
