/*
 * Result of parsing a response: on success it holds the parsed model with the header and payload,
 * otherwise a DetailedError keyed by MultiMailboxResponseParserParseErrorCodes. The typed Equals
 * defers to DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxResponseParserParseResponse : DataResponse<MultiMailboxMessageParserParseResponseModel, DetailedError<MultiMailboxResponseParserParseErrorCodes, string>>, IEquatable<MultiMailboxResponseParserParseResponse>
    {
        public MultiMailboxResponseParserParseResponse(MultiMailboxMessageParserParseResponseModel data) : base(data) { }

        /// <summary>
        /// Error path: the code and message are wrapped in a new DetailedError, so a failed parse
        /// carries no model. The message is null when omitted.
        /// </summary>
        public MultiMailboxResponseParserParseResponse(MultiMailboxResponseParserParseErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxResponseParserParseErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxResponseParserParseResponse? other)
        {
            return base.Equals(other);
        }
    }
}
