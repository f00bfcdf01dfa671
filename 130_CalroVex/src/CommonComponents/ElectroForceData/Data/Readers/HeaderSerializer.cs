/*
 * Converts a Hdr block to a Header and back. Deserialize reads, in order, a comment string, the
 * date and time as OLE Automation doubles, the scan interval, the header ticks, the int16 channel
 * and mover counts, the name/unit pairs, the mover names and an int16 security flag. Serialize
 * writes the same fields in the same order behind a block header of type and length. Mover names
 * gain a " Counts" suffix when read and lose it when written, so reading and then writing gives
 * back the stored names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public static class HeaderSerializer
  {
    public static Header Deserialize(EsgDataBlock block)
    {
      if (block.BlockType != EsgBlockType.Hdr)
      {
        throw new ArgumentException($"Cannot construct header block from block type {block.BlockType}");
      }

      using (MemoryStream dataStream = new MemoryStream(block.Data))
      using (BinaryReader reader = new BinaryReader(dataStream))
      {
        string comment = reader.ReadNullTerminatedString();

        // Only the date part of the first double and the time of day of the second are used; a
        // time value of 0.75 adds 18:00 to the day taken from the first.
        DateTime date = DateTime.FromOADate(reader.ReadDouble());
        DateTime time = DateTime.FromOADate(reader.ReadDouble());
        double scanInterval = reader.ReadDouble();
        long headerTicks = reader.ReadInt64();
        short channelCount = reader.ReadInt16();
        short moverCount = reader.ReadInt16();

        List<ChannelDefinition> channelDefinitions = ReadChannelDefinitions(reader, channelCount);
        List<String> movers = ReadMovers(reader, moverCount);

        short securityFlag = reader.ReadInt16(); // vestigal. not used, but still written for older versions

        return new Header
        {
          Comment = comment,
          RunDateTime = date + time.TimeOfDay,
          ScanInterval = scanInterval,
          HeaderTicks = headerTicks,
          ChannelDefinitions = channelDefinitions,
          Movers = movers,
          SecurityFlag = securityFlag
        };
      }
    }

    public static byte[] Serialize(Header header)
    {
      using (MemoryStream totalStream = new MemoryStream())
      using (BinaryWriter totalWriter = new BinaryWriter(totalStream))
      using (BinaryWriter w = new BinaryWriter(new MemoryStream()))
      {
        // write comment
        byte[] comment = Encoding.ASCII.GetBytes(header.Comment + '\0');
        // Encoding.ASCII turns any non-ASCII character into '?'; the appended '\0' supplies the
        // zero byte that ends the string.
        w.Write(comment);

        double date = header.RunDateTime.Date.ToOADate();
        // Rebasing the time of day onto OA date 0 yields just the fraction of a day, so 06:00
        // becomes 0.25, while the date line gives the whole-day number.
        double time = DateTime.FromOADate(0).Add(header.RunDateTime.TimeOfDay).ToOADate();
        w.Write(date);
        w.Write(time);
        double scanInterval = header.ScanInterval;
        long headerTicks = header.HeaderTicks;
        w.Write(scanInterval);
        w.Write(headerTicks);

        short channelCounts = (short)header.ChannelDefinitions.Count;
        short moverCounts = (short)header.Movers.Count;
        w.Write(channelCounts);
        w.Write(moverCounts);

        SerializeChannelDefinitions(w, header.ChannelDefinitions);
        SerializeMoverDefinititions(w, header.Movers);

        short securityFlag = header.SecurityFlag;
        w.Write(securityFlag);

        // The payload is written to its own stream first so its length is known before the block
        // header (int16 type, then uint16 length) is written.
        Stream dataStream = w.BaseStream;

        // A 300-byte payload stores 300; a 70000-byte payload stores 0.
        ushort dataLength = dataStream.Length > ushort.MaxValue
          ? (ushort)0 // zero indicates large file for old format
          : (ushort)dataStream.Length;

        totalWriter.Write((short)EsgBlockType.Hdr);
        totalWriter.Write(dataLength);

        // The payload starts at BlockHeaderSize no matter how many header bytes were written;
        // MemoryStream zero-fills any gap when writing past its end.
        totalStream.Position = EsgDataBlock.BlockHeaderSize;
        dataStream.Position = 0;

        dataStream.CopyTo(totalStream);

        return totalStream.ToArray();
      }
    }

    /// <summary>
    /// Each channel is written as ASCII name, zero byte, ASCII unit, zero byte, which are the pairs
    /// ReadChannelDefinitions reads back.
    /// </summary>
    private static void SerializeChannelDefinitions(BinaryWriter writer, List<ChannelDefinition> channelDefinitions)
    {
      foreach (ChannelDefinition def in channelDefinitions)
      {
        byte[] name = Encoding.ASCII.GetBytes(def.Name);
        byte[] unit = Encoding.ASCII.GetBytes(def.Unit);

        for (int i = 0; i < name.Length; i++)
        {
          writer.Write(name[i]);
        }

        writer.Write((byte)0);

        for (int i = 0; i < unit.Length; i++)
        {
          writer.Write(unit[i]);
        }

        writer.Write((byte)0);
      }
    }

    private static void SerializeMoverDefinititions(BinaryWriter writer, List<string> movers)
    {
      foreach (string mover in movers)
      {
        // Each entry must contain " Counts", and the text from its last occurrence onward is
        // dropped, so "Axis Counts" is written as "Axis"; without the suffix LastIndexOf returns
        // -1, which Substring rejects with an exception.
        int endStringIndex = mover.LastIndexOf(" Counts");
        string moverWithoutCounts = mover.Substring(0, endStringIndex);

        byte[] bytes = Encoding.ASCII.GetBytes(moverWithoutCounts);

        for (int i = 0; i < bytes.Length; i++)
        {
          writer.Write(bytes[i]);
        }

        writer.Write((byte)0);
      }
    }

    private static List<ChannelDefinition> ReadChannelDefinitions(BinaryReader reader, short channelCount)
    {
      List<ChannelDefinition> channelDefinitions = new List<ChannelDefinition>(channelCount);

      for (int i = 0; i < channelCount; i++)
      {
        string name = reader.ReadNullTerminatedString();
        string unit = reader.ReadNullTerminatedString();

        channelDefinitions.Add(new ChannelDefinition(name, unit));
      }

      return channelDefinitions;
    }

    private static List<string> ReadMovers(BinaryReader reader, short moverCount)
    {
      List<string> movers = new List<string>(moverCount);

      for (int i = 0; i < moverCount; i++)
      {
        // This suffix is what SerializeMoverDefinititions strips when writing.
        string mover = reader.ReadNullTerminatedString() + " Counts";
        movers.Add(mover);
      }

      return movers;
    }
  }
}
