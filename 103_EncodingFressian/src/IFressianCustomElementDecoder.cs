using Immutable2;
using System;
using System.Buffers.Binary;
using System.Numerics;
using System.Threading.Tasks;

namespace Encoding.Fressian
{
	/// <summary>
	/// This is the decoding surface given to custom element decoders. It matches IFressianDecoder
	/// without AssignSource or ClearForReuse, and its single-object calls return no long.
	/// </summary>
	public interface IFressianCustomElementDecoder
	{
		ValueTask<(DecodeResult, T)> TryDecodeSingleObjectAsReferenceTypeAsync<T>() where T : class;
		ValueTask<(DecodeResult, T)> TryDecodeSingleObjectAsValueTypeAsync<T>() where T : struct;
		ValueTask<(DecodeResult, TokenType)> TryDecodeNextTokenAsync();

		/// <summary>
		/// The offset is a long, so positions past Int32.MaxValue bytes stay representable.
		/// </summary>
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
		/// Each call can fill at most the caller's buffer, so a longer value needs repeated calls.
		/// </summary>
		ValueTask<(DecodeResult, int, Int32)> TryDecodeNextStringChunkAsync(Memory<char> buffer);
		ValueTask<(DecodeResult, int, Int32)> TryDecodeNextByteArrayChunkAsync(Memory<byte> buffer);
		ValueTask<(DecodeResult, int, Int32)> TryDecodeNextBooleanArrayChunkAsync(Memory<bool> buffer);
		ValueTask<(DecodeResult, int, Int32)> TryDecodeNextInt32ArrayChunkAsync(Memory<int> buffer);
		ValueTask<(DecodeResult, int, Int32)> TryDecodeNextInt64ArrayChunkAsync(Memory<long> buffer);
		ValueTask<(DecodeResult, int, Int32)> TryDecodeNextDoubleArrayChunkAsync(Memory<double> buffer);
		ValueTask<(DecodeResult, int, Int32)> TryDecodeNextSingleArrayChunkAsync(Memory<float> buffer);
	}
}
