
/*
 * Response validation failures: checksum, mailbox count, total byte count, status code,
 * unsupported version or a payload size mismatch.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxResponseValidatorValidateErrorCodes
    {
        ChecksumMismatch,
        InvalidMailboxCount,
        InvalidTotalByteCount,
        InvalidStatusCode,
        UnsupportedVersion,
        PayloadSizeMismatch,
    }
}
