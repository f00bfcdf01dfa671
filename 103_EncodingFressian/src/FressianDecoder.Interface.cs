/*
 * Declares the pull-style decoder contract and a 16-byte helper struct. A source of byte chunks is
 * bound with AssignSource. Each async Try call then returns a DecodeResult together with its
 * output. The argument-less Get accessors and GetCurrentInputOffset can only report state the
 * decoder kept from earlier calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace Fressian
{
	/// <summary>
	/// Sequential layout with Size = 16 pins the struct to exactly its two 64-bit fields, the same
	/// size as a Guid.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct ValueTypeBuffer
	{
		public UInt64 High, Low;
	}

	/// <summary>
	/// TSource supplies input as a series of read-only byte chunks, so nothing requires one chunk
	/// to hold a whole value.
	/// </summary>
	public interface IFressianDecoder<TSource> where TSource : IAsyncEnumerator<ReadOnlyMemory<byte>>
	{
		void AssignSource(TSource source);
		void ClearForReuse();

		ValueTask<(DecodeResult r, T v, long o)> TryDecodeSingleObjectAsReferenceTypeAsync<T>() where T : class;
		ValueTask<(DecodeResult r, T v, long o)> TryDecodeSingleObjectAsValueTypeAsync<T>() where T : struct;
		ValueTask<(DecodeResult r, TokenType tokenType)> TryDecodeNextTokenAsync();

		long GetCurrentInputOffset();
		object GetAsReference();
		bool GetBoolean();
		System.Numerics.BigInteger GetBigInteger();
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
		/// Chunk readers fill a caller-owned buffer and report two counts, so a long string or
		/// array can be read over repeated calls.
		/// </summary>
		ValueTask<(DecodeResult r, int characterCountWritten, int decodedCharactersCount)> TryDecodeNextStringChunkAsync(Memory<char> buffer);
		ValueTask<(DecodeResult r, int bytesReadCount, int bytesWrittenCount)> TryDecodeNextByteArrayChunkAsync(Memory<byte> buffer);
		ValueTask<(DecodeResult r, int booleansReadCount, int booleansWrittenCount)> TryDecodeNextBooleanArrayChunkAsync(Memory<bool> buffer);
		ValueTask<(DecodeResult r, int int32sReadCount, int int32sWrittenCount)> TryDecodeNextInt32ArrayChunkAsync(Memory<int> buffer);
		ValueTask<(DecodeResult r, int int64sReadCount, int int64sWrittenCount)> TryDecodeNextInt64ArrayChunkAsync(Memory<long> buffer);
		ValueTask<(DecodeResult r, int doublesReadCount, int doublesWrittenCount)> TryDecodeNextDoubleArrayChunkAsync(Memory<double> buffer);
		ValueTask<(DecodeResult r, int singlesReadCount, int singlesWrittenCount)> TryDecodeNextSingleArrayChunkAsync(Memory<float> buffer);
	}
}
