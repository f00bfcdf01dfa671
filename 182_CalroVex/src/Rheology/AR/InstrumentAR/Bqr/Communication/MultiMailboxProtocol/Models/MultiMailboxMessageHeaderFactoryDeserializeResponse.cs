/*
 * Result of deserializing a MultiMailboxMessageHeader: either the header read back or a
 * DetailedError keyed by MultiMailboxMessageHeaderFactoryDeserializeErrorCodes. The typed Equals
 * defers entirely to DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxMessageHeaderFactoryDeserializeResponse : DataResponse<MultiMailboxMessageHeader, DetailedError<MultiMailboxMessageHeaderFactoryDeserializeErrorCodes, string>>, IEquatable<MultiMailboxMessageHeaderFactoryDeserializeResponse>
    {
        public MultiMailboxMessageHeaderFactoryDeserializeResponse(MultiMailboxMessageHeader data) : base(data) { }

        /// <summary>
        /// Builds a failed result from just a code and an optional message. The message defaults to
        /// null, so callers can report a code alone, and the DetailedError is created here.
        /// </summary>
        public MultiMailboxMessageHeaderFactoryDeserializeResponse(MultiMailboxMessageHeaderFactoryDeserializeErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxMessageHeaderFactoryDeserializeErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxMessageHeaderFactoryDeserializeResponse? other)
        {
            return base.Equals(other);
        }
    }
}
