/*
 * Computes the 32-bit checksum of a multi-mailbox frame from four header fields and the payload,
 * using one shared IChecksum.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public sealed class MultiMailboxChecksumCalculator : IMultiMailboxChecksumCalculator
    {
        private readonly IChecksum _checksum;

        public MultiMailboxChecksumCalculator(IChecksum checksum)
        {
            _checksum = checksum.ThrowIfNull(nameof(checksum));
        }

        public int CalculateChecksum(byte protocolVersion, byte mailboxCount, short totalByteCount, byte statusCode, IImmutableList<byte> payload)
        {
            // The single IChecksum instance keeps its state between calls, so Reset must come
            // first. The fields are then fed in a fixed order, and the checksum field itself is
            // never part of the input.
            _checksum.Reset();
            _checksum.Update(protocolVersion);
            _checksum.Update(mailboxCount);
            _checksum.Update(totalByteCount);
            _checksum.Update(statusCode);
            _checksum.Update(payload);

            // Keeps the low 32 bits and reinterprets them as int, so in the default unchecked
            // context a value of 0xFFFFFFFF becomes -1.
            int checksumValue = (int)(_checksum.Value & 0x00000000FFFFFFFF);

            return checksumValue;
        }
    }
}
