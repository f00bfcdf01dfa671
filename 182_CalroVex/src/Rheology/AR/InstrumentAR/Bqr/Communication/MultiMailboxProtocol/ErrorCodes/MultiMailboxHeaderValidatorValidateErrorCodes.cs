
/*
 * Header validation results, with None at zero for success, then checksum, mailbox count, byte
 * count and status failures.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxHeaderValidatorValidateErrorCodes
    {
        None,
        ChecksumMismatch,
        InvalidMailboxCount,
        InvalidTotalByteCount,
        InvalidStatusCode,
    }
}
