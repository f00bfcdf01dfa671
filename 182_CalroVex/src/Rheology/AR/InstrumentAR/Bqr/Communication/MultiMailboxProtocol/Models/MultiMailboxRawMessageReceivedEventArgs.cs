/*
 * Event data holding a MultiMailboxResponseHeader and its payload bytes, both fixed at
 * construction. It compares by value: the cached hash codes are checked first, then the header
 * with null handling, then the payload.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxRawMessageReceivedEventArgs : IEquatable<MultiMailboxRawMessageReceivedEventArgs?>
    {
        public MultiMailboxRawMessageReceivedEventArgs(MultiMailboxResponseHeader header, IImmutableList<byte> payload)
        {
            Header = header;
            Payload = payload;
        }

        public MultiMailboxResponseHeader Header { get; private set; }

        public IImmutableList<byte> Payload { get; private set; }

        /// <summary>
        /// Objects with different hash codes return false before any field is compared. A null
        /// Header matches only another null Header, because Header?.Equals yields null, which ??
        /// turns into false.
        /// </summary>
        public bool Equals(MultiMailboxRawMessageReceivedEventArgs? other)
        {
            return other != null
                && GetHashCode() == other.GetHashCode()
                && (((Header == null) && (other.Header == null)) || ((Header?.Equals(other.Header)) ?? false))
                && Payload.Equals(other.Payload);
        }

        public override bool Equals(object? obj)
        {
            return (obj is MultiMailboxRawMessageReceivedEventArgs other) && Equals(other);
        }

        /// <summary>
        /// Filled in on the first GetHashCode call with the hash of Header and Payload and reused
        /// after that. This is valid because neither property changes after the constructor.
        /// </summary>
        private int? _hashCode;

        public override int GetHashCode()
        {
            return _hashCode ??= HashCodeHelper.Combine(Header, Payload);
        }
    }
}
