
/*
 * Multi-mailbox receive failures: timeout, checksum mismatch or incorrect byte count.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxReceiveErrorCodes
    {
        Timeout,
        ChecksumMismatch,
        IncorrectByteCount,
    }
}
