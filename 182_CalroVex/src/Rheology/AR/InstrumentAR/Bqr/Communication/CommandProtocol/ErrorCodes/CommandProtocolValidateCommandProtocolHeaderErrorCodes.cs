
/*
 * Reasons a command protocol header is rejected: its protocol version, status code, buffer size or
 * command id.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes
{
    public enum CommandProtocolValidateCommandProtocolHeaderErrorCodes
    {
        UnsupportedProtocolVersion,
        UnsupportedStatusCode,
        BufferSizeMismatch,
        UnsupportedCommandId,
    }
}
