/*
 * Value object that keeps a message, a MultiMailboxResponseHeader and the payload bytes together.
 * It is set only through the constructor, since the setters are private and no other member writes
 * them, and it compares by value using a hash code that is computed once and cached.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxRawErrorReceivedModel : IEquatable<MultiMailboxRawErrorReceivedModel?>
    {
        public MultiMailboxRawErrorReceivedModel(string message, MultiMailboxResponseHeader header, IImmutableList<byte> payload)
        {
            Message = message;
            Header = header;
            Payload = payload;
        }

        public string Message { get; private set; }

        public MultiMailboxResponseHeader Header { get; private set; }

        public IImmutableList<byte> Payload { get; private set; }

        /// <summary>
        /// Compares the cached hash codes first as a quick rejection, then compares each field. For
        /// Message, two nulls count as equal, while null against "x" gives null from ?. and falls
        /// to false through ?? false. Header follows the same rule, and Payload is compared with
        /// its own Equals.
        /// </summary>
        public bool Equals(MultiMailboxRawErrorReceivedModel? other)
        {
            return other != null
                && GetHashCode() == other.GetHashCode()
                && (((Message == null) && (other.Message == null)) || ((Message?.Equals(other.Message)) ?? false))
                && (((Header == null) && (other.Header == null)) || ((Header?.Equals(other.Header)) ?? false))
                && Payload.Equals(other.Payload);
        }

        public override bool Equals(object? obj)
        {
            return (obj is MultiMailboxRawErrorReceivedModel other) && Equals(other);
        }

        /// <summary>
        /// Stays null until GetHashCode first runs and then keeps the combined hash. This is valid
        /// because the three properties can only be set in the constructor, so the hash cannot go
        /// stale.
        /// </summary>
        private int? _hashCode;

        public override int GetHashCode()
        {
            return _hashCode ??= HashCodeHelper.Combine(Message, Header, Payload);
        }
    }
}
