/*
 * Declares the checks run on a multi-mailbox header and on the buffer after it, each reporting its
 * result as an error response.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;
using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public partial interface IMultiMailboxValidator
    {
        MultiMailboxErrorResponse ValidateHeader(
            MultiMailboxHeader header, 
            int maximumMailboxCount, 
            int maximumBufferSize, 
            IImmutableList<byte> validMessageTypes, 
            IImmutableList<byte> validStatusCodes
        );
        
        /// <summary>
        /// Takes the header as well, so the buffer is checked against it.
        /// </summary>
        MultiMailboxErrorResponse ValidateBuffer(
            MultiMailboxHeader header, 
            IImmutableList<byte> buffer
        );
    }
}
