/*
 * Declares the lowest-level encoder, with one method per token that takes a plain value, count or
 * index and returns its bytes. It has the same token and cache methods as IFressianEncoder. It has
 * no whole-object methods and no tagged or custom element tags, so the caller builds any structure
 * as a sequence of calls.
 */
using Immutable2;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Numerics;
using System.Text;

namespace Fressian
{
	public interface IFressianTokenEncoder
	{
		void ClearForReuse();

		public ReadOnlyMemory<byte> EncodeGuid(Guid value);
		public ReadOnlyMemory<byte> EncodeDateTime(DateTime value);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeUri(ReadOnlyMemory<char> value);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeRegex(ReadOnlyMemory<char> value);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeBigInteger(BigInteger value);
		public ReadOnlyMemory<byte> EncodeBoolean(bool value);
		public ReadOnlyMemory<byte> EncodeByte(byte value);
		public ReadOnlyMemory<byte> EncodeSByte(sbyte value);
		public ReadOnlyMemory<byte> EncodeInt16(Int16 value);
		public ReadOnlyMemory<byte> EncodeUInt16(UInt16 value);
		public ReadOnlyMemory<byte> EncodeInt32(Int32 value);
		public ReadOnlyMemory<byte> EncodeUInt32(UInt32 value);
		public ReadOnlyMemory<byte> EncodeInt64(Int64 value);
		public ReadOnlyMemory<byte> EncodeUInt64(UInt64 value);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeString(ReadOnlyMemory<char> value);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeSymbol(Symbol value);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeKeyword(Keyword value);
		public ReadOnlyMemory<byte> EncodeDouble(double value);
		public ReadOnlyMemory<byte> EncodeSingle(float value);

		public ReadOnlyMemory<byte> EncodeNull();
		/// <summary>
		/// Caching is exposed as separate tokens: an add marker with no argument, and a reference
		/// carrying an int index.
		/// </summary>
		public ReadOnlyMemory<byte> EncodeAddStructTypeToCache();
		public ReadOnlyMemory<byte> EncodeCachedStructTypeReference(int cacheIndex);
		public ReadOnlyMemory<byte> EncodeAddObjectToCache();
		public ReadOnlyMemory<byte> EncodeCachedObjectReference(int cacheIndex);

		/// <summary>
		/// Headers carry counts as int, so on this path a collection is limited to Int32.MaxValue
		/// entries.
		/// </summary>
		public ReadOnlyMemory<byte> EncodeDictionaryBegin(int keyValuePairCount);
		public ReadOnlyMemory<byte> EncodeListBegin(int elementCount);
		public ReadOnlyMemory<byte> EncodeOpenListBegin();
		public ReadOnlyMemory<byte> EncodeClosedListBegin();
		public ReadOnlyMemory<byte> EncodeOpenOrClosedListEnd();
		public ReadOnlyMemory<byte> EncodeSetBegin(int elementCount);

		/// <summary>
		/// Arrays arrive as ReadOnlyMemory, which the encoder can only read, and leave as a
		/// sequence of byte chunks.
		/// </summary>
		public IEnumerable<ReadOnlyMemory<byte>> EncodeByteArray(ReadOnlyMemory<byte> bytes);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeInt32Array(ReadOnlyMemory<int> int32s);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeInt64Array(ReadOnlyMemory<long> int64s);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeDoubleArray(ReadOnlyMemory<double> doubles);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeSingleArray(ReadOnlyMemory<float> floats);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeBooleanArray(ReadOnlyMemory<bool> booleans);
		public ReadOnlyMemory<byte> EncodeObjectArrayBegin(Int32 count);
		/// <summary>
		/// Reset and footer take no input and return a single ReadOnlyMemory&lt;byte&gt; each.
		/// </summary>
		public ReadOnlyMemory<byte> EncodeResetCaches();
		public ReadOnlyMemory<byte> EncodeFooter();
	}
}
