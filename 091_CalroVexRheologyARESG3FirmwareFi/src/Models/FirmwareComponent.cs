using System;
using Immutable2;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models
{
    // This class is a firmware component that represents a particular keyed component from the manifest file and
    // all the information associated with it.
    public sealed class FirmwareComponent : IEquatable<FirmwareComponent>
    {
        // This constructor purposefully initializes all the potential information within the class.
        // This method assumes that all parameters have been valid.
        // Param 1: component ID identifies the component the information is associated with.
        // Param 2: version is the extracted instantiated version information from the manifest.
        // Param 3: file is the relative path to the file in the directory that contains this manifest.
        // Param 4: checksum is the array of bytes that represent the SHA1 hash of the component file.
        // Param 5: forceLoad is cached information from the force reload section.
        // Param 6: notes is cached information from the notes section.
        public FirmwareComponent(FirmwareComponents componentId, Version version, string file,
                                 IImmutableList<byte> checksum, bool forceLoad, string notes)
        {
            // The arguments are stored as given. Per the constructor comment, validation is
            // expected to happen before this call.
            ComponentId = componentId;
            Version = version;
            File = file;
            Checksum = checksum;
            ForceLoad = forceLoad;
            Notes = notes;
        }

        // Gets a value that identifies which firmware component this is.
        public FirmwareComponents ComponentId { get; private set; }

        // Gets a value for the version of this component in the format X.Y.Z.B (four part).
        public Version Version { get; private set; }

        // The file that represents the relative path name to the actual file of the component in the source
        // directory of this manifest.
        public string File { get; private set; }

        // Gets a value for the bytes of the SHA1 checksum of the component file.
        public IImmutableList<byte> Checksum { get; private set; }

        // Gets a value that is true if this firmware component should be loaded installed whether it is a differential
        // or not.  This is a best practice corrective mechanism permitting a firmware version to be validly downgraded,
        // however this is not the committed intent for all scenarios -- it is only considered as best practice.
        public bool ForceLoad { get; private set; }

        // Gets a value in text format of notes that are applicable to this firmware component.
        public string Notes { get; private set; }

        //***** Object and IEquatable<T> methodology *****

        #region IEqutable<T> Methodology

        public bool Equals(FirmwareComponent other)
        {
            // Hashes are compared first as a quick rejection. Each reference member treats null on
            // both sides as equal. Checksum equality is decided by the list's own Equals.
            return other != null &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   ComponentId.Equals(other.ComponentId) &&
                   (Version == null && other.Version == null || Version?.Equals(other.Version) == true) &&
                   (File == null && other.File == null || File?.Equals(other.File) == true) &&
                   ((Checksum == null && other.Checksum == null) || Checksum?.Equals(other.Checksum) == true) &&
                   ForceLoad.Equals(other.ForceLoad) &&
                   (Notes == null && other.Notes == null || Notes?.Equals(other.Notes) == true);
        }

        #endregion

        /// <summary>
        /// The hash is cached on first use. ComponentId, Version, File, Checksum, ForceLoad and
        /// Notes are all part of it, so none of them may change after construction.
        /// </summary>
        private int? _hashCode;
        //***** Object Helpers *****

        #region Object Helpers

        public override bool Equals(object obj) => obj is FirmwareComponent ? Equals((FirmwareComponent) obj) : false;

        public override int GetHashCode()
        {
            // Note: This code may need to be updated in the future as more members are added or removed in the class.

            _hashCode = _hashCode ?? HashCodeHelper.Combine(ComponentId, Version, File, Checksum, ForceLoad, Notes);
            return (int) _hashCode;
        }

        public static bool operator ==(FirmwareComponent leftSide, FirmwareComponent rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        public static bool operator !=(FirmwareComponent leftSide, FirmwareComponent rightSide) => !(leftSide == rightSide);

        #endregion
    }
}
