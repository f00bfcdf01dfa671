using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareShared.Models
{
    // This class is a firmware version that is fairly immutable.  This object provided a central means for storing
    // ARES firmware versions in a high performance model useful for comparison and validity extensions.
    public sealed class Version : IEquatable<Version>, IComparable<Version>
    {
        // This field is a universal missing version that represents a version which is missing.
        // This value should only be compared against via referential equality for precise performance.
        public static readonly Version MISSING_VERSION = new Version(0, 0, 0, 0);

        /// <summary>
        /// Each part is a byte, so every field is limited to 0 through 255. For example, a build
        /// number of 300 cannot be represented.
        /// </summary>
        public Version(byte major, byte minor, byte bug, byte build)
        {
            Major = major;
            Minor = minor;
            Bug = bug;
            Build = build;
        }

        public byte Major { get; private set; }

        public byte Minor { get; private set; }

        public byte Bug { get; private set; }

        public byte Build { get; private set; }

        //***** Object and IEquatable<T> methodology *****

        #region IEqutable<T> Methodology

        public bool Equals(Version other)
        {
            return other != null &&
                   GetHashCode().Equals(other.GetHashCode()) &&
                   Major.Equals(other.Major) &&
                   Minor.Equals(other.Minor) &&
                   Bug.Equals(other.Bug) &&
                   Build.Equals(other.Build);
        }

        #endregion

        /// <summary>
        /// The hash is cached on first use and relies on the four parts never changing.
        /// </summary>
        private int? _hashCode;
        //***** Object Helpers *****

        #region Object Helpers

        public override bool Equals(object obj) => obj is Version ? Equals((Version) obj) : false;

        /// <summary>
        /// Only the four parts feed the hash, so any two instances with equal parts hash and
        /// compare as equal.
        /// </summary>
        public override int GetHashCode()
        {
            // Note: This code may need to be updated in the future as more members are added or removed in the class.

            _hashCode = _hashCode ?? HashCodeHelper.Combine(Major, Minor, Bug, Build);
            return (int) _hashCode;
        }

        public static bool operator ==(Version leftSide, Version rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        public static bool operator !=(Version leftSide, Version rightSide) => !(leftSide == rightSide);

        // Returns the version in the format X.Y.Z.B.
        public override string ToString()
        {
            return Major + "." + Minor + "." + Bug + "." + Build;
        }

        #endregion

        //***** IComparable<T> Methodology *****

        #region IComparable<T> Methodology

        // Compares this firmware version to another firmware version part by part, from major down to build.
        // Any version is considered greater than null.
        public int CompareTo(Version otherVersion)
        {
            // Null sorts below every version, including 0.0.0.0.
            if (otherVersion == null)
            {
                return 1;
            }
            if (Major > otherVersion.Major)
            {
                return 1;
            }
            if (Major < otherVersion.Major)
            {
                return -1;
            }
            if (Minor > otherVersion.Minor)
            {
                return 1;
            }
            if (Minor < otherVersion.Minor)
            {
                return -1;
            }
            if (Bug > otherVersion.Bug)
            {
                return 1;
            }
            if (Bug < otherVersion.Bug)
            {
                return -1;
            }
            if (Build > otherVersion.Build)
            {
                return 1;
            }
            if (Build < otherVersion.Build)
            {
                return -1;
            }
            else
            {
                // A result of 0 here agrees with Equals, since all four parts match.
                return 0;
            }
        }
        #endregion
    }
}
