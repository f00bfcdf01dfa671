
/*
 * Parsing a multi-mailbox message has one generic failure code.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxMessageParserParseErrorCodes
    {
        Fail,
    }
}
