
/*
 * Ways sending a command can fail: an invalid identifier, a guaranteed-delivery send error, a
 * timeout or an exception.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes
{
    public enum CommandProtocolSendCommandErrorCodes
    {
        InvalidCommandIdentifier,
        GuaranteedDeliverySendError,
        Timeout,
        Exception,
    }
}
