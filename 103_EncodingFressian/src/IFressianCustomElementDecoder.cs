/*
 * Gives a custom element decoder the same reading surface as IFressianDecoder, minus AssignSource
 * and ClearForReuse. Code holding it can read tokens and values but cannot rebind the input or
 * reset the decoder.
 */
using Immutable2;
using System;
using System.Buffers.Binary;
using System.Numerics;
using System.Threading.Tasks;

namespace Fressian
{
	public interface IFressianCustomElementDecoder
	{
		/// <summary>
		/// Unlike IFressianDecoder, these return only the result and the value, with no third long
		/// element.
		/// </summary>
		ValueTask<(DecodeResult r, T v)> TryDecodeSingleObjectAsReferenceTypeAsync<T>() where T : class;
		ValueTask<(DecodeResult r, T v)> TryDecodeSingleObjectAsValueTypeAsync<T>() where T : struct;
		ValueTask<(DecodeResult r, TokenType tokenType)> TryDecodeNextTokenAsync();

		long GetCurrentInputOffset();
		object GetAsReference();
		bool GetBoolean();
		BigInteger GetBigInteger();
		byte GetByte();
		sbyte GetSByte();
		UInt16 GetUInt16();
		Int16 GetInt16();
		UInt32 GetUInt32();
		Int32 GetInt32();
		UInt64 GetUInt64();
		Int64 GetInt64();
		Single GetSingle();
		double GetDouble();
		DateTime GetDateTime();
		Guid GetGuid();
		int GetElementCount();

		/// <summary>
		/// The chunk tuples have the same shape as IFressianDecoder's, a DecodeResult and two ints,
		/// under different element names, so callers reading by position see no difference.
		/// </summary>
		ValueTask<(DecodeResult r, int charactersLength, int decodedCharactersLength)> TryDecodeNextStringChunkAsync(Memory<char> buffer);
		ValueTask<(DecodeResult r, int bytesLength, int decodedBytesLength)> TryDecodeNextByteArrayChunkAsync(Memory<byte> buffer);
		ValueTask<(DecodeResult r, int bytesLength, int decodedBooleansLength)> TryDecodeNextBooleanArrayChunkAsync(Memory<bool> buffer);
		ValueTask<(DecodeResult r, int bytesLength, int decodedInt32sLength)> TryDecodeNextInt32ArrayChunkAsync(Memory<int> buffer);
		ValueTask<(DecodeResult r, int bytesLength, int decodedInt64sLength)> TryDecodeNextInt64ArrayChunkAsync(Memory<long> buffer);
		ValueTask<(DecodeResult r, int bytesLength, int decodedDoublesLength)> TryDecodeNextDoubleArrayChunkAsync(Memory<double> buffer);
		ValueTask<(DecodeResult r, int bytesLength, int decodedSinglesLength)> TryDecodeNextSingleArrayChunkAsync(Memory<float> buffer);
	}
}
