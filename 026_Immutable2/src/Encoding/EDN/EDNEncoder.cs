/*
 * Turns objects into EDN text, produced as a lazy stream of ReadOnlyMemory<char> chunks, with the
 * low-level tokens coming from an EDNTokenEncoder that each instance owns. The constructor builds
 * three tables from two sources: the built-in tagged-element writers for ImmutableValueTypeList<T>
 * and its SlicedList, and any writers the caller compiled with
 * CompileTaggedElementEncodersBySymbol and stored in the options. One table holds writers keyed by
 * exact runtime type, one is an ordered list of interface or Enum writers chosen by predicate, and
 * one holds strongly typed writers keyed by value type. EncodeReferenceType and EncodeValueType
 * check those tables first. After that they fall back to built-in dispatch over collections,
 * containers, scalars, Guid, DateTime and TaggedElement, and collection elements are encoded
 * recursively as object. Custom writers get an EDNTaggedElementEncoder that routes back into the
 * same instance, so nested values share its tables and token state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ValueEnumerable;

namespace Immutable2.Encoding.EDN
{
    /// <summary>
    /// Provides functionality for encoding objects using the Extensible Data Notation (EDN) format.
    /// </summary>
    public sealed class EDNEncoder : IEDNEncoder
    {
        /// <summary>
        /// Produces every individual token. Its state is the only mutable state of this instance
        /// and is reset by ClearForReuse.
        /// </summary>
        readonly EDNTokenEncoder m_encoder;
        /// <summary>
        /// Built once in the constructor around this instance and passed to every custom writer, so
        /// writers can emit nested values through the same tables and token encoder.
        /// </summary>
        readonly EDNTaggedElementEncoder m_ednTaggedElementEncoder;
        /// <summary>
        /// Maps an exact runtime Type to a Tuple of tag Symbol and an object-accepting writer. It
        /// is the well-known table merged with the user table, and EncodeReferenceType looks it up
        /// before anything else.
        /// </summary>
        readonly IImmutableDictionary m_compiledTaggedElementReferenceTypeEncodersByType;
        /// <summary>
        /// Ordered list of Tuples (tag, predicate, object-accepting writer) for interface and Enum
        /// registrations. Only user-provided writers land here, and the first predicate that
        /// returns true wins.
        /// </summary>
        readonly IImmutableList m_compiledTaggedElementPolymorphicTypeEncodersByType;
        /// <summary>
        /// Maps a value Type to a Tuple of tag and a writer typed on that exact struct, so
        /// EncodeValueType can call it without boxing the value.
        /// </summary>
        readonly IImmutableDictionary m_compiledTaggedElementValueTypeEncodersByType;

        /// <summary>
        /// Holds the built-in writers that encode ImmutableValueTypeList&lt;T&gt; and its
        /// SlicedList for each supported element type, compiled once into the same three-table
        /// shape that user options use.
        /// </summary>
        private static class CompiledWellKnownTaggedElementEncoders
        {
            /// <summary>
            /// Each tag Symbol appears twice, once for ImmutableValueTypeList&lt;T&gt; and once for
            /// its SlicedList. This does not clash, because compilation keys entries by the
            /// delegate's second type argument, not by the symbol. The C# overload picked for
            /// EncodeImmutableValueTypeList is the one whose element type matches T.
            /// </summary>
            public static readonly IImmutableDictionary Data =
                CompileTaggedElementEncodersBySymbol
                (
                    new AssociativeEntry(TaggedElements.VectorOfBigInteger, CreateImmutableValueTypeListTaggedElementEncoderDelegate<BigInteger>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfBoolean, CreateImmutableValueTypeListTaggedElementEncoderDelegate<bool>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfByte, CreateImmutableValueTypeListTaggedElementEncoderDelegate<byte>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfChar, CreateImmutableValueTypeListTaggedElementEncoderDelegate<char>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfDouble, CreateImmutableValueTypeListTaggedElementEncoderDelegate<double>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInstant, CreateImmutableValueTypeListTaggedElementEncoderDelegate<DateTime>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInt16, CreateImmutableValueTypeListTaggedElementEncoderDelegate<short>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInt32, CreateImmutableValueTypeListTaggedElementEncoderDelegate<int>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInt64, CreateImmutableValueTypeListTaggedElementEncoderDelegate<long>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfSByte, CreateImmutableValueTypeListTaggedElementEncoderDelegate<sbyte>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfSingle, CreateImmutableValueTypeListTaggedElementEncoderDelegate<float>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUInt16, CreateImmutableValueTypeListTaggedElementEncoderDelegate<ushort>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUInt32, CreateImmutableValueTypeListTaggedElementEncoderDelegate<uint>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUInt64, CreateImmutableValueTypeListTaggedElementEncoderDelegate<ulong>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUuid, CreateImmutableValueTypeListTaggedElementEncoderDelegate<Guid>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfBigInteger, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<BigInteger>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfBoolean, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<bool>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfByte, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<byte>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfChar, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<char>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfDouble, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<double>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInstant, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<DateTime>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInt16, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<short>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInt32, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<int>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfInt64, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<long>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfSByte, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<sbyte>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfSingle, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<float>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUInt16, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<ushort>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUInt32, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<uint>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUInt64, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<ulong>(EncodeImmutableValueTypeList)),
                    new AssociativeEntry(TaggedElements.VectorOfUuid, CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<Guid>(EncodeImmutableValueTypeList))
                );

            /// <summary>
            /// Every overload below has the same shape: a list-begin token, then one encoded
            /// element per index from 0 to Count - 1 read with GetAt, then a list-end token. An
            /// empty list yields only the two bracketing tokens.
            /// </summary>
            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<bool> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeBoolean(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<sbyte> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeSByte(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<byte> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeByte(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<short> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeInt16(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<ushort> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeUInt16(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<int> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeInt32(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<uint> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeUInt32(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<long> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeInt64(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            /// <summary>
            /// EncodeUInt64 returns a sequence of chunks rather than one chunk, so each element is
            /// flattened into the output instead of being yielded directly.
            /// </summary>
            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<ulong> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    foreach (var codedChar in encoder.EncodeUInt64(list.GetAt(i)))
                        yield return codedChar;
                yield return encoder.EncodeListEnd();
            }

            /// <summary>
            /// Each element goes back through EncodeValueType, so every Guid gets its own uuid tag
            /// before its string. A user-registered value-type writer for Guid would take
            /// precedence here.
            /// </summary>
            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<Guid> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    foreach (var codedChar in encoder.EncodeValueType(list.GetAt(i)))
                        yield return codedChar;
                yield return encoder.EncodeListEnd();
            }

            /// <summary>
            /// As with Guid, each element goes through EncodeValueType and is written as its own
            /// tagged instant unless a user value-type writer for DateTime exists.
            /// </summary>
            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<DateTime> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    foreach (var codedChar in encoder.EncodeValueType(list.GetAt(i)))
                        yield return codedChar;
                yield return encoder.EncodeListEnd();
            }

            /// <summary>
            /// BigInteger encoding yields several chunks, so each element's chunks are flattened
            /// one by one.
            /// </summary>
            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<BigInteger> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    foreach (var codedChar in encoder.EncodeBigInteger(list.GetAt(i)))
                        yield return codedChar;
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<char> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeCharacter(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<float> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeSingle(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            static IEnumerable<ReadOnlyMemory<char>> EncodeImmutableValueTypeList(IEDNTaggedElementEncoder encoder, IImmutableValueTypeList<double> list)
            {
                yield return encoder.EncodeListBegin();
                for (var i = 0; i < list.Count; ++i)
                    yield return encoder.EncodeDouble(list.GetAt(i));
                yield return encoder.EncodeListEnd();
            }

            /// <summary>
            /// Adapts a typed iterator method into the delegate shape that compilation accepts: a
            /// Func whose first argument is IEDNTaggedElementEncoder and whose result is
            /// ValueEnumerable&lt;ReadOnlyMemory&lt;char&gt;&gt;. Its second type argument becomes
            /// the lookup key.
            /// </summary>
            static Func<IEDNTaggedElementEncoder, ImmutableValueTypeList<T>, ValueEnumerable<ReadOnlyMemory<char>>> CreateImmutableValueTypeListTaggedElementEncoderDelegate<T>(Func<IEDNTaggedElementEncoder, ImmutableValueTypeList<T>, IEnumerable<ReadOnlyMemory<char>>> del)
            where T : struct
            {
                return (IEDNTaggedElementEncoder e, ImmutableValueTypeList<T> v) => new ValueEnumerable<ReadOnlyMemory<char>>(del(e, v));
            }

            /// <summary>
            /// Same adapter for the SlicedList type, which gives a distinct key from the full list
            /// so both list forms get a writer.
            /// </summary>
            static Func<IEDNTaggedElementEncoder, ImmutableValueTypeList<T>.SlicedList, ValueEnumerable<ReadOnlyMemory<char>>> CreateImmutableValueTypeListSlicedListTaggedElementEncoderDelegate<T>(Func<IEDNTaggedElementEncoder, ImmutableValueTypeList<T>.SlicedList, IEnumerable<ReadOnlyMemory<char>>> del)
            where T : struct
            {
                return (IEDNTaggedElementEncoder e, ImmutableValueTypeList<T>.SlicedList v) => new ValueEnumerable<ReadOnlyMemory<char>>(del(e, v));
            }
        }

        /// <summary>
        /// Implements <see cref="IEDNTaggedElementEncoder"/> by delegating to an instance of <see cref="EDNEncoder"/>.
        /// </summary>
        /// <remarks>
        /// This type is instantiated once per instance of <see cref="EDNEncoder"/>.
        /// </remarks>
        private sealed class EDNTaggedElementEncoder : IEDNTaggedElementEncoder
        {
            /// <summary>
            /// The owning encoder. Every member below simply forwards to it, so output from custom
            /// writers interleaves with the owner's token state.
            /// </summary>
            readonly EDNEncoder m_encoder;

            public EDNTaggedElementEncoder(EDNEncoder encoder)
            {
                m_encoder = encoder;
            }

            public IEnumerable<ReadOnlyMemory<char>> EncodeBigInteger(BigInteger value) => m_encoder.EncodeBigInteger(value);
            public ReadOnlyMemory<char> EncodeBoolean(bool value) => m_encoder.EncodeBoolean(value);
            public ReadOnlyMemory<char> EncodeByte(byte value) => m_encoder.EncodeByte(value);
            public ReadOnlyMemory<char> EncodeCharacter(char value) => m_encoder.EncodeCharacter(value);
            public IEnumerable<ReadOnlyMemory<char>> EncodeComment(string comment) => m_encoder.EncodeComment(comment);
            public ReadOnlyMemory<char> EncodeDictionaryBegin() => m_encoder.EncodeDictionaryBegin();
            public ReadOnlyMemory<char> EncodeDictionaryEnd() => m_encoder.EncodeDictionaryEnd();
            public ReadOnlyMemory<char> EncodeDiscard() => m_encoder.EncodeDiscard();
            public ReadOnlyMemory<char> EncodeDouble(double value) => m_encoder.EncodeDouble(value);
            public ReadOnlyMemory<char> EncodeInt16(short value) => m_encoder.EncodeInt16(value);
            public ReadOnlyMemory<char> EncodeInt32(int value) => m_encoder.EncodeInt32(value);
            public ReadOnlyMemory<char> EncodeInt64(long value) => m_encoder.EncodeInt64(value);
            public IEnumerable<ReadOnlyMemory<char>> EncodeKeyword(Keyword value) => m_encoder.EncodeKeyword(value);
            public ReadOnlyMemory<char> EncodeLinkedListBegin() => m_encoder.EncodeLinkedListBegin();
            public ReadOnlyMemory<char> EncodeLinkedListEnd() => m_encoder.EncodeLinkedListEnd();
            public ReadOnlyMemory<char> EncodeListBegin() => m_encoder.EncodeListBegin();
            public ReadOnlyMemory<char> EncodeListEnd() => m_encoder.EncodeListEnd();
            public ReadOnlyMemory<char> EncodeNull() => m_encoder.EncodeNull();
            /// <summary>
            /// EDNEncoder.EncodeReferenceType returns a ValueEnumerable, and the interface promises
            /// an IEnumerable, so the result is converted here. Dispatch, including custom writers,
            /// is identical to the owner's.
            /// </summary>
            public IEnumerable<ReadOnlyMemory<char>> EncodeReferenceType<T>(T value) where T : class => (IEnumerable<ReadOnlyMemory<char>>)m_encoder.EncodeReferenceType(value);
            public ReadOnlyMemory<char> EncodeSByte(sbyte value) => m_encoder.EncodeSByte(value);
            public ReadOnlyMemory<char> EncodeSetBegin() => m_encoder.EncodeSetBegin();
            public ReadOnlyMemory<char> EncodeSetEnd() => m_encoder.EncodeSetEnd();
            public ReadOnlyMemory<char> EncodeSingle(float value) => m_encoder.EncodeSingle(value);
            public IEnumerable<ReadOnlyMemory<char>> EncodeString(string value) => m_encoder.EncodeString(value);
            public IEnumerable<ReadOnlyMemory<char>> EncodeString(ReadOnlyMemory<char> value) => m_encoder.EncodeString(value);
            public ReadOnlyMemory<char> EncodeBufferableString(ReadOnlySpan<char> stringAsSpan) => m_encoder.EncodeBufferableString(stringAsSpan);
            public IEnumerable<ReadOnlyMemory<char>> EncodeSymbol(Symbol value) => m_encoder.EncodeSymbol(value);
            public IEnumerable<ReadOnlyMemory<char>> EncodeTaggedElementTag(Symbol tag) => m_encoder.EncodeTaggedElementTag(tag);
            public ReadOnlyMemory<char> EncodeUInt16(ushort value) => m_encoder.EncodeUInt16(value);
            public ReadOnlyMemory<char> EncodeUInt32(uint value) => m_encoder.EncodeUInt32(value);
            public IEnumerable<ReadOnlyMemory<char>> EncodeUInt64(ulong value) => m_encoder.EncodeUInt64(value);
            /// <summary>
            /// Same conversion for the value-type path. It lets custom writers emit struct fields
            /// without boxing before dispatch.
            /// </summary>
            public IEnumerable<ReadOnlyMemory<char>> EncodeValueType<T>(T value) where T : struct => (IEnumerable<ReadOnlyMemory<char>>)m_encoder.EncodeValueType(value);
        }

        /// <summary>
        /// Asynchronously encodes a given reference type value, given options defined by <see cref="EDNFields"/>,
        /// and writes the encoded text to the <see cref="Stream"/>.
        /// </summary>
        /// <param name="destinationStream">The stream to asynchronously write encoded data to.</param>
        /// <param name="value">The value to encode.</param>
        /// <param name="options">The options to use when encoding.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous action.</returns>
        public static async ValueTask EncodeSingleObjectAsReferenceTypeAsync<T>(Stream destinationStream, T value, IImmutableDictionary options, CancellationToken cancellationToken)
        where T : class
        {
            // A fresh encoder is built per call, so its token state is not shared with other
            // calls.
            var encoder = new EDNEncoder(options);
            var writingBuffer = new char[1024];
            // leaveOpen keeps the caller's stream open after the writer is disposed. Disposing the
            // writer at the end of the block flushes any text still buffered into the stream.
            using (var writer = new StreamWriter(destinationStream, Constants.UTF8Encoding, 1024, leaveOpen: true))
            {
                foreach (var memory in encoder.EncodeReferenceType(value))
                {
                    // Each chunk is copied in slices no larger than the 1024-char buffer. For
                    // example, a 2500-char chunk is written as 1024, 1024 and 452 characters, and
                    // an empty chunk writes nothing.
                    var chunkPointer = memory;
                    while (chunkPointer.Length > 0)
                    {
                        // Cancellation is checked before every slice, so a long chunk can be
                        // abandoned between slices. Text already written stays in the stream.
                        cancellationToken.ThrowIfCancellationRequested();
                        var charsToCopy = Math.Min(writingBuffer.Length, chunkPointer.Length);
                        chunkPointer.Slice(0, charsToCopy).CopyTo(writingBuffer.AsMemory());
                        await writer.WriteAsync(writingBuffer, 0, charsToCopy).ConfigureAwait(false);
                        chunkPointer = chunkPointer.Slice(charsToCopy);
                    }
                }
            }
        }

        /// <summary>
        /// Asynchronously encodes a given value type value, given options defined by <see cref="EDNFields"/>,
        /// and writes the encoded text to the <see cref="Stream"/>.
        /// </summary>
        /// <param name="destinationStream">The stream to asynchronously write encoded data to.</param>
        /// <param name="value">The value to encode.</param>
        /// <param name="options">The options to use when encoding.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous action.</returns>
        public static async ValueTask EncodeSingleObjectAsValueTypeAsync<T>(Stream destinationStream, T value, IImmutableDictionary options, CancellationToken cancellationToken)
        where T : struct
        {
            // Identical to the reference-type variant except that the value is dispatched through
            // EncodeValueType, so a struct is not boxed before lookup.
            var encoder = new EDNEncoder(options);
            var writingBuffer = new char[1024];
            using (var writer = new StreamWriter(destinationStream, Constants.UTF8Encoding, 1024, leaveOpen: true))
            {
                foreach (var memory in encoder.EncodeValueType(value))
                {
                    var chunkPointer = memory;
                    while (chunkPointer.Length > 0)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var charsToCopy = Math.Min(writingBuffer.Length, chunkPointer.Length);
                        chunkPointer.Slice(0, charsToCopy).CopyTo(writingBuffer.AsMemory());
                        await writer.WriteAsync(writingBuffer, 0, charsToCopy).ConfigureAwait(false);
                        chunkPointer = chunkPointer.Slice(charsToCopy);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the params array to the IEnumerable overload.
        /// </summary>
        public static IImmutableDictionary CompileTaggedElementEncodersBySymbol(params AssociativeEntry[] taggedElementFactoriesBySymbol)
        => CompileTaggedElementEncodersBySymbol(((IEnumerable<AssociativeEntry>)taggedElementFactoriesBySymbol));

        /// <summary>
        /// Each entry's Key must be a Symbol. Its Value is either one writer delegate or an
        /// enumerable of them. A writer must be a Func&lt;IEDNTaggedElementEncoder, X,
        /// ValueEnumerable&lt;ReadOnlyMemory&lt;char&gt;&gt;&gt;, and X decides where it is
        /// registered.
        /// </summary>
        public static IImmutableDictionary CompileTaggedElementEncodersBySymbol(IEnumerable<AssociativeEntry> taggedElementFactoriesBySymbol)
        {
            // Folds all entries into three transient collections, one per table. Every entry can
            // add to one or two of them.
            var (referenceTypeWriters, polymorphicTypeWriters, valueTypeWriters) = taggedElementFactoriesBySymbol.Aggregate<AssociativeEntry, (ITransientDictionary, ITransientList, ITransientDictionary)>
            (
                (
                    ImmutableDictionary.Empty.CreateTransientCollection(),
                    ImmutableList.Empty.CreateTransientCollection(),
                    ImmutableDictionary.Empty.CreateTransientCollection()
                ),
                (tuple, kvp) => WrapAndAddTaggedElementWriter(tuple.Item1, tuple.Item2, tuple.Item3, kvp.Key, kvp.Value)
            );

            // The result is a dictionary keyed by the three EDNFields table fields. The
            // constructor reads these fields back out of the value stored under
            // EDNFields.CompiledTaggedElementEncoders in the options.
            return ImmutableDictionary.Create
            (
                EDNFields.CompiledTaggedElementReferenceTypeEncodersByType.CreateEntry(referenceTypeWriters.CreatePersistentCollection()),
                EDNFields.CompiledTaggedElementPolymorphicTypeEncodersByType.CreateEntry(polymorphicTypeWriters.CreatePersistentCollection()),
                EDNFields.CompiledTaggedElementValueTypeEncodersByType.CreateEntry(valueTypeWriters.CreatePersistentCollection())
            );
        }

        /// <summary>
        /// Encodes a given reference type value, given options defined by <see cref="EDNFields"/>.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <param name="options">The options to use when encoding.</param>
        public static IEnumerable<ReadOnlyMemory<char>> EncodeSingleObjectAsReferenceType<T>(T value, IImmutableDictionary options)
        where T : class
        {
            // A new encoder per call. Nothing is encoded until the returned sequence is
            // enumerated.
            var encoder = new EDNEncoder(options);
            return encoder.EncodeSingleObjectAsReferenceType(value);
        }

        /// <summary>
        /// Encodes a given value type value, given options defined by <see cref="EDNFields"/>.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <param name="options">The options to use when encoding.</param>
        public static IEnumerable<ReadOnlyMemory<char>> EncodeSingleObjectAsValueType<T>(T value, IImmutableDictionary options)
        where T : struct
        {
            // A new encoder per call. The struct reaches EncodeValueType without boxing.
            var encoder = new EDNEncoder(options);
            return encoder.EncodeSingleObjectAsValueType(value);
        }

        /// <summary>
        /// Encodes a sequence of objects, given options defined by <see cref="EDNFields"/>.
        /// </summary>
        /// <param name="values">The values to encode.</param>
        /// <param name="options">The options to use when encoding.</param>
        /// <remarks>
        /// The encoded forms of the values are streamed one after another.
        /// </remarks>
        public static IEnumerable<ReadOnlyMemory<char>> EncodeObjects(IEnumerable<object> values, IImmutableDictionary options)
        {
            // A new encoder per call. Its token state carries across all values of the sequence.
            var encoder = new EDNEncoder(options);
            return encoder.EncodeObjects(values);
        }

        /// <summary>
        /// The generic helper methods are looked up once by name. Compilation then closes them over
        /// the X found at run time with MakeGenericMethod, which yields strongly typed delegates
        /// and predicates.
        /// </summary>
        static readonly MethodInfo s_createValueTypeTaggedElementWriterTupleMethodInfo
            = typeof(EDNEncoder).GetMethod(nameof(CreateValueTypeTaggedElementWriterTuple), BindingFlags.Static | BindingFlags.NonPublic);

        static readonly MethodInfo s_createWriteBoxedValueTaggedElementMethodInfo
            = typeof(EDNEncoder).GetMethod(nameof(CreateWriteBoxedValueTaggedElement), BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// Still an open generic method at this point. It is made concrete per interface or Enum
        /// type during compilation.
        /// </summary>
        static readonly MethodInfo s_createCheckIfValueIsPolymorphicTypeOpenMethodInfo
            = typeof(EDNEncoder).GetMethod(nameof(CreateCheckIfValueIsPolymorphicType), BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// Handles one tag and its writers. The tag is validated, the writers are normalized to a
        /// sequence, and each writer is added to the tables after its delegate type is inspected.
        /// </summary>
        static (ITransientDictionary ReferenceTypeWriters, ITransientList PolymorphicTypeWriters, ITransientDictionary ValueTypeWriters) WrapAndAddTaggedElementWriter
        (
            ITransientDictionary referenceTypeWriters,
            ITransientList polymorphicTypeWriters,
            ITransientDictionary valueTypeWriters,
            object tag,
            object encoders
        )
        {
            // Any tag whose exact runtime type is not Symbol is rejected, including instances of
            // any derived type.
            if (tag == null) throw new ArgumentNullException($"Keys must be {typeof(Symbol).FullName} instances.");
            if (tag.GetType() != typeof(Symbol)) throw new ArgumentException($"Keys must be {typeof(Symbol).FullName} instances.");
            // Every writer of this entry is paired with the same tag and folded into the tuple of
            // tables carried in from earlier entries.
            return ConvertEncodersToEnumerable(encoders)
                .Select(((object encoder) => (tag: tag, encoder: encoder)))
                .Aggregate
                (
                    (referenceTypeWriters, polymorphicTypeWriters, valueTypeWriters),
                    ((ITransientDictionary ReferenceTypeWriters, ITransientList PolymorphicTypeWriters, ITransientDictionary ValueTypeWriters) tuple, (object tag, object encoder) tagAndEncoder) =>
                    {
                        var (refWriters, polyWriters, valWriters) = tuple;
                        var (entryTag, encoder) = tagAndEncoder;
                        // A null writer has no type, so it fails the check below and raises the
                        // invalid-writer exception.
                        var encoderType = encoder?.GetType();
                        // The writer must be a three-argument Func, taking
                        // IEDNTaggedElementEncoder and returning
                        // ValueEnumerable<ReadOnlyMemory<char>>. Only its middle type argument is
                        // free. A Func with any other shape fails this check.
                        if
                        (
                            encoderType != null &&
                            encoderType.IsGenericType &&
                            encoderType.GetGenericTypeDefinition() == typeof(Func<,,>) &&
                            encoderType.GetGenericArguments()
                            is var funcArguments &&
                            funcArguments[0] == typeof(IEDNTaggedElementEncoder) &&
                            funcArguments[2] == typeof(ValueEnumerable<ReadOnlyMemory<char>>)
                        )
                        {
                            // The middle type argument is the type of value the writer handles,
                            // and it becomes the lookup key.
                            var actualType = funcArguments[1];
                            // Lookup in EncodeReferenceType uses value.GetType(), which for a Type
                            // instance returns the runtime class of Type objects, not typeof(Type)
                            // itself. A writer declared for Type is therefore keyed on
                            // typeof(Type).GetType() so that it can be found.
                            if (actualType == typeof(Type)) actualType = typeof(Type).GetType();
                            // Interfaces and Enum cannot be matched by exact type, because a
                            // value's runtime type is the implementing class or the concrete enum.
                            // These go to the polymorphic list with an "is" predicate instead. For
                            // example, a writer for Enum matches any boxed enum value. Every other
                            // type gets an exact-type entry that casts the object back to X before
                            // calling the writer.
                            if (actualType.IsInterface || actualType == typeof(Enum))
                                polyWriters = polyWriters.Add(new Tuple<Symbol, Func<object, bool>, Func<IEDNTaggedElementEncoder, object, ValueEnumerable<ReadOnlyMemory<char>>>>((Symbol)entryTag, (Func<object, bool>)s_createCheckIfValueIsPolymorphicTypeOpenMethodInfo.MakeGenericMethod(actualType).Invoke(null, Array.Empty<object>()), (Func<IEDNTaggedElementEncoder, object, ValueEnumerable<ReadOnlyMemory<char>>>)s_createWriteBoxedValueTaggedElementMethodInfo.MakeGenericMethod(actualType).Invoke(null, new[] { encoder })));
                            else
                                refWriters = refWriters.Associate(actualType, new Tuple<Symbol, Func<IEDNTaggedElementEncoder, object, ValueEnumerable<ReadOnlyMemory<char>>>>((Symbol)entryTag, (Func<IEDNTaggedElementEncoder, object, ValueEnumerable<ReadOnlyMemory<char>>>)s_createWriteBoxedValueTaggedElementMethodInfo.MakeGenericMethod(actualType).Invoke(null, new[] { encoder })));
                            // A struct writer is also stored in the value-type table in typed
                            // form. A struct therefore has two entries: the boxed one above for
                            // values arriving as object, and this one for EncodeValueType<T>.
                            // Interfaces and Enum are not value types, so they never get here.
                            if (actualType.IsValueType)
                                valWriters = valWriters.Associate(actualType, s_createValueTypeTaggedElementWriterTupleMethodInfo.MakeGenericMethod(actualType).Invoke(null, new[] { entryTag, encoder }));
                            return (refWriters, polyWriters, valWriters);
                        }
                        // Reached only when the delegate shape test fails. Valid writers earlier
                        // in the same entry are discarded because the whole fold throws.
                        throw CreateInvalidTaggedElementWriterException(entryTag);
                    }
                );
        }

        /// <summary>
        /// A single delegate is not an IEnumerable&lt;object&gt;, so it is wrapped in a one-element
        /// array. An array or other enumerable of writers is used as given.
        /// </summary>
        static IEnumerable<object> ConvertEncodersToEnumerable(object encoders)
        {
            if (encoders is IEnumerable<object> enumerable) return enumerable;
            return new[] { encoders };
        }

        /// <summary>
        /// The message names the offending tag. It is thrown for writers of the wrong delegate
        /// shape.
        /// </summary>
        static ArgumentException CreateInvalidTaggedElementWriterException(object symbol) => new ArgumentException($"The tagged element encoder with symbol {symbol.ToString()} must meet the constraints defined by the {nameof(CompileTaggedElementEncodersBySymbol)} function.");

        /// <summary>
        /// Wraps a typed writer so callers holding only an object can call it. The cast on the
        /// value unboxes structs and checks reference types, and it throws if the object is not a
        /// TActual.
        /// </summary>
        static Func<IEDNTaggedElementEncoder, object, ValueEnumerable<ReadOnlyMemory<char>>> CreateWriteBoxedValueTaggedElement<TActual>(object taggedElementWriter)
        {
            // This cast cannot fail for writers that reach it, because
            // WrapAndAddTaggedElementWriter already checked that the delegate's middle type
            // argument is TActual.
            var taggedElementWriterInTermsOfActual = (Func<IEDNTaggedElementEncoder, TActual, ValueEnumerable<ReadOnlyMemory<char>>>)taggedElementWriter;
            return (IEDNTaggedElementEncoder encoder, object value) => taggedElementWriterInTermsOfActual(encoder, (TActual)value);
        }

        /// <summary>
        /// Pairs the tag with the writer typed on the exact struct. This is the tuple type that
        /// EncodeValueType&lt;T&gt; asks for when it looks up typeof(T).
        /// </summary>
        static Tuple<Symbol, Func<IEDNTaggedElementEncoder, TActual, ValueEnumerable<ReadOnlyMemory<char>>>> CreateValueTypeTaggedElementWriterTuple<TActual>(Symbol tag, object taggedElementWriter)
        where TActual : struct
        => new Tuple<Symbol, Func<IEDNTaggedElementEncoder, TActual, ValueEnumerable<ReadOnlyMemory<char>>>>(tag, (Func<IEDNTaggedElementEncoder, TActual, ValueEnumerable<ReadOnlyMemory<char>>>)taggedElementWriter);

        /// <summary>
        /// Returns the well-known table untouched when the user supplied nothing. Otherwise the
        /// user entries are associated onto it after the well-known ones.
        /// </summary>
        static IImmutableDictionary MergeUserProvidedAndWellKnownTaggedElementWriter
        (
            IImmutableDictionary wellKnownTaggedElementWriters,
            IImmutableDictionary userProvidedTaggedElementWriters
        )
        {
            if (userProvidedTaggedElementWriters.Count > 0)
                return wellKnownTaggedElementWriters.Associate(((IEnumerable<AssociativeEntry>)userProvidedTaggedElementWriters));
            return wellKnownTaggedElementWriters;
        }

        /// <summary>
        /// The predicate used for the polymorphic list. It is false for null, so null values never
        /// select a polymorphic writer.
        /// </summary>
        static Func<object, bool> CreateCheckIfValueIsPolymorphicType<TInterfaceType>() => ((object value) => value is TInterfaceType);

        /// <summary>
        /// The order matters: the tagged-element encoder wraps this instance, and the tables are
        /// built after it. No encoding can happen until the constructor finishes.
        /// </summary>
        public EDNEncoder(IImmutableDictionary options)
        {
            m_encoder = new EDNTokenEncoder(options);
            m_ednTaggedElementEncoder = new EDNTaggedElementEncoder(this);
            // Options without a compiled-writer entry default to an empty dictionary. Each field
            // read below then falls back to an empty table, so only the well-known writers apply.
            var userProvidedTaggedElementWriters = EDNFields.CompiledTaggedElementEncoders.Get(options, ImmutableDictionary.Empty);
            // The well-known reference-type table has no default because
            // CompiledWellKnownTaggedElementEncoders.Data always contains all three fields.
            var wellKnownTaggedElementWriters = EDNFields.CompiledTaggedElementReferenceTypeEncodersByType.Get(CompiledWellKnownTaggedElementEncoders.Data);
            var userProvidedTaggedElementWritersByType = EDNFields.CompiledTaggedElementReferenceTypeEncodersByType.Get(userProvidedTaggedElementWriters, ImmutableDictionary.Empty);
            m_compiledTaggedElementReferenceTypeEncodersByType = MergeUserProvidedAndWellKnownTaggedElementWriter
            (
                wellKnownTaggedElementWriters,
                userProvidedTaggedElementWritersByType
            );
            // The polymorphic list comes from user writers only. The well-known writers are not
            // merged into it.
            m_compiledTaggedElementPolymorphicTypeEncodersByType =
                EDNFields.CompiledTaggedElementPolymorphicTypeEncodersByType.Get(userProvidedTaggedElementWriters, ImmutableList.Empty);
            // The same two variables are reused for the value-type tables. The reference-type
            // merge has already been stored, so overwriting them is harmless.
            wellKnownTaggedElementWriters = EDNFields.CompiledTaggedElementValueTypeEncodersByType.Get(CompiledWellKnownTaggedElementEncoders.Data);
            userProvidedTaggedElementWritersByType = EDNFields.CompiledTaggedElementValueTypeEncodersByType.Get(userProvidedTaggedElementWriters, ImmutableDictionary.Empty);
            m_compiledTaggedElementValueTypeEncodersByType = MergeUserProvidedAndWellKnownTaggedElementWriter
            (
                wellKnownTaggedElementWriters,
                userProvidedTaggedElementWritersByType
            );
        }

        /// <summary>
        /// Encodes a given reference type value, given the options this encoder was created with.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeSingleObjectAsReferenceType<T>(T value)
        where T : class
        {
            // Because this is an iterator, dispatch, including any exception for an unsupported
            // type, happens on the first MoveNext, not when the method is called.
            foreach (var memory in EncodeReferenceType(value))
            {
                yield return memory;
            }
        }

        /// <summary>
        /// Encodes a given value type value, given the options this encoder was created with.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeSingleObjectAsValueType<T>(T value)
        where T : struct
        {
            // Deferred in the same way. The struct is held in the iterator until enumeration
            // starts.
            foreach (var memory in EncodeValueType(value))
            {
                yield return memory;
            }
        }

        /// <summary>
        /// Encodes a sequence of objects, given the options this encoder was created with.
        /// </summary>
        /// <param name="values">The values to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeObjects(IEnumerable<object> values)
        {
            // Each value is dispatched with T as object, so only runtime-type checks and the
            // custom tables apply. The encodings follow each other with nothing inserted between
            // them here.
            foreach (var value in values)
            {
                foreach (var memory in EncodeReferenceType(value))
                    yield return memory;
            }
        }

        /// <summary>
        /// Clears this instance of the encoder state in preparation for next use of encoder.
        /// </summary>
        public void ClearForReuse()
        {
            // Only the token encoder holds per-use state. The compiled tables are immutable and
            // stay as built.
            m_encoder.ClearForReuse();
        }

        /// <summary>
        /// Dispatch runs in a fixed order. First come custom writers by exact runtime type, then
        /// polymorphic predicates in list order. Next are checks on the static T, then container
        /// interfaces, then collection interfaces, then exact runtime types of scalars. Last come
        /// null and a writer registered for object. A custom writer for a type such as string
        /// therefore overrides the built-in encoding.
        /// </summary>
        ValueEnumerable<ReadOnlyMemory<char>> EncodeReferenceType<T>(T value)
        where T : class
        {
            var compiledTaggedElementReferenceTypeEncodersByType = m_compiledTaggedElementReferenceTypeEncodersByType;
            // For a null value this stays null, so none of the runtime-type comparisons below can
            // match.
            var reflectedType = value?.GetType();

            if (compiledTaggedElementReferenceTypeEncodersByType.TryGet(reflectedType, out Tuple<Symbol, Func<IEDNTaggedElementEncoder, object, ValueEnumerable<ReadOnlyMemory<char>>>> tagAndFunc))
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeCustomTaggedElement<object>(tagAndFunc.Item1, value, tagAndFunc.Item2));

            // The list is scanned in registration order and the first matching predicate wins.
            // With no polymorphic writers this yields null and dispatch continues.
            var compiledTaggedElementPolymorphicTypeEncodersByType =
                m_compiledTaggedElementPolymorphicTypeEncodersByType
                .Cast<Tuple<Symbol, Func<object, bool>, Func<IEDNTaggedElementEncoder, object, ValueEnumerable<ReadOnlyMemory<char>>>>>()
                .FirstOrDefault(t => t.Item2(value));
            if (compiledTaggedElementPolymorphicTypeEncodersByType != null)
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeCustomTaggedElement<object>(compiledTaggedElementPolymorphicTypeEncodersByType.Item1, value, compiledTaggedElementPolymorphicTypeEncodersByType.Item3));

            // These typeof(T) tests compare static types, so they succeed only when the caller's T
            // is exactly the named type. Unsafe.As then reinterprets the reference without a
            // runtime cast. When T is object, as it is for collection elements, none of them match
            // and the runtime checks further down apply.
            if (typeof(T) == typeof(IImmutableDictionary) || typeof(T) == typeof(ImmutableDictionary))
            {
                // Count is read up front and passed separately, and the collection helpers use it
                // to skip enumeration when it is zero.
                var dictionary = Unsafe.As<T, IImmutableDictionary>(ref value);
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeDictionary(dictionary.Count, ((IEnumerable<AssociativeEntry>)dictionary)));
            }
            else if (typeof(T) == typeof(IImmutableList) || typeof(T) == typeof(ImmutableList))
            {
                var list = Unsafe.As<T, IImmutableList>(ref value);
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeList(list.Count, ((IEnumerable<object>)list)));
            }
            else if (typeof(T) == typeof(IImmutableSet) || typeof(T) == typeof(ImmutableSet))
            {
                var set = Unsafe.As<T, IImmutableSet>(ref value);
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeSet(set.Count, ((IEnumerable<object>)set)));
            }
            else if (typeof(T) == typeof(IImmutableLinkedList) || typeof(T) == typeof(ImmutableLinkedList))
            {
                var list = Unsafe.As<T, IImmutableLinkedList>(ref value);
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeLinkedList(list.Count, ((IEnumerable<object>)list)));
            }
            else if (typeof(T) == typeof(Keyword)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeKeyword(Unsafe.As<T, Keyword>(ref value)));
            else if (typeof(T) == typeof(string)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeString(Unsafe.As<T, string>(ref value)));
            else if (typeof(T) == typeof(Symbol)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeSymbol(Unsafe.As<T, Symbol>(ref value)));
            else if (typeof(T) == typeof(TaggedElement)) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeTaggedElement(Unsafe.As<T, TaggedElement>(ref value)));
            else if (((object)value) is IImmutableDictionaryContainer dictionaryContainer)
            {
                // Container interfaces are tested before the plain collection interfaces. An
                // object that is a container is encoded through the collection it exposes, not
                // through its own interfaces.
                var dictionary = dictionaryContainer.GetUnderlyingImmutableDictionary();
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeDictionary(dictionary.Count, ((IEnumerable<AssociativeEntry>)dictionary)));
            }
            else if (((object)value) is IImmutableListContainer listContainer)
            {
                // The exposed list is encoded exactly as a bare IImmutableList would be.
                var list = listContainer.GetUnderlyingImmutableList();
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeList(list.Count, ((IEnumerable<object>)list)));
            }
            else if (((object)value) is IImmutableSetContainer setContainer)
            {
                // The exposed set is encoded exactly as a bare IImmutableSet would be.
                var set = setContainer.GetUnderlyingImmutableSet();
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeSet(set.Count, ((IEnumerable<object>)set)));
            }
            else if (((object)value) is IImmutableDictionary dictionary) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeDictionary(dictionary.Count, ((IEnumerable<AssociativeEntry>)dictionary)));
            else if (((object)value) is IImmutableList list) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeList(list.Count, ((IEnumerable<object>)list)));
            else if (((object)value) is IImmutableSet set) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeSet(set.Count, ((IEnumerable<object>)set)));
            else if (((object)value) is IImmutableLinkedList linkedList) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeLinkedList(linkedList.Count, ((IEnumerable<object>)linkedList)));
            else if (reflectedType == typeof(Keyword)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeKeyword((Keyword)(object)value));
            else if (reflectedType == typeof(double)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeDouble((double)(object)value));
            else if (reflectedType == typeof(float)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeSingle((float)(object)value));
            else if (reflectedType == typeof(Guid)) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeGuid((Guid)(object)value));
            else if (reflectedType == typeof(DateTime)) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeDateTime((DateTime)(object)value));
            else if (reflectedType == typeof(string)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeString((string)(object)value));
            else if (reflectedType == typeof(bool)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeBoolean((bool)(object)value));
            else if (reflectedType == typeof(Symbol)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeSymbol((Symbol)(object)value));
            else if (reflectedType == typeof(byte)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeByte((byte)(object)value));
            else if (reflectedType == typeof(ushort)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeUInt16((ushort)(object)value));
            else if (reflectedType == typeof(uint)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeUInt32((uint)(object)value));
            else if (reflectedType == typeof(ulong)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeUInt64((ulong)(object)value));
            else if (reflectedType == typeof(BigInteger)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeBigInteger((BigInteger)(object)value));
            else if (reflectedType == typeof(sbyte)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeSByte((sbyte)(object)value));
            else if (reflectedType == typeof(short)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeInt16((short)(object)value));
            else if (reflectedType == typeof(int)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeInt32((int)(object)value));
            else if (reflectedType == typeof(long)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeInt64((long)(object)value));
            else if (reflectedType == typeof(char)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeCharacter((char)(object)value));
            else if (reflectedType == typeof(TaggedElement)) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeTaggedElement((TaggedElement)(object)value));
            // A null value reaches this line only when T did not match one of the static typeof(T)
            // branches above. Any other value left over goes to a writer registered for object if
            // there is one, and otherwise raises ArgumentException naming its runtime type.
            if (value == null) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeNull());
            else if (compiledTaggedElementReferenceTypeEncodersByType.TryGet(typeof(object), out tagAndFunc))
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeCustomTaggedElement<object>(tagAndFunc.Item1, value, tagAndFunc.Item2));
            else throw new ArgumentException($"Encountered an unsupported data type: {value.GetType().FullName}. You can provide a custom value to element conversion function in the options to change this behavior if desired.");
        }

        /// <summary>
        /// Encodes an arbitrary precision integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeBigInteger(BigInteger value) => m_encoder.EncodeBigInteger(value);

        /// <summary>
        /// Encodes a boolean value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeBoolean(bool value) => m_encoder.EncodeBoolean(value);

        /// <summary>
        /// Encodes an 8-bit unsigned integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeByte(byte value) => m_encoder.EncodeByte(value);

        /// <summary>
        /// Encodes a character value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeCharacter(char value) => m_encoder.EncodeCharacter(value);

        /// <summary>
        /// Encodes a comment value.
        /// </summary>
        /// <param name="comment">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeComment(string comment) => m_encoder.EncodeComment(comment);

        /// <summary>
        /// Encodes a dictionary begin token.
        /// </summary>
        /// <remarks>
        /// Begin token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeDictionaryBegin() => m_encoder.EncodeDictionaryBegin();

        /// <summary>
        /// Encodes a dictionary end token.
        /// </summary>
        /// <remarks>
        /// End token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeDictionaryEnd() => m_encoder.EncodeDictionaryEnd();

        /// <summary>
        /// Encodes a discard token.
        /// </summary>
        public ReadOnlyMemory<char> EncodeDiscard() => m_encoder.EncodeDiscard();

        /// <summary>
        /// Encodes a 64-bit floating point.
        /// </summary>
        public ReadOnlyMemory<char> EncodeDouble(double value) => m_encoder.EncodeDouble(value);

        /// <summary>
        /// Encodes a 16-bit signed integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeInt16(short value) => m_encoder.EncodeInt16(value);

        /// <summary>
        /// Encodes a 32-bit signed integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeInt32(int value) => m_encoder.EncodeInt32(value);

        /// <summary>
        /// Encodes a 64-bit signed integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeInt64(long value) => m_encoder.EncodeInt64(value);

        /// <summary>
        /// Encodes a keyword token.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeKeyword(Keyword value) => m_encoder.EncodeKeyword(value);

        /// <summary>
        /// Encodes a linked list begin token.
        /// </summary>
        /// <remarks>
        /// Begin token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeLinkedListBegin() => m_encoder.EncodeLinkedListBegin();

        /// <summary>
        /// Encodes a linked list end token.
        /// </summary>
        /// <remarks>
        /// End token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeLinkedListEnd() => m_encoder.EncodeLinkedListEnd();

        /// <summary>
        /// Encodes a list begin token.
        /// </summary>
        /// <remarks>
        /// Begin token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeListBegin() => m_encoder.EncodeListBegin();

        /// <summary>
        /// Encodes a list end token.
        /// </summary>
        /// <remarks>
        /// End token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeListEnd() => m_encoder.EncodeListEnd();

        /// <summary>
        /// Encodes a null token.
        /// </summary>
        public ReadOnlyMemory<char> EncodeNull() => m_encoder.EncodeNull();

        /// <summary>
        /// Encodes an 8-bit signed integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeSByte(sbyte value) => m_encoder.EncodeSByte(value);

        /// <summary>
        /// Encodes a set begin token.
        /// </summary>
        /// <remarks>
        /// Begin token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeSetBegin() => m_encoder.EncodeSetBegin();

        /// <summary>
        /// Encodes a set end token.
        /// </summary>
        /// <remarks>
        /// End token must be encoded explicitly when using Begin/End encoding methods manually.
        /// </remarks>
        public ReadOnlyMemory<char> EncodeSetEnd() => m_encoder.EncodeSetEnd();

        /// <summary>
        /// Encodes a 32-bit floating point
        /// </summary>
        public ReadOnlyMemory<char> EncodeSingle(float value) => m_encoder.EncodeSingle(value);

        /// <summary>
        /// Encodes a string value.
        /// </summary>
        public IEnumerable<ReadOnlyMemory<char>> EncodeString(string value) => m_encoder.EncodeString(value);

        /// <summary>
        /// Encodes a string value.
        /// </summary>
        public IEnumerable<ReadOnlyMemory<char>> EncodeString(ReadOnlyMemory<char> value) => m_encoder.EncodeString(value);

        /// <summary>
        /// Encodes a string value.
        /// </summary>
        public ReadOnlyMemory<char> EncodeBufferableString(ReadOnlySpan<char> stringAsSpan) => m_encoder.EncodeBufferableString(stringAsSpan);

        /// <summary>
        /// Encodes a symbol value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeSymbol(Symbol value) => m_encoder.EncodeSymbol(value);

        /// <summary>
        /// Encodes a tagged element tag.
        /// </summary>
        /// <param name="tag">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeTaggedElementTag(Symbol tag) => m_encoder.EncodeTaggedElementTag(tag);

        /// <summary>
        /// Encodes a 16-bit unsigned integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeUInt16(ushort value) => m_encoder.EncodeUInt16(value);

        /// <summary>
        /// Encodes a 32-bit unsigned integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public ReadOnlyMemory<char> EncodeUInt32(uint value) => m_encoder.EncodeUInt32(value);

        /// <summary>
        /// Encodes a 64-bit unsigned integer value.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        public IEnumerable<ReadOnlyMemory<char>> EncodeUInt64(ulong value) => m_encoder.EncodeUInt64(value);

        /// <summary>
        /// Dispatch is on the static T. The typed custom table is checked first, then the built-in
        /// primitives through Unsafe.As without boxing. There is no polymorphic or object fallback
        /// here, so any other struct without a registered writer throws.
        /// </summary>
        ValueEnumerable<ReadOnlyMemory<char>> EncodeValueType<T>(T value)
        where T : struct
        {
            var compiledTaggedElementValueTypeEncodersByType = m_compiledTaggedElementValueTypeEncodersByType;
            // The out type asks for a writer typed on T, which matches the tuples built by
            // CreateValueTypeTaggedElementWriterTuple for this key.
            if (compiledTaggedElementValueTypeEncodersByType.TryGet(typeof(T), out Tuple<Symbol, Func<IEDNTaggedElementEncoder, T, ValueEnumerable<ReadOnlyMemory<char>>>> tagAndFunc))
                return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeCustomTaggedElement(tagAndFunc.Item1, value, tagAndFunc.Item2));
            else if (typeof(T) == typeof(double)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeDouble(Unsafe.As<T, double>(ref value)));
            else if (typeof(T) == typeof(float)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeSingle(Unsafe.As<T, float>(ref value)));
            else if (typeof(T) == typeof(Guid)) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeGuid(Unsafe.As<T, Guid>(ref value)));
            else if (typeof(T) == typeof(DateTime)) return new ValueEnumerable<ReadOnlyMemory<char>>(EncodeDateTime(Unsafe.As<T, DateTime>(ref value)));
            else if (typeof(T) == typeof(bool)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeBoolean(Unsafe.As<T, bool>(ref value)));
            else if (typeof(T) == typeof(byte)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeByte(Unsafe.As<T, byte>(ref value)));
            else if (typeof(T) == typeof(ushort)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeUInt16(Unsafe.As<T, ushort>(ref value)));
            else if (typeof(T) == typeof(uint)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeUInt32(Unsafe.As<T, uint>(ref value)));
            else if (typeof(T) == typeof(ulong)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeUInt64(Unsafe.As<T, ulong>(ref value)));
            else if (typeof(T) == typeof(BigInteger)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeBigInteger(Unsafe.As<T, BigInteger>(ref value)));
            else if (typeof(T) == typeof(sbyte)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeSByte(Unsafe.As<T, sbyte>(ref value)));
            else if (typeof(T) == typeof(short)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeInt16(Unsafe.As<T, short>(ref value)));
            else if (typeof(T) == typeof(int)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeInt32(Unsafe.As<T, int>(ref value)));
            else if (typeof(T) == typeof(long)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeInt64(Unsafe.As<T, long>(ref value)));
            else if (typeof(T) == typeof(char)) return new ValueEnumerable<ReadOnlyMemory<char>>(m_encoder.EncodeCharacter(Unsafe.As<T, char>(ref value)));
            else throw new ArgumentException($"Encountered an unsupported data type: {value.GetType().FullName}. You can provide a custom value to element conversion function in the options to change this behavior if desired.");
        }

        /// <summary>
        /// Emits the uuid tag and then the string form as a separate chunk.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeGuid(Guid guid)
        {
            foreach (var codedChar in m_encoder.EncodeTaggedElementTag(TaggedElements.Uuid))
                yield return codedChar;
            yield return EncodeGuidImpl(guid);
        }

        ReadOnlyMemory<char> EncodeGuidImpl(Guid guid)
        {
            // A null format gives the default form: 32 hexadecimal digits in hyphen-separated
            // groups of 8-4-4-4-12.
            var s = guid.ToString(null, CultureInfo.InvariantCulture).AsSpan();
            return m_encoder.EncodeBufferableString(s);
        }

        IEnumerable<ReadOnlyMemory<char>> EncodeDateTime(DateTime dateTime)
        {
            foreach (var codedChar in m_encoder.EncodeTaggedElementTag(TaggedElements.Instant))
                yield return codedChar;
            yield return EncodeDateTimeImpl(dateTime);
        }

        /// <summary>
        /// Emits the instant tag and then the formatted timestamp as a separate chunk.
        /// </summary>
        ReadOnlyMemory<char> EncodeDateTimeImpl(DateTime dateTime)
        {
            // The format gives seven fractional-second digits. K adds "Z" for a Utc value, the
            // local offset such as +02:00 for a Local value, and nothing for an Unspecified value.
            var s = dateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffffffK", CultureInfo.InvariantCulture).AsSpan();
            return m_encoder.EncodeBufferableString(s);
        }

        /// <summary>
        /// An empty dictionary yields only the begin and end tokens. Otherwise the entries are
        /// emitted as key then value, each dispatched as object.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeDictionary(int count, IEnumerable<AssociativeEntry> enumerable)
        {
            yield return m_encoder.EncodeDictionaryBegin();
            if (count > 0)
            {
                foreach (var memory in EncodeCollection(enumerable))
                    yield return memory;
            }
            yield return m_encoder.EncodeDictionaryEnd();
        }

        /// <summary>
        /// The key and the value are each encoded independently through full dispatch, so either
        /// one may be a collection or a tagged element.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeKeyValuePair(AssociativeEntry keyValuePair)
        {
            foreach (var keyMemory in EncodeReferenceType(keyValuePair.Key))
                yield return keyMemory;
            foreach (var valueMemory in EncodeReferenceType(keyValuePair.Value))
                yield return valueMemory;
        }

        /// <summary>
        /// Count gates enumeration, so an empty list yields just the begin and end tokens. Elements
        /// are dispatched in enumeration order.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeList(int count, IEnumerable<object> enumerable)
        {
            yield return m_encoder.EncodeListBegin();
            if (count > 0)
            {
                foreach (var memory in EncodeCollection(enumerable))
                    yield return memory;
            }
            yield return m_encoder.EncodeListEnd();
        }

        /// <summary>
        /// Same pattern with set tokens. Elements are emitted in the set's own enumeration order.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeSet(int count, IEnumerable<object> enumerable)
        {
            yield return m_encoder.EncodeSetBegin();
            if (count > 0)
            {
                foreach (var memory in EncodeCollection(enumerable))
                    yield return memory;
            }
            yield return m_encoder.EncodeSetEnd();
        }

        /// <summary>
        /// Same pattern with linked-list tokens.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeLinkedList(int count, IEnumerable<object> enumerable)
        {
            yield return m_encoder.EncodeLinkedListBegin();
            if (count > 0)
            {
                foreach (var memory in EncodeCollection(enumerable))
                    yield return memory;
            }
            yield return m_encoder.EncodeLinkedListEnd();
        }

        /// <summary>
        /// The tag is written first and then the element. The element is dispatched as object, so
        /// it may itself be a tagged element or a collection.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeTaggedElement(TaggedElement taggedElement)
        {
            foreach (var memory in m_encoder.EncodeTaggedElementTag(taggedElement.Tag))
                yield return memory;
            foreach (var memory in EncodeReferenceType(taggedElement.Element))
                yield return memory;
        }

        /// <summary>
        /// Used for all custom writers. The encoder writes the tag, then hands the value to the
        /// writer together with the shared tagged-element encoder. The writer decides everything
        /// after the tag.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeCustomTaggedElement<T>(Symbol tag, T value, Func<IEDNTaggedElementEncoder, T, ValueEnumerable<ReadOnlyMemory<char>>> encode)
        {
            foreach (var codedChar in m_encoder.EncodeTaggedElementTag(tag))
                yield return codedChar;
            foreach (var codedChar in encode(m_ednTaggedElementEncoder, value))
                yield return codedChar;
        }

        /// <summary>
        /// Dictionary entries are flattened so that each key is immediately followed by its value.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeCollection(IEnumerable<AssociativeEntry> enumerable)
        {
            foreach (var kvp in enumerable)
            {
                foreach (var c in EncodeKeyValuePair(kvp)) yield return c;
            }
        }

        /// <summary>
        /// Each element is encoded as object, which sends it through runtime-type dispatch and the
        /// custom tables again.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeCollection(IEnumerable<object> enumerable)
        {
            foreach (var o in enumerable)
            {
                foreach (var c in EncodeReferenceType(o)) yield return c;
            }
        }
    }
}
