using Immutable2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text;

namespace Fressian
{
    // For specification see : https://github.com/Datomic/fressian/wiki

    // Notes:
    //  - string support for codepoints higher than 3-bytes is not supported, since encoding them would require the extension header feature, which encodes raw bytes.
    //  - The length prefixed collection types are more efficient, since deserializers will be able to create an array or whatever exact sized object they need to eliminate the need to resize anything.
    //  - Encode keyword/ symbol requires that the namespace and name are given separately.

    /// <summary>
    /// Encodes tokens into the fressian format, however it does not support the highest level functionality, by decorating
    /// reference cache tokens.
    /// </summary>
    public sealed class FressianTokenEncoder
        : IFressianTokenEncoder
    {
        /// <summary>
        /// The namespace of the FressianTokenEncoder class.
        /// </summary>
        public const string Namespace = "Encoding.Fressian.FressianTokenEncoder";

        /// <summary>
        /// The minimum length of a buffer that must be passed into the FressianTokenEncoder class constructor.
        /// </summary>
        public const int MinimumBufferLengthInBytes = 1 + 8 + 8;

        /// <summary>
        /// The maximum length of a buffer that must be passed into the FressianTokenEncoder class constructor.
        /// </summary>
        public const int MaximumBufferLengthInBytes = 65536;

        /// <summary>
        /// The maximum value that is is encoded using the INT operation code.
        /// </summary>
        public const ulong INTOpCodeHighValue = long.MaxValue;

        /// <summary>
        /// The minimum value that is is encoded using the INT operation code.
        /// </summary>
        public const ulong INTOpCodeLowValue = 562949953421312;

        /// <summary>
        /// The maximum value that is is encoded using the INT-PACKED-7 operation code.
        /// </summary>
        public const ulong INTPacked7OpCodeHighValue = 562949953421311;

        /// <summary>
        /// The minimum value that is is encoded using the INT-PACKED-7 operation code.
        /// </summary>
        public const ulong INTPacked7OpCodeLowValue = 2199023255552;

        /// <summary>
        /// The maximum value that is is encoded using the INT-PACKED-6 operation code.
        /// </summary>
        public const ulong INTPacked6OpCodeHighValue = 2199023255551;

        /// <summary>
        /// The minimum value that is is encoded using the INT-PACKED-6 operation code.
        /// </summary>
        public const ulong INTPacked6OpCodeLowValue = 8589934592;

        /// <summary>
        /// The maximum value that is is encoded using the INT-PACKED-5 operation code.
        /// </summary>
        public const ulong INTPacked5OpCodeHighValue = 8589934591;

        /// <summary>
        /// The minimum value that is is encoded using the INT-PACKED-5 operation code.
        /// </summary>
        public const ulong INTPacked5OpCodeLowValue = 33554432;

        /// <summary>
        /// The maximum value that is is encoded using the INT-PACKED-4 operation code.
        /// </summary>
        public const ulong INTPacked4OpCodeHighValue = 33554431;

        /// <summary>
        /// The minimum value that is is encoded using the INT-PACKED-4 operation code.
        /// </summary>
        public const ulong INTPacked4OpCodeLowValue = 524288;

        /// <summary>
        /// The maximum value that is is encoded using the INT-PACKED-3 operation code.
        /// </summary>
        public const ulong INTPacked3OpCodeHighValue = 524287;

        /// <summary>
        /// The minimum value that is is encoded using the INT-PACKED-3 operation code.
        /// </summary>
        public const ulong INTPacked3OpCodeLowValue = 4096;

        /// <summary>
        /// The maximum value that is is encoded using the INT-PACKED-2 operation code.
        /// </summary>
        public const ulong INTPacked2OpCodeHighValue = 4095;

        /// <summary>
        /// The minimum value that is is encoded using the INT-PACKED-2 operation code.
        /// </summary>
        public const ulong INTPacked2OpCodeLowValue = 64;

        /// <summary>
        /// The maximum value that is is encoded using the INT-PACKED-1 operation code.
        /// </summary>
        public const ulong INTPacked1OpCodeHighValue = 63;

        /// <summary>
        /// The minimum value that is is encoded using the INT-PACKED-1 operation code.
        /// </summary>
        public const ulong INTPacked1OpCodeLowValue = 0;

        #region Member Variables

        /// <summary>
        /// The buffer used for encoding tokens.
        /// </summary>
        private readonly byte[] m_buffer;

        /// <summary>
        /// The buffer used for encoding variable length data header.
        /// </summary>
        private readonly byte[] m_variableLengthDataHeaderBuffer;

        /// <summary>
        /// A value indicating whether to calculate and write a checksum at the end of the data.
        /// </summary>
        private readonly bool m_calculateChecksum;

        /// <summary>
        /// The amount of bytes written for the current contents.
        /// </summary>
        private long m_bytesWritten = 0;

        /// <summary>
        /// The checksum of the current contents. Or 0 if it has not been calculated yet.
        /// </summary>
        private uint m_checksum = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FressianTokenEncoder"/> class.
        /// </summary>
        /// <param name="buffer">The work buffer every token is encoded into; its length must lie between <see cref="MinimumBufferLengthInBytes"/> and <see cref="MaximumBufferLengthInBytes"/>.</param>
        /// <param name="calculateChecksum">Whether to keep the byte count and checksum that <see cref="EncodeFooter"/> writes.</param>
        public FressianTokenEncoder(byte[] buffer, bool calculateChecksum)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));
            if (buffer.Length < MinimumBufferLengthInBytes || buffer.Length > MaximumBufferLengthInBytes)
                throw new ArgumentOutOfRangeException(nameof(buffer), $"The buffer length must be between {MinimumBufferLengthInBytes} and {MaximumBufferLengthInBytes} bytes.");
            m_buffer = buffer;
            // A header is one opcode and at most an eight byte packed length.
            m_variableLengthDataHeaderBuffer = new byte[MinimumBufferLengthInBytes];
            m_calculateChecksum = calculateChecksum;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Buffers the specified raw packed integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private int BufferRawPackedInteger(long value, Span<byte> buffer)
        {
            var result = TryBufferRawPackedInteger(value, buffer);
            return result.length;
        }

        /// <summary>
        /// Gets the value to use in deciding what method to use to serialize a packed integer.
        /// </summary>
        /// <param name="value">The packed integer.</param>
        /// <returns>The value that should be selected on when determining how to serialize the value.</returns>
        public static ulong GetValueForPackedIntegerValueSelection(long value)
        {
            ulong usingValue;
            if (value < 0)
            {
                // Negative values are folded with one's complement so a range check on magnitude
                // picks the width, e.g. -1 maps to 0 and -64 maps to 63, which keeps both signs
                // symmetric around the same thresholds.
                usingValue = ~(ulong)value;
            }
            else
                usingValue = (ulong)value;
            return usingValue;
        }

        /// <summary>
        /// Tries to buffer the specified raw packed integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns>Whether the buffering succeeded and the length of the buffer used.</returns>
        private static (bool success, int length) TryBufferRawPackedInteger(long value, Span<byte> buffer)
        {
            // The selection value only chooses the width. The bytes written below always come from
            // the original signed value, so two's complement bits carry the sign.
            var usingValue = GetValueForPackedIntegerValueSelection(value);

            if (usingValue >= INTOpCodeLowValue && usingValue <= INTOpCodeHighValue)
            {
                if (buffer.Length >= 9)
                {
                    buffer[0] = 0b1111_1000;
                    // The INT form always writes all 8 bytes big endian, 9 bytes in total with the
                    // opcode.
                    BufferRawInt64((ulong)value, buffer.Slice(1));
                    return (true, 9);
                }
                else
                    return (false, 0);
            }
            else if (usingValue >= INTPacked7OpCodeLowValue && usingValue <= INTPacked7OpCodeHighValue)
            {
                if (buffer.Length >= 7)
                {
                    // The top bits of the value are added onto the opcode base, so the width and
                    // the highest bits share one byte. For a negative value the shifted bits are
                    // the sign extension, truncated by the byte cast.
                    buffer[0] = (byte)(0b0111_1110 + ((ulong)value >> 48));
                    BufferRawInt48((ulong)value, buffer.Slice(1));
                    return (true, 7);
                }
                else
                    return (false, 0);
            }
            else if (usingValue >= INTPacked6OpCodeLowValue && usingValue <= INTPacked6OpCodeHighValue)
            {
                if (buffer.Length >= 6)
                {
                    buffer[0] = (byte)(0b0111_1010 + ((ulong)value >> 40));
                    BufferRawInt40((ulong)value, buffer.Slice(1));
                    return (true, 6);
                }
                else
                    return (false, 0);
            }
            else if (usingValue >= INTPacked5OpCodeLowValue && usingValue <= INTPacked5OpCodeHighValue)
            {
                if (buffer.Length >= 5)
                {
                    buffer[0] = (byte)(0b0111_0110 + ((ulong)value >> 32));
                    BufferRawInt32((uint)value, buffer.Slice(1));
                    return (true, 5);
                }
                else
                    return (false, 0);
            }
            else if (usingValue >= INTPacked4OpCodeLowValue && usingValue <= INTPacked4OpCodeHighValue)
            {
                if (buffer.Length >= 4)
                {
                    buffer[0] = (byte)(0b0111_0010 + ((ulong)value >> 24));
                    BufferRawInt24((uint)value, buffer.Slice(1));
                    return (true, 4);
                }
                else
                    return (false, 0);
            }
            else if (usingValue >= INTPacked3OpCodeLowValue && usingValue <= INTPacked3OpCodeHighValue)
            {
                if (buffer.Length >= 3)
                {
                    buffer[0] = (byte)(0b0110_1000 + ((ulong)value >> 16));
                    BufferRawInt16((ushort)value, buffer.Slice(1));
                    return (true, 3);
                }
                else
                    return (false, 0);
            }
            else if (usingValue >= INTPacked2OpCodeLowValue && usingValue <= INTPacked2OpCodeHighValue)
            {
                if (buffer.Length >= 2)
                {
                    // Example: 100 gives 0x50 + 0 = 0x50 followed by 0x64. Example: -100 gives
                    // (0x50 + 0xFF...FF) truncated to 0x4F followed by 0x9C.
                    buffer[0] = (byte)(0b0101_0000 + ((ulong)value >> 8));
                    buffer[1] = (byte)(value);
                    return (true, 2);
                }
                else
                    return (false, 0);
            }
            else
            {
                // Negative values whose selection value is under 64 land here. Only -1 fits a
                // single byte; -2 and below take the two byte form.
                if (value < -1)
                {
                    // This is one of those codepoints that was missed for INT-PACKED-1
                    if (buffer.Length >= 2)
                    {
                        buffer[0] = (byte)(0b0101_0000 + ((ulong)value >> 8));
                        buffer[1] = (byte)(value);
                        return (true, 2);
                    }
                    else
                        return (false, 0);
                }

                // A single byte holds 0 to 63 as is, and -1 casts to 0xFF.
                if (buffer.Length >= 1)
                {
                    buffer[0] = (byte)value;
                    return (true, 1);
                }
                else
                    return (false, 0);
            }
        }

        /// <summary>
        /// Buffers the specified code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private int BufferByte(byte code, Span<byte> buffer)
        {
            buffer[0] = code;
            return 1;
        }

        /// <summary>
        /// Buffers the specified 16-bit raw integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The work buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private static int BufferRawInt16(ushort value, Span<byte> buffer)
        {
            // This is the fressian behavior, it is NOT little endian.
            buffer[0] = (byte)(value >> 8);
            buffer[1] = (byte)value;
            return 2;
        }

        /// <summary>
        /// Buffers the specified 24-bit raw integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The work buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private static int BufferRawInt24(uint value, Span<byte> buffer)
        {
            // This is the fressian behavior, it is NOT little endian.
            buffer[0] = (byte)(value >> 16);
            buffer[1] = (byte)(value >> 8);
            buffer[2] = (byte)(value);
            return 3;
        }

        /// <summary>
        /// Buffers the specified 32-bit raw integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The work buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private static int BufferRawInt32(uint value, Span<byte> buffer)
        {
            // This is the fressian behavior, it is NOT little endian.
            buffer[0] = (byte)(value >> 24);
            buffer[1] = (byte)(value >> 16);
            buffer[2] = (byte)(value >> 8);
            buffer[3] = (byte)(value);
            return 4;
        }

        /// <summary>
        /// Buffers the specified 40-bit raw integer (actually the last 5-bytes of a 64-bit integer).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The work buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private static int BufferRawInt40(ulong value, Span<byte> buffer)
        {
            // This is the fressian behavior, it is NOT little endian.
            buffer[0] = (byte)(value >> 32);
            buffer[1] = (byte)(value >> 24);
            buffer[2] = (byte)(value >> 16);
            buffer[3] = (byte)(value >> 8);
            buffer[4] = (byte)(value);
            return 5;
        }

        /// <summary>
        /// Buffers the specified 48-bit raw integer (actually the last 6-bytes of a 64-bit integer).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The work buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private static int BufferRawInt48(ulong value, Span<byte> buffer)
        {
            // This is the fressian behavior, it is NOT little endian.
            buffer[0] = (byte)(value >> 40);
            buffer[1] = (byte)(value >> 32);
            buffer[2] = (byte)(value >> 24);
            buffer[3] = (byte)(value >> 16);
            buffer[4] = (byte)(value >> 8);
            buffer[5] = (byte)(value);
            return 6;
        }

        /// <summary>
        /// Buffers the specified 64-bit raw integer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The work buffer.</param>
        /// <returns>The amount of buffer space used.</returns>
        private static int BufferRawInt64(ulong value, Span<byte> buffer)
        {
            // This is the fressian behavior, it is NOT little endian.
            buffer[0] = (byte)(value >> 56);
            buffer[1] = (byte)(value >> 48);
            buffer[2] = (byte)(value >> 40);
            buffer[3] = (byte)(value >> 32);
            buffer[4] = (byte)(value >> 24);
            buffer[5] = (byte)(value >> 16);
            buffer[6] = (byte)(value >> 8);
            buffer[7] = (byte)(value);
            return 8;
        }

        /// <summary>
        /// Converts the string to a UTF-8 byte buffer.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="characterOffset">The offset of the string in <paramref name="value"/> to start encoding from.</param>
        /// <param name="byteBuffer">The byte buffer.</param>
        /// <param name="bufferLength">Length of the buffer.</param>
        /// <returns>Returns how many characters past <paramref name="characterOffset"/> were written and how many bytes were used of <paramref name="byteBuffer"/>.</returns>
        private static (int charactersEncoded, int bytesUsed) ConvertStringToUTF8(ReadOnlySpan<char> value, int characterOffset, byte[] byteBuffer, int bufferLength)
        {
            var bytesUsed = 0;
            int length = value.Length;

            int i = 0;
            for (; i < length; i++)
            {
                var ch = value[i];
                var encodingLength = GetUtf8EncodingSize(ch);
                // A character is written whole or not at all. Stopping here leaves the rest for
                // the next call, so a chunk never splits a single UTF-16 unit's bytes.
                if (bytesUsed + encodingLength > bufferLength)
                    // If we don't have enough space in the buffer for the actual character, we bail. This will result in us calling this method again
                    // to get the rest of the encoded data.
                    break;

                if (encodingLength == 1)
                    byteBuffer[bytesUsed++] = (byte)ch;
                else if (encodingLength == 2)
                {
                    byteBuffer[bytesUsed++] = (byte)(0xC0 | (ch >> 6) & 0x1F);
                    byteBuffer[bytesUsed++] = (byte)(0x80 | ch & 0x3F);
                }
                else
                {
                    byteBuffer[bytesUsed++] = (byte)(0xE0 | (ch >> 12) & 0x0F);
                    byteBuffer[bytesUsed++] = (byte)(0x80 | (ch >> 6) & 0x3F);
                    byteBuffer[bytesUsed++] = (byte)(0x80 | ch & 0x3F);
                }
            }

            // The returned position is absolute in the whole string, because the caller passes a
            // slice and adds back the offset.
            return (characterOffset + i, bytesUsed);
        }

        /// <summary>
        /// Gets the size in bytes the UTF-8 encoding of a character would be.
        /// </summary>
        /// <param name="ch">The character.</param>
        /// <returns>The size in bytes.</returns>
        private static int GetUtf8EncodingSize(int ch)
        {
            // Values above 0x7FF, surrogates included, always count as three bytes, matching the
            // branches in ConvertStringToUTF8.
            if (ch <= 0x7F)
                return 1;
            else if (ch > 0x7FF)
                return 3;
            else
                return 2;
        }

        /// <summary>
        /// Encodes bytes as a byte array. With the buffering context in mind.
        /// </summary>
        /// <param name="bytesInBuffer">The bytes on the buffer.</param>
        /// <returns>The encoded binary data.</returns>
        private IEnumerable<ReadOnlyMemory<byte>> EncodeBufferAsByteArray(int bytesInBuffer)
        {
            var headerBuffer = m_variableLengthDataHeaderBuffer;
            var buffer = m_buffer;
            if (bytesInBuffer <= 7)
            {
                // This header follows the same short form rule as EncodeByteArray. A longer buffer
                // is always sent as one final chunk, since it already fits in the work buffer.
                yield return AddToChecksumIfNecessary(
                    headerBuffer
                    .AsMemory(
                        0,
                        BufferByte((byte)(0xD0 + bytesInBuffer), headerBuffer)));
                yield return AddToChecksumIfNecessary(buffer.AsMemory(0, bytesInBuffer));
            }
            else
            {
                var bufferUsed = BufferByte(0xD9, headerBuffer);
                yield return AddToChecksumIfNecessary(
                    headerBuffer
                    .AsMemory(
                        0,
                        bufferUsed + BufferRawPackedInteger(bytesInBuffer, headerBuffer.AsSpan(bufferUsed))));

                yield return AddToChecksumIfNecessary(buffer.AsMemory(0, bytesInBuffer));
            }
        }

        /// <summary>
        /// Encodes the name pair.
        /// </summary>
        /// <param name="ns">The ns.</param>
        /// <param name="name">The name.</param>
        /// <returns>Returns the name pair.</returns>
        private IEnumerable<ReadOnlyMemory<byte>> EncodeNamePair(string ns, string name)
        {
            // A null namespace is written as a null token. A null name goes on to name.AsMemory(),
            // which gives an empty memory, so it is written as an empty string.
            if (ns == null)
                yield return EncodeNull();
            else
                foreach (var item in EncodeString(ns.AsMemory()))
                    yield return item;

            foreach (var item in EncodeString(name.AsMemory()))
                yield return item;
        }

        /// <summary>
        /// Converts the single to its IntBits
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The bits of the single as a 32-bit integer.</returns>
        private static unsafe int SingleToInt32Bits(float value) => *((int*)&value);

        /// <summary>
        /// Buffers the raw start of list.
        /// </summary>
        /// <param name="elementCount">The element count.</param>
        /// <param name="buffer">The resultant buffer.</param>
        /// <returns>The amount of bytes written.</returns>
        private int BufferRawStartList(int elementCount, Span<byte> buffer)
        {
            // Counts 0 to 7 fit in the opcode range 0xE4 to 0xEB. Higher counts use 0xEC followed
            // by a packed count.
            if (elementCount <= 7)
                return BufferByte((byte)(0xE4 + elementCount), buffer);

            var written = BufferByte(0xEC, buffer);
            written += BufferRawPackedInteger(elementCount, buffer.Slice(written));
            return written;
        }

        /// <summary>
        /// Tries to buffer a single value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns>Whether the buffering succeeded and how much buffer space was used.</returns>
        private static (bool success, int length) TryBufferSingle(float value, Span<byte> buffer)
        {
            if (buffer.Length >= 5)
            {
                buffer[0] = 0xF9;
                // The raw float bits are written big endian after 0xF9.
                BufferRawInt32((uint)SingleToInt32Bits(value), buffer.Slice(1));
                return (true, 5);
            }
            else
                return (false, 0);
        }

        /// <summary>
        /// Tries to buffer a double value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buffer">The buffer.</param>
        /// <returns>Whether the buffering succeeded and how much buffer space was used.</returns>
        private static (bool success, int length) TryBufferDouble(double value, Span<byte> buffer)
        {
            // 0.0 and 1.0 get one byte opcodes. The == test also matches -0.0, so negative zero is
            // written as 0xFB and its sign is lost.
            if (value == 0.0 && buffer.Length >= 1)
            {
                buffer[0] = 0xFB;
                return (true, 1);
            }
            else if (value == 1.0 && buffer.Length >= 1)
            {
                buffer[0] = 0xFC;
                return (true, 1);
            }
            else if (buffer.Length >= 9)
            {
                buffer[0] = 0xFA;
                // The raw IEEE 754 bits are written big endian.
                BufferRawInt64((ulong)BitConverter.DoubleToInt64Bits(value), buffer.Slice(1));
                return (true, 9);
            }
            else
                return (false, 0);
        }

        /// <summary>
        /// Gets the encoding value for a boolean.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The encoded opcode.</returns>
        private static byte GetEncodingValueForBoolean(bool value)
        {
            return value ? (byte)0xF5 : (byte)0xF6;
        }

        /// <summary>
        /// Buffers the int32s
        /// </summary>
        /// <param name="int64s">The int64s.</param>
        /// <param name="count">The count.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the buffer size used and how many elements were written.</returns>
        private static (int bufferLength, int index) BufferInt32s(ReadOnlySpan<int> int64s, int count, byte[] buffer, int index)
        {
            var bufferUsed = 0;
            while (index < count)
            {
                var result = TryBufferRawPackedInteger(int64s[index], buffer.AsSpan(bufferUsed));
                if (!result.success)
                    break;

                bufferUsed += result.length;
                index++;
            }

            return (bufferUsed, index);
        }

        /// <summary>
        /// Buffers the int64s
        /// </summary>
        /// <param name="int64s">The int64s.</param>
        /// <param name="count">The count.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the buffer size used and how many elements were written.</returns>
        private static (int bufferLength, int index) BufferInt64s(ReadOnlySpan<long> int64s, int count, byte[] buffer, int index)
        {
            var bufferUsed = 0;
            while (index < count)
            {
                var result = TryBufferRawPackedInteger(int64s[index], buffer.AsSpan(bufferUsed));
                if (!result.success)
                    break;

                bufferUsed += result.length;
                index++;
            }

            return (bufferUsed, index);
        }

        /// <summary>
        /// Buffers the doubles.
        /// </summary>
        /// <param name="doubles">The doubles.</param>
        /// <param name="count">The count.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the buffer size used and how many elements were written.</returns>
        private static (int bufferLength, int index) BufferDoubles(ReadOnlySpan<double> doubles, int count, byte[] buffer, int index)
        {
            var bufferUsed = 0;
            while (index < count)
            {
                var result = TryBufferDouble(doubles[index], buffer.AsSpan(bufferUsed));
                if (!result.success)
                    break;

                bufferUsed += result.length;
                index++;
            }

            return (bufferUsed, index);
        }

        /// <summary>
        /// Buffers the singles.
        /// </summary>
        /// <param name="singles">The singles.</param>
        /// <param name="count">The count.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the buffer size used and how many elements were written.</returns>
        private static (int bufferLength, int index) BufferSingles(ReadOnlySpan<float> singles, int count, byte[] buffer, int index)
        {
            var bufferUsed = 0;
            while (index < count)
            {
                var result = TryBufferSingle(singles[index], buffer.AsSpan(bufferUsed));
                if (!result.success)
                    break;

                bufferUsed += result.length;
                index++;
            }

            return (bufferUsed, index);
        }

        /// <summary>
        /// Buffers the booleans.
        /// </summary>
        /// <param name="booleans">The booleans.</param>
        /// <param name="buffer">The buffer.</param>
        /// <param name="bufferLength">Length of the buffer.</param>
        /// <returns>Returns how many elements were written.</returns>
        private static int BufferBooleans(ReadOnlySpan<bool> booleans, byte[] buffer, int bufferLength)
        {
            var count = Math.Min(booleans.Length, bufferLength);
            for (int i = 0; i < count; i++)
            {
                buffer[i] = GetEncodingValueForBoolean(booleans[i]);
            }

            return count;
        }

        /// <summary>
        /// Adds the specified buffer to the running checksum and byte count, if checksum calculation is enabled.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <returns>The buffer.</returns>
        private ReadOnlyMemory<byte> AddToChecksumIfNecessary(ReadOnlyMemory<byte> buffer)
        {
            if (m_calculateChecksum)
            {
                m_bytesWritten += buffer.Length;
                // Each chunk is added to the checksum as it is produced. This is why lazily
                // yielded chunks must be enumerated in order and only once for the footer to
                // match.
                m_checksum = Adler32.Functions.AddToChecksum(m_checksum, buffer.Span);
                return buffer;

            }
            else
                return buffer;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Clears all information in the encoder so that it can be reused.
        /// </summary>
        public void ClearForReuse()
        {
            // This resets only the running totals. Reference caches on the decoding side need
            // EncodeResetCaches.
            m_bytesWritten = 0;
            m_checksum = 0;
        }

        /// <summary>
        /// Gets how many bytes were written for the current set of data. To be used in preparation for emitting the footer.
        /// </summary>
        /// <returns>The number of bytes written.</returns>
        public long GetTotalBytesWrittenForNextFooter()
            => m_bytesWritten;

        /// <summary>
        /// Encodes a big number.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeBigInteger(System.Numerics.BigInteger value)
        {
            // This is big endian encoded according to the spec
            var buffer = m_buffer;
            yield return AddToChecksumIfNecessary(buffer.AsMemory(0, BufferByte(0xC6, buffer)));
            // ToByteArray gives little endian two's complement. Reversing it gives the big endian
            // order that the spec wants.
            var bytes = value.ToByteArray();
            Array.Reverse(bytes);
            foreach (var item in EncodeByteArray(bytes))
                yield return item;
        }

        /// <summary>
        /// Encodes a boolean.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeBoolean(bool value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(GetEncodingValueForBoolean(value), buffer)));
        }

        /// <summary>
        /// Encodes a single byte.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeByte(byte value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger(value, buffer)));
        }

        /// <summary>
        /// Encodes a single signed byte.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeSByte(sbyte value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger(value, buffer)));
        }

        /// <summary>
        /// Encodes a 16-bit signed integer.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeInt16(short value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger(value, buffer)));
        }

        /// <summary>
        /// Encodes a 16-bit unsigned integer.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeUInt16(ushort value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger(value, buffer)));
        }

        /// <summary>
        /// Encodes a 32-bit signed integer.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeInt32(int value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger(value, buffer)));
        }

        /// <summary>
        /// Encodes a 32-bit unsigned integer.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeUInt32(uint value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger(value, buffer)));
        }

        /// <summary>
        /// Encodes a 64-bit signed integer.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeInt64(long value)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger(value, buffer)));
        }

        /// <summary>
        /// Encodes a 64-bit unsigned integer.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeUInt64(ulong value)
        {
            var buffer = m_buffer;
            // Values above long.MaxValue wrap to negative, so they are written as negative
            // integers of the same bits.
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawPackedInteger((long)value, buffer)));
        }

        /// <summary>
        /// Encodes a string.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeString(ReadOnlyMemory<char> value)
        {
            int stringPosition = 0;
            int stringLength = value.Length;
            var buffer = m_buffer;
            var stringHeaderBuffer = m_variableLengthDataHeaderBuffer;
            var bufferLength = buffer.Length;

            // This algorithm assumes it is totally fine to write corrupt UTF8 across chunks, because it just copies bytes.
            // That means that both the decoder and whatever is going to convert the UTF-8, will need to be able to combine corrupt UTF-8 sets.
            do
            {
                // Each pass fills at most the whole work buffer, and the chunk is yielded before
                // the next pass overwrites it. Callers must consume each chunk before moving the
                // enumerator on.
                var result = ConvertStringToUTF8(value.Slice(stringPosition).Span, stringPosition, buffer, bufferLength);
                stringPosition = result.charactersEncoded;
                var bufferUsed = result.bytesUsed;

                int length;
                // Payloads of 0 to 7 bytes use a single opcode with the length built in, 0xDA to
                // 0xE1. An empty string still yields one header and an empty chunk, because the
                // loop body always runs once.
                if (bufferUsed <= 7)
                    length = BufferByte((byte)(0xDA + bufferUsed), stringHeaderBuffer);
                else if (stringPosition == stringLength)
                {
                    length = BufferByte(0xE3, stringHeaderBuffer);
                    length += BufferRawPackedInteger(bufferUsed, stringHeaderBuffer.AsSpan(length));
                }
                else
                {
                    length = BufferByte(0xE2, stringHeaderBuffer);
                    length += BufferRawPackedInteger(bufferUsed, stringHeaderBuffer.AsSpan(length));
                }

                // The header sits in its own buffer so it can be yielded while the payload still
                // fills the main buffer.
                yield return AddToChecksumIfNecessary(stringHeaderBuffer.AsMemory(0, length));
                yield return AddToChecksumIfNecessary(buffer.AsMemory(0, bufferUsed));
            }
            while (stringPosition < stringLength);
        }

        /// <summary>
        /// Encodes a symbol.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeSymbol(Symbol value)
        {
            // Encoded according to the specification:
            // > Symbols? are not required to support either namespace? or name as null. In the case where a symbol has no namespace, a tag should be associated with a string.
            var buffer = m_buffer;
            yield return AddToChecksumIfNecessary(buffer.AsMemory(0, BufferByte(0xC9, buffer)));
            foreach (var item in EncodeNamePair(value.Namespace, value.Name))
                yield return item;
        }

        /// <summary>
        /// Encodes a keyword.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeKeyword(Keyword value)
        {
            // Encoded according to the specification:
            // > Keywords? are not required to support either namespace? or name as null. In the case where a keyword has no namespace, a tag should be associated with a string.
            var buffer = m_buffer;
            yield return AddToChecksumIfNecessary(buffer.AsMemory(0, BufferByte(0xCA, buffer)));
            foreach (var item in EncodeNamePair(value.Namespace, value.Name))
                yield return item;
        }

        /// <summary>
        /// Encodes a double.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeDouble(double value)
        {
            var buffer = m_buffer;
            var result = TryBufferDouble(value, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    result.length));
        }

        /// <summary>
        /// Encodes a single.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeSingle(float value)
        {
            var buffer = m_buffer;
            var result = TryBufferSingle(value, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    result.length));
        }

        /// <summary>
        /// Encodes a null.
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeNull()
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(0xF7, buffer)));
        }

        /// <summary>
        /// Encodes a command to cause the start of defining a structure type.
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeAddStructTypeToCache()
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(0xEF, buffer)));
        }

        /// <summary>
        /// Encodes a command to reference a structure type in the cache.
        /// </summary>
        /// <param name="cacheIndex">The cache index to reference in the structure type cache.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeCachedStructTypeReference(int cacheIndex)
        {
            var buffer = m_buffer;
            // Indexes 0 to 15 fit in the opcode range 0xA0 to 0xAF. Higher indexes use 0xF0
            // followed by a packed integer.
            if (cacheIndex <= 15)
            {
                return AddToChecksumIfNecessary(
                    buffer
                    .AsMemory(
                        0,
                        BufferByte((byte)(0xA0 + cacheIndex), buffer)));
            }

            var written = BufferByte(0xF0, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    written + BufferRawPackedInteger(cacheIndex, buffer.AsSpan(written))));
        }

        /// <summary>
        /// Encodes a command to add an object to the cache.
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeAddObjectToCache()
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(0xCD, buffer)));
        }

        /// <summary>
        /// Encodes a reference to an object in the cache.
        /// </summary>
        /// <param name="cacheIndex">The cache index to reference in the object cache.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeCachedObjectReference(int cacheIndex)
        {
            var buffer = m_buffer;
            // Indexes 0 to 31 use 0x80 to 0x9F. Higher indexes use 0xCC followed by a packed
            // integer.
            if (cacheIndex <= 31)
            {
                return AddToChecksumIfNecessary(
                    buffer
                    .AsMemory(
                        0,
                        BufferByte((byte)(0x80 + cacheIndex), buffer)));
            }

            var written = BufferByte(0xCC, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    written + BufferRawPackedInteger(cacheIndex, buffer.AsSpan(written))));
        }

        /// <summary>
        /// Encodes the beginning of a dictionary.
        /// Consists of a start collection indicators, with the key and value pairs counting as 2 for a total length.
        /// </summary>
        /// <param name="keyValuePairCount">The count of the key value pairs that follow this header.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeDictionaryBegin(int keyValuePairCount)
        {
            var buffer = m_buffer;
            // A dictionary is written as 0xC0 followed by a list header, so its contents are keys
            // and values interleaved.
            var written = BufferByte(0xC0, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    written + BufferRawStartList(checked(keyValuePairCount * 2), buffer.AsSpan(written))));
        }

        /// <summary>
        /// Encodes the beginning of a list.
        /// </summary>
        /// <param name="elementCount">The element count.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeListBegin(int elementCount)
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferRawStartList(elementCount, buffer)));
        }

        /// <summary>
        /// Encodes the beginning of an open list (i.e. unknown count).
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeOpenListBegin()
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(0xEE, buffer)));
        }

        /// <summary>
        /// Encodes the beginning of a closed list.
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeClosedListBegin()
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(0xED, buffer)));
        }

        /// <summary>
        /// Encodes the ending of an open or closed list.
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeOpenOrClosedListEnd()
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(0xFD, buffer)));
        }

        /// <summary>
        /// Encodes the beginning of a set.
        /// </summary>
        /// <param name="elementCount">The element count.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeSetBegin(int elementCount)
        {
            var buffer = m_buffer;
            // A set is written as 0xC1 followed by a list header.
            var written = BufferByte(0xC1, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    written + BufferRawStartList(elementCount, buffer.AsSpan(written))));
        }

        /// <summary>
        /// Encodes a guid.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public unsafe ReadOnlyMemory<byte> EncodeGuid(Guid value)
        {
            // This reads the Guid's in-memory layout: a 32-bit field, two 16-bit fields, then 8
            // raw bytes. The first three are read as native integers, so the little endian memory
            // order is flipped to big endian.
            var pValue = (byte*)&value;
            var p32 = (uint*)pValue;
            var p16 = (ushort*)(pValue + 4);
            var lower = new Span<byte>(pValue + 8, 8);
            var buffer = m_buffer;

            // The first 32-bit and the two 16-bit parts are written big endian, the last 8 bytes as they are.
            buffer[0] = 0xC3;
            buffer[1] = (byte)(*p32 >> 24);
            buffer[2] = (byte)(*p32 >> 16);
            buffer[3] = (byte)(*p32 >> 8);
            buffer[4] = (byte)(*p32);

            var p16val = *p16;
            buffer[5] = (byte)(p16val >> 8);
            buffer[6] = (byte)p16val;

            var p16val2 = *(p16 + 1);
            buffer[7] = (byte)(p16val2 >> 8);
            buffer[8] = (byte)(p16val2);

            lower.CopyTo(buffer.AsSpan(9));

            // An opcode plus 16 bytes is 17, which equals MinimumBufferLengthInBytes.
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    MinimumBufferLengthInBytes));
        }

        /// <summary>
        /// Encodes a date time.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeDateTime(DateTime value)
        {
            // Only UTC is accepted. Local and Unspecified values would otherwise be offset
            // silently.
            if (value.Kind != DateTimeKind.Utc)
                throw new ArgumentException("Must be in UTC", nameof(value));

            // 1 tick is 100 ns, so dividing by 10000 gives milliseconds since 0001-01-01.
            // Subtracting 62135596800000 ms, which is 719162 days, moves the base to the Unix
            // epoch, so times before it are negative.
            var ms = value.Ticks / 10000 - 62135596800000; // https://stackoverflow.com/questions/5765074/net-ticks-to-javascript-ticks
            var buffer = m_buffer;
            var written = BufferByte(0xC8, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    written + BufferRawPackedInteger(ms, buffer.AsSpan(written))));
        }

        /// <summary>
        /// Encodes a URI
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeUri(ReadOnlyMemory<char> value)
        {
            // This is an extension type https://github.com/Datomic/fressian/wiki/Extensions#tag-uri--fixnum-int-string-uri
            var buffer = m_buffer;
            yield return AddToChecksumIfNecessary(buffer.AsMemory(0, BufferByte(0xC5, buffer)));

            foreach (var item in EncodeString(value))
                yield return item;
        }

        /// <summary>
        /// Encodes a regular expression pattern.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeRegex(ReadOnlyMemory<char> value)
        {
            // https://github.com/Datomic/fressian/wiki/Extensions#tag-r--string
            var buffer = m_buffer;
            yield return AddToChecksumIfNecessary(buffer.AsMemory(0, BufferByte(0xC4, buffer)));
            foreach (var item in EncodeString(value))
                yield return item;
        }

        /// <summary>
        /// Encodes a byte array.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeByteArray(ReadOnlyMemory<byte> bytes)
        {
            var headerBuffer = m_variableLengthDataHeaderBuffer;
            var buffer = m_buffer;
            var count = bytes.Length;
            // Arrays of 0 to 7 bytes use 0xD0 plus the count. Longer ones always use the chunked
            // form, even if they fit in one chunk.
            if (count <= 7)
            {
                yield return AddToChecksumIfNecessary(
                    headerBuffer
                    .AsMemory(
                        0,
                        BufferByte((byte)(0xD0 + count), headerBuffer)));

                bytes.CopyTo(buffer);

                yield return AddToChecksumIfNecessary(
                    buffer
                    .AsMemory(
                    0,
                    count));
            }
            else
            {
                var bufferSize = m_buffer.Length;
                // Strictly greater, so a remainder exactly the size of the buffer is sent as the
                // final chunk and never as an empty one.
                while (bytes.Length > bufferSize)
                {
                    // 0xD8 marks a chunk that more chunks follow, and 0xD9 marks the last. Every
                    // full chunk is exactly the length of the buffer.
                    var written = BufferByte(0xD8, headerBuffer);
                    yield return AddToChecksumIfNecessary(
                        headerBuffer
                        .AsMemory(
                            0,
                            written + BufferRawPackedInteger(bufferSize, headerBuffer.AsSpan(written))));

                    bytes.Slice(0, bufferSize).CopyTo(buffer);
                    // The whole buffer is yielded here because the chunk has just filled all of
                    // it.
                    yield return AddToChecksumIfNecessary(buffer.AsMemory());
                    bytes = bytes.Slice(bufferSize);
                }

                count = bytes.Length;
                var bufferUsed = BufferByte(0xD9, headerBuffer);
                yield return AddToChecksumIfNecessary(
                    headerBuffer
                    .AsMemory(
                        0,
                        bufferUsed + BufferRawPackedInteger(count, headerBuffer.AsSpan(bufferUsed))));

                bytes.CopyTo(buffer);
                yield return AddToChecksumIfNecessary(
                    buffer
                    .AsMemory(
                        0,
                        count));
            }
        }

        /// <summary>
        /// Encodes an array of signed 32 bit integers.
        /// </summary>
        /// <param name="int32s">The int32s.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeInt32Array(ReadOnlyMemory<Int32> int32s)
        {
            // Cheese the specification by making it big endian. And just whack in INT-PACKED-X codes to save space.
            // https://github.com/Datomic/fressian/wiki/Extensions#tag-int--fixnum-int
            var count = int32s.Length;
            var buffer = m_buffer;
            // The header and the count share the main buffer, and it is yielded before any element
            // overwrites it.
            var bufferUsed = BufferByte(0xB3, buffer);
            yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed + BufferRawPackedInteger(count, buffer.AsSpan(bufferUsed))));

            // The count header went out first, and the elements follow in as many chunks as the
            // buffer needs. A packed integer that does not fit ends the chunk and is retried in
            // the next one.
            var loop = 0;
            while (loop < count)
            {
                // An element is never split across chunks, so a chunk may end before the buffer is
                // full. MinimumBufferLengthInBytes covers the widest 9 byte element, so each pass
                // makes progress.
                var result = BufferInt32s(int32s.Span, count, buffer, loop);
                bufferUsed = result.bufferLength;
                loop = result.index;

                yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed));
            }
        }

        /// <summary>
        /// Encodes an array of signed 64 bit integers.
        /// </summary>
        /// <param name="int64s">The int64s.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeInt64Array(ReadOnlyMemory<Int64> int64s)
        {
            // Cheese the specification by making it big endian. And just whack in INT-PACKED-X codes to save space.
            // https://github.com/Datomic/fressian/wiki/Extensions#tag-int--fixnum-int
            var count = int64s.Length;
            var buffer = m_buffer;
            var bufferUsed = BufferByte(0xB0, buffer);
            yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed + BufferRawPackedInteger(count, buffer.AsSpan(bufferUsed))));

            var loop = 0;
            while (loop < count)
            {
                var result = BufferInt64s(int64s.Span, count, buffer, loop);
                bufferUsed = result.bufferLength;
                loop = result.index;

                yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed));
            }
        }

        /// <summary>
        /// Encodes an array of doubles.
        /// </summary>
        /// <param name="doubles">The doubles.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeDoubleArray(ReadOnlyMemory<Double> doubles)
        {
            var count = doubles.Length;
            var buffer = m_buffer;
            var bufferUsed = BufferByte(0xB1, buffer);
            yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed + BufferRawPackedInteger(count, buffer.AsSpan(bufferUsed))));

            var loop = 0;
            while (loop < count)
            {
                var result = BufferDoubles(doubles.Span, count, buffer, loop);
                bufferUsed = result.bufferLength;
                loop = result.index;

                yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed));
            }
        }

        /// <summary>
        /// Encodes an array of 32-bit singles.
        /// </summary>
        /// <param name="singles">The singles.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeSingleArray(ReadOnlyMemory<Single> singles)
        {
            var count = singles.Length;
            var buffer = m_buffer;
            var bufferUsed = BufferByte(0xB4, buffer);
            yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed + BufferRawPackedInteger(count, buffer.AsSpan(bufferUsed))));

            var loop = 0;
            while (loop < count)
            {
                var result = BufferSingles(singles.Span, count, buffer, loop);
                bufferUsed = result.bufferLength;
                loop = result.index;

                yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed));
            }
        }


        /// <summary>
        /// Encodes an array of booleans
        /// </summary>
        /// <param name="booleans">The booleans.</param>
        /// <returns>The encoded data.</returns>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeBooleanArray(ReadOnlyMemory<Boolean> booleans)
        {
            var count = booleans.Length;
            var buffer = m_buffer;
            var bufferUsed = BufferByte(0xB2, buffer);
            yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed + BufferRawPackedInteger(count, buffer.AsSpan(bufferUsed))));

            var bufferLength = buffer.Length;
            // Each boolean takes one byte, so a chunk holds at most the length of the buffer.
            while (booleans.Length > 0)
            {
                bufferUsed = BufferBooleans(booleans.Span, buffer, bufferLength);
                yield return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed));

                // The slice advances by the number of elements written, which equals the number of
                // bytes written.
                booleans = booleans.Slice(bufferUsed);
            }
        }

        /// <summary>
        /// Encodes a begin of object array header.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns>The encoded data for the start of the object array.</returns>
        public ReadOnlyMemory<byte> EncodeObjectArrayBegin(int count)
        {
            var buffer = m_buffer;
            var bufferUsed = BufferByte(0xB5, buffer);
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    bufferUsed + BufferRawPackedInteger(count, buffer.AsSpan(bufferUsed))));
        }

        /// <summary>
        /// Encodes a reset of all caches.
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeResetCaches()
        {
            var buffer = m_buffer;
            return AddToChecksumIfNecessary(
                buffer
                .AsMemory(
                    0,
                    BufferByte(0xFE, buffer)));
        }

        /// <summary>
        /// Encodes the footer. Only allowed when <see cref="m_calculateChecksum"/> is true, otherwise an exception is thrown.
        /// The footer consists of the footer code, the bytes written as an unsigned 32-bit int and the checksum.
        /// Afterwards the checksum and byte count are reset for the next set of data.
        /// </summary>
        /// <returns>The encoded data.</returns>
        public ReadOnlyMemory<byte> EncodeFooter()
        {
            if (!m_calculateChecksum)
                throw new InvalidOperationException("Cannot encode a footer when the CalculateChecksum option is set to false (the default).");

            var bytesWritten = m_bytesWritten;
            var buffer = m_buffer;
            // The footer code is written first so that the checksum below covers the footer's code
            // and length bytes as well as the data.
            var headerStart = BufferRawInt32(0xCFCFCFCF, buffer);
            // checked throws OverflowException once more than uint.MaxValue bytes have been
            // written since the last reset.
            var lengthSet = headerStart + BufferRawInt32(checked((uint)bytesWritten), buffer.AsSpan(headerStart));
            // The footer bytes are added to the checksum themselves.
            // Adler32.Functions.AddToChecksum is started from 0 in this class, not from Adler-32's
            // usual 1.
            var checksumSet = lengthSet + BufferRawInt32(Adler32.Functions.AddToChecksum(m_checksum, buffer.AsSpan(0, lengthSet)), buffer.AsSpan(lengthSet));

            // Reset variables for next use
            m_checksum = 0;
            m_bytesWritten = 0;

            // The footer is not passed through AddToChecksumIfNecessary, so it never counts toward
            // the next set of data.
            return buffer.AsMemory(0, checksumSet);
        }

        #endregion
    }
}
