/*
 * Declares the top-level encoder, which combines ClearForReuse, whole-object entry points, cache
 * control, tags and every per-token method. Each method returns bytes instead of writing them.
 * Fixed-size tokens come back as one ReadOnlyMemory<byte> and variable-length data as a sequence
 * of chunks. The caller therefore decides where and when output is written.
 */
using Immutable2;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text;

namespace Fressian
{
	public interface IFressianEncoder
	{
		void ClearForReuse();

		/// <summary>
		/// Separate class and struct overloads let a value type reach the encoder as T without
		/// conversion to object, and cacheValue is chosen per call.
		/// </summary>
		public IEnumerable<ReadOnlyMemory<byte>> EncodeSingleObjectAsReferenceType<T>(T value, bool cacheValue)
			where T : class;

		public IEnumerable<ReadOnlyMemory<byte>> EncodeSingleObjectAsValueType<T>(T value, bool cacheValue)
			where T : struct;

		/// <summary>
		/// Takes values as object, so value types arrive boxed and each element's type is known
		/// only at run time.
		/// </summary>
		public IEnumerable<ReadOnlyMemory<byte>> EncodeObjects(IEnumerable<object> values);

		public ReadOnlyMemory<byte> EncodeResetCaches();
		public ReadOnlyMemory<byte> EncodeFooter();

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
		/// The add-to-cache tokens take no argument. The reference tokens carry an int cache index
		/// that refers to entries the stream has already added.
		/// </summary>
		public ReadOnlyMemory<byte> EncodeAddStructTypeToCache();
		public ReadOnlyMemory<byte> EncodeCachedStructTypeReference(int cacheIndex);
		public ReadOnlyMemory<byte> EncodeAddObjectToCache();
		public ReadOnlyMemory<byte> EncodeCachedObjectReference(int cacheIndex);

		public IEnumerable<ReadOnlyMemory<byte>> EncodeTaggedElementTag(
			Symbol tag);

		/// <summary>
		/// A custom element tag is any object plus an element count given before its elements,
		/// whereas a tagged element tag must be a Symbol.
		/// </summary>
		public IEnumerable<ReadOnlyMemory<byte>> EncodeCustomElementTag(
			object tag, Int32 elementCount);

		public ReadOnlyMemory<byte> EncodeDictionaryBegin(int keyValuePairCount);
		public ReadOnlyMemory<byte> EncodeListBegin(int elementCount);
		public ReadOnlyMemory<byte> EncodeOpenListBegin();
		public ReadOnlyMemory<byte> EncodeClosedListBegin();
		public ReadOnlyMemory<byte> EncodeOpenOrClosedListEnd();
		public ReadOnlyMemory<byte> EncodeSetBegin(int elementCount);

		public IEnumerable<ReadOnlyMemory<byte>> EncodeByteArray(ReadOnlyMemory<byte> bytes);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeInt32Array(ReadOnlyMemory<int> int32s);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeInt64Array(ReadOnlyMemory<long> int64s);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeDoubleArray(ReadOnlyMemory<double> doubles);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeSingleArray(ReadOnlyMemory<float> floats);
		public IEnumerable<ReadOnlyMemory<byte>> EncodeBooleanArray(ReadOnlyMemory<bool> booleans);
		/// <summary>
		/// Unlike the typed arrays, an object array is written as a header carrying only its count,
		/// and its elements are left to later calls.
		/// </summary>
		public ReadOnlyMemory<byte> EncodeObjectArrayBegin(Int32 count);
	}
}
