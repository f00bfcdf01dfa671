/*
 * Splits a Level_Dacq block into timestamps and per-channel int32 columns. Each record is an int64
 * timestamp followed by one int32 per channel, so the constructor requires the data length to be a
 * whole number of records and derives the point count from it. ReadData then reads the records in
 * order and appends each value to its channel's column.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public class LevelCrossingDataReader
  {
    private readonly int _pointCount;
    private readonly EsgDataBlock _block;
    private readonly int _channelCount;

    public LevelCrossingDataReader(EsgDataBlock block, int channelCount)
    {
      if (block.BlockType != EsgBlockType.Level_Dacq)
      {
        throw new ArgumentException($"Cannot construct level crossing data from block type {block.BlockType}.", nameof(block));
      }

      // With 2 channels a record is 8 + 8 = 16 bytes, so a 48-byte block gives 3 points and a
      // 50-byte block is rejected.
      if (block.Data.Length % (8 + 4 * channelCount) != 0)
      {
        throw new ArgumentException($"Cannot construct level crossing data of length {block.Data.Length} from {channelCount} channels.", nameof(channelCount));
      }

      _block = block;
      _channelCount = channelCount;
      _pointCount = block.Data.Length / (8 + 4 * channelCount);
    }

    public LevelCrossingData ReadData()
    {
      using (MemoryStream stream = new MemoryStream(_block.Data))
      using (BinaryReader reader = new BinaryReader(stream))
      {
        List<long> timeStamps = new List<long>();
        List<List<int>> dataColumns = new List<List<int>>(_channelCount);

        for (int i = 0; i < _channelCount; i++)
        {
          dataColumns.Add(new List<int>(_pointCount));
        }

        for (int i = 0; i < _pointCount; i++)
        {
          timeStamps.Add(reader.ReadInt64());

          for (int j = 0; j < _channelCount; j++)
          {
            dataColumns[j].Add(reader.ReadInt32());
          }
        }

        return new LevelCrossingData()
        {
          TimeStamps = timeStamps,
          DataColumns = dataColumns
        };
      }
    }
  }
}
