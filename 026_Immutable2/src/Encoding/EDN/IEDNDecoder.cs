/*
 * Declares an asynchronous decoder that reads from an async enumerator of character chunks, which
 * the TSource constraint requires and AssignSource supplies. Decode calls return tuples whose
 * MoreData flag comes back with each result, and the single-object calls also return a long
 * IndexAfter. TryDecodeNextTokenAsync yields a TokenType, and the ForToken calls take a TokenType
 * as input, so one call's result can feed the other.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Text;
using System.Threading.Tasks;

namespace Immutable2.Encoding.EDN
{
    public interface IEDNDecoder<TSource>
        where TSource : IAsyncEnumerator<ReadOnlyMemory<char>>
    {
        void AssignSource(TSource source);

        void ClearForReuse();

        ValueTask<(bool MoreData, T Value, long IndexAfter)> TryDecodeSingleObjectAsReferenceTypeAsync<T>()
            where T : class;

        ValueTask<(bool MoreData, T Value, long IndexAfter)> TryDecodeSingleObjectAsValueTypeAsync<T>()
            where T : struct;

        ValueTask<(bool MoreData, TokenType TokenType)> TryDecodeNextTokenAsync();

        ValueTask<(bool MoreData, T Value)> TryDecodeObjectAsReferenceTypeForTokenAsync<T>(TokenType tokenType)
            where T : class;

        ValueTask<(bool MoreData, T Value)> TryDecodeObjectAsValueTypeForTokenAsync<T>(TokenType tokenType) where T : struct;

        /// <summary>
        /// These getters take no arguments, so any value they return must come from state the
        /// decoder keeps between calls.
        /// </summary>
        object GetAsReference();
        char GetCharacter();
        bool GetBoolean();
        Symbol GetSymbol();
        Keyword GetKeyword();
        BigInteger GetBigInteger();
        byte GetByte();
        sbyte GetSByte();
        ushort GetUInt16();
        short GetInt16();
        uint GetUInt32();
        int GetInt32();
        ulong GetUInt64();
        long GetInt64();
        float GetSingle();
        double GetDouble();
        string GetString();
    }
}
