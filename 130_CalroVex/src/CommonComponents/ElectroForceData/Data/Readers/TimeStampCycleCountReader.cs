using System;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
    /// <summary>
    /// Reads time stamp cycle count data
    /// </summary>
    public class TimeStampCycleCountReader
    {
        readonly EsgDataBlock _block;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeStampCycleCountReader"/> class.
        /// </summary>
        /// <param name="block">The block.</param>
        public TimeStampCycleCountReader(EsgDataBlock block)
        {
            // we can have more than 1 cycle count because manually added spaces would have cycle counts for those spaces
            if ((block.BlockType != EsgBlockType.Time_Stamp_Cycle_Counts) ||
                (block.Data.Length < 8))
            {
                // At least 8 bytes are required so that the Int64 tick value can always be read.
                // The count and cycle values that follow are not length-checked here.
                throw new ArgumentException(string.Format("Cannot construct time stamp cycle counts from block of type {0} with length {1}", block.BlockType, block.Data.Length));
            }

            _block = block;
        }

        /// <summary>
        /// Reads the time stamp cycle counts from the block.
        /// </summary>
        /// <returns>The time stamp cycle count read from the block.</returns>
        public TimeStampCycleCounts ReadTimeStamp()
        {
            using (var stream = new MemoryStream(_block.Data))
            using (var binReader = new BinaryReader(stream))
            {
                // The layout is Int64 ticks, then an Int16 count, then that many UInt32 cycle
                // counts.
                var ticks = binReader.ReadInt64();

                // Get the number of cycle counts that should exist.
                var numCycleCounts = (int)binReader.ReadInt16();

                // Create the list of numbers
                var cycleCounts = new uint[numCycleCounts];

                // Loop through and put the cycle counts in the buffer we just new'd up.
                for (var i = 0; i < numCycleCounts; ++i)
                {
                    // If the count claims more values than the payload holds, BinaryReader throws
                    // EndOfStreamException.
                    cycleCounts[i] = binReader.ReadUInt32();
                }

                return new TimeStampCycleCounts
                {
                    Ticks = ticks,
                    Cycles = cycleCounts
                };
            }
        }
    }
}
