/*
 * Computes two guaranteed delivery checksums: one over the payload bytes, and one over the header
 * fields. The header checksum takes the payload checksum as an input.
 */
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    public interface IGuaranteedDeliveryChecksumCalculator
    {
        int CalculateHeaderChecksum(byte protocolVersion, byte messageType, int blockCount, int blockIndex, int bufferSize, byte statusCode, int bufferChecksum);
        int CalculateBufferChecksum(IImmutableList<byte> buffer);
    }
}
