/*
 * Immutable value holding what a firmware request returned: a status code, a declared payload
 * size, a checksum and the payload bytes. Equality compares every field and treats two null lists
 * as equal. The hash combines all four fields and is cached on first use, which stays valid
 * because the setters are private and only the constructor assigns them.
 */
using System;
using Immutable2;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models
{
    public sealed class RequestResponse : IEquatable<RequestResponse>
    {
        private int? _hashCode = null;

        public RequestResponse(int statusCode, uint payloadSize, IImmutableList<byte> checksum, IImmutableList<byte> payload)
        {
            StatusCode = statusCode;
            PayloadSize = payloadSize;
            Checksum = checksum;
            Payload = payload;
        }

        public int StatusCode { get; private set; }

        public uint PayloadSize { get; private set; }

        public IImmutableList<byte> Checksum { get; private set; }

        public IImmutableList<byte> Payload { get; private set; }

        /// <summary>
        /// The cached hashes are compared first, so differing hashes reject without any field
        /// checks. The null clauses let a null Checksum or Payload on this side match only a null
        /// on the other.
        /// </summary>
        public bool Equals(RequestResponse other)
        {
            if (other == null ||
                !GetHashCode().Equals(other.GetHashCode()) ||
                !StatusCode.Equals(other.StatusCode) ||
                !PayloadSize.Equals(other.PayloadSize) ||
                (Checksum == null && other.Checksum != null) ||
                (Checksum != null && !Checksum.Equals(other.Checksum)) ||
                (Payload == null && other.Payload != null) ||
                (Payload != null && !Payload.Equals(other.Payload)))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as RequestResponse;
            if (other == null)
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(StatusCode, PayloadSize, Checksum, Payload)).Value;
        }

        public static bool operator ==(RequestResponse leftSide, RequestResponse rightSide)
        {
            // Object casts keep the null tests from re-entering this operator; two nulls compare
            // equal, one null does not.
            var left = leftSide as object;
            var right = rightSide as object;

            if (left != null)
                return leftSide.Equals(rightSide);

            return right == null;
        }

        public static bool operator !=(RequestResponse leftSide, RequestResponse rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
