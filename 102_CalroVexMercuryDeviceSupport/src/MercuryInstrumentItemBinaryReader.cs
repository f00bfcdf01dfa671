/*
 * Reads an instrument item from a stream that may or may not begin with a versioned header. With
 * the header, the version and a length-prefixed block follow, and the block is decoded through
 * InstrumentItemBase.FromBinary. Without it, the stream is rewound and the item is read directly
 * with version 0.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.MercuryDeviceSupport
{
    public class MercuryInstrumentItemBinaryReader
    {
        /// <summary>
        /// Reads the InstrumentItem using Legacy TRI format to facilitate common analysis software
        /// </summary>
        /// <param name="instrumentItem"></param>
        /// <param name="reader"></param>
        public static IInstrumentItem ReadFromBinary(IInstrumentItemBinaryReadable instrumentItem, BinaryReader reader)
        {
            // The start is saved so the unversioned branch can undo the marker read; the base
            // stream must therefore be seekable.
            var startPosition = reader.BaseStream.Position;
            bool isVersioned;

            try
            {
                // Hitting end of stream or any other read error counts as "not versioned", and is
                // not an error.
                isVersioned = VersionedStringBytes.SequenceEqual(reader.ReadBytes(VersionedStringBytes.Length));
            }
            catch
            {
                isVersioned = false;
            }

            if (isVersioned)
            {
                // Header layout after the marker: version as Int32, byte count as Int32, then that
                // many bytes of item data.
                var instrumentVersion = reader.ReadInt32();

                var numberOfBytes = reader.ReadInt32();
                var itemData = reader.ReadBytes(numberOfBytes);
                // A decode failure from FromBinary is reported to the caller together with its exception.
                if (!InstrumentItemBase.FromBinary(instrumentItem, new List<byte>(itemData), instrumentVersion, out var exception))
                {
                    throw new InvalidDataException("Failed to read versioned instrument item.", exception);
                }
            }
            else
            {
                // Rewinding makes the item's own reader see the bytes that were used for the
                // marker check.
                reader.BaseStream.Position = startPosition;
                var instrumentVersion = 0;
                // The result and exception from this call are discarded.
                InstrumentItemBase.FromStream(instrumentItem, reader.BaseStream, instrumentVersion, out _, false);
            }
            
            return instrumentItem;
        }

        /// <summary>
        /// Compared byte for byte with the leading bytes of the stream; changing it changes which
        /// data is treated as versioned.
        /// </summary>
        private static readonly byte[] VersionedStringBytes = {9, 86, 69, 82, 83, 73, 79, 78, 69, 68};
    }
}
