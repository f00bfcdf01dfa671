
/*
 * The one failure code for registering a request handler, used when one is already registered.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes
{
    public enum CommandProtocolRegisterRequestHandlerErrorCodes
    {
        AlreadyRegistered
    }
}
