
/*
 * Parsing a multi-mailbox response has one generic failure code.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxResponseParserParseErrorCodes
    {
        Fail,
    }
}
