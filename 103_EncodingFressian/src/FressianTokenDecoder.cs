/*
 * Decodes a Fressian token stream that arrives as a sequence of byte chunks from an async
 * enumerator. TryDecodeNextTokenAsync consumes one code byte. For a scalar it reads the whole
 * value into the last-token fields, which the Get accessors then return. For a string, byte array
 * or typed array it reads only the header and records in m_remainingPayload how much content
 * follows, and the caller must drain that content with the matching chunk method before asking for
 * the next token. Every byte passes through EnsureByteAsync and TakeByte or a bulk copy, which
 * advance m_offset and feed a running checksum that each footer token checks. AssignSource must
 * come first, and ClearForReuse lets one instance serve later sources.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Immutable2;

namespace Fressian
{
    /// <summary>
    /// Reads the tokens that <see cref="FressianTokenEncoder"/> writes from a source of byte chunks.
    /// Scalars (integers, floating point numbers, booleans, null, big integers, instants and
    /// UUIDs) are read whole by <see cref="TryDecodeNextTokenAsync"/> and then read back with the
    /// Get accessors. Strings, byte arrays and the typed arrays only have their header read; their
    /// contents are read with the TryDecodeNext...ChunkAsync methods. Collection, cache and struct
    /// headers give their count or index through <see cref="GetElementCount"/> and
    /// <see cref="GetInt32"/>.
    /// </summary>
    public sealed class FressianTokenDecoder<TSource> : IFressianTokenDecoder<TSource>
        where TSource : IAsyncEnumerator<ReadOnlyMemory<byte>>
    {
        /// <summary>
        /// When false, no checksum is accumulated, and a footer's length and checksum fields are
        /// read but not compared.
        /// </summary>
        private readonly bool m_validateFooterChecksums;
        /// <summary>
        /// The limit applies to the total bytes of one big integer across all of its chunks.
        /// </summary>
        private readonly int m_maximumBigIntegerByteArrayLength;

        private TSource m_source;
        /// <summary>
        /// Without a source, TryFillChunkAsync reports end of data instead of calling MoveNextAsync
        /// on a default TSource.
        /// </summary>
        private bool m_hasSource;
        private ReadOnlyMemory<byte> m_chunk;
        /// <summary>
        /// Index of the next unread byte in m_chunk. m_offset counts every byte consumed since
        /// AssignSource, across chunks.
        /// </summary>
        private int m_chunkPosition;
        private long m_offset;

        // Checksum of the bytes read since the last footer; bytes of the current chunk from
        // m_checksumStart on are added when the chunk is left or a footer is checked.
        private uint m_checksum;
        /// <summary>
        /// Bytes of m_chunk before this index are already in m_checksum. It returns to 0 with each
        /// new chunk.
        /// </summary>
        private int m_checksumStart;
        /// <summary>
        /// m_offset just after the previous footer, or 0. The next footer's length field is
        /// measured from here.
        /// </summary>
        private long m_offsetAtLastFooter;

        // Value of the last token.
        private long m_integer;
        private double m_double;
        private float m_single;
        private bool m_boolean;
        private BigInteger m_bigInteger;
        private DateTime m_dateTime;
        private Guid m_guid;
        /// <summary>
        /// Boxed value of the last integer, boolean, null, floating point, date, Guid or big
        /// integer token. Other tokens leave it unchanged, so it can still hold an earlier token's
        /// value.
        /// </summary>
        private object m_reference;
        /// <summary>
        /// Depending on the token, this is an entry count, an array element count, or the byte
        /// length of a byte array or string chunk.
        /// </summary>
        private int m_elementCount;

        // Contents still to be read for the current string, byte array or typed array token.
        private long m_remainingPayload;
        /// <summary>
        /// True after a non-final string chunk, so the next chunk keeps any half-decoded character.
        /// </summary>
        private bool m_stringContinues;

        // A character whose UTF-8 bytes are split across chunks or calls.
        private int m_pendingCodePoint;
        /// <summary>
        /// The number of UTF-8 continuation bytes still expected for m_pendingCodePoint. Zero means
        /// the decoder is at a character boundary.
        /// </summary>
        private int m_pendingContinuationBytes;
        /// <summary>
        /// A low surrogate that did not fit in the caller's buffer. '\0' means none is pending, and
        /// a pending one is written first on the next call.
        /// </summary>
        private char m_pendingLowSurrogate;

        public FressianTokenDecoder(IImmutableDictionary options)
        {
            // Checksum validation defaults to on, and the big integer limit defaults to
            // FressianDecoder.DefaultMaximumByteArrayLength.
            m_validateFooterChecksums = Fields.ValidateFooterChecksums.Get(options, true);
            m_maximumBigIntegerByteArrayLength = Fields.MaximumBigIntegerByteArrayLength.Get(options, FressianDecoder.DefaultMaximumByteArrayLength);
        }

        public void AssignSource(TSource source)
        {
            // Clearing first drops any chunk, offset, checksum and pending string state left from
            // an earlier source.
            ClearForReuse();
            m_source = source;
            m_hasSource = true;
        }

        public void ClearForReuse()
        {
            // The old source is only dropped, not disposed or advanced.
            m_source = default;
            m_hasSource = false;
            m_chunk = default;
            m_chunkPosition = 0;
            m_offset = 0;
            m_checksum = 0;
            m_checksumStart = 0;
            m_offsetAtLastFooter = 0;
            m_remainingPayload = 0;
            m_stringContinues = false;
            m_pendingContinuationBytes = 0;
            m_pendingLowSurrogate = '\0';
            m_reference = null;
            m_elementCount = 0;
        }

        // ----- Reading bytes

        private void AddConsumedBytesToChecksum()
        {
            // Only bytes between m_checksumStart and m_chunkPosition are added, so each byte
            // enters the sum once. The start still moves when validation is off.
            if (m_validateFooterChecksums && m_chunkPosition > m_checksumStart)
            {
                m_checksum = Adler32.Functions.AddToChecksum(m_checksum, m_chunk.Span.Slice(m_checksumStart, m_chunkPosition - m_checksumStart));
            }
            m_checksumStart = m_chunkPosition;
        }

        private async ValueTask<bool> TryFillChunkAsync()
        {
            // This is a loop because the source may yield empty chunks. It keeps moving until a
            // chunk has bytes or the source ends.
            while (m_chunkPosition >= m_chunk.Length)
            {
                // The chunk is only valid until the next MoveNextAsync, so its bytes go into the
                // checksum first.
                AddConsumedBytesToChecksum();
                if (!m_hasSource || !await m_source.MoveNextAsync().ConfigureAwait(false))
                {
                    // Clearing the chunk makes every later EnsureByteAsync come back here and
                    // report false again.
                    m_chunk = default;
                    m_chunkPosition = 0;
                    m_checksumStart = 0;
                    return false;
                }
                m_chunk = m_source.Current;
                m_chunkPosition = 0;
                m_checksumStart = 0;
            }
            return true;
        }

        private ValueTask<bool> EnsureByteAsync()
            => m_chunkPosition < m_chunk.Length ? new ValueTask<bool>(true) : TryFillChunkAsync();

        /// <summary>
        /// The caller must have seen EnsureByteAsync return true, because this method reads the
        /// span directly.
        /// </summary>
        private byte TakeByte()
        {
            ++m_offset;
            return m_chunk.Span[m_chunkPosition++];
        }

        /// <summary>
        /// Reads count bytes (at most 16) into a big endian unsigned value; false at the end of the data.
        /// </summary>
        private async ValueTask<(bool, ulong)> TryReadRawBigEndianAsync(int count)
        {
            // Bytes are shifted in high first. Example: count 3 with 0x01 0x02 0x03 gives
            // 0x010203.
            ulong value = 0;
            for (int i = 0; i < count; ++i)
            {
                if (!await EnsureByteAsync().ConfigureAwait(false))
                {
                    return (false, 0);
                }
                value = (value << 8) | TakeByte();
            }
            return (true, value);
        }

        private async ValueTask<bool> TryReadRawBytesAsync(byte[] destination, int index, int count)
        {
            while (count > 0)
            {
                if (!await EnsureByteAsync().ConfigureAwait(false))
                {
                    return false;
                }
                // Each pass copies what the current chunk holds, so a destination spanning three
                // chunks takes three passes.
                int available = Math.Min(count, m_chunk.Length - m_chunkPosition);
                m_chunk.Span.Slice(m_chunkPosition, available).CopyTo(destination.AsSpan(index, available));
                m_chunkPosition += available;
                m_offset += available;
                index += available;
                count -= available;
            }
            return true;
        }

        /// <summary>
        /// Codes 0x00-0x7F, 0xF8 and 0xFF start an integer. Every other code belongs to some other
        /// token.
        /// </summary>
        private static bool IsPackedIntegerCode(byte code) => code <= 0x7F || code == 0xF8 || code == 0xFF;

        /// <summary>
        /// Reads the bytes that follow an integer code: 0x00-0x3F are 0 to 63 and 0xFF is -1; 0x40-0x7F
        /// carry the top bits of a 2 to 7 byte value, centred on 0x50, 0x68, 0x72, 0x76, 0x7A and
        /// 0x7E; 0xF8 is followed by all 8 bytes.
        /// </summary>
        private async ValueTask<(bool, long)> TryReadPackedIntegerAfterCodeAsync(byte code)
        {
            if (code <= 0x3F)
            {
                return (true, code);
            }
            if (code == 0xFF)
            {
                return (true, -1);
            }

            int centre;
            int byteCount;
            if (code <= 0x5F) { centre = 0x50; byteCount = 1; }
            else if (code <= 0x6F) { centre = 0x68; byteCount = 2; }
            else if (code <= 0x73) { centre = 0x72; byteCount = 3; }
            else if (code <= 0x77) { centre = 0x76; byteCount = 4; }
            else if (code <= 0x7B) { centre = 0x7A; byteCount = 5; }
            else if (code <= 0x7F) { centre = 0x7E; byteCount = 6; }
            else
            {
                // 0xF8: the whole value follows.
                var (read, raw) = await TryReadRawBigEndianAsync(8).ConfigureAwait(false);
                // The eight bytes are reinterpreted as signed, so all 0xFF bytes read as -1.
                return (read, unchecked((long)raw));
            }

            var (ok, low) = await TryReadRawBigEndianAsync(byteCount).ConfigureAwait(false);
            // Codes below the centre give a negative difference, and the shift keeps the sign.
            // Example: 0x51 then 0x02 gives (1 << 8) | 2 = 258, while 0x4F then 0x00 gives (-1 <<
            // 8) | 0 = -256.
            return (ok, ((long)(code - centre) << (8 * byteCount)) | (long)low);
        }

        private async ValueTask<(DecodeResult, long)> TryReadPackedIntegerAsync()
        {
            if (!await EnsureByteAsync().ConfigureAwait(false))
            {
                return (DecodeResult.UnexpectedEndOfDataFound, 0);
            }
            byte code = TakeByte();
            // The code byte is already consumed, so after WrongTokenType the position is past it.
            if (!IsPackedIntegerCode(code))
            {
                return (DecodeResult.WrongTokenType, 0);
            }
            var (ok, value) = await TryReadPackedIntegerAfterCodeAsync(code).ConfigureAwait(false);
            // When the trailing bytes run out, the value returned with UnexpectedEndOfDataFound
            // carries no meaning.
            return (ok ? DecodeResult.Succeeded : DecodeResult.UnexpectedEndOfDataFound, value);
        }

        /// <summary>
        /// A list header: 0xE4-0xEB hold a count of 0 to 7, 0xEC is followed by a packed count.
        /// </summary>
        private async ValueTask<(DecodeResult, int)> TryReadListHeaderCountAsync()
        {
            if (!await EnsureByteAsync().ConfigureAwait(false))
            {
                return (DecodeResult.UnexpectedEndOfDataFound, 0);
            }
            byte code = TakeByte();
            if (code >= 0xE4 && code <= 0xEB)
            {
                // 0xE4 gives 0 and 0xEB gives 7.
                return (DecodeResult.Succeeded, code - 0xE4);
            }
            if (code == 0xEC)
            {
                var (r, count) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                return (r, (int)count);
            }
            return (DecodeResult.WrongTokenType, 0);
        }

        // ----- Tokens

        public async ValueTask<(DecodeResult, TokenType)> TryDecodeNextTokenAsync()
        {
            // Running out at a token boundary is the normal EndOfDataFound. Running out inside a
            // token gives UnexpectedEndOfDataFound instead.
            if (!await EnsureByteAsync().ConfigureAwait(false))
            {
                return (DecodeResult.EndOfDataFound, TokenType.None);
            }

            byte code = TakeByte();
            DecodeResult r;

            if (IsPackedIntegerCode(code))
            {
                var (ok, value) = await TryReadPackedIntegerAfterCodeAsync(code).ConfigureAwait(false);
                if (!ok)
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
                }
                m_integer = value;
                // Every integer token boxes as a long, whatever its encoded size.
                m_reference = value;
                return (DecodeResult.Succeeded, TokenType.Integer);
            }
            if (code >= 0x80 && code <= 0x9F)
            {
                // Codes 0x80-0x9F carry object cache indexes 0 to 31, and 0xA0-0xAF below carry
                // struct type indexes 0 to 15. GetInt32 returns the index.
                m_integer = code - 0x80;
                return (DecodeResult.Succeeded, TokenType.CachedObjectReference);
            }
            if (code >= 0xA0 && code <= 0xAF)
            {
                m_integer = code - 0xA0;
                return (DecodeResult.Succeeded, TokenType.CachedStructTypeReference);
            }
            if (code >= 0xD0 && code <= 0xD7)
            {
                // Codes 0xD0-0xD7 are byte arrays whose length, 0 to 7, sits in the code itself.
                return StartPayload(code - 0xD0, TokenType.ByteArray);
            }
            if (code >= 0xDA && code <= 0xE1)
            {
                // Codes 0xDA-0xE1 are complete strings of 0 to 7 UTF-8 bytes.
                return StartString(code - 0xDA, true);
            }
            if (code >= 0xE4 && code <= 0xEB)
            {
                m_elementCount = code - 0xE4;
                return (DecodeResult.Succeeded, TokenType.ListBegin);
            }

            switch (code)
            {
                // Each typed array code is followed by a packed element count, and 0xB5 maps to
                // ObjectArray.
                case 0xB0:
                case 0xB1:
                case 0xB2:
                case 0xB3:
                case 0xB4:
                case 0xB5:
                {
                    long count;
                    (r, count) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, TokenType.None);
                    }
                    var tokenType = code switch
                    {
                        0xB0 => TokenType.Int64Array,
                        0xB1 => TokenType.DoubleArray,
                        0xB2 => TokenType.BooleanArray,
                        0xB3 => TokenType.Int32Array,
                        0xB4 => TokenType.SingleArray,
                        _ => TokenType.ObjectArray,
                    };
                    // The count becomes both m_elementCount and the number of elements the
                    // matching chunk method will read.
                    return StartPayload((int)count, tokenType);
                }
                case 0xC0:
                case 0xC1:
                {
                    (r, m_elementCount) = await TryReadListHeaderCountAsync().ConfigureAwait(false);
                    // After 0xC0 (dictionary) or 0xC1 (set) comes a list header, either short or
                    // packed, whose count goes to m_elementCount.
                    return (r, r == DecodeResult.Succeeded ? (code == 0xC0 ? TokenType.DictionaryBegin : TokenType.SetBegin) : TokenType.None);
                }
                case 0xC3:
                    return await TryDecodeGuidAsync().ConfigureAwait(false);
                case 0xC4:
                    // For these codes only the code byte is consumed, and anything else belonging
                    // to the value is left for later calls.
                    return (DecodeResult.Succeeded, TokenType.Regex);
                case 0xC5:
                    return (DecodeResult.Succeeded, TokenType.Uri);
                case 0xC6:
                    return await TryDecodeBigIntegerAsync().ConfigureAwait(false);
                case 0xC8:
                {
                    // The packed value plus the constant, times 10000 ticks per millisecond, gives
                    // the DateTime's ticks.
                    long milliseconds;
                    (r, milliseconds) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, TokenType.None);
                    }
                    // Milliseconds from 1970-01-01 UTC, as EncodeDateTime writes them.
                    m_dateTime = new DateTime((milliseconds + Constants.MillisecondsOnJanuary1st1970UTC) * 10000, DateTimeKind.Utc);
                    m_reference = m_dateTime;
                    return (DecodeResult.Succeeded, TokenType.DateTime);
                }
                case 0xC9:
                    return (DecodeResult.Succeeded, TokenType.Symbol);
                case 0xCA:
                    return (DecodeResult.Succeeded, TokenType.Keyword);
                case 0xCC:
                case 0xF0:
                {
                    // 0xCC carries a packed object cache index and 0xF0 a packed struct type
                    // index. m_integer is set even when the read fails.
                    long index;
                    (r, index) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                    m_integer = index;
                    return (r, r == DecodeResult.Succeeded ? (code == 0xCC ? TokenType.CachedObjectReference : TokenType.CachedStructTypeReference) : TokenType.None);
                }
                case 0xCD:
                    return (DecodeResult.Succeeded, TokenType.CacheObject);
                case 0xCF:
                    return await TryDecodeFooterAsync().ConfigureAwait(false);
                case 0xD8:
                case 0xD9:
                {
                    // Both codes take a packed length: 0xD8 is a non-final byte chunk and 0xD9 a
                    // complete byte array.
                    long length;
                    (r, length) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, TokenType.None);
                    }
                    return StartPayload((int)length, code == 0xD8 ? TokenType.ByteArrayChunk : TokenType.ByteArray);
                }
                case 0xE2:
                case 0xE3:
                {
                    long length;
                    (r, length) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, TokenType.None);
                    }
                    // 0xE2 is a non-final string chunk and 0xE3 the final or only one.
                    return StartString(length, code == 0xE3);
                }
                case 0xEC:
                {
                    long count;
                    (r, count) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                    m_elementCount = (int)count;
                    return (r, r == DecodeResult.Succeeded ? TokenType.ListBegin : TokenType.None);
                }
                case 0xED:
                    // These list starts carry no count, so m_elementCount keeps its previous
                    // value.
                    return (DecodeResult.Succeeded, TokenType.ClosedListBegin);
                case 0xEE:
                    return (DecodeResult.Succeeded, TokenType.OpenListBegin);
                case 0xEF:
                    return (DecodeResult.Succeeded, TokenType.CacheStructType);
                case 0xF5:
                case 0xF6:
                    // 0xF5 is true and 0xF6 is false.
                    m_boolean = code == 0xF5;
                    m_reference = m_boolean;
                    return (DecodeResult.Succeeded, TokenType.Boolean);
                case 0xF7:
                    m_reference = null;
                    return (DecodeResult.Succeeded, TokenType.Null);
                case 0xF9:
                {
                    // Four big endian bytes hold the IEEE bits of the float.
                    var (ok, bits) = await TryReadRawBigEndianAsync(4).ConfigureAwait(false);
                    if (!ok)
                    {
                        return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
                    }
                    m_single = Int32BitsToSingle(unchecked((int)(uint)bits));
                    m_reference = m_single;
                    return (DecodeResult.Succeeded, TokenType.Single);
                }
                case 0xFA:
                case 0xFB:
                case 0xFC:
                {
                    // 0xFA is followed by eight bytes, while 0xFB and 0xFC stand for 0.0 and 1.0
                    // with nothing after them.
                    var (ok, value) = await TryReadDoubleAfterCodeAsync(code).ConfigureAwait(false);
                    if (!ok)
                    {
                        return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
                    }
                    m_double = value;
                    m_reference = value;
                    return (DecodeResult.Succeeded, TokenType.Double);
                }
                case 0xFD:
                    return (DecodeResult.Succeeded, TokenType.ListEnd);
                case 0xFE:
                    return (DecodeResult.Succeeded, TokenType.ResetCaches);
            }

            // The remaining codes, 0xB6-0xBF, 0xC2, 0xC7, 0xCB, 0xCE and 0xF1-0xF4, end here after
            // their byte has been consumed.
            return (DecodeResult.WrongTokenType, TokenType.None);
        }

        private (DecodeResult, TokenType) StartPayload(int count, TokenType tokenType)
        {
            m_elementCount = count;
            // For typed arrays this counts elements, and for byte arrays it counts bytes.
            m_remainingPayload = count;
            return (DecodeResult.Succeeded, tokenType);
        }

        private (DecodeResult, TokenType) StartString(long byteLength, bool isFinalChunk)
        {
            // The chunks of one string share the decoding state, because a character may be
            // split across two chunks.
            if (!m_stringContinues)
            {
                m_pendingContinuationBytes = 0;
                m_pendingLowSurrogate = '\0';
            }
            m_remainingPayload = byteLength;
            m_stringContinues = !isFinalChunk;
            // For strings the element count is the UTF-8 byte length, not the character count.
            m_elementCount = (int)byteLength;
            return (DecodeResult.Succeeded, isFinalChunk ? TokenType.String : TokenType.StringChunk);
        }

        /// <summary>
        /// The bits are reinterpreted, not converted: 0x3F800000 gives 1.0f.
        /// </summary>
        private static unsafe float Int32BitsToSingle(int value) => *(float*)&value;

        private async ValueTask<(bool, double)> TryReadDoubleAfterCodeAsync(byte code)
        {
            if (code == 0xFB)
            {
                return (true, 0.0);
            }
            if (code == 0xFC)
            {
                return (true, 1.0);
            }
            var (ok, bits) = await TryReadRawBigEndianAsync(8).ConfigureAwait(false);
            // The bits are reinterpreted, so 0x3FF0000000000000 gives 1.0.
            return (ok, BitConverter.Int64BitsToDouble(unchecked((long)bits)));
        }

        private async ValueTask<(DecodeResult, TokenType)> TryDecodeGuidAsync()
        {
            var bytes = new byte[16];
            if (!await TryReadRawBytesAsync(bytes, 0, 16).ConfigureAwait(false))
            {
                return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
            }
            // The first 32-bit part and the two 16-bit parts are big endian, the last 8 bytes as
            // they are (see EncodeGuid).
            int a = (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
            // Casting to short keeps the 16 bits, so 0xFF 0xFF becomes -1, as the Guid constructor
            // expects. Example: bytes 00 11 22 33 make a = 0x00112233.
            short b = (short)((bytes[4] << 8) | bytes[5]);
            short c = (short)((bytes[6] << 8) | bytes[7]);
            m_guid = new Guid(a, b, c, bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
            m_reference = m_guid;
            return (DecodeResult.Succeeded, TokenType.Guid);
        }

        /// <summary>
        /// A big integer is its big endian two's complement bytes, written as a byte array that may
        /// come in chunks.
        /// </summary>
        private async ValueTask<(DecodeResult, TokenType)> TryDecodeBigIntegerAsync()
        {
            // Chunks are collected into this list until a final chunk arrives.
            var bytes = new List<byte>();
            while (true)
            {
                if (!await EnsureByteAsync().ConfigureAwait(false))
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
                }
                byte code = TakeByte();
                long length;
                bool isFinal = true;
                // 0xD0-0xD7 is a short final array, 0xD8 a non-final chunk and 0xD9 a final one,
                // and the last two take packed lengths.
                if (code >= 0xD0 && code <= 0xD7)
                {
                    length = code - 0xD0;
                }
                else if (code == 0xD8 || code == 0xD9)
                {
                    DecodeResult r;
                    (r, length) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, TokenType.None);
                    }
                    isFinal = code == 0xD9;
                }
                else
                {
                    return (DecodeResult.WrongTokenType, TokenType.None);
                }

                // Bytes from earlier chunks count toward the limit, which is checked before the
                // new part is allocated.
                if (bytes.Count + length > m_maximumBigIntegerByteArrayLength)
                {
                    return (DecodeResult.ExceededMaximumElementCount, TokenType.None);
                }
                var part = new byte[length];
                if (!await TryReadRawBytesAsync(part, 0, part.Length).ConfigureAwait(false))
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
                }
                bytes.AddRange(part);

                if (isFinal)
                {
                    break;
                }
            }

            var littleEndian = bytes.ToArray();
            // BigInteger's byte array constructor takes little endian two's complement, so the
            // order is reversed. Example: big endian FF 00 becomes 00 FF, which is -256, and no
            // bytes at all gives zero.
            Array.Reverse(littleEndian);
            m_bigInteger = new BigInteger(littleEndian);
            m_reference = m_bigInteger;
            return (DecodeResult.Succeeded, TokenType.BigInteger);
        }

        /// <summary>
        /// The footer is 0xCFCFCFCF, the number of bytes since the previous footer (or the start)
        /// and the checksum of those bytes and the first eight footer bytes.
        /// </summary>
        private async ValueTask<(DecodeResult, TokenType)> TryDecodeFooterAsync()
        {
            // m_offset already includes the 0xCF code byte, hence the minus 1. Example: 20 data
            // bytes then a footer gives 21 - 1 - 0 = 20.
            long dataLength = m_offset - 1 - m_offsetAtLastFooter;

            // Only three magic bytes are read here, because the first 0xCF was the token code.
            var (ok, magic) = await TryReadRawBigEndianAsync(3).ConfigureAwait(false);
            if (!ok)
            {
                return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
            }
            if (magic != 0xCFCFCF)
            {
                return (DecodeResult.IncorrectFooterMagicValue, TokenType.None);
            }

            ulong length;
            (ok, length) = await TryReadRawBigEndianAsync(4).ConfigureAwait(false);
            if (!ok)
            {
                return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
            }

            // The sum is taken after the magic and length bytes and before the stored checksum, so
            // it covers the data and the first eight footer bytes.
            AddConsumedBytesToChecksum();
            uint expectedChecksum = m_checksum;

            ulong checksum;
            (ok, checksum) = await TryReadRawBigEndianAsync(4).ConfigureAwait(false);
            if (!ok)
            {
                return (DecodeResult.UnexpectedEndOfDataFound, TokenType.None);
            }

            // The next set of data starts after the footer.
            m_checksumStart = m_chunkPosition;
            m_checksum = 0;
            m_offsetAtLastFooter = m_offset;

            if (m_validateFooterChecksums)
            {
                // With validation off, the stored length and checksum are read and ignored.
                if (length != (ulong)dataLength)
                {
                    return (DecodeResult.IncorrectFooterLength, TokenType.None);
                }
                if (checksum != expectedChecksum)
                {
                    return (DecodeResult.IncorrectFooterChecksum, TokenType.None);
                }
            }

            return (DecodeResult.Succeeded, TokenType.Footer);
        }

        // ----- Values of the last token

        public long GetCurrentInputOffset() => m_offset;
        public object GetAsReference() => m_reference;
        public bool GetBoolean() => m_boolean;
        public BigInteger GetBigInteger() => m_bigInteger;
        /// <summary>
        /// The narrowing accessors keep the low bits: an integer of 300 gives GetByte 44, and -1
        /// gives GetUInt64 its maximum.
        /// </summary>
        public byte GetByte() => unchecked((byte)m_integer);
        public sbyte GetSByte() => unchecked((sbyte)m_integer);
        public UInt16 GetUInt16() => unchecked((ushort)m_integer);
        public Int16 GetInt16() => unchecked((short)m_integer);
        public UInt32 GetUInt32() => unchecked((uint)m_integer);
        /// <summary>
        /// Besides integers, this also returns the cache and struct type indexes of reference
        /// tokens.
        /// </summary>
        public Int32 GetInt32() => unchecked((int)m_integer);
        public UInt64 GetUInt64() => unchecked((ulong)m_integer);
        public Int64 GetInt64() => m_integer;
        public Single GetSingle() => m_single;
        public double GetDouble() => m_double;
        public DateTime GetDateTime() => m_dateTime;
        public Guid GetGuid() => m_guid;
        public int GetElementCount() => m_elementCount;

        /// <summary>
        /// The last integer token as T, which must be one of the CLR integer types or BigInteger.
        /// </summary>
        public T GetInteger<T>() where T : struct
        {
            // Each branch runs only when T is exactly that type, so Unsafe.As reinterprets a value
            // of the same type.
            if (typeof(T) == typeof(long)) { long v = GetInt64(); return Unsafe.As<long, T>(ref v); }
            if (typeof(T) == typeof(int)) { int v = GetInt32(); return Unsafe.As<int, T>(ref v); }
            if (typeof(T) == typeof(short)) { short v = GetInt16(); return Unsafe.As<short, T>(ref v); }
            if (typeof(T) == typeof(sbyte)) { sbyte v = GetSByte(); return Unsafe.As<sbyte, T>(ref v); }
            if (typeof(T) == typeof(ulong)) { ulong v = GetUInt64(); return Unsafe.As<ulong, T>(ref v); }
            if (typeof(T) == typeof(uint)) { uint v = GetUInt32(); return Unsafe.As<uint, T>(ref v); }
            if (typeof(T) == typeof(ushort)) { ushort v = GetUInt16(); return Unsafe.As<ushort, T>(ref v); }
            if (typeof(T) == typeof(byte)) { byte v = GetByte(); return Unsafe.As<byte, T>(ref v); }
            // A BigInteger is built from the long, so only values in the long range come back.
            if (typeof(T) == typeof(BigInteger)) { BigInteger v = m_integer; return Unsafe.As<BigInteger, T>(ref v); }
            // Any other T, such as decimal, throws.
            throw new InvalidCastException("Cannot convert an integer to " + typeof(T).FullName + ".");
        }

        // ----- Contents of strings, byte arrays and typed arrays

        /// <summary>
        /// Decodes the UTF-8 bytes of the current string chunk into buffer. The encoder writes each
        /// UTF-16 code unit on its own, a surrogate as three bytes, so code units are decoded as
        /// they come (a four byte sequence gives a surrogate pair). Returns the number of characters
        /// written and how much of the chunk is still to be read (0 when the chunk is done).
        /// </summary>
        public async ValueTask<(DecodeResult, int, Int32)> TryDecodeNextStringChunkAsync(Memory<char> buffer)
        {
            int written = 0;
            // The loop also runs with no bytes left while a low surrogate is still pending, so
            // that surrogate can be flushed.
            while ((m_remainingPayload > 0 || m_pendingLowSurrogate != '\0') && written < buffer.Length)
            {
                // Input is needed only while bytes remain, and a pending surrogate alone needs no
                // read.
                if (m_remainingPayload > 0 && !await EnsureByteAsync().ConfigureAwait(false))
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, written, GetRemainingStringChunkLength());
                }
                // The slice never goes past the chunk or past the string's remaining byte count.
                int available = (int)Math.Min(m_chunk.Length - m_chunkPosition, m_remainingPayload);
                // bytesUsed can be smaller than the slice when the output buffer fills first.
                int charsUsed = DecodeStringBytes(m_chunk.Span.Slice(m_chunkPosition, available), buffer.Span.Slice(written), out int bytesUsed);
                m_chunkPosition += bytesUsed;
                m_offset += bytesUsed;
                m_remainingPayload -= bytesUsed;
                written += charsUsed;
            }
            return (DecodeResult.Succeeded, written, GetRemainingStringChunkLength());
        }

        /// <summary>
        /// A pending low surrogate counts as one more unit, so a caller sees a non-zero value and
        /// calls again. Example: 3 bytes left plus a pending surrogate gives 4.
        /// </summary>
        private int GetRemainingStringChunkLength() => (int)m_remainingPayload + (m_pendingLowSurrogate != '\0' ? 1 : 0);

        private int DecodeStringBytes(ReadOnlySpan<byte> input, Span<char> output, out int bytesUsed)
        {
            int i = 0;
            int o = 0;
            // The stored low surrogate goes out before any new byte is read, which keeps each
            // surrogate pair in order.
            if (m_pendingLowSurrogate != '\0' && output.Length > 0)
            {
                output[o++] = m_pendingLowSurrogate;
                m_pendingLowSurrogate = '\0';
            }
            while (i < input.Length && o < output.Length)
            {
                byte b = input[i++];
                if (m_pendingContinuationBytes == 0)
                {
                    if (b < 0x80)
                    {
                        output[o++] = (char)b;
                    }
                    else if ((b & 0xE0) == 0xC0)
                    {
                        // A lead byte 110xxxxx keeps 5 bits, 1110xxxx keeps 4 and 11110xxx keeps
                        // 3, and each sets how many continuation bytes are still expected.
                        m_pendingCodePoint = b & 0x1F;
                        m_pendingContinuationBytes = 1;
                    }
                    else if ((b & 0xF0) == 0xE0)
                    {
                        m_pendingCodePoint = b & 0x0F;
                        m_pendingContinuationBytes = 2;
                    }
                    else if ((b & 0xF8) == 0xF0)
                    {
                        m_pendingCodePoint = b & 0x07;
                        m_pendingContinuationBytes = 3;
                    }
                    else
                    {
                        // A byte that cannot start a sequence yields U+FFFD and decoding goes on.
                        output[o++] = '\uFFFD';
                    }
                    continue;
                }

                // Each continuation byte adds 6 bits. Example: E2 82 AC gives 0x2, then 0x82, then
                // 0x20AC.
                m_pendingCodePoint = (m_pendingCodePoint << 6) | (b & 0x3F);
                if (--m_pendingContinuationBytes == 0)
                {
                    if (m_pendingCodePoint > 0xFFFF)
                    {
                        // Example: U+1F600 minus 0x10000 is 0xF600, which gives the high surrogate
                        // 0xD800 + 0x3D = 0xD83D and the low surrogate 0xDC00 + 0x200 = 0xDE00.
                        int codePoint = m_pendingCodePoint - 0x10000;
                        output[o++] = (char)(0xD800 + (codePoint >> 10));
                        char low = (char)(0xDC00 + (codePoint & 0x3FF));
                        if (o < output.Length)
                        {
                            output[o++] = low;
                        }
                        else
                        {
                            // The low half waits for the next call, and the caller learns of it
                            // through the returned remaining count.
                            m_pendingLowSurrogate = low;
                        }
                    }
                    else
                    {
                        output[o++] = (char)m_pendingCodePoint;
                    }
                }
            }
            // Bytes of an unfinished sequence count as used, and their bits stay in
            // m_pendingCodePoint.
            bytesUsed = i;
            return o;
        }

        public async ValueTask<(DecodeResult, int, Int32)> TryDecodeNextByteArrayChunkAsync(Memory<byte> buffer)
        {
            int written = 0;
            while (m_remainingPayload > 0 && written < buffer.Length)
            {
                if (!await EnsureByteAsync().ConfigureAwait(false))
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, written, (int)m_remainingPayload);
                }
                // Each copy is bounded by the bytes in the chunk, the bytes left in the array and
                // the space left in the buffer.
                int available = (int)Math.Min(Math.Min(m_chunk.Length - m_chunkPosition, m_remainingPayload), buffer.Length - written);
                m_chunk.Span.Slice(m_chunkPosition, available).CopyTo(buffer.Span.Slice(written));
                m_chunkPosition += available;
                m_offset += available;
                m_remainingPayload -= available;
                written += available;
            }
            // The third value is the number of bytes still to read, with 0 meaning done. An empty
            // buffer returns 0 written and consumes nothing.
            return (DecodeResult.Succeeded, written, (int)m_remainingPayload);
        }

        public async ValueTask<(DecodeResult, int, Int32)> TryDecodeNextBooleanArrayChunkAsync(Memory<bool> buffer)
        {
            int written = 0;
            while (m_remainingPayload > 0 && written < buffer.Length)
            {
                if (!await EnsureByteAsync().ConfigureAwait(false))
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, written, (int)m_remainingPayload);
                }
                // Each element is its own boolean code byte, 0xF5 or 0xF6.
                byte code = TakeByte();
                if (code != 0xF5 && code != 0xF6)
                {
                    // On a wrong code the byte is consumed but the element is not counted.
                    return (DecodeResult.WrongTokenType, written, (int)m_remainingPayload);
                }
                buffer.Span[written++] = code == 0xF5;
                --m_remainingPayload;
            }
            return (DecodeResult.Succeeded, written, (int)m_remainingPayload);
        }

        public async ValueTask<(DecodeResult, int, Int32)> TryDecodeNextInt32ArrayChunkAsync(Memory<int> buffer)
        {
            int written = 0;
            while (m_remainingPayload > 0 && written < buffer.Length)
            {
                var (r, value) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                if (r != DecodeResult.Succeeded)
                {
                    return (r, written, (int)m_remainingPayload);
                }
                // Packed values are cast to int and keep their low 32 bits.
                buffer.Span[written++] = unchecked((int)value);
                --m_remainingPayload;
            }
            return (DecodeResult.Succeeded, written, (int)m_remainingPayload);
        }

        public async ValueTask<(DecodeResult, int, Int32)> TryDecodeNextInt64ArrayChunkAsync(Memory<long> buffer)
        {
            int written = 0;
            while (m_remainingPayload > 0 && written < buffer.Length)
            {
                var (r, value) = await TryReadPackedIntegerAsync().ConfigureAwait(false);
                if (r != DecodeResult.Succeeded)
                {
                    return (r, written, (int)m_remainingPayload);
                }
                buffer.Span[written++] = value;
                --m_remainingPayload;
            }
            return (DecodeResult.Succeeded, written, (int)m_remainingPayload);
        }

        public async ValueTask<(DecodeResult, int, Int32)> TryDecodeNextDoubleArrayChunkAsync(Memory<double> buffer)
        {
            int written = 0;
            while (m_remainingPayload > 0 && written < buffer.Length)
            {
                if (!await EnsureByteAsync().ConfigureAwait(false))
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, written, (int)m_remainingPayload);
                }
                byte code = TakeByte();
                // Each element carries its own double code, so 0.0 and 1.0 take one byte each.
                if (code != 0xFA && code != 0xFB && code != 0xFC)
                {
                    return (DecodeResult.WrongTokenType, written, (int)m_remainingPayload);
                }
                var (ok, value) = await TryReadDoubleAfterCodeAsync(code).ConfigureAwait(false);
                if (!ok)
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, written, (int)m_remainingPayload);
                }
                buffer.Span[written++] = value;
                --m_remainingPayload;
            }
            return (DecodeResult.Succeeded, written, (int)m_remainingPayload);
        }

        public async ValueTask<(DecodeResult, int, Int32)> TryDecodeNextSingleArrayChunkAsync(Memory<float> buffer)
        {
            int written = 0;
            while (m_remainingPayload > 0 && written < buffer.Length)
            {
                if (!await EnsureByteAsync().ConfigureAwait(false))
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, written, (int)m_remainingPayload);
                }
                byte code = TakeByte();
                // Each element is 0xF9 followed by four big endian bytes.
                if (code != 0xF9)
                {
                    return (DecodeResult.WrongTokenType, written, (int)m_remainingPayload);
                }
                var (ok, bits) = await TryReadRawBigEndianAsync(4).ConfigureAwait(false);
                if (!ok)
                {
                    return (DecodeResult.UnexpectedEndOfDataFound, written, (int)m_remainingPayload);
                }
                buffer.Span[written++] = Int32BitsToSingle(unchecked((int)(uint)bits));
                --m_remainingPayload;
            }
            return (DecodeResult.Succeeded, written, (int)m_remainingPayload);
        }
    }
}
