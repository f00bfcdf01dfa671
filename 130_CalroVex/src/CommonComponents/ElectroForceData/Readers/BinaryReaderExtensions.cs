using System;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.ElectroForceData.Readers.V2;

namespace CalroVex.CommonComponents.ElectroForceData.Readers;

/// <summary>
/// Contains extension methods for the <see cref="BinaryReader"/> class.
/// </summary>
public static class BinaryReaderExtensions
{
    /// <summary>
    /// Every block starts with a 4-byte header: a 16-bit block id followed by a 16-bit unsigned
    /// data length.
    /// </summary>
    private const int _headerLength = 4;

    /// <summary>
    /// Reads the block header from the current point.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public static (short blockId, int dataLength) ReadEsgBlockHeader(this BinaryReader reader)
    {
        // The id is read as signed and the length as unsigned, so the length is always between 0
        // and 65535 before the adjustment below.
        var blockId = reader.ReadInt16();
        int dataLength = reader.ReadUInt16();

        // When block has 65536 bytes of data, MC sets the data length to 0. We need to adjust to read the correct number of bytes.
        if (dataLength == 0)
        {
            // After this, dataLength is always between 1 and 65536, so a declared length of zero
            // never reaches callers.
            dataLength = 65536;
        }

        return (blockId, dataLength);
    }

    /// <summary>
    /// Attempts to read a, in full, ESG block header. This process will fail, when perfoming the action would read past <see cref="BinaryReader.BaseStream"/>'s length.
    /// </summary>
    /// <remarks>
    /// Within the context of <see cref="EsgBlockStreamReader.Read"/>, we are served data over time. This is why we need this method when parsing. While reading <see cref="BinaryReader"/> may result in
    /// <see cref="ArgumentOutOfRangeException"/> showing up in a call stack, this does not necessarily mean that will mean failure.
    /// </remarks>
    /// <param name="reader"></param>
    /// <param name="blockId"></param>
    /// <param name="dataLength"></param>
    /// <returns></returns>
    public static bool TryReadEsgBlockHeader(this BinaryReader reader, out short blockId, out int dataLength)
    {
        // Only Position and Length are checked here, so the stream must be seekable.
        var stream = reader.BaseStream;

        // The header is only 4 bytes in length. 
        // We are not at a point where we can read these 4 bytes without exceeding this stream's length. 
        // We should not attempt to read this header.
        if ((stream.Position + _headerLength) > stream.Length)
        {
            // These sentinels are only placeholders for the out parameters; callers must check the
            // return value, not these values.
            blockId = short.MinValue;
            dataLength = int.MinValue;
            return false;
        }

        (blockId, dataLength) = reader.ReadEsgBlockHeader();
        // After a true result the stream has advanced exactly 4 bytes past the header.
        return true;
    }

    /// <summary>
    /// Reads a string from the stream until a null character is encountered.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public static string ReadNullTerminatedString(this BinaryReader reader)
    {
        // Characters are decoded with the reader's own encoding, so one character may span several
        // bytes.
        var stringBuilder = new StringBuilder();

        // If no null character is found, ReadChar throws at end of stream instead of returning a
        // partial string.
        for (var c = reader.ReadChar(); c != '\0'; c = reader.ReadChar())
        {
            stringBuilder.Append(c);
        }

        return stringBuilder.ToString();
    }
}
