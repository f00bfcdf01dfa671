/*
 * Immutable pair of a response header and its payload bytes, with value equality and a hash code
 * that is computed once and cached.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxGetResponseResponseData : IEquatable<MultiMailboxGetResponseResponseData>
    {
        /// <summary>
        /// Caching holds because Header and Payload are assigned only in the constructor, so the
        /// combined hash cannot change after the first GetHashCode call.
        /// </summary>
        private int? _hashCode;

        public MultiMailboxGetResponseResponseData(
            MultiMailboxResponseHeader header,
            IImmutableList<byte> payload)
        {
            Header = header;
            Payload = payload;
        }

        public MultiMailboxResponseHeader Header { get; private set; }

        public IImmutableList<byte> Payload { get; private set; }

        /// <summary>
        /// This method is implemented explicitly, so callers holding the concrete type reach it
        /// through Equals(object), which casts and forwards here.
        /// </summary>
        bool IEquatable<MultiMailboxGetResponseResponseData>.Equals(MultiMailboxGetResponseResponseData other)
        {
            if (other == null)
            {
                return false;
            }

            // Different hashes prove the objects unequal at low cost; equal hashes still fall
            // through to the field checks.
            if (!GetHashCode().Equals(other.GetHashCode()))
            {
                return false;
            }

            // Two null headers count as equal, but one null and one non-null header do not.
            if (!(Header == null && other.Header == null || Header?.Equals(other.Header) == true))
            {
                return false;
            }

            if (!(Payload).Equals(other.Payload))
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            var typedObj = obj as MultiMailboxGetResponseResponseData;

            if (typedObj == null)
            {
                return false;
            }

            return ((IEquatable<MultiMailboxGetResponseResponseData>)this).Equals(typedObj);
        }

        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Header, Payload);

            return _hashCode.Value;
        }
    }
}
