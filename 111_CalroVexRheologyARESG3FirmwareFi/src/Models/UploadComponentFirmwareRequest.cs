/*
 * Request announcing a component firmware upload under the upload operation id, with the component
 * id and file size serialized as "component" and "file_size".
 */
using System;
using Newtonsoft.Json;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models
{
    public sealed class UploadComponentFirmwareRequest : RequestBase, IEquatable<UploadComponentFirmwareRequest>
    {
        private int? _hashCode = null;

        public UploadComponentFirmwareRequest(uint componentId, uint fileSize) : base(UPLOAD_COMPONENT_FIRMWARE_OPERATION_ID)
        {
            ComponentId = componentId;
            FileSize = fileSize;
        }

        [JsonProperty("component")]
        public uint ComponentId { get; private set; }

        [JsonProperty("file_size")]
        public uint FileSize { get; private set; }

        /// <summary>
        /// Equal only when operation id, component id and file size all match. The hash check runs
        /// first, and mismatched hashes return false immediately.
        /// </summary>
        public bool Equals(UploadComponentFirmwareRequest other)
        {
            if (other == null ||
                !GetHashCode().Equals(other.GetHashCode()) ||
                !base.Equals(other) ||
                !ComponentId.Equals(other.ComponentId) ||
                !FileSize.Equals(other.FileSize))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as UploadComponentFirmwareRequest;
            if (other == null)
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // The hash is built once from the base operation-id hash, the component id and the
            // file size, then cached. The properties have private setters assigned only in the
            // constructor, so the cached value stays correct.
            return _hashCode ?? (_hashCode = HashCodeHelper.Combine(base.GetHashCode(), ComponentId, FileSize)).Value;
        }

        public static bool operator ==(UploadComponentFirmwareRequest leftSide, UploadComponentFirmwareRequest rightSide)
        {
            // Object casts avoid recursion into this operator; a null left side equals only a null
            // right side.
            var left = leftSide as object;
            var right = rightSide as object;

            if (left != null)
                return leftSide.Equals(rightSide);

            return right == null;
        }

        public static bool operator !=(UploadComponentFirmwareRequest leftSide, UploadComponentFirmwareRequest rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
