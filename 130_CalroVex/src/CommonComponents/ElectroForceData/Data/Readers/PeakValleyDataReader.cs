/*
 * Reads a PV_Dacq block into per-channel lists of peak/valley readings. The constructor works out
 * the readings per channel and checks that the block holds at least that many. ReadData reads
 * channel by channel, all readings of one channel before the next, each reading as two int32
 * values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public class PeakValleyDataReader
  {
    private readonly EsgDataBlock _block;

    private readonly int _channelCount;
    private readonly int _readingCount;

    public PeakValleyDataReader(EsgDataBlock block, int channelCount, int scanPoints)
    {
      if (block.BlockType != EsgBlockType.PV_Dacq)
      {
        throw new ArgumentException(
          $"Cannot construct peak valley data from block type {block.BlockType}", nameof(block));
      }

      // Each reading spans two scan points, so an odd count drops the last point: 7 points give 3
      // readings.
      int readingCount = scanPoints / 2;
      const int expectedReadingSize = 2 * 4; // 2 readings, each 4 bytes

      // For 2 channels and 10 scan points this needs 2 * 8 * 5 = 80 bytes; a longer block passes
      // and its extra bytes are never read.
      int expectedSizeInBytes = channelCount * expectedReadingSize * readingCount;
      if (expectedSizeInBytes > block.Data.Length)
      {
        throw new ArgumentException(
          $"Cannot construct peak valley data with {readingCount} readings for {channelCount} channels in a block of length {block.Data.Length}. Scan points: {scanPoints}.", nameof(channelCount));
      }

      _block = block;
      _channelCount = channelCount;
      _readingCount = readingCount;
    }

    public PeakValleyData ReadData()
    {
      using (MemoryStream stream = new MemoryStream(_block.Data))
      using (BinaryReader reader = new BinaryReader(stream))
      {
        List<List<PeakValleyReading>> channels =
          new List<List<PeakValleyReading>>(_channelCount);

        for (int i = 0; i < _channelCount; i++)
        {
          List<PeakValleyReading> readings = new List<PeakValleyReading>(_readingCount);

          for (int j = 0; j < _readingCount; j++)
          {
            int tempPeak = reader.ReadInt32();
            int tempValley = reader.ReadInt32();
            PeakValleyReading reading = new PeakValleyReading();
            // The two values are stored so that Peak is never less than Valley, whichever order
            // they have in the block.
            if (tempPeak >= tempValley)
            {
              reading.Peak = tempPeak;
              reading.Valley = tempValley;
            }
            else
            {
              reading.Peak = tempValley;
              reading.Valley = tempPeak;
            }
            readings.Add(reading);
          }

          channels.Add(readings);
        }

        return new PeakValleyData()
        {
          Channels = channels
        };
      }
    }
  }
}
