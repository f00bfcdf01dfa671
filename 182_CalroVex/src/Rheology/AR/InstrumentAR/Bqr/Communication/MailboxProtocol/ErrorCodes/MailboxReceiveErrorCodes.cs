
/*
 * Receive failures for a mailbox: timeout, checksum, byte count, mailbox id or payload size.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes
{
    public enum MailboxReceiveErrorCodes
    {
        Timeout,
        ChecksumMismatch,
        IncorrectByteCount,
        InvalidMailboxId,
        PayloadTooBig,
    }
}
