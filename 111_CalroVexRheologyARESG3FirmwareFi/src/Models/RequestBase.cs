/*
 * Base of the firmware request models serialized with Newtonsoft.Json. Each request carries an
 * operation id, written as the "op" property, which must be one of the three listed constants.
 * Equality and hashing are value-based over that id, with the hash computed once and cached
 * because the id never changes after construction. Subclasses add their own fields on top of this
 * hash.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models
{
    public abstract class RequestBase : IEquatable<RequestBase>
    {
        /// <summary>
        /// Allowed ids; the constructor throws ArgumentOutOfRangeException for any other value, for
        /// example 0x03.
        /// </summary>
        protected static Immutable2.IImmutableList<uint> _validOperationIds = Immutable2.ImmutableList<uint>.Create(new[] { UPLOAD_COMPONENT_FIRMWARE_OPERATION_ID, UPDATE_COMPONENT_OPERATION_ID, FINALIZE_FIRMWARE_UPDATE_OPERATION_ID });

        public const uint UPLOAD_COMPONENT_FIRMWARE_OPERATION_ID = 0x00;
        public const uint UPDATE_COMPONENT_OPERATION_ID = 0x01;
        public const uint FINALIZE_FIRMWARE_UPDATE_OPERATION_ID = 0x02;

        public const uint MANIFEST_COMPONENT_ID = 0x00;

        private int? _hashCode = null;

        protected RequestBase(uint operationId)
        {
            if (!_validOperationIds.Contains(operationId))
                throw new ArgumentOutOfRangeException(nameof(operationId));
            OperationId = operationId;
        }

        [JsonProperty("op")]
        public uint OperationId { get; private set; }

        /// <summary>
        /// Compares hash codes first as a fast rejection. GetHashCode is virtual, so on a subclass
        /// it is the subclass hash, including its own fields, that gets compared.
        /// </summary>
        public bool Equals(RequestBase other)
        {
            if (other == null ||
                !GetHashCode().Equals(other.GetHashCode()) ||
                !OperationId.Equals(other.OperationId))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as RequestBase;
            if (other == null)
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(OperationId)).Value;
        }

        public static bool operator ==(RequestBase leftSide, RequestBase rightSide)
        {
            // Casting to object makes the null checks reference comparisons instead of recursive
            // calls to this operator.
            var left = leftSide as object;
            var right = rightSide as object;

            if (left != null)
                return leftSide.Equals(rightSide);

            return right == null;
        }

        public static bool operator !=(RequestBase leftSide, RequestBase rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
