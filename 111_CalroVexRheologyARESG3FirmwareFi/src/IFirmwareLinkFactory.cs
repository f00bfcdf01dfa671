/*
 * Builds firmware links over a given transport. CreateAndConnectAsync also connects within the
 * timeout and returns either the link or an error code in a FirmwareLinkDataResponse.
 */
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.ARES.G3.Firmware.FirmwareTransport;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public interface IFirmwareLinkFactory
    {
        IFirmwareLink Create(IFirmwareTransport firmwareTransport);
        Task<FirmwareLinkDataResponse<IFirmwareLink>> CreateAndConnectAsync(IFirmwareTransport firmwareTransport, int timeoutMs, CancellationToken cancellationToken);
    }
}
