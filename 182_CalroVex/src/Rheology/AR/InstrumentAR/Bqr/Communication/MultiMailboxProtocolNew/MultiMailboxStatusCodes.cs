/*
 * Status codes for the newer multi-mailbox protocol, sized to one byte, with Ok as zero. They
 * cover length, checksum, mailbox count, status, version and message type checks, along with
 * timeouts, cancellation, null references, send-only mode, exceptions and malformed packets.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew
{
    public enum MultiMailboxStatusCodes : byte
    {
        Ok,
        BufferTooLong,
        BufferTooShort,
        ChecksumMismatch,
        Exception,
        InvalidBufferSize,
        InvalidMailboxCount,
        InvalidStatusCode,
        MailboxCountTooBig,
        MailboxProtocolError,
        PayloadTooBig,
        UnsupportedProtocolVersion,
        InvalidMessageType,
        Timeout,
        SendWhenExpectingAcknowledge,
        NullReference,
        Cancelled,
        InvalidSendOnlyMode,
        UnhandledException,
        MALFORMED_PACKET
    }
}
