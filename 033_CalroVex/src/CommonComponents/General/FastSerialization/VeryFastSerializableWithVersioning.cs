using System;
using System.IO;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Base class for Very Fast Serialization where there is versioning information.
    /// </summary>
    public class VeryFastSerializableWithVersioning : IVeryFastSerializableWithVersioning
    {
        /// <summary>
        /// Number that defines the version of the class.
        /// </summary>
        protected static int _version;

        /// <summary>
        /// Number that defines the version of the class.
        /// </summary>
        public virtual int Version { get { return _readVersion ?? _version; } private set { _readVersion = value; } }

        /// <summary>
        /// Version read for this instance, if any.
        /// </summary>
        private int? _readVersion;

        /// <summary>
        /// If true, add versioning information.
        /// </summary>
        public virtual bool IsVersioned { get { return false; } }


        public void FastWrite(BinaryWriter writer, object o)
        {
            if (IsVersioned)
                writer.Write(Version);
        }

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            if (IsVersioned)
                Version = reader.ReadInt32();
            return true;
        }
    }
}
