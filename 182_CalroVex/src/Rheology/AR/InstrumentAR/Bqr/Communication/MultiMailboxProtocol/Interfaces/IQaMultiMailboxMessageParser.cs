/*
 * Adds to the message parser a way to set a parse error code and message for injection.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IQaMultiMailboxMessageParser : IMultiMailboxMessageParser
    {
        void SetErrorToInject(MultiMailboxMessageParserParseErrorCodes error, string message);
    }
}
