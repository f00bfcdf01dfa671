/*
 * Request asking the firmware to apply a component update, serialized as the update operation id
 * plus a "component" property. Equality and the cached hash cover both the operation id from the
 * base and the component id. The hash folds in base.GetHashCode(), which computes only the
 * operation-id hash.
 */
using System;
using Newtonsoft.Json;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models
{
    public sealed class UpdateComponentRequest : RequestBase, IEquatable<UpdateComponentRequest>
    {
        private int? _hashCode = null;

        public UpdateComponentRequest(uint componentId) : base(UPDATE_COMPONENT_OPERATION_ID)
        {
            ComponentId = componentId;
        }

        [JsonProperty("component")]
        public uint ComponentId { get; private set; }

        public bool Equals(UpdateComponentRequest other)
        {
            // Runs the base check first, which compares this class's hashes again through the
            // virtual GetHashCode and then the operation ids. Only after that is the component id
            // checked, so requests for components 3 and 4 differ only at the last clause unless
            // their hashes already differ.
            if (other == null ||
                !GetHashCode().Equals(other.GetHashCode()) ||
                !base.Equals(other) ||
                !OperationId.Equals(other.OperationId) ||
                !ComponentId.Equals(other.ComponentId))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as UpdateComponentRequest;
            if (other == null)
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(base.GetHashCode(), ComponentId)).Value;
        }

        public static bool operator ==(UpdateComponentRequest leftSide, UpdateComponentRequest rightSide)
        {
            var left = leftSide as object;
            var right = rightSide as object;

            if (left != null)
                return leftSide.Equals(rightSide);

            return right == null;
        }

        public static bool operator !=(UpdateComponentRequest leftSide, UpdateComponentRequest rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
