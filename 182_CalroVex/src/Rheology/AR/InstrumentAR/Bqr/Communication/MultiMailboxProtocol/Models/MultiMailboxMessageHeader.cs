/*
 * Header passed with outgoing sends. It adds nothing to the base, so it equals any response header
 * with the same five field values.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxMessageHeader : MultiMailboxHeader
    {
        public MultiMailboxMessageHeader(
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
