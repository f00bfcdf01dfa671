/*
 * Lists the byte-sized kinds of token a decoder can report. None is zero, so a default TokenType
 * is None, and the chunk kinds mark pieces of a string or byte array.
 */
using System;
using System.Text;

namespace Fressian
{
	public enum TokenType : byte
	{
		None,
		Null,
		Boolean,
		String,
		StringChunk,
		Integer,
		BigInteger,
		BigDecimal,
		Double,
		Single,
		Symbol,
		Keyword,
		DictionaryBegin,
		ListBegin,
		OpenListBegin,
		ClosedListBegin,
		ListEnd,
		SetBegin,
		CachedObjectReference,
		CachedStructTypeReference,
		Int64Array,
		DoubleArray,
		BooleanArray,
		Int32Array,
		SingleArray,
		ObjectArray,

		Guid,
		Regex,
		Uri,
		DateTime,
		CacheObject,
		CacheStructType,
		ByteArray,
		ByteArrayChunk,
		ResetCaches,
		Footer,
	}
}
