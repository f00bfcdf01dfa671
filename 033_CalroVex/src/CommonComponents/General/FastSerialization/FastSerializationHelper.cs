using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Helper class for skipping fast serialized data.
    /// </summary>
    public class FastSerializationHelper : IFastSerializationHelper
    {
        /// <summary>
        /// Peek at the object type id from the binary reader.
        /// </summary>
        /// <param name="reader">The <see cref="BinaryReader"/>.</param>
        /// <returns>the object type id</returns>
        public short PeekObjectTypeId(BinaryReader reader)
        {
            short objectTypeId = reader.ReadInt16();
            reader.BaseStream.Seek(-2, SeekOrigin.Current);
            return objectTypeId;
        }

        /// <summary>
        /// Skip data that was serialized by a fast serializable object. The BinaryReader's current position must be at the
        /// stream position holding information about the size of the object.
        /// </summary>
        /// <param name="reader">The <see cref="BinaryReader"/>.</param>
        public void SkipObject(BinaryReader reader)
        {
            reader.ReadInt16();                // Object type id.  We don't need it here!
            reader.ReadByte();                // Version code.
            int thisByteCount = reader.ReadInt32();    // Byte count of object being serialized.
            reader.ReadBytes(thisByteCount);        // Object's data.
            reader.ReadInt16();                // End of object bytes
        }
    }
}
