/*
 * Registers the built-in decoders for tagged vectors of primitive values: big integers, booleans,
 * integers of each width and sign, singles, doubles, instants and UUIDs. Each decoder reads a list
 * header, then exactly as many tokens as the header counts. It checks that each token has the
 * expected type and collects the values into an immutable value-type list. The entries pass
 * through CompileCustomElementDecodersByTag once, when the nested class's static field is
 * initialized, and Data holds the resulting options dictionary.
 */
using Immutable2;
using Immutable2.Encoding;
using System;
using System.Numerics;
using System.Threading.Tasks;

namespace Fressian
{
    public static partial class FressianDecoder
    {
        internal static readonly object CacheDefault = new object();
        internal static class CompiledWellKnownTaggedElementDecoders
        {
            /// <summary>
            /// All integer widths share TokenType.Integer and differ only in the getter, for
            /// example GetByte versus GetInt64. Each result type is the interface
            /// IImmutableValueTypeList&lt;T&gt;, not a struct, so these decoders are placed only in
            /// the reference-type table.
            /// </summary>
            public static readonly IImmutableDictionary Data = CompileCustomElementDecodersByTag(new AssociativeEntry(TaggedElements.VectorOfBigInteger, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.BigInteger, r => r.GetBigInteger())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfBoolean, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Boolean, r => r.GetBoolean())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfByte, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetByte())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfDouble, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Double, r => r.GetDouble())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfInstant, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.DateTime, r => r.GetDateTime())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfInt16, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetInt16())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfInt32, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetInt32())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfInt64, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetInt64())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfSByte, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetSByte())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfSingle, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Single, r => r.GetSingle())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfUInt16, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetUInt16())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfUInt32, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetUInt32())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfUInt64, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Integer, r => r.GetUInt64())),
                                                                                                 new AssociativeEntry(TaggedElements.VectorOfUuid, CreateImmutableValueTypeListTaggedElementDecoderDelegate(TokenType.Guid, r => r.GetGuid())));

            /// <summary>
            /// The incoming elementCount is not used to drive the loop; it is replaced below by the
            /// count read from the list header.
            /// </summary>
            private static async ValueTask<(DecodeResult, IImmutableValueTypeList<T>)> TryDecodeImmutableValueTypeList<T>(TokenType expectedTokenType, Func<IFressianCustomElementDecoder, T> getValueFromDecoder, IFressianCustomElementDecoder decoder, int elementCount)
                where T : struct
            {
                // The first token must open a list. Any non-success result from reading it is
                // passed back unchanged.
                var (decodeResult, returnedTokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                if (decodeResult != DecodeResult.Succeeded)
                    return (decodeResult, null);

                if (returnedTokenType != TokenType.ListBegin)
                    return (DecodeResult.InvalidData, null);

                // Example: a header counting 3 for VectorOfInt32 makes the loop read three tokens,
                // each required to be TokenType.Integer and converted with GetInt32.
                elementCount = decoder.GetElementCount();
                // An empty list returns the shared Empty instance without creating a transient
                // collection.
                if (elementCount == 0)
                    return (DecodeResult.Succeeded, ImmutableValueTypeList<T>.Empty);

                var immutableList = ImmutableValueTypeList<T>.Empty.CreateTransientCollection();
                for (var i = 0; i < elementCount; i++)
                {
                    (decodeResult, returnedTokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                    if (decodeResult != DecodeResult.Succeeded)
                        return (decodeResult, null);

                    // A token of another type, such as a Double inside VectorOfInt32, ends
                    // decoding with InvalidData and discards the values read so far.
                    if (returnedTokenType != expectedTokenType)
                        return (DecodeResult.InvalidData, null);

                    // The getter reads the value of the token just decoded. It must therefore run
                    // after the type check and before the next TryDecodeNextTokenAsync call.
                    immutableList = immutableList.Add(getValueFromDecoder(decoder));
                }

                // The transient list is frozen only after every counted element has been read
                // successfully.
                return (DecodeResult.Succeeded, immutableList.CreatePersistentCollection());
            }

            /// <summary>
            /// Captures the token type and getter to produce exactly the Func shape that
            /// WrapAndAddTaggedElementFactory accepts; T is inferred from the getter's return type.
            /// </summary>
            private static Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, IImmutableValueTypeList<T>)>> CreateImmutableValueTypeListTaggedElementDecoderDelegate<T>(TokenType tokenType, Func<IFressianCustomElementDecoder, T> getValueFromDecoder)
                where T : struct
            {
                return (decoder, elementCount) => TryDecodeImmutableValueTypeList(tokenType, getValueFromDecoder, decoder, elementCount);
            }
        }
    }
}
