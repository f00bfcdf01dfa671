/*
 * Computes one checksum over the protocol version, mailbox count, total byte count, status code
 * and payload.
 */
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxChecksumCalculator
    {
        int CalculateChecksum(byte protocolVersion, byte mailboxCount, short totalByteCount, byte statusCode, IImmutableList<byte> payload);
    }
}
