/*
 * Pairs a parsed header with its payload bytes and gives the pair value equality. Like
 * MultiMailboxHeader, it caches its hash code on first use, so Header and Buffer are expected to
 * stay as given after construction.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models
{
    public class MultiMailboxHeaderBufferModel : IEquatable<MultiMailboxHeaderBufferModel>
    {
        private int? _hashCode;

        public MultiMailboxHeaderBufferModel(MultiMailboxHeader header, IImmutableList<byte> buffer)
        {
            Header = header;
            Buffer = buffer;
        }

        public MultiMailboxHeader Header { get; private set; }

        public IImmutableList<byte> Buffer { get; private set; }

        public bool Equals(MultiMailboxHeaderBufferModel other)
        {
            // Hash codes are compared first as a quick reject. Header then uses
            // MultiMailboxHeader's field-wise equality, and Buffer uses whatever Equals its list
            // type provides.
            return (other != null) &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   Header.Equals(other.Header) &&
                   Buffer.Equals(other.Buffer);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MultiMailboxHeaderBufferModel);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(Header, Buffer)).Value;
        }

        public override string ToString()
        {
            // The header text comes from MultiMailboxHeader.ToString, and the payload is rendered
            // through ToHex(100).
            return "{ "
                + $"{nameof(Header)}: {Header}, "
                + $"{nameof(Buffer)}: " + Buffer.ToHex(100)
                + " }";
        }
    }
}
