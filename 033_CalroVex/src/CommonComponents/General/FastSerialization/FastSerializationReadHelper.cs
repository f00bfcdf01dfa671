/*
 * Reads one framed object laid out as a 16-bit type id, a version byte, a 32-bit content byte
 * count, the content and a 16-bit end tag of 1. The content itself is read by a handler the caller
 * supplies. Problems go to the optional log rather than being thrown, and the log may be null at
 * every step. The result is the handler's return value, or false when the type id does not match.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.General.Properties;

using PublicInterfaces = CalroVex.Common.PublicInterfaces;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// Helper for reading an object. This class declares the structure of the stream.
    /// </summary>
    public sealed class FastSerializationReadHelper
    {
        private readonly short _objectTypeId;
        private readonly byte _version;
        private readonly FastReadContentHandler _readContent;

        public FastSerializationReadHelper(short objectTypeId, byte version, FastReadContentHandler readContent)
        {
            CheckParameter.ForNull(readContent, "readContent");
            _objectTypeId = objectTypeId;
            _version = version;
            _readContent = readContent;
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            CheckParameter.ForNull(reader, "reader");

            bool retVal;
            // Object / Length / Version
            short checkNumber = reader.ReadInt16();
            // On a type id mismatch the reader moves back two bytes, so the stream is left where
            // it started and the caller can try another reader or skip the object.
            if (checkNumber != _objectTypeId)
            {
                reader.BaseStream.Seek(-2, System.IO.SeekOrigin.Current);
                if (log != null)
                {
                    log.Add(FastSerializationResources.BadCheckNumber,
                            FastSerializationLogEventType.Error, o);
                }
                retVal = false;
            }
            else
            {
                byte thisVersion = reader.ReadByte();
                // A zero version is logged as an error, but the count and content are still read.
                if (thisVersion < 1)
                {
                    // Version 0 is invalid.
                    if (log != null)
                    {
                        log.Add(FastSerializationResources.BadVersion, FastSerializationLogEventType.Error, o);
                    }
                }
                else if (thisVersion > _version)
                {
                    if (log != null)
                    {
                        // The newer-version note is added only once per log, however many objects
                        // carry a newer version.
                        if (!log.ContainsText(FastSerializationResources.NewVersion))
                        {
                            log.Add(FastSerializationResources.NewVersion, FastSerializationLogEventType.Note, o);
                        }
                    }
                }

                int thisByteCount = reader.ReadInt32();
                long startPosition = reader.BaseStream.Position;


                // The handler gets the stored version so it can branch on older layouts.
                retVal = _readContent(reader, log, thisVersion, thisByteCount, o);


                long endPosition = reader.BaseStream.Position;
                long byteCount = endPosition - startPosition;
                // If the handler read less than the stored count, the rest is skipped so the end
                // tag lines up. For example, with a count of 20 and 12 bytes read, the stream
                // seeks forward 8. This lets an older reader pass over content added by a newer
                // writer.
                if (byteCount < thisByteCount)
                {
                    reader.BaseStream.Seek(thisByteCount - byteCount, System.IO.SeekOrigin.Current);
                    if (log != null)
                    {
                        log.Add(FastSerializationResources.ContentSkipped, FastSerializationLogEventType.Warning, o);
                    }
                }

                checkNumber = reader.ReadInt16();
                // A missing end tag is only logged, and the handler's result is still returned.
                if (checkNumber != 1)   // End of object
                {
                    if (log != null)
                    {
                        log.Add(FastSerializationResources.NoEndOfObject,  FastSerializationLogEventType.Error, o);
                    }
                }
            }
            return retVal;
        }
    }
}
