/*
 * Reads the framing around one serialized object from a BinaryReader. PreRead checks a leading
 * 16-bit type id; on a match it reads a version byte and a 32-bit byte count and notes where the
 * content begins. The caller then reads the content itself, and PostRead moves the stream to the
 * end of the declared content and consumes a 16-bit trailer. PostRead relies on the state PreRead
 * stores, so it belongs only after a successful PreRead.
 */
using System;
using System.IO;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.Common.Guardian.Legacy
{
    /// <summary>
    /// Reads the header (type id, version, byte count) and trailer of a fast serialized object.
    /// </summary>
    internal sealed class FastSerializationReadHelper2 : IFastSerializationReadHelper2
    {
        private readonly short _objectTypeId;
        private readonly byte _version;
        private readonly BinaryReader _reader;

        private readonly object _o;

        private int _thisByteCount;
        private long _startPosition;

        public FastSerializationReadHelper2(
            short objectTypeId,
            byte version,
            BinaryReader reader, IFastSerializationLog log, object o)
        {
            if (reader == null)
                throw new ArgumentNullException("Null parameter specified");

            _objectTypeId = objectTypeId;
            _version = version;
            _reader = reader;
            _o = o;
        }

        public bool PreRead(out byte thisVersion, out int thisByteCount)
        {
            bool retval = true;
            thisVersion = 0;
            thisByteCount = 0;

            if (_reader.ReadInt16() != _objectTypeId)
            {
                // Rewinds the two id bytes so that a mismatch leaves the stream where it was and
                // the caller can try another reader at the same position.
                _reader.BaseStream.Seek(-2, SeekOrigin.Current);
                retval = false;
            }
            else
            {
                thisVersion = _reader.ReadByte();

                _thisByteCount = _reader.ReadInt32();
                thisByteCount = _thisByteCount;
                _startPosition = _reader.BaseStream.Position;
            }
            return retval;
        }

        public void PostRead()
        {
            long usedByteCount = _reader.BaseStream.Position - _startPosition;
            if (usedByteCount < _thisByteCount)
            {
                // Skips content the caller did not read, such as extra fields from a newer
                // version: a byte count of 20 with 12 bytes consumed seeks 8 forward. If the
                // caller read more than the count, nothing moves back.
                _reader.BaseStream.Seek(_thisByteCount - usedByteCount, SeekOrigin.Current);
            }
            _reader.ReadInt16();
        }

    }
}
