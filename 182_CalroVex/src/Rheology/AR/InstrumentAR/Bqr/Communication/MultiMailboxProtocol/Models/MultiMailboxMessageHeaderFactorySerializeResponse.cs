/*
 * Result of serializing a MultiMailboxMessageHeader: either the produced IImmutableList<byte> or a
 * DetailedError keyed by MultiMailboxMessageHeaderFactorySerializeErrorCodes. Equality is left to
 * DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxMessageHeaderFactorySerializeResponse : DataResponse<IImmutableList<byte>, DetailedError<MultiMailboxMessageHeaderFactorySerializeErrorCodes, string>>, IEquatable<MultiMailboxMessageHeaderFactorySerializeResponse>
    {
        public MultiMailboxMessageHeaderFactorySerializeResponse(IImmutableList<byte> bytes) : base(bytes) { }

        /// <summary>
        /// Failure constructor: no byte list is supplied, and the code and optional message are
        /// wrapped in a DetailedError before reaching the base.
        /// </summary>
        public MultiMailboxMessageHeaderFactorySerializeResponse(MultiMailboxMessageHeaderFactorySerializeErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxMessageHeaderFactorySerializeErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxMessageHeaderFactorySerializeResponse? other)
        {
            return base.Equals(other);
        }
    }
}
