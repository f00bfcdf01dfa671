/*
 * Immutable pair of a parsed message header and its payload bytes, with value equality and a hash
 * code that is computed once and cached.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxMessageParserParseResponseModel : IEquatable<MultiMailboxMessageParserParseResponseModel>
    {

        /// <summary>
        /// Keeping the cached value is valid because both properties are set only in the
        /// constructor.
        /// </summary>
        private int? _hashCode;

        public MultiMailboxMessageParserParseResponseModel(
            MultiMailboxMessageHeader header, 
            IImmutableList<byte> payload)
        {
            Header = header;
            Payload = payload;
        }

        public MultiMailboxMessageHeader Header { get; private set; }

        public IImmutableList<byte> Payload { get; private set; }

        /// <summary>
        /// Unlike the response data model, this Equals is public. It rejects on a hash mismatch
        /// first, treats two null headers as equal, and then compares the payloads with the list's
        /// own Equals.
        /// </summary>
        public bool Equals(MultiMailboxMessageParserParseResponseModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (!GetHashCode().Equals(other.GetHashCode()))
            {
                return false;
            }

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

        /// <summary>
        /// Any object that is not this type, including null, compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var typedObj = obj as MultiMailboxMessageParserParseResponseModel;

            if (typedObj == null)
            {
                return false;
            }

            return Equals(typedObj);
        }

        public override int GetHashCode()
        {
            _hashCode = _hashCode ?? HashCodeHelper.Combine(Header, Payload);

            return _hashCode.Value;
        }
    }
}
