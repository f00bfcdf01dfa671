/*
 * Upload request that adds a checksum of the component image to the component id and file size,
 * all under the upload operation id. Newtonsoft.Json writes the checksum as the "hash" property
 * through ChecksumToStringConverter. The id and size keep the same property names as in the plain
 * upload request.
 */
using System;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models
{
    public sealed class UploadComponentWithChecksumRequest : RequestBase, IEquatable<UploadComponentWithChecksumRequest>
    {
        private int? _hashCode = null;

        /// <summary>
        /// Uses the same upload operation id as UploadComponentFirmwareRequest, so the two
        /// serialized forms differ only by the added hash property.
        /// </summary>
        public UploadComponentWithChecksumRequest(uint componentId, uint fileSize, IImmutableList<byte> checksum) : base(UPLOAD_COMPONENT_FIRMWARE_OPERATION_ID)
        {
            ComponentId = componentId;
            FileSize = fileSize;
            Checksum = checksum;
        }

        [JsonProperty("component")]
        public uint ComponentId { get; private set; }

        [JsonProperty("file_size")]
        public uint FileSize { get; private set; }

        [JsonProperty("hash")]
        [JsonConverter(typeof(ChecksumToStringConverter))]
        public IImmutableList<byte> Checksum { get; private set; }

        public bool Equals(UploadComponentWithChecksumRequest other)
        {
            // Checksum lists are compared with their own Equals, after the hash, base, component
            // id and file size checks in that order.
            if (other == null ||
                !GetHashCode().Equals(other.GetHashCode()) ||
                !base.Equals(other) ||
                !ComponentId.Equals(other.ComponentId) ||
                !FileSize.Equals(other.FileSize) ||
                !Checksum.Equals(other.Checksum))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            var other = obj as UploadComponentWithChecksumRequest;
            if (other == null)
                return false;

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Cached combination of the base hash, component id, file size and checksum list,
            // computed on the first call and reused afterwards.
            return _hashCode ?? (_hashCode =
                HashCodeHelper.Combine(base.GetHashCode(), ComponentId, FileSize, Checksum)).Value;
        }

        public static bool operator ==(UploadComponentWithChecksumRequest leftSide, UploadComponentWithChecksumRequest rightSide)
        {
            // Object casts keep the null tests from recursing into this operator.
            var left = leftSide as object;
            var right = rightSide as object;

            if (left != null)
                return leftSide.Equals(rightSide);

            return right == null;
        }

        public static bool operator !=(UploadComponentWithChecksumRequest leftSide, UploadComponentWithChecksumRequest rightSide)
        {
            return !(leftSide == rightSide);
        }
    }
}
