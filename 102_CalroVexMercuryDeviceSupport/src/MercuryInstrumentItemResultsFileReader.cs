/*
 * Reads a length-prefixed block: an Int32 count, then that many bytes, which are wrapped in their
 * own MemoryStream. The callback reads from that stream with the given protocol version, so it
 * cannot read past the block.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    public static class MercuryInstrumentItemResultsFileReader
    {
        public static void ReadFromBinary(Action<BinaryReader, int> readFromBinary, BinaryReader reader, int instrumentProtocolVersion)
        {
            var count = reader.ReadInt32();
            var bytes = reader.ReadBytes(count);
            using (var memoryStream = new MemoryStream(bytes))
            {
                // UTF8Encoding(false) emits no byte order mark.
                using (var binaryReader = new BinaryReader(memoryStream, new UTF8Encoding(false), true))
                {
                    readFromBinary(binaryReader, instrumentProtocolVersion);
                }
            }
        }
}
}
