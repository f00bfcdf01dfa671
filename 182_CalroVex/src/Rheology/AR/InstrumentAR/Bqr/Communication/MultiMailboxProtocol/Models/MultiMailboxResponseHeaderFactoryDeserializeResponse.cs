/*
 * Result of deserializing a MultiMailboxResponseHeader: either the header read back or a
 * DetailedError keyed by MultiMailboxResponseHeaderFactoryDeserializeErrorCodes with an optional
 * message. The typed Equals defers to DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxResponseHeaderFactoryDeserializeResponse : DataResponse<MultiMailboxResponseHeader, DetailedError<MultiMailboxResponseHeaderFactoryDeserializeErrorCodes, string>>, IEquatable<MultiMailboxResponseHeaderFactoryDeserializeResponse>
    {
        public MultiMailboxResponseHeaderFactoryDeserializeResponse(MultiMailboxResponseHeader header) : base(header) { }

        /// <summary>
        /// Builds the failed form by wrapping the code and the optional message into a
        /// DetailedError here. Callers never pass a header in this case, and an omitted message
        /// stays null.
        /// </summary>
        public MultiMailboxResponseHeaderFactoryDeserializeResponse(MultiMailboxResponseHeaderFactoryDeserializeErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxResponseHeaderFactoryDeserializeErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxResponseHeaderFactoryDeserializeResponse? other)
        {
            return base.Equals(other);
        }
    }
}
