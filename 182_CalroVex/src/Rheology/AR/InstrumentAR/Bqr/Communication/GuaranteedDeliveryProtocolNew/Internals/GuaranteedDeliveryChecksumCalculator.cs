using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces;


namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    /// <summary>
    /// Guaranteed delivery checksum calculator.
    /// </summary>
    public sealed class GuaranteedDeliveryChecksumCalculator : IGuaranteedDeliveryChecksumCalculator
    {
        /// <summary>
        /// The checksum alg to use.
        /// </summary>
        private readonly IChecksum _checksum;


        /// <summary>
        /// To be used for thread safety.
        /// </summary>
        private readonly object _synchronizer;


        /// <summary>
        /// Instantiate the object.
        /// </summary>
        /// <param name="checksum">Thie IChecksum implementation to use.</param>
        public GuaranteedDeliveryChecksumCalculator(IChecksum checksum)
        {
            _checksum = checksum;
            _synchronizer = new object();
        }


        /// <summary>
        /// Implement IGuaranteedDeliveryChecksumCalculator.
        /// </summary>
        /// <param name="protocolVersion">To include in checksum.</param>
        /// <param name="messageType">To include in checksum.</param>
        /// <param name="blockCount">To include in checksum.</param>
        /// <param name="blockIndex">To include in checksum.</param>
        /// <param name="bufferSize">To include in checksum.</param>
        /// <param name="statusCode">To include in checksum.</param>
        /// <param name="bufferChecksum">To include in checksum.</param>
        /// <returns>The header checksum.</returns>
        public int CalculateHeaderChecksum(byte protocolVersion, byte messageType, int blockCount, int blockIndex, int bufferSize, byte statusCode, int bufferChecksum)
        {
            // The lock is needed because one IChecksum instance is reset and fed in several steps;
            // two concurrent callers would interleave updates and both get a wrong value.
            lock (_synchronizer)
            {
                _checksum.Reset();
                // Field order must match GuaranteedDeliveryValidator.ValidateHeader and the peer,
                // since reordering changes the checksum and every received header would then fail
                // to verify.
                _checksum.Update(protocolVersion);
                _checksum.Update(messageType);
                _checksum.Update(blockCount);
                _checksum.Update(blockIndex);
                _checksum.Update(bufferSize);
                _checksum.Update(statusCode);
                _checksum.Update(bufferChecksum);

                // Only the low 32 bits are kept and cast to int, so a value above int.MaxValue
                // comes out negative; the header stores it as a signed int either way.
                return (int)(_checksum.Value & uint.MaxValue);
            }
        }


        /// <summary>
        /// Implement IGuaranteedDeliverChecksumCalculator.
        /// </summary>
        /// <param name="buffer">The buffer to calculate the checksum for.</param>
        /// <returns>The calculated checksum.</returns>
        public int CalculateBufferChecksum(IImmutableList<byte> buffer)
        {
            lock (_synchronizer)
            {
                // Reset first so the buffer checksum never carries state from an earlier header or
                // buffer calculation.
                _checksum.Reset();
                _checksum.Update(buffer);

                return (int)(_checksum.Value & uint.MaxValue);
            }
        }
    }
}
