/*
 * Status codes for the newer guaranteed delivery protocol, sized to one byte, with Ok as zero.
 * They cover length, checksum, block count and index, version and message type checks, along with
 * timeouts, cancellation, ping handler failure and unexpected exceptions.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew
{
    public enum GuaranteedDeliveryStatusCodes : byte
    {
        Ok,
        BufferTooLong,
        BufferTooShort,
        ChecksumMismatch,
        Exception,
        InvalidBufferSize,
        InvalidBlockCount,
        InvalidStatusCode,
        MailboxCountTooBig,
        MultiMailboxProtocolError,
        PayloadTooBig,
        UnsupportedProtocolVersion,
        InvalidMessageType,
        Timeout,
        SendWhenExpectingAcknowledge,
        InvalidBlockIndex,
        Cancelled,
        PingHandlerCrash,
        OperationTimedOut,
        UnsupportedOperation,
        UnexpectedException
    }
}
