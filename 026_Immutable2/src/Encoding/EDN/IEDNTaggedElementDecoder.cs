/*
 * Declares a pull-style reader for tagged-element content. TryDecodeNextTokenAsync reports whether
 * more data follows and the type of the next token. The getters take no argument, so a caller
 * decodes a token first and then calls the getter that matches the returned TokenType.
 */
namespace Immutable2.Encoding.EDN
{

    using Immutable2;
    using System.Numerics;
    using System.Threading.Tasks;

    public interface IEDNTaggedElementDecoder
    {

        ValueTask<(bool MoreData, TokenType TokenType)> TryDecodeNextTokenAsync();

        ValueTask<(bool MoreData, T? Value)> TryDecodeObjectAsReferenceTypeForTokenAsync<T>(TokenType tokenType) where T : class;

        ValueTask<(bool MoreData, T Value)> TryDecodeObjectAsValueTypeForTokenAsync<T>(TokenType tokenType) where T : struct;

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
