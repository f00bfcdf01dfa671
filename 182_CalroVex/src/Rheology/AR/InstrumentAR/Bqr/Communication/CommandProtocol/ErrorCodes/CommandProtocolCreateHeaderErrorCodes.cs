
/*
 * Header creation in the command protocol has one failure code: an invalid command identifier.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes
{
    public enum CommandProtocolCreateHeaderErrorCodes
    {
        InvalidCommandIdentifier,
    }
}
