
/*
 * Message header calculation failures: the buffer is too long or needs too many mailboxes.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxMessageHeaderFactoryCalculateErrorCodes
    {
        BufferTooLong,
        MailboxCountTooBig,
    }
}
