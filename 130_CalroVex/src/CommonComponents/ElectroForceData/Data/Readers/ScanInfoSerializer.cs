/*
 * Converts scan info blocks of type Timed_Scan_Info, PV_Points_Info or Sco_Scan_Info to and from
 * ScanInfo. The payload is an int32 channel count, a double scan time, an int32 points per scan,
 * then 20-byte channel records (int32 id, double conversion factor, int32 precision, int32
 * digits). Serialize writes these after an int16 block type and a uint16 length, the same block
 * header HeaderSerializer writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public static class ScanInfoSerializer
  {
    public static ScanInfo Deserialize(EsgDataBlock block)
    {
      if (block.BlockType != EsgBlockType.Timed_Scan_Info && block.BlockType != EsgBlockType.PV_Points_Info && block.BlockType != EsgBlockType.Sco_Scan_Info)
      {
        throw new ArgumentException($"Cannot construct timed scan info from block type {block.BlockType}");
      }

      using (MemoryStream stream = new MemoryStream(block.Data))
      using (BinaryReader reader = new BinaryReader(stream))
      {
        // A count of zero or less leaves the channel list empty, because the loop in
        // ReadScanChannels never runs.
        int channelCount = reader.ReadInt32();
        double scanTime = reader.ReadDouble();
        int pointsPerScan = reader.ReadInt32();
        List<ScanChannel> scanChannels = ReadScanChannels(reader, channelCount);

        return new ScanInfo
        {
          ChannelCount = channelCount,
          ScanTime = scanTime,
          PointsPerScan = pointsPerScan,
          ScanChannels = scanChannels
        };
      }
    }

    /// <summary>
    /// The block type is limited to the three types Deserialize accepts, so the output can be read
    /// back; it defaults to Timed_Scan_Info.
    /// </summary>
    public static byte[] Serialize(ScanInfo scanInfo, EsgBlockType blockType = EsgBlockType.Timed_Scan_Info)
    {
      switch (blockType)
      {
        case EsgBlockType.Timed_Scan_Info:
        case EsgBlockType.PV_Points_Info:
        case EsgBlockType.Sco_Scan_Info:
          break;
        default:
          throw new ArgumentException(nameof(blockType));
      }

      using (MemoryStream totalStream = new MemoryStream())
      using (BinaryWriter totalWriter = new BinaryWriter(totalStream))
      using (BinaryWriter w = new BinaryWriter(new MemoryStream()))
      {
        // ChannelCount is written as stored, not taken from ScanChannels.Count, so the two must
        // agree for Deserialize to read back the same channels.
        w.Write(scanInfo.ChannelCount);
        w.Write(scanInfo.ScanTime);
        w.Write(scanInfo.PointsPerScan);

        SerializeScanChannels(w, scanInfo);

        Stream dataStream = w.BaseStream;

        totalWriter.Write((short)blockType);

        // For 2 channels the payload is 4 + 8 + 4 + 2 * 20 = 56 bytes and is stored as 56; any
        // payload over 65535 bytes is stored as 0.
        ushort dataLength = dataStream.Length > ushort.MaxValue
          ? (ushort)0 // zero indicates large file for old format
          : (ushort)dataStream.Length;

        totalWriter.Write(dataLength);

        // The payload is placed at BlockHeaderSize, as in HeaderSerializer.
        totalStream.Position = EsgDataBlock.BlockHeaderSize;
        dataStream.Position = 0;

        dataStream.CopyTo(totalStream);

        return totalStream.ToArray();
      }
    }

    private static void SerializeScanChannels(BinaryWriter writer, ScanInfo scanInfo)
    {
      foreach (ScanChannel channel in scanInfo.ScanChannels)
      {
        int id = channel.ChannelId;
        double conversionFactor = channel.ConversionFactor;
        int displayPrecision = channel.DisplayPrecision;
        int displayDigits = channel.DisplayDigits;

        writer.Write(id);
        writer.Write(conversionFactor);
        writer.Write(displayPrecision);
        writer.Write(displayDigits);
      }
    }

    private static List<ScanChannel> ReadScanChannels(
      BinaryReader reader, int channelCount)
    {
      List<ScanChannel> channels = new List<ScanChannel>();

      for (int i = 0; i < channelCount; i++)
      {
        int id = reader.ReadInt32();
        double conversionFactor = reader.ReadDouble();
        int displayPrecision = reader.ReadInt32();
        int displayDigits = reader.ReadInt32();

        channels.Add(new ScanChannel
        {
          ChannelId = id,
          ConversionFactor = conversionFactor,
          DisplayPrecision = displayPrecision,
          DisplayDigits = displayDigits
        });
      }

      return channels;
    }
  }
}
