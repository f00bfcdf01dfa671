/*
 * Header read from responses. It adds nothing to the base, so it equals a message header holding
 * the same protocol version, mailbox count, checksum, byte count and status.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxResponseHeader : MultiMailboxHeader
    {
        public MultiMailboxResponseHeader(
            byte protocolVersion,
            byte mailboxCount,
            int checksum,
            short totalByteCount,
            byte statusCode)
            : base(protocolVersion, mailboxCount, checksum, totalByteCount, statusCode)
        {
        }
    }
}
