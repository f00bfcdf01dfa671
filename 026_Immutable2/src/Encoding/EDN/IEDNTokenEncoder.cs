/*
 * Declares the lowest-level writer, with one member per token kind and a reset member. Each member
 * returns either one ReadOnlyMemory<char> or a chunk sequence to write in order. It has no
 * object-encoding members, so turning objects into tokens is left to its callers.
 */
namespace Immutable2.Encoding.EDN
{

    using Immutable2;
    using System;
    using System.Collections.Generic;
    using System.Numerics;

    public interface IEDNTokenEncoder
    {

        void ClearForReuse();

        IEnumerable<ReadOnlyMemory<char>> EncodeBigInteger(BigInteger value);

        ReadOnlyMemory<char> EncodeBoolean(bool value);

        ReadOnlyMemory<char> EncodeCharacter(char value);

        ReadOnlyMemory<char> EncodeByte(byte value);

        ReadOnlyMemory<char> EncodeSByte(sbyte value);

        ReadOnlyMemory<char> EncodeInt16(short value);

        ReadOnlyMemory<char> EncodeUInt16(ushort value);

        ReadOnlyMemory<char> EncodeInt32(int value);

        ReadOnlyMemory<char> EncodeUInt32(uint value);

        ReadOnlyMemory<char> EncodeInt64(long value);

        /// <summary>
        /// Unlike EncodeInt64, which returns one piece, this returns a chunk sequence, so callers
        /// handle the two return shapes differently.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeUInt64(ulong value);

        IEnumerable<ReadOnlyMemory<char>> EncodeString(string value);

        IEnumerable<ReadOnlyMemory<char>> EncodeString(ReadOnlyMemory<char> value);

        ReadOnlyMemory<char> EncodeBufferableString(ReadOnlySpan<char> value);

        IEnumerable<ReadOnlyMemory<char>> EncodeSymbol(Symbol value);

        IEnumerable<ReadOnlyMemory<char>> EncodeKeyword(Keyword value);

        ReadOnlyMemory<char> EncodeDouble(double value);

        ReadOnlyMemory<char> EncodeSingle(float value);

        ReadOnlyMemory<char> EncodeNull();

        /// <summary>
        /// Only the tag is written here; the value it applies to is encoded by the calls that
        /// follow.
        /// </summary>
        IEnumerable<ReadOnlyMemory<char>> EncodeTaggedElementTag(Symbol tag);

        ReadOnlyMemory<char> EncodeDictionaryBegin();

        ReadOnlyMemory<char> EncodeDictionaryEnd();

        ReadOnlyMemory<char> EncodeListBegin();

        ReadOnlyMemory<char> EncodeListEnd();

        ReadOnlyMemory<char> EncodeLinkedListBegin();

        ReadOnlyMemory<char> EncodeLinkedListEnd();

        ReadOnlyMemory<char> EncodeSetBegin();

        ReadOnlyMemory<char> EncodeSetEnd();

        IEnumerable<ReadOnlyMemory<char>> EncodeComment(string comment);

        ReadOnlyMemory<char> EncodeDiscard();

    }

}
