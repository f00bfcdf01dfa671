using System;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
    /// <summary>
    /// Reads a time stamp.
    /// </summary>
    public class TimeStampReader
    {
        readonly EsgDataBlock _block;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeStampReader"/> class.
        /// </summary>
        /// <param name="block">The block.</param>
        public TimeStampReader(EsgDataBlock block)
        {
            // The payload must be exactly one Int64 of ticks, no more and no less.
            if ((block.BlockType != EsgBlockType.Time_Stamp) ||
                (block.Data.Length != sizeof(long)))
            {
                throw new ArgumentException(string.Format("Cannot construct time stamp from block of type {0} with length {1}", block.BlockType, block.Data.Length));
            }

            _block = block;
        }

        /// <summary>
        /// Reads the time value
        /// </summary>
        /// <returns>The time stamp.</returns>
        public TimeStamp ReadTimeStamp()
        {
            // BitConverter uses the machine's byte order, which matches the little-endian
            // BinaryWriter output on the usual .NET hosts.
            var ticks = BitConverter.ToInt64(_block.Data, 0);

            return new TimeStamp
            {
                Ticks = ticks
            };
        }

        /// <summary>
        /// Produces a complete block: an Int16 type, a UInt16 payload length of 8, and the 8 tick
        /// bytes, which is 12 bytes in all.
        /// </summary>
        public static byte[] Serialize(long timeStamp)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((short)EsgBlockType.Time_Stamp);
                writer.Write((ushort)(sizeof(long) * sizeof(byte)));
                writer.Write(timeStamp);

                return stream.ToArray();
            }
        }
    }
}
