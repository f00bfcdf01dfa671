/*
 * Parsed form of a response: a MultiMailboxResponseHeader plus the payload bytes that follow it.
 * Both are fixed in the constructor, and the type compares by value using a hash code that is
 * computed once and cached.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxResponseParserParseResponseModel : IEquatable<MultiMailboxResponseParserParseResponseModel?>
    {
        public MultiMailboxResponseParserParseResponseModel(MultiMailboxResponseHeader header, IImmutableList<byte> payload)
        {
            Header = header;
            Payload = payload;
        }

        public MultiMailboxResponseHeader Header { get; private set; }

        public IImmutableList<byte> Payload { get; private set; }

        /// <summary>
        /// Different cached hashes reject the comparison at once. Otherwise the headers must both
        /// be null or be equal by Header.Equals, where a null on one side only yields false through
        /// ?. and ?? false, and the payloads must be equal by Payload.Equals.
        /// </summary>
        public bool Equals(MultiMailboxResponseParserParseResponseModel? other)
        {
            return other != null
                && GetHashCode() == other.GetHashCode()
                && (((Header == null) && (other.Header == null)) || ((Header?.Equals(other.Header)) ?? false))
                && Payload.Equals(other.Payload);
        }

        public override bool Equals(object? obj)
        {
            return (obj is MultiMailboxResponseParserParseResponseModel other) && Equals(other);
        }

        /// <summary>
        /// Holds the combined hash of Header and Payload after the first GetHashCode call. The
        /// private setters are written only in the constructor, so the cached value stays correct
        /// for the life of the object.
        /// </summary>
        private int? _hashCode;

        public override int GetHashCode()
        {
            return _hashCode ??= HashCodeHelper.Combine(Header, Payload);
        }
    }
}
