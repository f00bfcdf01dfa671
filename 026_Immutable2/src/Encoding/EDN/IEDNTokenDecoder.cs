/*
 * Declares a token reader over an asynchronous enumerator of character chunks. AssignSource
 * supplies the enumerator, and TryDecodeNextTokenAsync reports whether a token was decoded and its
 * type. The parameterless getters then read that token's value. GetCurrentEnumeratorOffset exposes
 * a position as a long.
 */
namespace Immutable2.Encoding.EDN
{

    using Immutable2;
    using System;
    using System.Numerics;
    using System.Threading.Tasks;

    /// <summary>
    /// Taking TSource as a constrained type parameter, rather than the interface, lets a struct
    /// enumerator be held without boxing.
    /// </summary>
    public interface IEDNTokenDecoder<TSource>
        where TSource: System.Collections.Generic.IAsyncEnumerator<ReadOnlyMemory<char>>
    {

        void AssignSource(TSource source);

        void ClearForReuse();

        ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeNextTokenAsync();

        long GetCurrentEnumeratorOffset();

        object? GetAsReference();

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
