/*
 * Writes one framed object: the type id, the version, a 32-bit placeholder count, the content from
 * the handler and then end tag 1. It then seeks back to fill in the real count. The base stream
 * must support seeking and setting Position.
 */
using System;
using System.IO;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Helper for writing an object. This class declares the structure of the stream.
    /// </summary>
    public sealed class FastSerializationWriteHelper
    {
        private readonly short _objectTypeId;
        private readonly byte _version;
        private readonly FastWriteContentHandler _writeContent;

        public FastSerializationWriteHelper(short objectTypeId, byte version, FastWriteContentHandler writeContent)
        {
            CheckParameter.ForNull(writeContent, "writeContent");
            _objectTypeId = objectTypeId;
            _version = version;
            _writeContent = writeContent;
        }

        public void Write(BinaryWriter writer,  object o)
        {
            CheckParameter.ForNull(writer, "writer");
            writer.Write(_objectTypeId);
            writer.Write(_version);
            long position = writer.BaseStream.Position;
            writer.Write((int)0);
            _writeContent(writer, o);
            writer.Write((short)1); // End tag for Object.
            long endContentPosition = writer.BaseStream.Position;
            // The count leaves out the 4 count bytes and the 2 end-tag bytes. With the count at
            // position 100 and 10 content bytes, the end is at 116, which gives 116 - 100 - 4 - 2
            // = 10.
            int objectByteCount = (int)(endContentPosition - position - 4 - 2);
            writer.BaseStream.Position = position;
            writer.Write(objectByteCount);
            writer.BaseStream.Position = endContentPosition;
        }
    }
}
