/*
 * Mailbox send failures, numbered from 1, so zero is not a defined member. Message-side checks for
 * checksum, timeout, mailbox, sequence, counts, status and version are mirrored by response-side
 * ones. Payload size mismatches, exception, timeout and a restarted session follow.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MailboxProtocol.ErrorCodes
{
    public enum MailboxSendErrorCodes
    {
        PayloadTooBig = 1,
        SendCancelled,
        ResponseTimeout,
        MessageChecksumMismatch,
        MessageSendTimeout,
        MessageUnexpectedMailbox,
        MessageMailboxOutOfSequence,
        MessageInvalidMailboxCount,
        MessageInvalidTotalByteCount,
        MessageInvalidStatusCode,
        MessageUnsupportedVersion,
        ResponseCheckSumMismatch,
        ResponseSendTimeout,
        ResponseUnexpectedMailbox,
        ResponseMailboxOutOfSequence,
        ResponseInvalidMailboxCount,
        ResponseInvalidTotalByteCount,
        ResponseInvalidStatusCode,
        ResponseUnsupportedVersion,
        MessagePayloadSizeMismatch,
        ResponseMessagePayloadSizeMismatch,
        Exception,
        Timeout,
        MailboxS4DSessionRestarted,
    }
}
