/*
 * Declares the top-level contract for turning values and collection structure into character text,
 * one call per token or object. Booleans, characters, null, most fixed-width numbers and structure
 * markers come back as one ReadOnlyMemory<char>. Big integers, unsigned 64-bit values, strings,
 * symbols, keywords, tags, comments and objects come back as a sequence of chunks, which a caller
 * writes out in enumeration order.
 */
namespace Immutable2.Encoding.EDN
{

    using System;

    public interface IEDNEncoder
    {

        /// <summary>
        /// This interface, the token encoder and the token decoder have a reset member; the
        /// tagged-element interfaces do not.
        /// </summary>
        void ClearForReuse();

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeBigInteger(System.Numerics.BigInteger value);

        ReadOnlyMemory<char> EncodeBoolean(bool value);

        ReadOnlyMemory<char> EncodeCharacter(char value);

        ReadOnlyMemory<char> EncodeByte(byte value);

        ReadOnlyMemory<char> EncodeSByte(sbyte value);

        ReadOnlyMemory<char> EncodeInt16(short value);

        ReadOnlyMemory<char> EncodeUInt16(ushort value);

        ReadOnlyMemory<char> EncodeInt32(int value);

        ReadOnlyMemory<char> EncodeUInt32(uint value);

        ReadOnlyMemory<char> EncodeInt64(long value);

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeUInt64(ulong value);

        /// <summary>
        /// Both overloads take either a string or a ReadOnlyMemory&lt;char&gt; slice and yield
        /// chunks rather than one piece.
        /// </summary>
        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeString(string value);

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeString(ReadOnlyMemory<char> value);

        /// <summary>
        /// ReadOnlySpan&lt;char&gt; is a ref struct and cannot be kept inside an iterator. This
        /// overload therefore returns a single ReadOnlyMemory&lt;char&gt; and must finish reading
        /// the span before it returns.
        /// </summary>
        ReadOnlyMemory<char> EncodeBufferableString(ReadOnlySpan<char> value);

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeSymbol(Immutable2.Symbol value);

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeKeyword(Immutable2.Keyword value);

        ReadOnlyMemory<char> EncodeDouble(double value);

        ReadOnlyMemory<char> EncodeSingle(float value);

        ReadOnlyMemory<char> EncodeNull();
        
        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeTaggedElementTag(Immutable2.Symbol tag);

        /// <summary>
        /// Begin and End are separate calls. The elements of a dictionary, list, linked list or set
        /// are encoded between a matching pair, so a caller has to keep the pairs balanced and
        /// properly nested.
        /// </summary>
        ReadOnlyMemory<char> EncodeDictionaryBegin();

        ReadOnlyMemory<char> EncodeDictionaryEnd();

        ReadOnlyMemory<char> EncodeListBegin();

        ReadOnlyMemory<char> EncodeListEnd();

        ReadOnlyMemory<char> EncodeLinkedListBegin();

        ReadOnlyMemory<char> EncodeLinkedListEnd();

        ReadOnlyMemory<char> EncodeSetBegin();

        ReadOnlyMemory<char> EncodeSetEnd();

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeComment(string comment);

        ReadOnlyMemory<char> EncodeDiscard();

        /// <summary>
        /// The class and struct constraints let a value type pass through T without boxing.
        /// EncodeObjects takes IEnumerable&lt;object&gt;, so value types passed there are boxed.
        /// </summary>
        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeSingleObjectAsReferenceType<T>(T value) where T : class;

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeSingleObjectAsValueType<T>(T value) where T : struct;

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeObjects(System.Collections.Generic.IEnumerable<object> values);

    }

}
