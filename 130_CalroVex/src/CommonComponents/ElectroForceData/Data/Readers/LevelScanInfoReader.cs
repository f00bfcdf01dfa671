/*
 * Reads a Level_Scan_Info block, an int32 channel count followed by one 20-byte record per channel
 * (int32 id, double conversion factor, int32 precision, int32 digits), into a ScanInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public class LevelScanInfoReader
  {
    private readonly EsgDataBlock _block;

    public LevelScanInfoReader(EsgDataBlock block)
    {
      if (block.BlockType != EsgBlockType.Level_Scan_Info)
      {
        throw new ArgumentException($"Cannot construct level scan info block from block type {block.BlockType}");
      }

      _block = block;
    }

    public ScanInfo ReadScanInfo()
    {
      using (MemoryStream stream = new MemoryStream(_block.Data))
      using (BinaryReader reader = new BinaryReader(stream))
      {
        int channelCount = reader.ReadInt32();
        if (channelCount < 0)
        {
          throw new InvalidDataException($"Invalid level scan channel count {channelCount}.");
        }

        const int channelSize = 4 + 8 + 4 + 4; // id, conversion factor, precision, digits
        long remainingBytes = stream.Length - stream.Position;
        // The starting capacity is capped at the number of whole records the remaining bytes can
        // hold, so an oversized count does not preallocate a huge list; with 1000 declared
        // channels and 100 bytes left it starts at 5. The loop still runs for the declared count,
        // and BinaryReader throws EndOfStreamException once the data runs out.
        int initialCapacity = (int)Math.Min(channelCount, remainingBytes / channelSize);
        List<ScanChannel> scanChannels = new List<ScanChannel>(initialCapacity);

        for (int i = 0; i < channelCount; i++)
        {
          int id = reader.ReadInt32();
          double conversionFactor = reader.ReadDouble();
          int displayPrecision = reader.ReadInt32();
          int displayDigits = reader.ReadInt32();

          scanChannels.Add(new ScanChannel()
          {
            ChannelId = id,
            ConversionFactor = conversionFactor,
            DisplayPrecision = displayPrecision,
            DisplayDigits = displayDigits
          });
        }

        return new ScanInfo()
        {
          ChannelCount = channelCount,
          ScanChannels = scanChannels
        };
      }
    }
  }
}
