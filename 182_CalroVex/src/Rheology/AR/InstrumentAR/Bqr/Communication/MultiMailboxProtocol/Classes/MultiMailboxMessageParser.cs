/*
 * Splits a raw received message into its header and its payload. The message header factory gives
 * both the header length and the decoding of the leading bytes. A message that is too short, or
 * whose header decode fails, is reported with the single Fail code, and the decode's detail text
 * is kept when there is one.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public sealed partial class MultiMailboxMessageParser : IMultiMailboxMessageParser
    {
        private readonly IMultiMailboxMessageHeaderFactory _headerFactory;

        public MultiMailboxMessageParser(IMultiMailboxMessageHeaderFactory headerFactory)
        {
            _headerFactory = headerFactory;
        }

        /// <summary>
        /// Splits a received message into its header and the payload bytes after it.
        /// </summary>
        public MultiMailboxMessageParserParseResponse Parse(IImmutableList<byte> data)
        {
            // A null message is treated like a short one instead of throwing.
            if (data == null || data.Count < _headerFactory.HeaderSize)
            {
                return new MultiMailboxMessageParserParseResponse(MultiMailboxMessageParserParseErrorCodes.Fail, "Message is shorter than a header.");
            }

            MultiMailboxMessageHeaderFactoryDeserializeResponse headerResponse = _headerFactory.Deserialize(data.Slice(0, _headerFactory.HeaderSize));
            if (!headerResponse.Ok)
            {
                return new MultiMailboxMessageParserParseResponse(MultiMailboxMessageParserParseErrorCodes.Fail, headerResponse.Error.Detail);
            }

            // The payload is everything after the header and may be empty. Its length comes from
            // the data, not from the byte count stored in the header.
            IImmutableList<byte> payload = data.Slice(_headerFactory.HeaderSize, data.Count - _headerFactory.HeaderSize);
            return new MultiMailboxMessageParserParseResponse(new MultiMailboxMessageParserParseResponseModel(headerResponse.Data, payload));
        }
    }
}
