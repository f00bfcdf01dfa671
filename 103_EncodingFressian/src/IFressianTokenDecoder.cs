/*
 * Declares the lowest-level decoder, which reads one token at a time from a chunked byte source
 * and has no whole-object methods. Its tuple results are unnamed, so callers read them by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Threading.Tasks;

namespace Fressian
{
	public interface IFressianTokenDecoder<TSource> where TSource : IAsyncEnumerator<ReadOnlyMemory<byte>>
	{
		void AssignSource(TSource source);
		void ClearForReuse();

		ValueTask<(DecodeResult, TokenType)> TryDecodeNextTokenAsync();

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
		/// <summary>
		/// This is the only generic integer accessor among the decoder interfaces, and its struct
		/// constraint admits any value type as T.
		/// </summary>
		T GetInteger<T>() where T : struct;
		Single GetSingle();
		double GetDouble();
		DateTime GetDateTime();
		Guid GetGuid();
		int GetElementCount();

		/// <summary>
		/// Each chunk result is a DecodeResult followed by two counts, the last typed Int32.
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
