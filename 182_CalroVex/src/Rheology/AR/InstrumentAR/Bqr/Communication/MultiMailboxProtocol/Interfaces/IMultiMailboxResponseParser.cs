/*
 * Parses raw multi-mailbox response bytes, returning the outcome as a parse response.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxResponseParser
    {
        MultiMailboxResponseParserParseResponse Parse(IImmutableList<byte> data);
    }
}
