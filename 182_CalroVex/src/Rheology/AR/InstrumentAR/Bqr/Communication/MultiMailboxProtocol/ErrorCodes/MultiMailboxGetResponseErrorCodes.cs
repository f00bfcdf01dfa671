/*
 * Multi-mailbox get-response failures. Values 1 to 21 use the same names and order as the mailbox
 * send codes, from PayloadTooBig to ResponseMessagePayloadSizeMismatch.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxGetResponseErrorCodes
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
        /// <summary>
        /// NullHeader and Exception take the two highest byte values, 254 and 255, apart from the
        /// sequential codes.
        /// </summary>
        NullHeader = 254,
        Exception = 255,
    }
}
