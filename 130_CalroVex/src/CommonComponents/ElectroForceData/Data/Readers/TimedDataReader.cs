using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
    /// <summary>
    /// Reads the raw counts testing data from a block.
    ///
    /// Data is in the following format:
    /// column1(row1), column2(row1), column3(row1), etc...
    ///
    /// that is point after point.
    /// </summary>
    public class TimedDataReader
    {
        /// <summary>
        /// Holds the whole payload; the constructor has already checked that it divides into whole
        /// points.
        /// </summary>
        private readonly EsgDataBlock _block;
        private readonly int _channelCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimedDataReader"/> class.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <param name="channelCount">The channel count.</param>
        public TimedDataReader(EsgDataBlock block, int channelCount)
        {
            // Only timed acquisition and generic data blocks hold interleaved int samples; any
            // other type is refused before any bytes are read.
            if (block.BlockType != EsgBlockType.Timed_Dacq && block.BlockType != EsgBlockType.Data)
            {
                throw new ArgumentException(string.Format("Cannot construct timed data from block type {0}", block.BlockType), "block");
            }

            // Each point is one Int32 per channel, so the length must be a whole number of points.
            // For example, 24 bytes with 3 channels gives 2 points, while 20 bytes is rejected.
            if ((block.Data.Length % (sizeof(int) * channelCount)) != 0)
            {
                throw new ArgumentException(string.Format("Cannot construct timed data of length {0} from {1} channels.", block.Data.Length, channelCount), "channelCount");
            }

            _block = block;
            _channelCount = channelCount;
        }

        /// <summary>
        /// Reads the timed data from the block.
        /// </summary>
        /// <returns>The timed data.</returns>
        public TimedData ReadData()
        {
            using (var stream = new MemoryStream(_block.Data))
            using (var binReader = new BinaryReader(stream))
            {
                var result = ReadPointData(binReader);

                return new TimedData { DataColumns = result };
            }
        }

        /// <summary>
        /// Reads the point data from a binary reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns>
        /// List of list of data, each column being the value for the data for that data point index.
        /// </returns>
        private List<List<int>> ReadPointData(BinaryReader reader)
        {
            // List of data points. Each data point is a list of data.
            var result = new List<List<int>>(_channelCount);

            // Integer division is exact here because the constructor enforced the length rule.
            var points = _block.Data.Length / (sizeof(int) * _channelCount);

            for (var c = 0; c < _channelCount; c++)
            {
                // Column lists are pre-sized to the point count so that filling them does not
                // reallocate.
                result.Add(new List<int>(points));
            }

            // The data is stored point by point, so the inner loop walks the channels in order.
            // The loop order must not be swapped, or samples would land in the wrong columns.
            for (var p = 0; p < points; p++)
            {
                for (var d = 0; d < result.Count; d++)
                {
                    var dataPoint = reader.ReadInt32();

                    result[d].Add(dataPoint);
                }
            }

            return result;
        }
    }
}
