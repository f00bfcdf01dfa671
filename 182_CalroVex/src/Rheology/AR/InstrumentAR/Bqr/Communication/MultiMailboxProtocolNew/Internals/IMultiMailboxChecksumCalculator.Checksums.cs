/*
 * Computes two multi-mailbox checksums: one over the payload bytes, and one over header fields
 * that include that payload checksum and a short buffer size.
 */
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public partial interface IMultiMailboxChecksumCalculator
    {
        int CalculateHeaderChecksum(byte protocolVersion, byte messageType, byte mailboxCount, short bufferSize, byte statusCode, int bufferChecksum);
        int CalculateBufferChecksum(IImmutableList<byte> buffer);
    }
}
