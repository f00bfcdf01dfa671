/*
 * Result of deserializing a MultiMailboxHeader: either the header or a DetailedError keyed by
 * MultiMailboxHeaderFactoryDeserializeErrorCodes. The typed Equals defers to DataResponse, so two
 * results compare by whatever the base compares.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxHeaderFactoryDeserializeResponse : DataResponse<MultiMailboxHeader, DetailedError<MultiMailboxHeaderFactoryDeserializeErrorCodes, string>>, IEquatable<MultiMailboxHeaderFactoryDeserializeResponse>
    {
        public MultiMailboxHeaderFactoryDeserializeResponse(MultiMailboxHeader data) : base(data) { }

        /// <summary>
        /// Builds the error side by wrapping the code and the optional message in a DetailedError.
        /// Only this constructor leaves the header absent, and the message is null when it is
        /// omitted.
        /// </summary>
        public MultiMailboxHeaderFactoryDeserializeResponse(MultiMailboxHeaderFactoryDeserializeErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxHeaderFactoryDeserializeErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxHeaderFactoryDeserializeResponse? other)
        {
            return base.Equals(other);
        }
    }
}
