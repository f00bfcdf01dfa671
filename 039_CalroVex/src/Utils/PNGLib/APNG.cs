/*
 * Splits an animated PNG into one standalone PNG stream per frame. The constructor walks the
 * chunks in order. It keeps IHDR as the template header and keeps other chunks that come before
 * the first image data as shared chunks. Each fcTL starts a new frame, whose IDAT or fdAT data is
 * collected until the next fcTL or the end. MakeFrame then writes the signature, a copy of the
 * header with the frame's width and height, the shared chunks, the frame's data relabelled as
 * IDAT, and an IEND, each chunk getting a fresh CRC from WriteChunk and UpdateCrc. A stream
 * without fcTL chunks gives a single frame sized from the header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using CalroVex.Utils.PNGLib.Chunks;

namespace CalroVex.Utils.PNGLib
{
  /// <summary>
  /// An animated PNG read from its bytes. Each frame becomes a PNG of its own (the header with
  /// the frame's size, the shared chunks such as the palette, and the frame's image data), so a
  /// frame can be decoded by the ordinary PNG decoder. A PNG without animation control gives one
  /// frame.
  /// </summary>
  public class APNG
  {
    private static readonly byte[] Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
    /// <summary>
    /// CRC lookup table, built by UpdateCrc on its first call and then shared by all instances.
    /// </summary>
    private static uint[] _crcTable;

    public APNG(byte[] data)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }

      if (data.Length < Signature.Length)
      {
        throw new InvalidDataException("Not a PNG stream.");
      }

      for (int i = 0; i < Signature.Length; i++)
      {
        if (data[i] != Signature[i])
        {
          throw new InvalidDataException("Not a PNG stream.");
        }
      }

      byte[] header = null;
      bool animated = false;
      bool imageDataSeen = false;
      var sharedChunks = new List<KeyValuePair<string, byte[]>>();
      var frames = new List<Frame>();
      fcTLChunk control = null;
      var frameData = new List<byte[]>();

      int offset = Signature.Length;
      // Each chunk is a 4-byte big-endian length, a 4-byte type, the data and a 4-byte CRC; the
      // CRC is skipped, not checked. A tail too short to hold a length and a type ends the loop
      // without error.
      while (offset + 8 <= data.Length)
      {
        int length = (int)ReadUInt32(data, offset);
        string type = System.Text.Encoding.ASCII.GetString(data, offset + 4, 4);
        // A length of 2^31 or more turns negative through the int cast and is rejected here, as is
        // a chunk whose data or CRC runs past the end of the stream.
        if (length < 0 || offset + 12 + length > data.Length)
        {
          throw new InvalidDataException("Truncated PNG chunk " + type + ".");
        }

        var chunk = new byte[length];
        Buffer.BlockCopy(data, offset + 8, chunk, 0, length);
        offset += 12 + length;

        switch (type)
        {
          case "IHDR":
            header = chunk;
            break;
          case "acTL":
            animated = true;
            break;
          case "fcTL":
            if (control != null)
            {
              // The previous frame is built before frameData is cleared below; MakeFrame copies
              // the data into its own stream, so the clear does not touch the finished frame.
              frames.Add(MakeFrame(header, control, sharedChunks, frameData));
            }

            control = ReadFrameControl(chunk);
            frameData.Clear();
            break;
          case "IDAT":
            imageDataSeen = true;
            // Without a frame control before it, the default image is not part of the animation.
            if (control != null || !animated)
            {
              frameData.Add(chunk);
            }

            break;
          case "fdAT":
            // fdAT data starts with a 4-byte sequence number that IDAT lacks; it is dropped so the
            // rest can be written as IDAT. A chunk shorter than 4 bytes gives empty data.
            var sequenceless = new byte[Math.Max(0, chunk.Length - 4)];
            Buffer.BlockCopy(chunk, Math.Min(4, chunk.Length), sequenceless, 0, sequenceless.Length);
            frameData.Add(sequenceless);
            break;
          case "IEND":
            // Jumping to the end stops the loop, so any bytes after IEND are ignored.
            offset = data.Length;
            break;
          default:
            // Chunks such as the palette that come before the first IDAT are copied into every
            // frame; those after it are dropped. acTL and fcTL never reach this branch, so the
            // frame PNGs carry no animation chunks.
            if (!imageDataSeen)
            {
              sharedChunks.Add(new KeyValuePair<string, byte[]>(type, chunk));
            }

            break;
        }
      }

      if (header == null)
      {
        throw new InvalidDataException("PNG stream without header.");
      }

      // A plain PNG has no fcTL, so a control is made from the header's first two fields, width
      // and height, with zero delay, offsets and sequence number. Example: IHDR, PLTE, IDAT, IEND
      // gives one frame with PLTE shared.
      if (control == null && frameData.Count > 0)
      {
        control = new fcTLChunk { Width = ReadUInt32(header, 0), Height = ReadUInt32(header, 4) };
      }

      // Closes the last frame, which no later fcTL closed. Example: IHDR, acTL, fcTL, IDAT, fcTL,
      // fdAT, IEND gives two frames, the second built from the fdAT data.
      if (control != null && frameData.Count > 0)
      {
        frames.Add(MakeFrame(header, control, sharedChunks, frameData));
      }

      Frames = frames.ToArray();
    }

    public Frame[] Frames { get; private set; }

    private static fcTLChunk ReadFrameControl(byte[] chunk)
    {
      // The fcTL body is 26 bytes: five big-endian 32-bit fields, two 16-bit delay parts, then one
      // byte each for dispose and blend.
      if (chunk.Length < 26)
      {
        throw new InvalidDataException("Truncated fcTL chunk.");
      }

      return new fcTLChunk
      {
        SequenceNumber = ReadUInt32(chunk, 0),
        Width = ReadUInt32(chunk, 4),
        Height = ReadUInt32(chunk, 8),
        XOffset = ReadUInt32(chunk, 12),
        YOffset = ReadUInt32(chunk, 16),
        DelayNum = (ushort)((chunk[20] << 8) | chunk[21]),
        DelayDen = (ushort)((chunk[22] << 8) | chunk[23]),
        DisposeOp = (DisposeOps)chunk[24],
        BlendOp = (BlendOps)chunk[25],
      };
    }

    private static Frame MakeFrame(byte[] header, fcTLChunk control, List<KeyValuePair<string, byte[]>> sharedChunks, List<byte[]> frameData)
    {
      if (header == null)
      {
        // Reached only when a second fcTL arrives before any IHDR; the end-of-stream path checks
        // the header before calling here.
        throw new InvalidDataException("Frame before the PNG header.");
      }

      using (var stream = new MemoryStream())
      {
        stream.Write(Signature, 0, Signature.Length);

        // The header is cloned so the shared IHDR keeps its size for later frames. Only width and
        // height (bytes 0 to 7) are replaced, and the remaining header fields stay. Offsets are
        // not applied: the PNG holds only the frame's own rectangle.
        var frameHeader = (byte[])header.Clone();
        WriteUInt32(frameHeader, 0, control.Width);
        WriteUInt32(frameHeader, 4, control.Height);
        WriteChunk(stream, "IHDR", frameHeader);

        foreach (KeyValuePair<string, byte[]> chunk in sharedChunks)
        {
          WriteChunk(stream, chunk.Key, chunk.Value);
        }

        foreach (byte[] chunk in frameData)
        {
          // fdAT contents, already stripped of their sequence numbers, are written as IDAT so a
          // plain PNG decoder reads them.
          WriteChunk(stream, "IDAT", chunk);
        }

        WriteChunk(stream, "IEND", new byte[0]);
        return new Frame(control, stream.ToArray());
      }
    }

    private static void WriteChunk(Stream stream, string type, byte[] data)
    {
      var buffer = new byte[4];
      WriteUInt32(buffer, 0, (uint)data.Length);
      stream.Write(buffer, 0, 4);

      byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
      stream.Write(typeBytes, 0, 4);
      stream.Write(data, 0, data.Length);

      // The CRC covers type and data but not the length; it starts from all ones and is inverted
      // at the end. The type is taken to be four ASCII characters.
      uint crc = UpdateCrc(0xFFFFFFFFu, typeBytes);
      crc = UpdateCrc(crc, data) ^ 0xFFFFFFFFu;
      WriteUInt32(buffer, 0, crc);
      stream.Write(buffer, 0, 4);
    }

    private static uint UpdateCrc(uint crc, byte[] data)
    {
      // Entry n is n put through eight shift-and-xor steps, so the loop below handles a whole byte
      // per lookup.
      if (_crcTable == null)
      {
        var table = new uint[256];
        for (uint n = 0; n < 256; n++)
        {
          uint c = n;
          for (int k = 0; k < 8; k++)
          {
            c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
          }

          table[n] = c;
        }

        _crcTable = table;
      }

      foreach (byte b in data)
      {
        crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
      }

      return crc;
    }

    private static uint ReadUInt32(byte[] data, int offset)
    {
      // Big-endian: bytes 00 00 01 02 give 258. WriteUInt32 below is the exact inverse.
      return ((uint)data[offset] << 24) | ((uint)data[offset + 1] << 16) | ((uint)data[offset + 2] << 8) | data[offset + 3];
    }

    private static void WriteUInt32(byte[] data, int offset, uint value)
    {
      data[offset] = (byte)(value >> 24);
      data[offset + 1] = (byte)(value >> 16);
      data[offset + 2] = (byte)(value >> 8);
      data[offset + 3] = (byte)value;
    }
  }
}
