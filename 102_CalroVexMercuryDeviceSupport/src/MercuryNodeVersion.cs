/*
 * Holds a node firmware version as five integers and orders versions field by field, Major first.
 * Equality and both ordering tests go through the private CompareTo, so they always agree with one
 * another, and GetHashCode mixes the same five fields.
 */
using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// A node's firmware version: major, minor, patch, build and debug numbers, compared from the
    /// most to the least significant. Made from its parts or from text such as "1.2.3.4".
    /// </summary>
    public class MercuryNodeVersion : IMercuryNodeVersion
    {
        public MercuryNodeVersion()
        {
        }

        public MercuryNodeVersion(int major, int minor, int patch, int build, int debug = 0)
        {
            Major = major;
            Minor = minor;
            Patch = patch;
            Build = build;
            Debug = debug;
        }

        /// <summary>
        /// Reads up to five dot-separated numbers; missing parts are 0. Text that is not a
        /// number throws.
        /// </summary>
        public MercuryNodeVersion(string version)
        {
            // "1.2" gives 1.2.0.0.0, parts after the fifth are ignored, and an empty part such as
            // the middle of "1..2" makes int.Parse throw.
            string[] parts = version.Trim().Split('.');
            int[] values = new int[5];
            for (int i = 0; i < parts.Length && i < values.Length; i++)
            {
                values[i] = int.Parse(parts[i].Trim());
            }
            Major = values[0];
            Minor = values[1];
            Patch = values[2];
            Build = values[3];
            Debug = values[4];
        }

        public int Major { get; }

        public int Minor { get; }

        public int Patch { get; }

        public int Build { get; }

        public int Debug { get; }

        public bool GreaterThan(IMercuryNodeVersion right)
        {
            return CompareTo(right) > 0;
        }

        public bool LessThan(IMercuryNodeVersion right)
        {
            return CompareTo(right) < 0;
        }

        public bool Equals(IMercuryNodeVersion right)
        {
            // Null is never equal, because CompareTo ranks any version above null.
            return right != null && CompareTo(right) == 0;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IMercuryNodeVersion);
        }

        public override int GetHashCode()
        {
            return (((Major * 397 ^ Minor) * 397 ^ Patch) * 397 ^ Build) * 397 ^ Debug;
        }

        public override string ToString()
        {
            return Debug == 0 ? $"{Major}.{Minor}.{Patch}.{Build}" : $"{Major}.{Minor}.{Patch}.{Build}.{Debug}";
        }

        private int CompareTo(IMercuryNodeVersion right)
        {
            if (right == null)
            {
                return 1;
            }
            int result = Major.CompareTo(right.Major);
            if (result == 0) result = Minor.CompareTo(right.Minor);
            if (result == 0) result = Patch.CompareTo(right.Patch);
            if (result == 0) result = Build.CompareTo(right.Build);
            if (result == 0) result = Debug.CompareTo(right.Debug);
            return result;
        }
    }
}
