/*
 * Abstracts a digest computed over a byte list and returned as an immutable byte list.
 */
using Immutable2;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public interface IChecksumCalculator
    {
        IImmutableList<byte> CalculateChecksum(IImmutableList<byte> data);
    }
}
