using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Fressian;
using Immutable2;
using Uri = System.Uri;

namespace Fressian
{
    /// <summary>
    /// Decodes values in Fressian format from an input stream.
    /// </summary>
    public sealed class FressianDecoder<TSource> : IFressianDecoder<TSource>
        where TSource : IAsyncEnumerator<ReadOnlyMemory<byte>>
    {
        private static readonly Func<FressianDecoder<TSource>, ValueTask<(DecodeResult r, object v)>> s_tryReadDictionaryAsync = TryDecodeDictionaryAsync;
        private static readonly Func<FressianDecoder<TSource>, ValueTask<(DecodeResult r, object v)>> s_tryReadListAsync = TryDecodeListAsync;
        private static readonly Func<FressianDecoder<TSource>, ValueTask<(DecodeResult r, object v)>> s_tryReadOpenListAsync = TryDecodeOpenListAsync;
        private static readonly Func<FressianDecoder<TSource>, ValueTask<(DecodeResult r, object v)>> s_tryReadClosedListAsync = TryDecodeClosedListAsync;
        private static readonly Func<FressianDecoder<TSource>, ValueTask<(DecodeResult r, object v)>> s_tryReadSetAsync = TryDecodeSetAsync;

        private readonly FressianTokenDecoder<TSource> m_decoder;
        private readonly IFressianCustomElementDecoder m_customElementDecoder;
        private readonly int m_maximumElementDepth;
        private int m_elementDepth;
        private ITransientList m_structTagCache;
        private ITransientList m_valueCache;
        private readonly ChunkedElementBuffer<char> m_stringBuffer;
        private readonly ChunkedElementBuffer<byte> m_byteBuffer;
        private readonly IImmutableDictionary m_compiledTaggedElementReferenceTypeDecodersByTag;
        private readonly IImmutableDictionary m_compiledTaggedElementValueTypeDecodersByTag;
        private readonly int m_maximumBooleanArrayLength;
        private readonly int m_maximumByteArrayLength;
        private readonly int m_maximumDoubleArrayLength;
        private readonly int m_maximumInt32ArrayLength;
        private readonly int m_maximumInt64ArrayLength;
        private readonly int m_maximumObjectArrayLength;
        private readonly int m_maximumSingleArrayLength;
        private readonly int m_maximumStringLength;

        private sealed class FressianCustomElementDecoder : IFressianCustomElementDecoder
        {
            public FressianCustomElementDecoder(FressianDecoder<TSource> decoder)
            {
                m_decoder = decoder;
            }

            public ValueTask<(DecodeResult r, T v)> TryDecodeSingleObjectAsReferenceTypeAsync<T>() where T : class
            {
                return m_decoder.TryDecodeSingleObjectAsReferenceTypeImplAsync<T>(endOfStreamIsOk: false);
            }

            public ValueTask<(DecodeResult r, T v)> TryDecodeSingleObjectAsValueTypeAsync<T>() where T : struct
            {
                return m_decoder.TryDecodeSingleObjectAsValueTypeImplAsync<T>(endOfStreamIsOk: false);
            }

            public ValueTask<(DecodeResult r, TokenType tokenType)> TryDecodeNextTokenAsync()
            {
                return m_decoder.TryFindNextValueYieldingTokenTypeAsync(endOfStreamIsOk: false);
            }

            public long GetCurrentInputOffset()
            {
                return m_decoder.GetCurrentInputOffset();
            }

            public object GetAsReference()
            {
                return m_decoder.GetAsReference();
            }

            public bool GetBoolean()
            {
                return m_decoder.GetBoolean();
            }

            public BigInteger GetBigInteger()
            {
                return m_decoder.GetBigInteger();
            }

            public byte GetByte()
            {
                return m_decoder.GetByte();
            }

            public sbyte GetSByte()
            {
                return m_decoder.GetSByte();
            }

            public ushort GetUInt16()
            {
                return m_decoder.GetUInt16();
            }

            public short GetInt16()
            {
                return m_decoder.GetInt16();
            }

            public uint GetUInt32()
            {
                return m_decoder.GetUInt32();
            }

            public int GetInt32()
            {
                return m_decoder.GetInt32();
            }

            public ulong GetUInt64()
            {
                return m_decoder.GetUInt64();
            }

            public long GetInt64()
            {
                return m_decoder.GetInt64();
            }

            public float GetSingle()
            {
                return m_decoder.GetSingle();
            }

            public double GetDouble()
            {
                return m_decoder.GetDouble();
            }

            public DateTime GetDateTime()
            {
                return m_decoder.GetDateTime();
            }

            public Guid GetGuid()
            {
                return m_decoder.GetGuid();
            }

            public int GetElementCount()
            {
                return m_decoder.GetElementCount();
            }

            public ValueTask<(DecodeResult r, int charactersLength, int decodedCharactersLength)> TryDecodeNextStringChunkAsync(Memory<char> buffer)
            {
                return m_decoder.TryDecodeNextStringChunkAsync(buffer);
            }

            public ValueTask<(DecodeResult r, int bytesLength, int decodedBytesLength)> TryDecodeNextByteArrayChunkAsync(Memory<byte> buffer)
            {
                return m_decoder.TryDecodeNextByteArrayChunkAsync(buffer);
            }

            public ValueTask<(DecodeResult r, int bytesLength, int decodedBooleansLength)> TryDecodeNextBooleanArrayChunkAsync(Memory<bool> buffer)
            {
                return m_decoder.TryDecodeNextBooleanArrayChunkAsync(buffer);
            }

            public ValueTask<(DecodeResult r, int bytesLength, int decodedInt32sLength)> TryDecodeNextInt32ArrayChunkAsync(Memory<int> buffer)
            {
                return m_decoder.TryDecodeNextInt32ArrayChunkAsync(buffer);
            }

            public ValueTask<(DecodeResult r, int bytesLength, int decodedInt64sLength)> TryDecodeNextInt64ArrayChunkAsync(Memory<long> buffer)
            {
                return m_decoder.TryDecodeNextInt64ArrayChunkAsync(buffer);
            }

            public ValueTask<(DecodeResult r, int bytesLength, int decodedDoublesLength)> TryDecodeNextDoubleArrayChunkAsync(Memory<double> buffer)
            {
                return m_decoder.TryDecodeNextDoubleArrayChunkAsync(buffer);
            }

            public ValueTask<(DecodeResult r, int bytesLength, int decodedSinglesLength)> TryDecodeNextSingleArrayChunkAsync(Memory<float> buffer)
            {
                return m_decoder.TryDecodeNextSingleArrayChunkAsync(buffer);
            }

            private readonly FressianDecoder<TSource> m_decoder;
        }

        /// <summary>
        /// Creates a decoder with the options described by <see cref="Fields"/>: the maximum element
        /// depth and array and string lengths, the buffer chunk sizes and the user's custom element
        /// decoders, which are merged over the well-known vector decoders.
        /// </summary>
        /// <param name="options">The options; missing entries take the FressianDecoder defaults.</param>
        public FressianDecoder(IImmutableDictionary options)
        {
            m_decoder = new FressianTokenDecoder<TSource>(options);
            m_customElementDecoder = new FressianCustomElementDecoder(this);
            m_maximumElementDepth = Fields.MaximumElementDepth.Get(options, FressianDecoder.DefaultMaximumElementDepth);
            m_stringBuffer = new ChunkedElementBuffer<char>(Fields.CharacterBufferChunkSize.Get(options, FressianDecoder.DefaultCharacterBufferChunkSize));
            m_byteBuffer = new ChunkedElementBuffer<byte>(Fields.ByteBufferChunkSize.Get(options, FressianDecoder.DefaultByteBufferChunkSize));
            m_maximumBooleanArrayLength = Fields.MaximumBooleanArrayLength.Get(options, FressianDecoder.DefaultMaximumBooleanArrayLength);
            m_maximumByteArrayLength = Fields.MaximumByteArrayLength.Get(options, FressianDecoder.DefaultMaximumByteArrayLength);
            m_maximumDoubleArrayLength = Fields.MaximumDoubleArrayLength.Get(options, FressianDecoder.DefaultMaximumDoubleArrayLength);
            m_maximumInt32ArrayLength = Fields.MaximumInt32ArrayLength.Get(options, FressianDecoder.DefaultMaximumInt32ArrayLength);
            m_maximumInt64ArrayLength = Fields.MaximumInt64ArrayLength.Get(options, FressianDecoder.DefaultMaximumInt64ArrayLength);
            m_maximumObjectArrayLength = Fields.MaximumObjectArrayLength.Get(options, FressianDecoder.DefaultMaximumObjectArrayLength);
            m_maximumSingleArrayLength = Fields.MaximumSingleArrayLength.Get(options, FressianDecoder.DefaultMaximumSingleArrayLength);
            m_maximumStringLength = Fields.MaximumStringLength.Get(options, FressianDecoder.DefaultMaximumStringLength);

            var userProvidedCustomElementDecoders = Fields.CompiledCustomElementDecoders.Get(options, ImmutableDictionary.Empty);
            m_compiledTaggedElementReferenceTypeDecodersByTag = MergeUserProvidedAndWellKnownTaggedElementDecoders(
                Fields.CompiledCustomElementReferenceTypeDecodersByTag.Get(FressianDecoder.CompiledWellKnownTaggedElementDecoders.Data),
                Fields.CompiledCustomElementReferenceTypeDecodersByTag.Get(userProvidedCustomElementDecoders, ImmutableDictionary.Empty));
            m_compiledTaggedElementValueTypeDecodersByTag = MergeUserProvidedAndWellKnownTaggedElementDecoders(
                Fields.CompiledCustomElementValueTypeDecodersByTag.Get(FressianDecoder.CompiledWellKnownTaggedElementDecoders.Data),
                Fields.CompiledCustomElementValueTypeDecodersByTag.Get(userProvidedCustomElementDecoders, ImmutableDictionary.Empty));

            ResetState();
        }

        /// <summary>
        /// Assigns the Fressian encoded source stream that will be decoded by this <see cref="FressianDecoder"/>.
        /// </summary>
        /// <remarks>
        /// Previously buffered data is cleared and element caches are reset.
        /// </remarks>
        /// <param name="source">The source of Fressian encoded bytes.</param>
        public void AssignSource(TSource source)
        {
            ResetState();
            m_decoder.AssignSource(source);
        }

        /// <summary>
        /// Clears all state that was derived from the data source or from options that were used to create the encoder
        /// without discarding instances of internally created types and therefore reducing allocation pressure.
        /// </summary>
        public void ClearForReuse()
        {
            ResetState();
            m_decoder.ClearForReuse();
        }

        /// <summary>
        /// Tries to decode a tagged Fressian data element as a reference type.
        /// </summary>
        /// <typeparam name="T">An appropriate reference type that the decoded data element will be returned as.</typeparam>
        /// <returns>
        /// If a data element could not be decoded, returns <c>(DecodeResult other than Succeeded, null, <see cref="GetCurrentInputOffset"/>)</c>.
        /// If a data element is successfully decoded, returns <c>(DecodeResult.Succeeded, element, <see cref="GetCurrentInputOffset"/>)</c>.
        /// </returns>
        public async ValueTask<(DecodeResult r, T v, long o)> TryDecodeSingleObjectAsReferenceTypeAsync<T>() where T : class
        {
            (DecodeResult r, T v) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<T>(true).ConfigureAwait(false);

            return (r, v, m_decoder.GetCurrentInputOffset());
        }

        /// <summary>
        /// Tries to decode a tagged Fressian data element as a non-nullable value type.
        /// </summary>
        /// <typeparam name="T">An appropriate non-nullable value type that the decoded data element will be returned as.</typeparam>
        /// <returns>
        /// If a data element could not be decoded, returns <c>(DecodeResult other than Succeeded, default(<typeparamref name="T"/>), <see cref="GetCurrentInputOffset"/>)</c>.
        /// If a data element is successfully decoded, returns <c>(DecodeResult.Succeeded, element, <see cref="GetCurrentInputOffset"/>)</c>.
        /// </returns>
        public async ValueTask<(DecodeResult r, T v, long o)> TryDecodeSingleObjectAsValueTypeAsync<T>() where T : struct
        {
            (DecodeResult r, T v) = await TryDecodeSingleObjectAsValueTypeImplAsync<T>(true).ConfigureAwait(false);

            return (r, v, m_decoder.GetCurrentInputOffset());
        }

        /// <summary>
        /// Tries to decode the next encoded value.
        /// </summary>
        /// <remarks>
        /// This method will try to decode the next encoded value from the data source.
        /// If the end of the data source is reached without a value being decoded then <see cref="DecodeResult.EndOfDataFound"/> is returned.
        /// </remarks>
        /// <returns>
        /// A value indicating whether there was a next value and the type of that value.
        /// </returns>
        public ValueTask<(DecodeResult r, TokenType tokenType)> TryDecodeNextTokenAsync() => TryFindNextValueYieldingTokenTypeAsync(endOfStreamIsOk: true);

        /// <summary>
        /// Gets a number that may represent the byte offset into some underlying stream where the current value's encoding begins.
        /// </summary>
        /// <remarks>
        /// In the case of APIs such as <see cref="TryDecodeSingleObjectAsReferenceTypeAsync{T}"/> that read more than one token at a time
        /// then this offset may be positioned after the returned data has first occured in the encoded stream.
        /// </remarks>
        /// <returns>
        /// A byte offset into the underlying encoded data stream.
        /// </returns>
        public long GetCurrentInputOffset() => m_decoder.GetCurrentInputOffset();

        /// <summary>
        /// Gets the last single value that was decoded as a reference type.
        /// </summary>
        /// <returns>
        /// The last single object decoded.
        /// </returns>
        public object GetAsReference() => m_decoder.GetAsReference();

        /// <summary>
        /// Get the last element decoded as a boolean.
        /// </summary>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public bool GetBoolean() => m_decoder.GetBoolean();

        /// <summary>
        /// Gets the last element decoded as a big integer.
        /// </summary>
        /// <remarks>
        /// 'System.Decimal' is unable to represent arbitrarily large numbers the way
        /// 'BigInteger' can.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public BigInteger GetBigInteger() => m_decoder.GetBigInteger();

        /// <summary>
        /// Gets the last element decoded as a byte.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types such as 'byte' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a byte.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public byte GetByte() => m_decoder.GetByte();

        /// <summary>
        /// Gets the last element decoded as an sbyte.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types such as 'sbyte' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a sbyte.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public sbyte GetSByte() => m_decoder.GetSByte();

        /// <summary>
        /// Gets the last element decoded as a ushort.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types such as 'ushort' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a ushort.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public ushort GetUInt16() => m_decoder.GetUInt16();

        /// <summary>
        /// Gets the last element decoded as a short.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types such as 'short' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a short.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public short GetInt16() => m_decoder.GetInt16();

        /// <summary>
        /// Gets the last element decoded as a uint.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types such as 'uint' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a uint.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public uint GetUInt32() => m_decoder.GetUInt32();

        /// <summary>
        /// Gets the last element decoded as an integer.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types, such as 'short', when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as an integer.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public int GetInt32() => m_decoder.GetInt32();

        /// <summary>
        /// Gets the last element decoded as a ulong.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types such as 'ulong' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a ulong.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public ulong GetUInt64() => m_decoder.GetUInt64();

        /// <summary>
        /// Gets the last element decoded as a long.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'int' type represents signed 32-bit values.
        /// However a Fressian decoder may return other primitive types such as 'short' or 'long' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a 'long'.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public long GetInt64() => m_decoder.GetInt64();

        /// <summary>
        /// Gets the last element decoded as a float.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'double' type represents a 64-bit IEEE 754 floating point number.
        /// However a Fressian decoder may return other primitive types such as 'float' when the returned value
        /// can be correctly represented by that type. Use this method to explicitly get the value as a float.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public float GetSingle() => m_decoder.GetSingle();

        /// <summary>
        /// Gets the last element decoded as a double.
        /// </summary>
        /// <remarks>
        /// Fressian specifies the default Java 'double' type represents a 64-bit IEEE 754 floating point number.
        /// Use this method to explicitly get the value as a double.
        /// </remarks>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public double GetDouble() => m_decoder.GetDouble();

        /// <summary>
        /// Gets the last element decoded as a DateTime.
        /// </summary>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public DateTime GetDateTime() => m_decoder.GetDateTime();

        /// <summary>
        /// Gets the last element decoded as a Guid.
        /// </summary>
        /// <returns>
        /// The last element decoded.
        /// </returns>
        public Guid GetGuid() => m_decoder.GetGuid();

        /// <summary>
        /// Gets the element count associated with a decoded string, array, dictionary list or set.
        /// </summary>
        /// <returns>
        /// A count of either the characters, bytes, booleans, int32s, int64s or objects that should be retrieved
        /// after the last token was decoded.
        /// </returns>
        public int GetElementCount() => m_decoder.GetElementCount();

        /// <summary>
        /// Tries to decode the next portion of characters that have been encoded.
        /// </summary>
        /// <param name="buffer">
        /// A buffer that the decoded characters will be written into.
        /// </param>
        /// <returns>
        /// If a value could not be decoded, returns <c>(DecodeResult other than Succeeded, -1, -1)</c>.
        /// If a value was successfully decoded, returns <c>(DecodeResult.Succeeded, charactersReadCount, charactersWrittenCount)</c>.
        /// </returns>
        public ValueTask<(DecodeResult r, int characterCountWritten, int decodedCharactersCount)> TryDecodeNextStringChunkAsync(Memory<char> buffer) => m_decoder.TryDecodeNextStringChunkAsync(buffer);

        /// <summary>
        /// Tries to decode the next portion of bytes that have been encoded.
        /// </summary>
        /// <param name="buffer">
        /// A buffer that the decoded bytes will be written into.
        /// </param>
        /// <returns>
        /// If a value could not be decoded, returns <c>(DecodeResult other than Succeeded, -1. -1)</c>.
        /// If a value was successfully decoded, returns <c>(DecodeResult.Succeeded, bytesReadCount, bytesWrittenCount)</c>.
        /// </returns>
        public ValueTask<(DecodeResult r, int bytesReadCount, int bytesWrittenCount)> TryDecodeNextByteArrayChunkAsync(Memory<byte> buffer) => m_decoder.TryDecodeNextByteArrayChunkAsync(buffer);

        /// <summary>
        /// Tries to decode the next portion of booleans that have been encoded.
        /// </summary>
        /// <param name="buffer">
        /// A buffer that the decoded booleans will be written into.
        /// </param>
        /// <returns>
        /// If a value could not be decoded, returns <c>(DecodeResult other than Succeeded, -1. -1)</c>.
        /// If a value was successfully decoded, returns <c>(DecodeResult.Succeeded, booleansReadCount, booleansWrittenCount)</c>.
        /// </returns>
        public ValueTask<(DecodeResult r, int booleansReadCount, int booleansWrittenCount)> TryDecodeNextBooleanArrayChunkAsync(Memory<bool> buffer) => m_decoder.TryDecodeNextBooleanArrayChunkAsync(buffer);

        /// <summary>
        /// Tries to decode the next portion of int32s that have been encoded.
        /// </summary>
        /// <param name="buffer">
        /// A buffer that the decoded int32s will be written into.
        /// </param>
        /// <returns>
        /// If a value could not be decoded, returns <c>(DecodeResult other than Succeeded, -1. -1)</c>.
        /// If a value was successfully decoded, returns <c>(DecodeResult.Succeeded, int32sReadCount, int32sWrittenCount)</c>.
        /// </returns>
        public ValueTask<(DecodeResult r, int int32sReadCount, int int32sWrittenCount)> TryDecodeNextInt32ArrayChunkAsync(Memory<int> buffer) => m_decoder.TryDecodeNextInt32ArrayChunkAsync(buffer);

        /// <summary>
        /// Tries to decode the next portion of int64s that have been encoded.
        /// </summary>
        /// <param name="buffer">
        /// A buffer that the decoded int64s will be written into.
        /// </param>
        /// <returns>
        /// If a value could not be decoded, returns <c>(DecodeResult other than Succeeded, -1. -1)</c>.
        /// If a value was successfully decoded, returns <c>(DecodeResult.Succeeded, int64sReadCount, int64sWrittenCount)</c>.
        /// </returns>
        public ValueTask<(DecodeResult r, int int64sReadCount, int int64sWrittenCount)> TryDecodeNextInt64ArrayChunkAsync(Memory<long> buffer) => m_decoder.TryDecodeNextInt64ArrayChunkAsync(buffer);

        /// <summary>
        /// Tries to decode the next portion of doubles that have been encoded.
        /// </summary>
        /// <param name="buffer">
        /// A buffer that the decoded doubles will be written into.
        /// </param>
        /// <returns>
        /// If a value could not be decoded, returns <c>(DecodeResult other than Succeeded, -1. -1)</c>.
        /// If a value was successfully decoded, returns <c>(DecodeResult.Succeeded, doublesReadCount, doublesWrittenCount)</c>.
        /// </returns>
        public ValueTask<(DecodeResult r, int doublesReadCount, int doublesWrittenCount)> TryDecodeNextDoubleArrayChunkAsync(Memory<double> buffer) => m_decoder.TryDecodeNextDoubleArrayChunkAsync(buffer);

        /// <summary>
        /// Tries to decode the next portion of singles that have been encoded.
        /// </summary>
        /// <param name="buffer">
        /// A buffer that the decoded singles will be written into.
        /// </param>
        /// <returns>
        /// If a value could not be decoded, returns <c>(DecodeResult other than Succeeded, -1. -1)</c>.
        /// If a value was successfully decoded, returns <c>(DecodeResult.Succeeded, singlesReadCount, singlesWrittenCount)</c>.
        /// </returns>
        public ValueTask<(DecodeResult r, int singlesReadCount, int singlesWrittenCount)> TryDecodeNextSingleArrayChunkAsync(Memory<float> buffer) => m_decoder.TryDecodeNextSingleArrayChunkAsync(buffer);

        private async ValueTask<(DecodeResult r, TokenType t)> TryFindNextValueYieldingTokenTypeAsync(bool endOfStreamIsOk)
        {
            while (true)
            {
                (DecodeResult r, TokenType t) = await TryDecodeNextTokenAsync(endOfStreamIsOk).ConfigureAwait(false);

                if (r != DecodeResult.Succeeded)
                {
                    return (r, TokenType.None);
                }

                if (t != TokenType.Footer && t != TokenType.ResetCaches)
                {
                    return (DecodeResult.Succeeded, t);
                }

                ClearCaches();
            }
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeObjectForTokenTypeAsReferenceTypeAsync<T>(TokenType tokenType) where T : class
        {
            (DecodeResult r, object v) = await TryDecodeObjectForValueYieldingTokenTypeAsReferenceAsync(tokenType).ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return (DecodeResult.Succeeded, (T)v);
            }

            return (r, null);
        }

        private ValueTask<(DecodeResult r, object v)> TryDecodeObjectForValueYieldingTokenTypeAsReferenceAsync(TokenType tokenType)
        {
            // Intended to be used after the caller has called 'TryFindNextValueYieldingTokenTypeAsync'
            if (tokenType == TokenType.BigDecimal ||
                tokenType == TokenType.BigInteger ||
                tokenType == TokenType.Boolean ||
                tokenType == TokenType.DateTime ||
                tokenType == TokenType.Double ||
                tokenType == TokenType.Integer ||
                tokenType == TokenType.Guid ||
                tokenType == TokenType.Null ||
                tokenType == TokenType.Single)
            {
                return new ValueTask<(DecodeResult r, object v)>((DecodeResult.Succeeded, m_decoder.GetAsReference()));
            }
            if (tokenType == TokenType.String || tokenType == TokenType.StringChunk)
            {
                return TryDecodeStringAsObjectAsync(tokenType);
            }
            if (tokenType == TokenType.Keyword)
            {
                return TryDecodeKeywordAsync();
            }
            if (tokenType == TokenType.Symbol)
            {
                return TryDecodeSymbolAsync();
            }
            if (tokenType == TokenType.DictionaryBegin)
            {
                return TryDecodeDataWithElementDepthCheckAsync(s_tryReadDictionaryAsync);
            }
            if (tokenType == TokenType.ListBegin)
            {
                return TryDecodeDataWithElementDepthCheckAsync(s_tryReadListAsync);
            }
            if (tokenType == TokenType.OpenListBegin)
            {
                return TryDecodeDataWithElementDepthCheckAsync(s_tryReadOpenListAsync);
            }
            if (tokenType == TokenType.ClosedListBegin)
            {
                return TryDecodeDataWithElementDepthCheckAsync(s_tryReadClosedListAsync);
            }
            if (tokenType == TokenType.SetBegin)
            {
                return TryDecodeDataWithElementDepthCheckAsync(s_tryReadSetAsync);
            }
            if (tokenType == TokenType.CacheStructType)
            {
                return TryAddReferenceTypeStructTypeToCacheAsync();
            }
            if (tokenType == TokenType.CachedStructTypeReference)
            {
                return TryDecodeCachedReferenceTypeStructTypeAsync();
            }
            if (tokenType == TokenType.CacheObject)
            {
                return TryAddReferenceTypeObjectToCacheAsync();
            }
            if (tokenType == TokenType.CachedObjectReference)
            {
                return new ValueTask<(DecodeResult r, object v)>(TryDecodeCachedObject<object>());
            }
            if (tokenType == TokenType.Regex)
            {
                return TryDecodeRegexAsync();
            }
            if (tokenType == TokenType.Uri)
            {
                return TryDecodeUriAsync();
            }
            if (tokenType == TokenType.BooleanArray)
            {
                return TryDecodeArrayAsync<bool>(m_decoder, m_maximumBooleanArrayLength, static (r, b) => r.TryDecodeNextBooleanArrayChunkAsync(b));
            }
            if (tokenType == TokenType.ByteArray)
            {
                return TryDecodeByteArrayAsync();
            }
            if (tokenType == TokenType.ByteArrayChunk)
            {
                return TryDecodeByteArrayChunksAsync(tokenType);
            }
            if (tokenType == TokenType.DoubleArray)
            {
                return TryDecodeArrayAsync<double>(m_decoder, m_maximumDoubleArrayLength, static (r, b) => r.TryDecodeNextDoubleArrayChunkAsync(b));
            }
            if (tokenType == TokenType.Int32Array)
            {
                return TryDecodeArrayAsync<int>(m_decoder, m_maximumInt32ArrayLength, static (r, b) => r.TryDecodeNextInt32ArrayChunkAsync(b));
            }
            if (tokenType == TokenType.Int64Array)
            {
                return TryDecodeArrayAsync<long>(m_decoder, m_maximumInt64ArrayLength, static (r, b) => r.TryDecodeNextInt64ArrayChunkAsync(b));
            }
            if (tokenType == TokenType.ObjectArray)
            {
                return TryDecodeDataWithElementDepthCheckAsync(static d => d.TryDecodeObjectArrayAsync());
            }
            if (tokenType == TokenType.SingleArray)
            {
                return TryDecodeArrayAsync<float>(m_decoder, m_maximumSingleArrayLength, static (r, b) => r.TryDecodeNextSingleArrayChunkAsync(b));
            }

            return new ValueTask<(DecodeResult r, object v)>((DecodeResult.WrongTokenType, null));
        }

        private ValueTask<(DecodeResult r, T v)> TryDecodeObjectForValueYieldingTokenTypeAsValueAsync<T>(TokenType tokenType) where T : struct
        {
            // Intended to be used after the caller has called 'TryFindNextValueYieldingTokenTypeAsync'
            if (tokenType == TokenType.BigInteger)
            {
                return new ValueTask<(DecodeResult r, T v)>((DecodeResult.Succeeded, ConvertValueWithoutBoxing<BigInteger, T>(m_decoder.GetBigInteger())));
            }
            if (tokenType == TokenType.Boolean)
            {
                return new ValueTask<(DecodeResult r, T v)>((DecodeResult.Succeeded, ConvertValueWithoutBoxing<bool, T>(m_decoder.GetBoolean())));
            }
            if (tokenType == TokenType.DateTime)
            {
                return new ValueTask<(DecodeResult r, T v)>((DecodeResult.Succeeded, ConvertValueWithoutBoxing<DateTime, T>(m_decoder.GetDateTime())));
            }
            if (tokenType == TokenType.Double)
            {
                return new ValueTask<(DecodeResult r, T v)>((DecodeResult.Succeeded, ConvertValueWithoutBoxing<double, T>(m_decoder.GetDouble())));
            }
            if (tokenType == TokenType.Integer)
            {
                return new ValueTask<(DecodeResult r, T v)>((DecodeResult.Succeeded, m_decoder.GetInteger<T>()));
            }
            if (tokenType == TokenType.Guid)
            {
                return new ValueTask<(DecodeResult r, T v)>((DecodeResult.Succeeded, ConvertValueWithoutBoxing<Guid, T>(m_decoder.GetGuid())));
            }
            if (tokenType == TokenType.Single)
            {
                return new ValueTask<(DecodeResult r, T v)>((DecodeResult.Succeeded, ConvertValueWithoutBoxing<float, T>(m_decoder.GetSingle())));
            }
            if (tokenType == TokenType.CacheStructType)
            {
                return TryAddValueTypeStructTypeToCacheAsync<T>();
            }
            if (tokenType == TokenType.CachedStructTypeReference)
            {
                return TryDecodeCachedValueTypeStructTypeAsync<T>();
            }
            if (tokenType == TokenType.CacheObject)
            {
                return TryAddValueTypeObjectToCacheAsync<T>();
            }
            if (tokenType == TokenType.CachedObjectReference)
            {
                return new ValueTask<(DecodeResult r, T v)>(TryDecodeCachedObject<T>());
            }

            if (tokenType == TokenType.Null)
            {
                throw CreateInvalidCastException<object, T>();
            }
            if (tokenType == TokenType.String || tokenType == TokenType.StringChunk)
            {
                throw CreateInvalidCastException<string, T>();
            }
            if (tokenType == TokenType.BigDecimal)
            {
                throw CreateInvalidCastException<BigDecimalWrapper, T>();
            }
            if (tokenType == TokenType.Keyword)
            {
                throw CreateInvalidCastException<Keyword, T>();
            }
            if (tokenType == TokenType.Symbol)
            {
                throw CreateInvalidCastException<Symbol, T>();
            }
            if (tokenType == TokenType.DictionaryBegin)
            {
                throw CreateInvalidCastException<IImmutableDictionary, T>();
            }
            if (tokenType == TokenType.ListBegin || tokenType == TokenType.OpenListBegin || tokenType == TokenType.ClosedListBegin)
            {
                throw CreateInvalidCastException<IImmutableList, T>();
            }
            if (tokenType == TokenType.SetBegin)
            {
                throw CreateInvalidCastException<IImmutableSet, T>();
            }
            if (tokenType == TokenType.Regex)
            {
                throw CreateInvalidCastException<Regex, T>();
            }
            if (tokenType == TokenType.Uri)
            {
                throw CreateInvalidCastException<Uri, T>();
            }
            if (tokenType == TokenType.BooleanArray)
            {
                throw CreateInvalidCastException<bool[], T>();
            }
            if (tokenType == TokenType.ByteArray || tokenType == TokenType.ByteArrayChunk)
            {
                throw CreateInvalidCastException<byte[], T>();
            }
            if (tokenType == TokenType.DoubleArray)
            {
                throw CreateInvalidCastException<double[], T>();
            }
            if (tokenType == TokenType.Int32Array)
            {
                throw CreateInvalidCastException<int[], T>();
            }
            if (tokenType == TokenType.Int64Array)
            {
                throw CreateInvalidCastException<long[], T>();
            }
            if (tokenType == TokenType.ObjectArray)
            {
                throw CreateInvalidCastException<object[], T>();
            }
            if (tokenType == TokenType.SingleArray)
            {
                throw CreateInvalidCastException<float[], T>();
            }

            return new ValueTask<(DecodeResult r, T v)>((DecodeResult.WrongTokenType, default));
        }

        private void ClearCaches()
        {
            m_structTagCache = ImmutableList.Empty.CreateTransientCollection();
            m_valueCache = ImmutableList.Empty.CreateTransientCollection();
        }

        private async ValueTask<(DecodeResult r, object v)> TryAddReferenceTypeStructTypeToCacheAsync()
        {
            var (r, tag) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, null);
            }

            (r, int elementCount) = await TryDecodeInt32Async().ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, null);
            }

            m_structTagCache = m_structTagCache.Add(Tuple.Create(tag, elementCount));

            return await TryDecodeCustomTaggedStructureAsReferenceTypeAsync<object>(tag, elementCount).ConfigureAwait(false);
        }

        private async ValueTask<(DecodeResult r, T v)> TryAddValueTypeStructTypeToCacheAsync<T>() where T : struct
        {
            var (r, tag) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, default);
            }

            (r, int elementCount) = await TryDecodeInt32Async().ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, default);
            }

            m_structTagCache = m_structTagCache.Add(Tuple.Create(tag, elementCount));

            return await TryDecodeCustomTaggedStructureAsValueTypeAsync<T>(tag, elementCount).ConfigureAwait(false);
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeCachedReferenceTypeStructTypeAsync()
        {
            int index = m_decoder.GetInt32();
            Tuple<object, int> taggedElement = m_structTagCache.GetAt<Tuple<object, int>>(index, null);

            if (taggedElement is null)
            {
                return (DecodeResult.InvalidStructTypeCacheIndex, null);
            }

            return await TryDecodeCustomTaggedStructureAsReferenceTypeAsync<object>(taggedElement.Item1, taggedElement.Item2).ConfigureAwait(false);
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeCachedValueTypeStructTypeAsync<T>() where T : struct
        {
            int index = m_decoder.GetInt32();
            Tuple<object, int> taggedElement = m_structTagCache.GetAt<Tuple<object, int>>(index, null);

            if (taggedElement is null)
            {
                return (DecodeResult.InvalidStructTypeCacheIndex, default);
            }

            return await TryDecodeCustomTaggedStructureAsValueTypeAsync<T>(taggedElement.Item1, taggedElement.Item2).ConfigureAwait(false);
        }

        private async ValueTask<(DecodeResult r, object v)> TryAddReferenceTypeObjectToCacheAsync()
        {
            // Note: 'TryDecodeSingleObjectAsReferenceTypeImplAsync' is intentionally called directly rather than 'TryDecodeSingleObjectAsReferenceTypeAsync'.
            //       The latter treats the end of the data as acceptable and should only be used by public APIs.
            (DecodeResult r, object v) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, null);
            }

            m_valueCache = m_valueCache.Add(v);

            return (DecodeResult.Succeeded, v);
        }

        private async ValueTask<(DecodeResult r, T v)> TryAddValueTypeObjectToCacheAsync<T>() where T : struct
        {
            (DecodeResult r, T v) = await TryDecodeSingleObjectAsValueTypeImplAsync<T>(false).ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, default);
            }

            m_valueCache = m_valueCache.Add(v);

            return (DecodeResult.Succeeded, v);
        }

        private (DecodeResult r, T v) TryDecodeCachedObject<T>()
        {
            int index = m_decoder.GetInt32();
            object defaultCacheValue = FressianDecoder.CacheDefault;
            object value = m_valueCache.GetAt(index, defaultCacheValue);

            if (value == defaultCacheValue)
            {
                return (DecodeResult.InvalidObjectCacheIndex, default);
            }

            return (DecodeResult.Succeeded, ((T)value));
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeRegexAsync()
        {
            (DecodeResult r, string s) = await TryDecodeStringAsync(false).ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return (DecodeResult.Succeeded, new Regex(s, RegexOptions.Compiled));
            }

            return (r, null);
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeUriAsync()
        {
            (DecodeResult r, string s) = await TryDecodeStringAsync(false).ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return (DecodeResult.Succeeded, new Uri(s, UriKind.RelativeOrAbsolute));
            }

            return (r, null);
        }

        // This arguably belongs in the 'FressianTokenDecoder' but I think it's easier to write a generic
        // method using a 'Func' delegate rather than using an interface like 'IValueDecoder<T>'.
        private static async ValueTask<(DecodeResult r, object v)> TryDecodeArrayAsync<TElement>(FressianTokenDecoder<TSource> decoder, int maximumLength, Func<FressianTokenDecoder<TSource>, Memory<TElement>, ValueTask<(DecodeResult r, int actualLength, int decodedLength)>> tryReadArrayChunkAsync)
        {
            int elementCount = decoder.GetElementCount();

            if (elementCount > maximumLength)
            {
                return (DecodeResult.ExceededMaximumElementCount, null);
            }
            if (elementCount > 0)
            {
                var arrayElements = new TElement[elementCount];

                (DecodeResult r, _, _) = await tryReadArrayChunkAsync.Invoke(decoder, arrayElements).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    return (DecodeResult.Succeeded, arrayElements);
                }
                else
                {
                    return (r, null);
                }
            }

            return (DecodeResult.Succeeded, Array.Empty<TElement>());
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeByteArrayAsync()
        {
            FressianTokenDecoder<TSource> decoder = m_decoder;
            int elementCount = decoder.GetElementCount();

            if (elementCount > m_maximumByteArrayLength)
            {
                return (DecodeResult.ExceededMaximumElementCount, null);
            }
            if (elementCount > 0)
            {
                var arrayElements = new byte[elementCount];

                (DecodeResult r, _, _) = await decoder.TryDecodeNextByteArrayChunkAsync(arrayElements).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    return (DecodeResult.Succeeded, arrayElements);
                }
                else
                {
                    return (r, null);
                }
            }

            return (DecodeResult.Succeeded, Array.Empty<byte>());
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeObjectArrayAsync()
        {
            int elementCount = m_decoder.GetElementCount();

            if (elementCount > m_maximumObjectArrayLength)
            {
                return (DecodeResult.ExceededMaximumElementCount, null);
            }
            if (elementCount > 0)
            {
                var arrayElements = new object[elementCount];

                for (int i = 0; i < elementCount; ++i)
                {
                    DecodeResult r;

                    (r, object element) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

                    if (r == DecodeResult.Succeeded)
                    {
                        arrayElements[i] = element;
                    }
                    else
                    {
                        return (r, null);
                    }
                }

                return (DecodeResult.Succeeded, arrayElements);
            }

            return (DecodeResult.Succeeded, Array.Empty<object>());
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeByteArrayChunksAsync(TokenType tokenType)
        {
            ChunkedElementBuffer<byte> byteBuffer = m_byteBuffer;
            FressianTokenDecoder<TSource> decoder = m_decoder;

            int remainingAllowed = m_maximumByteArrayLength;

            byteBuffer.Reset();

            do
            {
                Memory<byte> memory = byteBuffer.GetCurrentChunk();
                int allowedLength = Math.Min(remainingAllowed, memory.Length);

                (DecodeResult r, int bytesLength, int decodedLength) = await decoder.TryDecodeNextByteArrayChunkAsync(memory.Slice(0, allowedLength)).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    remainingAllowed -= bytesLength;
                    byteBuffer.MarkCurrentChunkElementsUsed(bytesLength);
                }
                else
                {
                    return (r, null);
                }

                if (remainingAllowed <= 0 || decodedLength <= 0)
                {
                    if (remainingAllowed == 0 && decodedLength > 0)
                    {
                        return (DecodeResult.ExceededMaximumElementCount, null);
                    }
                    if (tokenType == TokenType.ByteArray)
                    {
                        return (DecodeResult.Succeeded, byteBuffer.ToArray());
                    }

                    (r, tokenType) = await TryFindNextValueYieldingTokenTypeAsync(false).ConfigureAwait(false);

                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, null);
                    }
                }
            }
            while (true);
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeCustomTaggedStructureAsReferenceTypeAsync<T>(object tag, int elementCount) where T : class
        {
            if (m_compiledTaggedElementReferenceTypeDecodersByTag.TryGet(tag, out Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult r, object v)>> compiledTagReader))
            {
                var (r, v) = await compiledTagReader(m_customElementDecoder, elementCount).ConfigureAwait(false);
                return (r, ((T)v));
            }
            else
            {
                var (r, list) = await TryDecodeListAsync(elementCount).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    return (DecodeResult.Succeeded, (T)(object)new TaggedStructure(tag, list));
                }
                else
                {
                    return (r, null);
                }
            }
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeCustomTaggedStructureAsValueTypeAsync<T>(object tag, int elementCount) where T : struct
        {
            if (m_compiledTaggedElementValueTypeDecodersByTag.TryGet(tag, out Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult r, T v)>> compiledTagReader))
            {
                var (r, v) = await compiledTagReader(m_customElementDecoder, elementCount).ConfigureAwait(false);
                return (r, v);
            }
            else
            {
                var (r, list) = await TryDecodeListAsync(elementCount).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    return (DecodeResult.Succeeded, ConvertValueWithoutBoxing<TaggedStructure, T>(new TaggedStructure(tag, list)));
                }
                else
                {
                    return (r, default);
                }
            }
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeDataWithElementDepthCheckAsync(Func<FressianDecoder<TSource>, ValueTask<(DecodeResult r, object v)>> decodeDataAsync)
        {
            DecodeResult r = IncrementAndCheckElementDepth();

            if (r == DecodeResult.Succeeded)
            {
                (r, object v) = await decodeDataAsync(this).ConfigureAwait(false);

                --m_elementDepth;

                return (r, v);
            }

            return (r, null);
        }

        private async ValueTask<(DecodeResult r, int v)> TryDecodeInt32Async()
        {
            // 'int' is the only structural value allowed to have a custom tag.
            FressianTokenDecoder<TSource> decoder = m_decoder;
            (DecodeResult r, TokenType t) = await TryFindNextValueYieldingTokenTypeAsync(false).ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                if (t == TokenType.Integer)
                {
                    return (DecodeResult.Succeeded, decoder.GetInt32());
                }
                else
                {
                    return (DecodeResult.WrongTokenType, 0);
                }
            }

            return (r, 0);
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeKeywordAsync()
        {
            var (r, namespaceName, name) = await TryDecodeNamespaceAndNameStringsAsync().ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return (DecodeResult.Succeeded, Keyword.GetInternedOrCreate(namespaceName, name));
            }

            return (r, null);
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeSymbolAsync()
        {
            var (r, namespaceName, name) = await TryDecodeNamespaceAndNameStringsAsync().ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return (DecodeResult.Succeeded, Symbol.GetInternedOrCreate(namespaceName, name));
            }

            return (r, null);
        }

        private async ValueTask<(DecodeResult r, string ns, string n)> TryDecodeNamespaceAndNameStringsAsync()
        {
            (DecodeResult r, string ns) = await TryDecodeStringAsync(true).ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, null, null);
            }

            string name;
            (r, name) = await TryDecodeStringAsync(false).ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, null, null);
            }

            return (DecodeResult.Succeeded, ns, name);
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeObjectForTokenAsValueTypeAsync<T>(TokenType tokenType) where T : struct
        {
            var (r, o) = await TryDecodeObjectForValueYieldingTokenTypeAsValueAsync<T>(tokenType).ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return (DecodeResult.Succeeded, (T)o);
            }

            return (r, default);
        }

        private static TExpected ConvertValueWithoutBoxing<TActual, TExpected>(TActual value)
        {
            if (typeof(TActual) == typeof(TExpected))
            {
                return Unsafe.As<TActual, TExpected>(ref value);
            }

            throw CreateInvalidCastException<TActual, TExpected>();
        }

        private static Exception CreateInvalidCastException<TActual, TExpected>()
        {
            return new InvalidCastException("Cannot convert from " + typeof(TActual).FullName + " to " + typeof(TExpected).FullName + " with this method.");
        }

        private DecodeResult IncrementAndCheckElementDepth()
        {
            int newDepth = m_elementDepth + 1;

            if (newDepth > m_maximumElementDepth)
            {
                return DecodeResult.ExceededMaximumElementDepth;
            }

            m_elementDepth = newDepth;

            return DecodeResult.Succeeded;
        }

        private static async ValueTask<(DecodeResult r, object v)> TryDecodeDictionaryAsync(FressianDecoder<TSource> decoder)
        {
            int elementCount = decoder.m_decoder.GetElementCount() / 2;

            if (elementCount > 0)
            {
                return await decoder.TryDecodeDictionaryAsync<object>(elementCount).ConfigureAwait(false);
            }
            return (DecodeResult.Succeeded, ImmutableDictionary.Empty);
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeDictionaryAsync<T>(int elementCount)
        {
            ITransientDictionary dictionary = ImmutableDictionary.Empty.CreateTransientCollection();

            for (int i = 0; i < elementCount; ++i)
            {
                DecodeResult r;

                (r, object key) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

                if (r != DecodeResult.Succeeded)
                {
                    return (r, default);
                }

                object value;
                (r, value) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    dictionary = dictionary.Associate(key, value);
                }
                else
                {
                    return (r, default);
                }
            }

            return (DecodeResult.Succeeded, (T)(object)dictionary.CreatePersistentCollection());
        }

        private static async ValueTask<(DecodeResult r, object v)> TryDecodeListAsync(FressianDecoder<TSource> decoder)
        {
            int elementCount = decoder.m_decoder.GetElementCount();

            if (elementCount > 0)
            {
                var (r, list) = await decoder.TryDecodeListAsync(elementCount).ConfigureAwait(false);
                return (r, list);
            }
            return (DecodeResult.Succeeded, ImmutableList.Empty);
        }

        private async ValueTask<(DecodeResult r, IImmutableList v)> TryDecodeListAsync(int elementCount)
        {
            ITransientList list = ImmutableList.Empty.CreateTransientCollection();

            for (int i = 0; i < elementCount; ++i)
            {
                var (r, element) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    list = list.Add(element);
                }
                else
                {
                    return (r, default);
                }
            }

            return (DecodeResult.Succeeded, list.CreatePersistentCollection());
        }

        private static async ValueTask<(DecodeResult r, object v)> TryDecodeSetAsync(FressianDecoder<TSource> decoder)
        {
            int elementCount = decoder.m_decoder.GetElementCount();

            if (elementCount > 0)
            {
                var (r, set) = await decoder.LoadSetAsync(elementCount).ConfigureAwait(false);
                return (r, set);
            }
            return (DecodeResult.Succeeded, ImmutableSet.Empty);
        }

        private async ValueTask<(DecodeResult r, IImmutableSet v)> LoadSetAsync(int elementCount)
        {
            ITransientSet set = ImmutableSet.Empty.CreateTransientCollection();

            for (int i = 0; i < elementCount; ++i)
            {
                var (r, element) = await TryDecodeSingleObjectAsReferenceTypeImplAsync<object>(false).ConfigureAwait(false);

                if (r == DecodeResult.Succeeded)
                {
                    set = set.Add(element);
                }
                else
                {
                    return (r, default);
                }
            }

            return (DecodeResult.Succeeded, set.CreatePersistentCollection());
        }

        private static async ValueTask<(DecodeResult r, object v)> TryDecodeOpenListAsync(FressianDecoder<TSource> decoder)
        {
            ITransientList list = ImmutableList.Empty.CreateTransientCollection();

            while (true)
            {
                (DecodeResult r, TokenType tokenType) = await decoder.TryFindNextValueYieldingTokenTypeAsync(true).ConfigureAwait(false);

                bool isValueYieldingToken = r == DecodeResult.Succeeded;
                if ((r == DecodeResult.EndOfDataFound) || (isValueYieldingToken && tokenType == TokenType.ListEnd))
                {
                    return (DecodeResult.Succeeded, list.CreatePersistentCollection());
                }
                else if (!isValueYieldingToken)
                {
                    return (r, null);
                }
                else
                {
                    object element;
                    (r, element) = await decoder.TryDecodeObjectForTokenTypeAsReferenceTypeAsync<object>(tokenType).ConfigureAwait(false);

                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, null);
                    }
                    list = list.Add(element);
                }
            }
        }

        private static async ValueTask<(DecodeResult r, object v)> TryDecodeClosedListAsync(FressianDecoder<TSource> decoder)
        {
            ITransientList list = ImmutableList.Empty.CreateTransientCollection();

            while (true)
            {
                (DecodeResult r, TokenType tokenType) = await decoder.TryFindNextValueYieldingTokenTypeAsync(false).ConfigureAwait(false);

                if (r != DecodeResult.Succeeded)
                {
                    return (r, null);
                }
                else if (tokenType == TokenType.ListEnd)
                {
                    return (DecodeResult.Succeeded, list.CreatePersistentCollection());
                }
                else
                {
                    object element;
                    (r, element) = await decoder.TryDecodeObjectForTokenTypeAsReferenceTypeAsync<object>(tokenType).ConfigureAwait(false);

                    if (r != DecodeResult.Succeeded)
                    {
                        return (r, null);
                    }
                    list = list.Add(element);
                }
            }
        }

        private static IImmutableDictionary MergeUserProvidedAndWellKnownTaggedElementDecoders(IImmutableDictionary wellKnownTaggedElementDecoders, IImmutableDictionary userProvidedTaggedElementDecoders)
        {
            if (userProvidedTaggedElementDecoders.Count > 0)
            {
                return wellKnownTaggedElementDecoders.Associate(userProvidedTaggedElementDecoders);
            }

            return wellKnownTaggedElementDecoders;
        }

        private async ValueTask<(DecodeResult r, string v)> TryDecodeStringAsync(bool nullIsOk)
        {
            (DecodeResult r, TokenType tokenType) = await TryDecodeNextTokenAsync(false).ConfigureAwait(false);

            if (r != DecodeResult.Succeeded)
            {
                return (r, null);
            }

            if (tokenType == TokenType.Null)
            {
                if (nullIsOk)
                {
                    return (DecodeResult.Succeeded, null);
                }
                return (DecodeResult.WrongTokenType, null);
            }

            return await TryDecodeStringAsync(tokenType).ConfigureAwait(false);
        }

        private async ValueTask<(DecodeResult r, object v)> TryDecodeStringAsObjectAsync(TokenType tokenType)
        {
            (DecodeResult r, string s) = await TryDecodeStringAsync(tokenType).ConfigureAwait(false);

            return (r, s);
        }

        private async ValueTask<(DecodeResult r, string v)> TryDecodeStringAsync(TokenType tokenType)
        {
            m_stringBuffer.Reset();
            int remainingAllowedCharacters = m_maximumStringLength;

            do
            {
                (DecodeResult r, remainingAllowedCharacters) = await TryDecodeStringChunkAsync(remainingAllowedCharacters).ConfigureAwait(false);

                if (r != DecodeResult.Succeeded)
                {
                    return (r, null);
                }

                if (tokenType == TokenType.String)
                {
                    string s = CreateStringFromCharacterBuffer();

                    return (DecodeResult.Succeeded, string.IsInterned(s) ?? s);
                }

                (r, tokenType) = await TryFindNextValueYieldingTokenTypeAsync(false).ConfigureAwait(false);

                if (r != DecodeResult.Succeeded)
                {
                    return (r, null);
                }
            }
            while (true);
        }

        private async ValueTask<(DecodeResult r, int remainingAllowedCharacters)> TryDecodeStringChunkAsync(int remainingAllowedCharacters)
        {
            ChunkedElementBuffer<char> characterBuffer = m_stringBuffer;
            FressianTokenDecoder<TSource> decoder = m_decoder;
            DecodeResult r;
            int decodedCharacterCount;

            do
            {
                Memory<char> memory = characterBuffer.GetCurrentChunk();
                int allowedLength = Math.Min(remainingAllowedCharacters, memory.Length);
                int characterCountRead;

                (r, characterCountRead, decodedCharacterCount) = await decoder.TryDecodeNextStringChunkAsync(memory.Slice(0, allowedLength)).ConfigureAwait(false);

                remainingAllowedCharacters -= characterCountRead;
                characterBuffer.MarkCurrentChunkElementsUsed(characterCountRead);
            }
            while (remainingAllowedCharacters > 0 && r == DecodeResult.Succeeded && decodedCharacterCount > 0);

            if (remainingAllowedCharacters == 0 && decodedCharacterCount > 0)
            {
                return (DecodeResult.ExceededMaximumElementCount, 0);
            }

            return (r, remainingAllowedCharacters);
        }

        private unsafe string CreateStringFromCharacterBuffer()
        {
            ChunkedElementBuffer<char> characterBuffer = m_stringBuffer;
            int byteCount = characterBuffer.Length;

            string s = new string('\0', byteCount);
            fixed (char* ptr = s)
            {
                characterBuffer.CopyTo(new Span<char>(ptr, byteCount));
            }

            return s;
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeSingleObjectAsReferenceTypeImplAsync<T>(bool endOfStreamIsOk) where T : class
        {
            // Reading the next value is always done in two steps:
            // First find the value - skipping footer and cache reset tokens and clearing the caches.
            // Second read the value using the token type. This allows for reading a value that is a
            // string, byte array, etc. in passes instead of one at a time.
            (DecodeResult r, TokenType t) = await TryFindNextValueYieldingTokenTypeAsync(endOfStreamIsOk).ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return await TryDecodeObjectForTokenTypeAsReferenceTypeAsync<T>(t).ConfigureAwait(false);
            }

            return (r, null);
        }

        private async ValueTask<(DecodeResult r, T v)> TryDecodeSingleObjectAsValueTypeImplAsync<T>(bool endOfStreamIsOk) where T : struct
        {
            // Reading the next value is always done in two steps:
            // First find the value - skipping footer and cache reset tokens and clearing the caches.
            // Second read the value using the token type. This allows for reading a value that is a
            // string, byte array, etc. in passes instead of one at a time.
            (DecodeResult r, TokenType t) = await TryFindNextValueYieldingTokenTypeAsync(endOfStreamIsOk).ConfigureAwait(false);

            if (r == DecodeResult.Succeeded)
            {
                return await TryDecodeObjectForTokenAsValueTypeAsync<T>(t).ConfigureAwait(false);
            }

            return (r, default);
        }

        private async ValueTask<(DecodeResult r, TokenType t)> TryDecodeNextTokenAsync(bool endOfStreamIsOk)
        {
            (DecodeResult r, TokenType t) = await m_decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);

            return (r == DecodeResult.EndOfDataFound && !endOfStreamIsOk ? DecodeResult.UnexpectedEndOfDataFound : r, t);
        }

        private void ResetState()
        {
            m_elementDepth = 0;
            ClearCaches();
        }
    }
}
