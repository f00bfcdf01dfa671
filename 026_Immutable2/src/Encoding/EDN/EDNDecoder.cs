/*
 * Decodes a single EDN value from either a UTF-8 byte stream or a caller-supplied asynchronous
 * source of character chunks. Each call creates an EDNDecoder<TSource> state from the options,
 * attaches the source, and hands off to the state's reference-type or value-type decode, which
 * reports success, the value and a next index. The options can carry tables of tagged-element
 * decoders built by CompileTaggedElementDecodersBySymbol, which uses reflection to check that each
 * key is a Symbol and each decoder is a Func from IEDNTaggedElementDecoder to a ValueTask of a
 * (bool, X) tuple. Every accepted decoder is wrapped in a boxing form for the reference-type
 * table, and decoders whose X is a value type are also stored unchanged in the value-type table. A
 * nested class builds such a table pair for the vector tags of primitive element lists.
 */
using System;
using Immutable2;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Numerics;

namespace Immutable2.Encoding.EDN
{
    /// <summary>
    /// Holds no decoding state of its own; every decode method builds a fresh
    /// EDNDecoder&lt;TSource&gt;, so separate calls share only the options dictionary passed in.
    /// </summary>
    public static class EDNDecoder
    {
        /// <summary>
        /// Decodes one value as a class type T and owns the character source it creates. The decode
        /// is awaited inside the await using block so the source is disposed only after decoding
        /// finishes. Returning the inner ValueTask unawaited would dispose the source while reads
        /// could still be pending.
        /// </summary>
        public static async ValueTask<(bool success, T result, long nextIndex)> TryDecodeSingleObjectAsReferenceTypeAsync<T>(
            Stream utf8Stream,
            IImmutableDictionary options,
            CancellationToken cancellationToken) where T : class
        {
            // The state's type argument is the enumerator interface, so whatever Create returns is
            // stored through that interface type.
            var state = new EDNDecoder<IAsyncEnumerator<ReadOnlyMemory<char>>>(options);

            // The bytes are decoded as UTF-8, and the cancellation token is handed only to the
            // source; the decode call below takes no token of its own.
            await using (var source = Streams.CharacterDecodingFunctions.Create(
                System.Text.Encoding.UTF8, utf8Stream, 1024, true, cancellationToken))
            {
                // The source is attached before the decode call, which pulls its characters from
                // it.
                state.AssignSource(source);
                // ConfigureAwait(false) lets the continuation, including disposal of the source,
                // run without returning to the caller's synchronization context.
                return await state.TryDecodeSingleObjectAsReferenceTypeAsync<T>()
                    .ConfigureAwait(false); 
            }
        }

        /// <summary>
        /// Same flow as the reference-type stream overload, but T is constrained to value types and
        /// the call goes to the state's value-type decode.
        /// </summary>
        public static async ValueTask<(bool success, T result, long nextIndex)> TryDecodeSingleObjectAsValueTypeAsync<T>(
            Stream utf8Stream,
            IImmutableDictionary options,
            CancellationToken cancellationToken) where T : struct
        {
            var state = new EDNDecoder<IAsyncEnumerator<ReadOnlyMemory<char>>>(options);
            
            await using (var source = Streams.CharacterDecodingFunctions.Create(
                System.Text.Encoding.UTF8, utf8Stream, 1024, true, cancellationToken))
            {
                state.AssignSource(source);
                // Awaited here rather than returned directly, for the same disposal reason as the
                // reference-type overload.
                return await state.TryDecodeSingleObjectAsValueTypeAsync<T>()
                    .ConfigureAwait(false); 
            }
        }
        
        /// <summary>
        /// Caller-owned source variant: nothing is disposed here and the ValueTask is returned
        /// unawaited, so the caller must keep the source alive until that task completes. Being
        /// generic over TSource lets EDNDecoder&lt;TSource&gt; hold a struct enumerator as TSource
        /// rather than converting it to the interface type.
        /// </summary>
        public static ValueTask<(bool success, T result, long nextIndex)> TryDecodeSingleObjectAsReferenceTypeAsync<T, TSource>(
            TSource source, IImmutableDictionary options) 
            where T : class
            where TSource : IAsyncEnumerator<ReadOnlyMemory<char>>
        {
            var state = new EDNDecoder<TSource>(options);
            state.AssignSource(source);
            return state.TryDecodeSingleObjectAsReferenceTypeAsync<T>();
        }
        
        /// <summary>
        /// Value-type counterpart of the caller-owned-source overload, with the same rule that the
        /// caller keeps the source alive until the returned task completes.
        /// </summary>
        public static ValueTask<(bool success, T result, long nextIndex)> TryDecodeSingleObjectAsValueTypeAsync<T, TSource>(
            TSource source, IImmutableDictionary options) 
            where T : struct
            where TSource : IAsyncEnumerator<ReadOnlyMemory<char>>
        {
            var state = new EDNDecoder<TSource>(options);
            state.AssignSource(source);
            return state.TryDecodeSingleObjectAsValueTypeAsync<T>();
        }

        /// <summary>
        /// Lets entries be listed inline as arguments, which is how the built-in table below is
        /// written.
        /// </summary>
        public static IImmutableDictionary CompileTaggedElementDecodersBySymbol(
            params AssociativeEntry[] taggedElementDecodersBySymbol)
        {
            // The cast is required: passing the array as-is would bind back to this params
            // overload, which matches it exactly, and the call would recurse without end.
            return CompileTaggedElementDecodersBySymbol(
                (IEnumerable<AssociativeEntry>)taggedElementDecodersBySymbol);
        }

        /// <summary>
        /// Folds all entries into two transient dictionaries: boxing decoders usable for any
        /// requested type, and decoders with value-type results. Both are then frozen into one
        /// dictionary under the two EDNFields keys. Each entry is validated during the fold, so the
        /// first bad key or decoder throws and nothing is returned. An empty sequence yields two
        /// empty tables.
        /// </summary>
        public static IImmutableDictionary CompileTaggedElementDecodersBySymbol(IEnumerable<AssociativeEntry> taggedElementDecodersBySymbol)
        {
            // The empty persistent dictionary is only a seed; each table gets its own transient
            // collection from it so the two fill independently.
            var emptySource = ImmutableDictionary.Empty;
            // Each step passes the current pair to WrapAndAddTaggedElementFactory and keeps the
            // pair it returns, because Associate hands back the collection to continue with.
            var pair = taggedElementDecodersBySymbol.Aggregate(
                (referenceTypeDecoders: emptySource.CreateTransientCollection(),
                 valueTypeDecoders: emptySource.CreateTransientCollection()),
                (pair, kvp) =>
                    WrapAndAddTaggedElementFactory(pair.referenceTypeDecoders, pair.valueTypeDecoders, kvp.Key, kvp.Value));
            
            // The result is an IImmutableDictionary, the type the decode methods above accept as
            // options.
            return ImmutableDictionary.Create(
                EDNFields.CompiledTaggedElementReferenceTypeDecodersBySymbol.CreateEntry(
                    pair.referenceTypeDecoders.CreatePersistentCollection()),
                EDNFields.CompiledTaggedElementValueTypeDecodersBySymbol.CreateEntry(
                    pair.valueTypeDecoders.CreatePersistentCollection()));
        }

        /// <summary>
        /// Looked up once, by name, through reflection. The string must match the private generic
        /// helper below; otherwise GetMethod yields null and registering the first valid decoder
        /// fails at MakeGenericMethod.
        /// </summary>
        private static readonly System.Reflection.MethodInfo s_createTryDecodeBoxedValueTaggedElementAsyncMethodInfo =
            typeof(EDNDecoder).GetMethod("CreateTryDecodeBoxedValueTaggedElementAsync",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        
        /// <summary>
        /// Validates one entry, adds it to the tables and returns the updated pair for the
        /// Aggregate fold. The shape check looks at the decoder's runtime type, so a delegate of a
        /// different delegate type with the same signature is rejected.
        /// </summary>
        private static (ITransientDictionary, ITransientDictionary) WrapAndAddTaggedElementFactory(ITransientDictionary referenceTypeDecoders, 
            ITransientDictionary valueTypeDecoders, object key, object decoder)
        {
            // A null key is rejected here, before GetType would be called on it.
            if (key == null)
            {
                throw new ArgumentNullException("Keys must be " + typeof(Symbol).FullName + " instances.");
            }

            // The type comparison is exact, so an instance of a type derived from Symbol is
            // rejected too.
            if (key.GetType() != typeof(Symbol))
            {
                throw new ArgumentException("Keys must be " + typeof(Symbol).FullName + " instances.");
            }

            // This pattern chain requires the delegate type to be exactly
            // Func<IEDNTaggedElementDecoder, ValueTask<ValueTuple<bool, X>>> and binds X to
            // decoderResultType. Tuple element names exist only at compile time, so a decoder
            // declared as returning (bool success, Guid result) passes. A null decoder fails the
            // first test and falls through to the throw below.
            if ((decoder != null) &&
                decoder.GetType() is { IsGenericType: true, } decoderType &&
                (decoderType.GetGenericTypeDefinition() == typeof(Func<,>)) &&
                (decoderType.GetGenericArguments() is
                {
                    // The Length pattern also binds the argument array so the checks that follow
                    // can index into it.
                    Length: 2,
                } decoderGenericArguments) &&
                (decoderGenericArguments[0] == typeof(IEDNTaggedElementDecoder)) &&
                (decoderGenericArguments[1] is { IsGenericType: true } decoderReturnType) &&
                (decoderReturnType.GetGenericTypeDefinition() == typeof(ValueTask<>)) &&
                (decoderReturnType.GetGenericArguments() is
                {
                    Length: 1
                } decoderReturnTypeGenericArguments) &&
                (decoderReturnTypeGenericArguments[0] is { IsGenericType: true } decoderResult) &&
                (decoderResult.GetGenericTypeDefinition() == typeof(ValueTuple<,>)) &&
                (decoderResult.GetGenericArguments() is { 
                    Length: 2 
                } decoderResultGenericArguments) &&
                (decoderResultGenericArguments[0] == typeof(bool)) &&
                (decoderResultGenericArguments[1] is { } decoderResultType))
            {
                // MakeGenericMethod closes the helper over X, and Invoke runs it on this decoder,
                // yielding a delegate that returns (bool, object). Every accepted decoder is
                // stored in this table, whatever X is.
                referenceTypeDecoders = referenceTypeDecoders.Associate(key,
                    (Func<IEDNTaggedElementDecoder, ValueTask<(bool, object)>>)
                    s_createTryDecodeBoxedValueTaggedElementAsyncMethodInfo
                        .MakeGenericMethod(new []{decoderResultType })
                        .Invoke(null, new []{decoder}));
                
                // For example, if X is Guid then IsValueType is true, so the raw delegate, which
                // returns Guid directly, is also stored here unwrapped. If X is a class or
                // interface type, only the wrapper above is stored.
                if (decoderResultType.IsValueType)
                {
                    valueTypeDecoders = valueTypeDecoders.Associate(key, decoder);
                }

                return (referenceTypeDecoders, valueTypeDecoders);
            }

            // Reached when the key passed its checks but the decoder failed any step of the shape
            // check, including being null.
            throw CreateInvalidTaggedElementFactoryException(key);
        }

        /// <summary>
        /// The symbol goes into the message through its string form, so the message names the
        /// offending tag.
        /// </summary>
        private static ArgumentException CreateInvalidTaggedElementFactoryException(object symbol)
        {
            return new ArgumentException("The tagged element decoder with symbol " + symbol + 
                " must meet the constraints defined by the CompileTaggedElementDecodersBySymbol function.");
        }
        
        /// <summary>
        /// Closed over TActual by the reflection call above. The cast cannot fail there, because
        /// the shape check has already matched the delegate's runtime type to this exact Func type.
        /// </summary>
        private static Func<IEDNTaggedElementDecoder, ValueTask<(bool, object)>> CreateTryDecodeBoxedValueTaggedElementAsync<TActual>(object taggedElementDecoder)
        {
            var readValue = (Func<IEDNTaggedElementDecoder, ValueTask<(bool, TActual)>>) taggedElementDecoder;
            
            // The returned lambda adapts the typed result to object, boxing value types such as
            // Guid when the result is placed in the tuple's object element.
            return async decoder =>
            {
                var (success, result) = await readValue(decoder).ConfigureAwait(false);
                // On failure, any value the inner decoder produced is discarded and the default
                // object, null, is returned with false.
                if (success)
                {
                    return (true, result);
                }

                return (false, default);
            };
        }

        /// <summary>
        /// Holds the built-in decoders for the vector tags in TaggedElements. Each reads a list of
        /// one element kind into an IImmutableValueTypeList, and Data compiles them into the table
        /// form described above.
        /// </summary>
        internal static class CompiledWellKnownTaggedElementDecoders
        {
            /// <summary>
            /// Expects a list-opening token, then reads tokens until the list closes, adding each
            /// element to a transient list and freezing it at ListEnd. Only BigInteger tokens count
            /// as elements; any other token, or a failed read before ListEnd, gives (false,
            /// default). For example, ListBegin, BigInteger 5, BigInteger 7, ListEnd yields (true,
            /// [5, 7]), and ListBegin, ListEnd yields an empty list. Tokens consumed before a
            /// failure are not given back.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<BigInteger> result)> ReadImmutableValueTypeListOfBigInteger(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                // A first token that is not ListBegin fails at once, after consuming just that one
                // token.
                if (success && (tokenType == TokenType.ListBegin))
                {
                    // The transient list is reassigned on each Add, because Add returns the
                    // collection to keep using.
                    var collection = ImmutableValueTypeList<BigInteger>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        // A failed token read leaves the loop and reports failure for the whole
                        // list.
                        if (!success)
                        {
                            break; 
                        }
                        
                        // ListEnd is the only successful exit. It is checked before the element
                        // kind, so an empty list succeeds.
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        // Only BigInteger tokens qualify, so an element the tokenizer classes as a
                        // plain Integer makes this list fail.
                        if (tokenType == TokenType.BigInteger)
                        {
                            collection = collection.Add(decoder.GetBigInteger());
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Both loop breaks arrive here, and the partly built list is dropped.
                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Same list-reading pattern for Boolean elements; only Boolean tokens are accepted,
            /// each read through GetBoolean.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Boolean> result)> ReadImmutableValueTypeListOfBoolean(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Boolean>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Boolean)
                        {
                            collection = collection.Add(decoder.GetBoolean());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Byte lists accept Integer tokens and convert each one through GetByte. What happens
            /// to an integer outside the byte range is decided by GetByte.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Byte> result)> ReadImmutableValueTypeListOfByte(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Byte>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Integer)
                        {
                            collection = collection.Add(decoder.GetByte());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Char lists accept only Char tokens, each read through GetCharacter.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Char> result)> ReadImmutableValueTypeListOfChar(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Char>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Char)
                        {
                            collection = collection.Add(decoder.GetCharacter());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Double lists accept only FloatingPoint tokens, so an element the tokenizer classes
            /// as Integer fails the list.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Double> result)> ReadImmutableValueTypeListOfDouble(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Double>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.FloatingPoint)
                        {
                            collection = collection.Add(decoder.GetDouble());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Instant lists hold tagged elements rather than plain scalars. Each element must
            /// start with a TaggedElementTag token, and that already-read token is passed to
            /// TryDecodeObjectAsValueTypeForTokenAsync&lt;DateTime&gt; to decode the element.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<DateTime> result)> ReadImmutableValueTypeListOfInstant(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<DateTime>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.TaggedElementTag)
                        {
                            // The tag token is passed in because this loop has already consumed
                            // it. If the element cannot be decoded as a DateTime, the whole list
                            // fails.
                            var (innerSuccess, value) = await decoder.TryDecodeObjectAsValueTypeForTokenAsync<DateTime>(tokenType).ConfigureAwait(false);
                            if (!innerSuccess)
                            {
                                break;
                            }
                            
                            collection = collection.Add(value);
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Int16 lists accept Integer tokens through GetInt16, the same token kind used by
            /// every fixed-width integer list except UInt64.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Int16> result)> ReadImmutableValueTypeListOfInt16(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Int16>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Integer)
                        {
                            collection = collection.Add(decoder.GetInt16());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Int32 lists accept Integer tokens, converted with GetInt32.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Int32> result)> ReadImmutableValueTypeListOfInt32(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Int32>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Integer)
                        {
                            collection = collection.Add(decoder.GetInt32());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Int64 lists accept Integer tokens through GetInt64; a value the tokenizer classes as
            /// BigInteger fails the list here.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Int64> result)> ReadImmutableValueTypeListOfInt64(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Int64>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Integer)
                        {
                            collection = collection.Add(decoder.GetInt64());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// SByte lists accept Integer tokens, converted through GetSByte.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<SByte> result)> ReadImmutableValueTypeListOfSByte(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<SByte>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Integer)
                        {
                            collection = collection.Add(decoder.GetSByte());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Single lists use the same FloatingPoint token as Double lists and convert each
            /// element through GetSingle.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Single> result)> ReadImmutableValueTypeListOfSingle(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Single>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.FloatingPoint)
                        {
                            collection = collection.Add(decoder.GetSingle());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// UInt16 lists accept Integer tokens through GetUInt16.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<UInt16> result)> ReadImmutableValueTypeListOfUInt16(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<UInt16>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Integer)
                        {
                            collection = collection.Add(decoder.GetUInt16());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// UInt32 lists accept Integer tokens through GetUInt32.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<UInt32> result)> ReadImmutableValueTypeListOfUInt32(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<UInt32>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.Integer)
                        {
                            collection = collection.Add(decoder.GetUInt32());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// UInt64 lists differ from the other fixed-width integer lists: elements must be
            /// BigInteger tokens, read through GetUInt64, so a token classed as Integer fails the
            /// list.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<UInt64> result)> ReadImmutableValueTypeListOfUInt64(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<UInt64>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.BigInteger)
                        {
                            collection = collection.Add(decoder.GetUInt64());
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// Uuid lists follow the Instant pattern: each element is a tagged element, decoded as
            /// a Guid from its already-read tag token.
            /// </summary>
            private static async ValueTask<(bool success, IImmutableValueTypeList<Guid> result)> ReadImmutableValueTypeListOfUuid(IEDNTaggedElementDecoder decoder)
            {
                var (success, tokenType) = await decoder.TryDecodeNextTokenAsync()
                    .ConfigureAwait(false);
                if (success && (tokenType == TokenType.ListBegin))
                {
                    var collection = ImmutableValueTypeList<Guid>.Empty.CreateTransientCollection();
                    while (true)
                    {
                        (success, tokenType) = await decoder.TryDecodeNextTokenAsync().ConfigureAwait(false);
                        if (!success)
                        {
                            break; 
                        }
                        
                        if (tokenType == TokenType.ListEnd)
                        {
                            return (true, collection.CreatePersistentCollection());
                        }

                        if (tokenType == TokenType.TaggedElementTag)
                        {
                            // A failed Guid decode ends the list with failure, just as a wrong
                            // token kind does.
                            var (innerSuccess, value) = await decoder.TryDecodeObjectAsValueTypeForTokenAsync<Guid>(tokenType).ConfigureAwait(false);
                            if (!innerSuccess)
                            {
                                break;
                            }
                            
                            collection = collection.Add(value);
                        }
                        else
                        {
                            break;
                        }
                    }

                    return (false, default);
                }

                return (false, default);
            }

            /// <summary>
            /// An identity function used only for typing: it gives each method group the exact Func
            /// delegate type that the shape check in WrapAndAddTaggedElementFactory matches. The
            /// struct constraint limits element types to value types.
            /// </summary>
            private static Func<IEDNTaggedElementDecoder, ValueTask<(bool success, IImmutableValueTypeList<T> result)>> CreateImmutableValueTypeListTaggedElementDecoderDelegate<T>(
                Func<IEDNTaggedElementDecoder, ValueTask<(bool success, IImmutableValueTypeList<T> result)>> del)
                where T : struct
            {
                return del;
            }

            /// <summary>
            /// Built when the nested class is first used. The compile step throws on any invalid
            /// entry, so a bad entry here would surface as a TypeInitializationException on first
            /// access. Each key is a TaggedElements symbol, which the compile step requires to be
            /// exactly of type Symbol.
            /// </summary>
            public static readonly IImmutableDictionary Data =
                EDNDecoder.CompileTaggedElementDecodersBySymbol(
                    new AssociativeEntry(TaggedElements.VectorOfBigInteger, CreateImmutableValueTypeListTaggedElementDecoderDelegate<BigInteger>(ReadImmutableValueTypeListOfBigInteger)),
                            new AssociativeEntry(TaggedElements.VectorOfBoolean, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Boolean>(ReadImmutableValueTypeListOfBoolean)),
                            new AssociativeEntry(TaggedElements.VectorOfByte, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Byte>(ReadImmutableValueTypeListOfByte)),
                            new AssociativeEntry(TaggedElements.VectorOfChar, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Char>(ReadImmutableValueTypeListOfChar)),
                            new AssociativeEntry(TaggedElements.VectorOfDouble, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Double>(ReadImmutableValueTypeListOfDouble)),
                            new AssociativeEntry(TaggedElements.VectorOfInstant, CreateImmutableValueTypeListTaggedElementDecoderDelegate<DateTime>(ReadImmutableValueTypeListOfInstant)),
                            new AssociativeEntry(TaggedElements.VectorOfInt16, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Int16>(ReadImmutableValueTypeListOfInt16)),
                            new AssociativeEntry(TaggedElements.VectorOfInt32, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Int32>(ReadImmutableValueTypeListOfInt32)),
                            new AssociativeEntry(TaggedElements.VectorOfInt64, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Int64>(ReadImmutableValueTypeListOfInt64)),
                            new AssociativeEntry(TaggedElements.VectorOfSByte, CreateImmutableValueTypeListTaggedElementDecoderDelegate<SByte>(ReadImmutableValueTypeListOfSByte)),
                            new AssociativeEntry(TaggedElements.VectorOfSingle, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Single>(ReadImmutableValueTypeListOfSingle)),
                            new AssociativeEntry(TaggedElements.VectorOfUInt16, CreateImmutableValueTypeListTaggedElementDecoderDelegate<UInt16>(ReadImmutableValueTypeListOfUInt16)),
                            new AssociativeEntry(TaggedElements.VectorOfUInt32, CreateImmutableValueTypeListTaggedElementDecoderDelegate<UInt32>(ReadImmutableValueTypeListOfUInt32)),
                            new AssociativeEntry(TaggedElements.VectorOfUInt64, CreateImmutableValueTypeListTaggedElementDecoderDelegate<UInt64>(ReadImmutableValueTypeListOfUInt64)),
                            new AssociativeEntry(TaggedElements.VectorOfUuid, CreateImmutableValueTypeListTaggedElementDecoderDelegate<Guid>(ReadImmutableValueTypeListOfUuid)));
        }
    }
}
