/*
 * Splits the same framing into two calls around content that the caller writes straight to the
 * shared writer. PreWrite writes the header and a zero count and records where the count sits.
 * PostWrite adds the end tag and fills in the count. PreWrite must run first, and each instance
 * holds only one start position, so nested objects need separate instances.
 */
using System;
using System.IO;

using PublicInterfaces = CalroVex.Common.PublicInterfaces;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Helper for writing an object. This class declares the structure of the stream.
    /// </summary>
    public sealed class FastSerializationWriteHelper2 : IFastSerializationWriteHelper2
    {
        private readonly short _objectTypeId;
        private readonly byte _version;
        private readonly BinaryWriter _writer;

        private long _startPosition;

        public FastSerializationWriteHelper2(short objectTypeId, byte version, BinaryWriter writer)
        {
            CheckParameter.ForNull(writer, "writer");
            _objectTypeId = objectTypeId;
            _version = version;
            _writer = writer;
        }

        public void PreWrite()
        {
            _writer.Write(_objectTypeId);
            _writer.Write(_version);
            _startPosition = _writer.BaseStream.Position;
            _writer.Write((int)0);
        }

        public void PostWrite()
        {
            _writer.Write((short)1); // End tag for Object.
            long endPosition = _writer.BaseStream.Position;
            int objectByteCount = (int)(endPosition - _startPosition - 4 - 2);
            _writer.BaseStream.Position = _startPosition;
            _writer.Write(objectByteCount);

            // Restoring the end position makes later writes follow the end tag instead of
            // overwriting the content.
            _writer.BaseStream.Position = endPosition;
        }
    }
}
