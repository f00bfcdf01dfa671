/*
 * Result of serializing a header into bytes: either an IImmutableList<byte> from Immutable2 or a
 * DetailedError keyed by MultiMailboxHeaderFactorySerializeErrorCodes. The typed Equals defers to
 * DataResponse.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxHeaderFactorySerializeResponse : DataResponse<IImmutableList<byte>, DetailedError<MultiMailboxHeaderFactorySerializeErrorCodes, string>>, IEquatable<MultiMailboxHeaderFactorySerializeResponse>
    {
        public MultiMailboxHeaderFactorySerializeResponse(IImmutableList<byte> bytes) : base(bytes) { }

        /// <summary>
        /// Failure constructor: it never takes a byte list, and it wraps the code and optional
        /// message in a DetailedError before passing it to the base.
        /// </summary>
        public MultiMailboxHeaderFactorySerializeResponse(MultiMailboxHeaderFactorySerializeErrorCodes errorCode, string? errorMessage = null) : base(new DetailedError<MultiMailboxHeaderFactorySerializeErrorCodes, string>(errorCode, errorMessage))
        {
        }

        public bool Equals(MultiMailboxHeaderFactorySerializeResponse? other)
        {
            return base.Equals(other);
        }
    }
}
