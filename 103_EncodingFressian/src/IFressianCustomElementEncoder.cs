/*
 * Declares the writing surface handed to custom element encoders. Fixed-size tokens such as
 * numbers, booleans, null and collection headers come back as one ReadOnlyMemory<byte>. Strings,
 * symbols, keywords, URIs, regexes, big integers and arrays come back as a sequence of byte
 * chunks. Compared with IFressianEncoder it lacks ClearForReuse, the whole-object entry points and
 * the explicit cache-entry and cache-reference tokens.
 */
using Immutable2;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Numerics;
using System.Text;

namespace Fressian
{
	public interface IFressianCustomElementEncoder
	{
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

		public IEnumerable<ReadOnlyMemory<byte>> EncodeTaggedElementTag(
			Symbol tag);

		/// <summary>
		/// The element count is passed together with the tag, so it is fixed before any element of
		/// the custom element is written.
		/// </summary>
		public IEnumerable<ReadOnlyMemory<byte>> EncodeCustomElementTag(
			object tag, Int32 elementCount);

		/// <summary>
		/// Dictionary, list and set headers carry their count up front. The open and closed list
		/// begins take none and share EncodeOpenOrClosedListEnd as their end token.
		/// </summary>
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
		public ReadOnlyMemory<byte> EncodeObjectArrayBegin(Int32 count);
		public ReadOnlyMemory<byte> EncodeResetCaches();
		public ReadOnlyMemory<byte> EncodeFooter();

		/// <summary>
		/// Nested values go through these generic methods. The class and struct constraints split
		/// reference and value types, so a struct is passed as T rather than as object.
		/// </summary>
		public IEnumerable<ReadOnlyMemory<byte>> EncodeReferenceType<T>(
			T value,
			bool cacheObject)
			where T : class;

		public IEnumerable<ReadOnlyMemory<byte>> EncodeValueType<T>(
			T value,
			bool cacheObject)
			where T : struct;
	}
}
