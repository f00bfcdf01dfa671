/*
 * Pairs an outgoing message with its reply: the MultiMailboxMessageHeader and message payload
 * sent, and the MultiMailboxResponseHeader and response payload received. All four values are set
 * once in the constructor, and equality is by value over all four. A cached combined hash lets
 * mismatches be rejected before any field comparison.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models
{
    public sealed class MultiMailboxRawSendResponseData : IEquatable<MultiMailboxRawSendResponseData?>
    {
        /// <summary>
        /// The parameter order matters: the message header and payload come first, then the
        /// response header and payload. Swapping the two IImmutableList&lt;byte&gt; arguments
        /// compiles silently, because both have the same type.
        /// </summary>
        public MultiMailboxRawSendResponseData(MultiMailboxMessageHeader messageHeader, IImmutableList<byte> messagePayload, MultiMailboxResponseHeader responseHeader, IImmutableList<byte> responsePayload)
        {
            MessageHeader = messageHeader;
            MessagePayload = messagePayload;
            ResponseHeader = responseHeader;
            ResponsePayload = responsePayload;
        }

        public MultiMailboxMessageHeader MessageHeader { get; private set; }

        public IImmutableList<byte> MessagePayload { get; private set; }

        public MultiMailboxResponseHeader ResponseHeader { get; private set; }

        public IImmutableList<byte> ResponsePayload { get; private set; }

        /// <summary>
        /// Checks run from cheapest to costliest: the null check, then the cached hash, then each
        /// field in declaration order. Both headers treat null-versus-null as equal and
        /// null-versus-value as unequal through ?. and ?? false, while the two payloads use their
        /// own Equals.
        /// </summary>
        public bool Equals(MultiMailboxRawSendResponseData? other)
        {
            return other != null
                && GetHashCode() == other.GetHashCode()
                && (((MessageHeader == null) && (other.MessageHeader == null)) || ((MessageHeader?.Equals(other.MessageHeader)) ?? false))
                && MessagePayload.Equals(other.MessagePayload)
                && (((ResponseHeader == null) && (other.ResponseHeader == null)) || ((ResponseHeader?.Equals(other.ResponseHeader)) ?? false))
                && ResponsePayload.Equals(other.ResponsePayload);
        }

        public override bool Equals(object? obj)
        {
            return (obj is MultiMailboxRawSendResponseData other) && Equals(other);
        }

        /// <summary>
        /// Computed on the first GetHashCode from all four properties and then reused. Each later
        /// Equals call on this instance costs only a field read for the hash step, and the value
        /// stays valid because the properties are fixed after construction.
        /// </summary>
        private int? _hashCode;

        public override int GetHashCode()
        {
            return _hashCode ??= HashCodeHelper.Combine(MessageHeader, MessagePayload, ResponseHeader, ResponsePayload);
        }
    }
}
