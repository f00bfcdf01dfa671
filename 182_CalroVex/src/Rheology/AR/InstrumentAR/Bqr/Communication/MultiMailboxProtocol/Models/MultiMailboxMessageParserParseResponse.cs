/*
 * Result of parsing a multi-mailbox message: either the parsed header-and-payload model, or a
 * detailed error with a parser error code and an optional message.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxMessageParserParseResponse : DataResponse<MultiMailboxMessageParserParseResponseModel, DetailedError<MultiMailboxMessageParserParseErrorCodes, string>>, IEquatable<MultiMailboxMessageParserParseResponse>
    {
        public MultiMailboxMessageParserParseResponse(MultiMailboxMessageParserParseResponseModel data)
            : base(data)
        {
        }

        public MultiMailboxMessageParserParseResponse(MultiMailboxMessageParserParseErrorCodes errorCode, string errorMessage = null)
            : base(new DetailedError<MultiMailboxMessageParserParseErrorCodes, string>(errorCode, errorMessage))
        {
        }

        /// <summary>
        /// Equality is whatever the base class comparison decides; this class adds no fields of its
        /// own.
        /// </summary>
        public bool Equals(MultiMailboxMessageParserParseResponse other) => base.Equals(other);
    }
}
