
/*
 * Multi-mailbox response code with a single member, Ok.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxResponseErrorCodes
    {
        Ok,
    }
}
