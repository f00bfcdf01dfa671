/*
 * Reassembles fixed-size data points from byte chunks whose boundaries need not line up with point
 * boundaries. Each class keeps a byte buffer of leftovers. ReadData joins the buffer with the new
 * chunk, decodes as many whole points as fit through the matching whole-block reader, and keeps
 * the rest for the next call. The two classes differ only in point size and in the reader and
 * block type they decode with.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files
{
    public class PartialDataReaderLevelCrossing
    {
        private readonly int _channelCount;
        private readonly int _pointSize;
        /// <summary>
        /// Between calls this holds fewer than _pointSize bytes, because every path either decodes
        /// all whole points or buffers a total below one point.
        /// </summary>
        private readonly List<byte> _buffer;

        public PartialDataReaderLevelCrossing(int channelCount)
        {
            _channelCount = channelCount;
            // Each point is a fixed 8 bytes plus 4 bytes per channel, so 2 channels give 16-byte
            // points.
            _pointSize = 8 + 4 * channelCount;

            _buffer = new List<byte>(_pointSize);
        }

        public LevelCrossingData ReadData(byte[] data)
        {
            // Example with 16-byte points: 10 buffered bytes plus a 30-byte chunk make 40 bytes.
            // That gives 2 points (32 bytes) to decode and 8 bytes to keep.
            int readableSize = (_buffer.Count + data.Length);

            int numberReadable = readableSize / _pointSize;

            // There is not yet enough for one point, so the whole chunk is buffered and null is
            // returned.
            if (numberReadable < 1 && data.Length != 0)
            {
                foreach (byte b in data)
                {
                    _buffer.Add(b);
                }
                return null;
            }

            // An empty chunk with a partial buffer leaves nothing to decode.
            if (numberReadable < 1)
            {
                return null;
            }
            else if (_buffer.Count > 0)
            {
                // Buffered bytes go first because they are the start of the earliest incomplete
                // point.
                byte[] readableBytes = new byte[numberReadable * _pointSize];

                int index = 0;
                for (; index < _buffer.Count; index++)
                {
                    readableBytes[index] = _buffer[index];
                }
                _buffer.Clear();

                // This is the number of bytes still needed from the chunk to complete the
                // whole-point array; in the example it is 32 - 10 = 22.
                int remaining = readableBytes.Length - index;

                int i = 0;
                for (; i < remaining; i++)
                {
                    readableBytes[index] = data[i];
                    index++;
                }

                // Bytes past the last whole point begin the next point and are kept.
                for (; i < data.Length; i++)
                {
                    _buffer.Add(data[i]);
                }

                // The bytes are wrapped as a Level_Dacq block so the ordinary decoder can read
                // them, with the two trailing arguments passed as 0.
                return new LevelCrossingDataReader(new EsgDataBlock(EsgBlockType.Level_Dacq, readableBytes, 0, 0), _channelCount).ReadData();
            }
            else
            {
                // With an empty buffer, the array is filled straight from the start of the chunk.
                byte[] readableBytes = new byte[numberReadable * _pointSize];

                int i = 0;
                for (; i < readableBytes.Length; i++)
                {
                    readableBytes[i] = data[i];
                }
                for (; i < data.Length; i++)
                {
                    _buffer.Add(data[i]);
                }

                return new LevelCrossingDataReader(new EsgDataBlock(EsgBlockType.Level_Dacq, readableBytes, 0, 0), _channelCount).ReadData();
            }
            
        }
    }

    public class PartialDataReaderTimedData
    {
        private readonly int _channelCount;
        private readonly int _pointSize;
        private readonly List<byte> _buffer;

        public PartialDataReaderTimedData(int channelCount)
        {
            _channelCount = channelCount;
            // Points here are 4 bytes per channel with no fixed part, so 3 channels give 12-byte
            // points.
            _pointSize = 4 * channelCount;

            _buffer = new List<byte>(_pointSize);
        }

        /// <summary>
        /// Follows the same join, decode and buffer steps as
        /// PartialDataReaderLevelCrossing.ReadData, but decodes as a Timed_Dacq block.
        /// </summary>
        public TimedData ReadData(byte[] data)
        {
            int readableSize = (_buffer.Count + data.Length);

            int numberReadable = readableSize / _pointSize;

            if (numberReadable < 1 && data.Length != 0)
            {
                foreach (byte b in data)
                {
                    _buffer.Add(b);
                }
                return null;
            }

            if (numberReadable < 1)
            {
                return null;
            }
            else if (_buffer.Count > 0)
            {
                byte[] readableBytes = new byte[numberReadable * _pointSize];

                int index = 0;
                for (; index < _buffer.Count; index++)
                {
                    readableBytes[index] = _buffer[index];
                }
                _buffer.Clear();

                int remaining = readableBytes.Length - index;

                int i = 0;
                for (; i < remaining; i++)
                {
                    readableBytes[index] = data[i];
                    index++;
                }

                for (; i < data.Length; i++)
                {
                    _buffer.Add(data[i]);
                }

                return new TimedDataReader(new EsgDataBlock(EsgBlockType.Timed_Dacq, readableBytes, 0, 0), _channelCount).ReadData();
            }
            else
            {
                byte[] readableBytes = new byte[numberReadable * _pointSize];

                int i = 0;
                for (; i < readableBytes.Length; i++)
                {
                    readableBytes[i] = data[i];
                }
                for (; i < data.Length; i++)
                {
                    _buffer.Add(data[i]);
                }

                return new TimedDataReader(new EsgDataBlock(EsgBlockType.Timed_Dacq, readableBytes, 0, 0), _channelCount).ReadData();
            }

        }
    }
}
