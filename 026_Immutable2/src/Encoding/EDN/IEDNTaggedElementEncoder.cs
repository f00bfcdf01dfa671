/*
 * Declares the same per-token encoding members as the top-level encoder, with the same split
 * between single ReadOnlyMemory<char> results and chunk sequences. It has no ClearForReuse.
 * EncodeReferenceType and EncodeValueType replace the single-object members, and there is no
 * EncodeObjects.
 */
namespace Immutable2.Encoding.EDN
{

    using System;

    public interface IEDNTaggedElementEncoder
    {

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

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeString(string value);

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeString(ReadOnlyMemory<char> value);

        ReadOnlyMemory<char> EncodeBufferableString(ReadOnlySpan<char> value);

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeSymbol(Immutable2.Symbol value);

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeKeyword(Immutable2.Keyword value);

        ReadOnlyMemory<char> EncodeDouble(double value);

        ReadOnlyMemory<char> EncodeSingle(float value);

        ReadOnlyMemory<char> EncodeNull();

        /// <summary>
        /// Only the tag symbol is passed, so the tagged value is written by separate encode calls
        /// after this one.
        /// </summary>
        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeTaggedElementTag(Immutable2.Symbol tag);

        /// <summary>
        /// Each Begin must be paired with its End, with the contained elements encoded between
        /// them.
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
        /// As in the top-level encoder, the struct overload avoids boxing value types. Neither
        /// overload accepts a collection of objects.
        /// </summary>
        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeReferenceType<T>(T value) where T : class;

        System.Collections.Generic.IEnumerable<ReadOnlyMemory<char>> EncodeValueType<T>(T value) where T : struct;

    }

}
