/*
 * Decodes one Fressian value from a byte source, and compiles tables of user-supplied decoders for
 * tagged elements. The stream overloads wrap the stream in an async chunk enumerator, assign it to
 * a new decoder and dispose it afterwards. The enumerator overloads do the same but never dispose,
 * so the caller keeps ownership of the source. Custom decoders are checked by reflection for the
 * shape Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, T)>>. Each one goes into
 * a reference-type table as a boxing wrapper and, when T is a struct, also unchanged into a
 * value-type table.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Fressian
{
    public static partial class FressianDecoder
    {
        public static async ValueTask<ValueTuple<DecodeResult, T, long>> TryDecodeSingleObjectAsReferenceTypeAsync<T>(Stream stream, IImmutableDictionary options, CancellationToken cancellationToken)
            where T : class
        {
            // A new decoder is built from the options on every call, so no decoder state is shared
            // between calls.
            var decoder = new FressianDecoder<IAsyncEnumerator<ReadOnlyMemory<byte>>>(options);
            // The stream is read through an enumerator with a 1024-byte buffer size, created with
            // leaveOpen: false.
            IAsyncEnumerator<ReadOnlyMemory<byte>> source = new Streams.StreamBackedAsyncEnumerator(stream, bufferSize: 1024, leaveOpen: false, cancellationToken);

            try
            {

                // AssignSource has to run before the decode call, because decoding reads from the
                // assigned source.
                decoder.AssignSource(source);
                return await decoder.TryDecodeSingleObjectAsReferenceTypeAsync<T>().ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                // Runs whether decoding returns a failure result, succeeds or throws, so the
                // enumerator created here is released by this method in every case.
                await source.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Follows the same steps as the reference-type stream overload above; only the struct
        /// constraint and the decoder method called differ.
        /// </summary>
        public static async ValueTask<ValueTuple<DecodeResult, T, long>> TryDecodeSingleObjectAsValueTypeAsync<T>(Stream stream, IImmutableDictionary options, CancellationToken cancellationToken)
            where T : struct
        {
            var decoder = new FressianDecoder<IAsyncEnumerator<ReadOnlyMemory<byte>>>(options);
            IAsyncEnumerator<ReadOnlyMemory<byte>> source = new Streams.StreamBackedAsyncEnumerator(stream, bufferSize: 1024, leaveOpen: false, cancellationToken);
            try
            {

                decoder.AssignSource(source);
                return await decoder.TryDecodeSingleObjectAsValueTypeAsync<T>().ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                await source.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the decoder's ValueTask without awaiting it and never disposes the source, so
        /// the caller owns the source and should dispose it after the task completes.
        /// </summary>
        public static ValueTask<ValueTuple<DecodeResult, T, long>> TryDecodeSingleObjectAsReferenceTypeAsync<T, TSource>(TSource source, IImmutableDictionary options)
            where T : class
            where TSource : IAsyncEnumerator<ReadOnlyMemory<byte>>
        {
            var decoder = new FressianDecoder<TSource>(options);
            decoder.AssignSource(source);
            return decoder.TryDecodeSingleObjectAsReferenceTypeAsync<T>();
        }

        /// <summary>
        /// Value-type counterpart of the overload above, with the same ownership rule for the
        /// source.
        /// </summary>
        public static ValueTask<ValueTuple<DecodeResult, T, long>> TryDecodeSingleObjectAsValueTypeAsync<T, TSource>(TSource source, IImmutableDictionary options)
            where T : struct
            where TSource : IAsyncEnumerator<ReadOnlyMemory<byte>>
        {
            var decoder = new FressianDecoder<TSource>(options);
            decoder.AssignSource(source);
            return decoder.TryDecodeSingleObjectAsValueTypeAsync<T>();
        }

        public static IImmutableDictionary CompileCustomElementDecodersByTag(params AssociativeEntry[] taggedElementDecodersByTag)
        {
            // The cast is needed: an array argument would otherwise bind to this params overload
            // again and recurse endlessly, instead of reaching the IEnumerable overload.
            return CompileCustomElementDecodersByTag((IEnumerable<AssociativeEntry>)taggedElementDecodersByTag);
        }

        /// <summary>
        /// Builds the options entry for <see cref="Fields.CompiledCustomElementDecoders"/>: two tables
        /// keyed by tag, one for reference-type results and one for value-type results. Any invalid
        /// entry throws and nothing is produced; an empty input gives two empty tables.
        /// </summary>
        public static IImmutableDictionary CompileCustomElementDecodersByTag(IEnumerable<AssociativeEntry> taggedElementDecodersByTag)
        {
            // Entries are collected in transient collections. Each Associate returns the
            // collection to keep using, which is why both tables are reassigned from the returned
            // tuple.
            var referenceTypeDecoders = ImmutableDictionary.Empty.CreateTransientCollection();
            var valueTypeDecoders = ImmutableDictionary.Empty.CreateTransientCollection();
            foreach (var entry in taggedElementDecodersByTag)
            {
                (referenceTypeDecoders, valueTypeDecoders) = WrapAndAddTaggedElementFactory(referenceTypeDecoders, valueTypeDecoders, entry.Key, entry.Value);
            }

            // Both tables are frozen into persistent dictionaries and stored under their own field
            // keys in the resulting options dictionary.
            return ImmutableDictionary.Create(
                Fields.CompiledCustomElementReferenceTypeDecodersByTag.CreateEntry(referenceTypeDecoders.CreatePersistentCollection()),
                Fields.CompiledCustomElementValueTypeDecodersByTag.CreateEntry(valueTypeDecoders.CreatePersistentCollection()));
        }

        /// <summary>
        /// Looked up once, by name, as a private static method. WrapAndAddTaggedElementFactory
        /// closes it over each result type with MakeGenericMethod.
        /// </summary>
        private static readonly MethodInfo s_createTryDecodeBoxedValueTaggedElementAsyncMethodInfo = typeof(FressianDecoder).GetMethod(nameof(CreateTryDecodeBoxedValueTaggedElementAsync), BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Accepts only a non-null delegate whose runtime type is exactly
        /// Func&lt;IFressianCustomElementDecoder, int, ValueTask&lt;(DecodeResult,
        /// TActual)&gt;&gt;; anything else reaches the throw. Example: a decoder returning
        /// (DecodeResult, int) is stored boxed in the reference table and unchanged in the value
        /// table, while one returning (DecodeResult, string) goes only into the reference table.
        /// </summary>
        private static (ITransientDictionary referenceTypeDecoders, ITransientDictionary valueTypeDecoders) WrapAndAddTaggedElementFactory(ITransientDictionary referenceTypeDecoders, ITransientDictionary valueTypeDecoders, object key, object decoder)
        {
            // The null-conditional lets a null decoder fall through to the ArgumentException
            // instead of raising a NullReferenceException.
            var decoderType = decoder?.GetType();
            if (decoderType != null && decoderType.IsGenericType && decoderType.GetGenericTypeDefinition() == typeof(Func<,,>))
            {
                var genericArguments = decoderType.GetGenericArguments();
                var inputArgumentTypes = genericArguments;
                // Type arguments are compared for equality, so a delegate whose first parameter
                // type differs from IFressianCustomElementDecoder is rejected.
                if (genericArguments[0] == typeof(IFressianCustomElementDecoder) && inputArgumentTypes[1] == typeof(int))
                {
                    var outputType = inputArgumentTypes[2];
                    var outputTaskType = outputType;
                    if (outputType.IsGenericType && outputTaskType.GetGenericTypeDefinition() == typeof(ValueTask<>))
                    {
                        var returnValueElementType = outputTaskType.GetGenericArguments()[0];
                        var returnValueTupleType = returnValueElementType;
                        if (returnValueElementType.IsGenericType && returnValueTupleType.GetGenericTypeDefinition() == typeof(ValueTuple<,>))
                        {
                            var tupleGenericArguments = returnValueTupleType.GetGenericArguments();
                            if (tupleGenericArguments[0] == typeof(DecodeResult))
                            {
                                var actualType = tupleGenericArguments[1];
                                // Every accepted decoder gets a wrapper that turns its result into
                                // (DecodeResult, object), giving one delegate type for all tags in
                                // this table.
                                referenceTypeDecoders = referenceTypeDecoders.Associate(key, s_createTryDecodeBoxedValueTaggedElementAsyncMethodInfo.MakeGenericMethod(actualType).Invoke(null, new[] { decoder }));
                                // Struct results are also kept in their original typed form in the
                                // second table.
                                if (actualType.IsValueType)
                                    valueTypeDecoders = valueTypeDecoders.Associate(key, decoder);
                                return (referenceTypeDecoders, valueTypeDecoders);
                            }
                        }
                    }
                }
            }

            throw CreateInvalidTaggedStructureFactoryException(key);
        }

        private static ArgumentException CreateInvalidTaggedStructureFactoryException(object tag)
        {
            // A null tag is shown as "<null>" in the message.
            return new ArgumentException($"The custom element decoder with tag {tag?.ToString() ?? "<null>"} must meet the constraints defined by the {nameof(CompileCustomElementDecodersByTag)} function.");
        }

        /// <summary>
        /// Builds the boxing adapter that is invoked through reflection above. The cast matches
        /// because TActual was taken from the delegate's own type arguments.
        /// </summary>
        private static Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, object)>> CreateTryDecodeBoxedValueTaggedElementAsync<TActual>(object taggedElementDecoder)
        {
            var typedDecoder = (Func<IFressianCustomElementDecoder, int, ValueTask<(DecodeResult, TActual)>>)taggedElementDecoder;
            return async (decoder, elementCount) =>
            {
                var (decodeResult, value) = await typedDecoder(decoder, elementCount).ConfigureAwait(false);
                // On any non-success result the typed value is dropped and null is returned in its
                // place.
                if (decodeResult != DecodeResult.Succeeded)
                    return (decodeResult, null);

                // For a struct TActual, returning the value as object boxes it.
                return (DecodeResult.Succeeded, value);
            };
        }
    }
}
