/*
 * Computes the two 32-bit checksums carried in a multi-mailbox header by feeding values into one
 * shared, stateful IChecksum. Both the header factory and the validator call it, so the value
 * written and the value recomputed on receipt come from the same field order.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public class MultiMailboxChecksumCalculator : IMultiMailboxChecksumCalculator
    {
        private readonly IChecksum _checksum;
        /// <summary>
        /// This lock guards the shared _checksum. Its Reset, Update and Value sequence must not
        /// interleave between threads, or one calculation would absorb another's input.
        /// </summary>
        private readonly object _synchronizer;

        public MultiMailboxChecksumCalculator(IChecksum checksum)
        {
            _checksum = checksum;
            _synchronizer = new object();
        }

        public int CalculateHeaderChecksum(byte protocolVersion, byte messageType, byte mailboxCount, short bufferbyteCount, byte statusCode, int bufferChecksum)
        {
            lock (_synchronizer)
            {
                // Reset must come first. Without it, state left from the previous header or buffer
                // calculation would be folded into this result.
                _checksum.Reset();
                // Fields are fed in wire order, and the header checksum itself is left out.
                // Changing this order changes every header checksum and breaks matching with
                // existing peers.
                _checksum.Update(protocolVersion);
                _checksum.Update(messageType);
                _checksum.Update(mailboxCount);
                _checksum.Update(bufferbyteCount);
                _checksum.Update(statusCode);
                _checksum.Update(bufferChecksum);
                // Masking keeps only the low 32 bits before narrowing to int, so large checksum
                // values can come out negative.
                return (int)(_checksum.Value & 0xFFFFFFFF);
            }
        }

        public int CalculateBufferChecksum(IImmutableList<byte> buffer)
        {
            lock (_synchronizer)
            {
                _checksum.Reset();
                _checksum.Update(buffer);
                return (int)(_checksum.Value & 0xFFFFFFFF);
            }
        }
    }
}
