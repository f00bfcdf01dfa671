/*
 * Result of serializing a MultiMailboxResponseHeader to bytes: either the IImmutableList<byte>
 * from Immutable2 or a DetailedError keyed by
 * MultiMailboxResponseHeaderFactorySerializeErrorCodes. Equality is delegated to DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxResponseHeaderFactorySerializeResponse : DataResponse<IImmutableList<byte>, DetailedError<MultiMailboxResponseHeaderFactorySerializeErrorCodes, string>>, IEquatable<MultiMailboxResponseHeaderFactorySerializeResponse>
    {
        public MultiMailboxResponseHeaderFactorySerializeResponse(IImmutableList<byte> bytes) : base(bytes) { }

        /// <summary>
        /// Failure constructor: it takes only a code and an optional message, and it creates the
        /// DetailedError itself before passing it to the base.
        /// </summary>
        public MultiMailboxResponseHeaderFactorySerializeResponse(MultiMailboxResponseHeaderFactorySerializeErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxResponseHeaderFactorySerializeErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxResponseHeaderFactorySerializeResponse? other)
        {
            return base.Equals(other);
        }
    }
}
