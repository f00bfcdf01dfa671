/*
 * Turns a stream of EDN character chunks into objects by pulling tokens from an EDNTokenDecoder
 * and building values recursively. Scalars come straight from the token decoder; vectors, lists,
 * sets and maps are read element by element until their closing token; tags are resolved through
 * compiled decoder tables, with the built-in uuid and instant handling and a generic TaggedElement
 * as fallbacks. Internal steps report a tri-state result: true means a value was produced, false
 * means decoding stops, and null means a comment or discard was consumed and the caller should
 * keep reading. A shared depth counter limits nesting, and AssignSource or ClearForReuse resets
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Immutable2.Encoding.EDN;

/// <summary>
/// One instance holds per-source state (the token decoder and the depth counter), so a single
/// decode must finish before another starts on the same instance.
/// </summary>
public sealed class EDNDecoder<TSource> : IEDNDecoder<TSource>
	where TSource : IAsyncEnumerator<ReadOnlyMemory<char>>
{
	/// <summary>
	/// Token-level reader; every Get* call and token read below goes through it, so all recursive
	/// steps share one position in the source.
	/// </summary>
	readonly EDNTokenDecoder<TSource> m_decoder;
	/// <summary>
	/// Created once in the constructor around this instance and handed to every compiled tagged
	/// element decoder, so custom decoders read the tagged value from the same stream and depth
	/// counter.
	/// </summary>
	readonly EDNTaggedElementDecoder m_taggedElementDecoder;
	/// <summary>
	/// Current nesting depth: raised before entering a collection, discard or tag and lowered after
	/// it returns.
	/// </summary>
	int m_elementDepth;
	/// <summary>
	/// Upper bound on m_elementDepth; taken from options, default 50.
	/// </summary>
	readonly int m_maximumElementDepth;
	/// <summary>
	/// Symbol-keyed decoders that return object, used when the caller asks for a reference type.
	/// </summary>
	readonly IImmutableDictionary m_compiledTaggedElementReferenceTypeDecodersBySymbol;
	/// <summary>
	/// Symbol-keyed decoders for value types, stored as object because each entry's result type
	/// differs; the exact generic delegate type is checked at lookup.
	/// </summary>
	readonly IImmutableDictionary m_compiledTaggedElementValueTypeDecodersBySymbol;

	public EDNDecoder(IImmutableDictionary options)
	{
		m_decoder = new(options);
		m_taggedElementDecoder = new(this);
		// With the default of 50, fifty nested containers decode and the fifty-first makes
		// TryIncrementAndCheckElementDepth fail.
		m_maximumElementDepth = EDNFields.MaximumElementDepth.Get(options, 50);
		// Without user decoders an empty dictionary is used, so the merge below keeps the
		// well-known tables unchanged.
		var userProvidedTaggedElementDecoders = EDNFields.CompiledTaggedElementDecoders.Get(options, ImmutableDictionary.Empty);

		// The built-in table is read with no default, so it has to contain both the reference-type
		// and value-type entries.
		var wellKnownTaggedElementReferenceTypeDecodersBySymbol = EDNFields.CompiledTaggedElementReferenceTypeDecodersBySymbol.Get(EDNDecoder.CompiledWellKnownTaggedElementDecoders.Data);
		var userProvidedTaggedElementReferenceTypeDecodersBySymbol = EDNFields.CompiledTaggedElementReferenceTypeDecodersBySymbol.Get(userProvidedTaggedElementDecoders, ImmutableDictionary.Empty);
		// User-provided entries are associated into the well-known table, giving one lookup per
		// tag at decode time.
		m_compiledTaggedElementReferenceTypeDecodersBySymbol = MergeUserProvidedAndWellKnownTaggedElementDecoders(wellKnownTaggedElementReferenceTypeDecodersBySymbol, userProvidedTaggedElementReferenceTypeDecodersBySymbol);

		var wellKnownTaggedElementValueTypeDecodersBySymbol = EDNFields.CompiledTaggedElementValueTypeDecodersBySymbol.Get(EDNDecoder.CompiledWellKnownTaggedElementDecoders.Data);
		var userProvidedTaggedElementValueTypeDecodersBySymbol = EDNFields.CompiledTaggedElementValueTypeDecodersBySymbol.Get(userProvidedTaggedElementDecoders, ImmutableDictionary.Empty);
		m_compiledTaggedElementValueTypeDecodersBySymbol = MergeUserProvidedAndWellKnownTaggedElementDecoders(wellKnownTaggedElementValueTypeDecodersBySymbol, userProvidedTaggedElementValueTypeDecodersBySymbol);
	}

	/// <summary>
	/// Depth is reset along with the source so that a new document starts at the top level even if
	/// an earlier decode stopped partway.
	/// </summary>
	public void AssignSource(TSource source)
	{
		m_elementDepth = 0;
		m_decoder.AssignSource(source);
	}

	public void ClearForReuse()
	{
		m_elementDepth = 0;
		m_decoder.ClearForReuse();
	}

	/// <summary>
	/// Reads tokens until one full top-level value is built, skipping comments and discards;
	/// returns the value and the source offset reached after it, or false when data ends or
	/// decoding fails.
	/// </summary>
	public async ValueTask<(bool MoreData, T Value, long IndexAfter)> TryDecodeSingleObjectAsReferenceTypeAsync<T>()
		where T : class
	{
		while (true)
		{
			if (await m_decoder.TryDecodeNextTokenAsync().ConfigureAwait(false) is (true, var tokenType))
			{
				var (wasDecoded, decodedValue) = await TryDecodeObjectForTokenAsReferenceTypeAsync<T>(tokenType).ConfigureAwait(false);
				// A null WasDecoded means a comment or discarded form was consumed, so the loop
				// reads the next token instead of returning.
				if (wasDecoded.HasValue)
				{
					if (wasDecoded.Value)
						return (true, decodedValue!, m_decoder.GetCurrentEnumeratorOffset());
					return (false, default!, m_decoder.GetCurrentEnumeratorOffset());
				}
				continue;
			}

			// No token was available, so data ran out before any value was found.
			return (false, default!, m_decoder.GetCurrentEnumeratorOffset());
		}

	}

	/// <summary>
	/// Same loop as the reference-type version, but routes through the value-type path so results
	/// such as long or Guid are not boxed.
	/// </summary>
	public async ValueTask<(bool MoreData, T Value, long IndexAfter)> TryDecodeSingleObjectAsValueTypeAsync<T>()
		where T : struct
	{
		while (true)
		{
			if (await m_decoder.TryDecodeNextTokenAsync().ConfigureAwait(false) is (true, var tokenType))
			{
				var (wasDecoded, decodedValue) = await TryDecodeObjectForTokenAsValueTypeAsync<T>(tokenType).ConfigureAwait(false);
				if (wasDecoded.HasValue)
				{
					if (wasDecoded.Value)
						return (true, decodedValue, m_decoder.GetCurrentEnumeratorOffset());
					return (false, default!, m_decoder.GetCurrentEnumeratorOffset());
				}
				continue;
			}

			return (false, default!, m_decoder.GetCurrentEnumeratorOffset());
		}

	}

	/// <summary>
	/// These forward to the token decoder and return the value of the most recently read token; the
	/// switch cases below call them straight after TryDecodeNextTokenAsync.
	/// </summary>
	public object GetAsReference() => m_decoder.GetAsReference();
	public BigInteger GetBigInteger() => m_decoder.GetBigInteger();
	public bool GetBoolean() => m_decoder.GetBoolean();
	public byte GetByte() => m_decoder.GetByte();
	public char GetCharacter() => m_decoder.GetCharacter();
	public double GetDouble() => m_decoder.GetDouble();
	public short GetInt16() => m_decoder.GetInt16();
	public int GetInt32() => m_decoder.GetInt32();
	public long GetInt64() => m_decoder.GetInt64();
	public Keyword GetKeyword() => m_decoder.GetKeyword();
	public sbyte GetSByte() => m_decoder.GetSByte();
	public float GetSingle() => m_decoder.GetSingle();
	public string GetString() => m_decoder.GetString();
	public Symbol GetSymbol() => m_decoder.GetSymbol();
	public ushort GetUInt16() => m_decoder.GetUInt16();
	public uint GetUInt32() => m_decoder.GetUInt32();
	public ulong GetUInt64() => m_decoder.GetUInt64();

	/// <summary>
	/// Decodes a value starting from a token the caller has already read; used by tagged element
	/// decoders through EDNTaggedElementDecoder.
	/// </summary>
	public async ValueTask<(bool MoreData, T Value)> TryDecodeObjectAsReferenceTypeForTokenAsync<T>(TokenType tokenType) where T : class
	{
		var (moreData, decodedValue) = await TryDecodeObjectForTokenAsReferenceTypeAsync<T>(tokenType).ConfigureAwait(false);
		// The tri-state result is collapsed: a comment or discard (null) is reported as false, the
		// same as a failure.
		return (moreData == true, decodedValue!);
	}

	public async ValueTask<(bool MoreData, T Value)> TryDecodeObjectAsValueTypeForTokenAsync<T>(TokenType tokenType) where T : struct
	{
		var (moreData, decodedValue) = await TryDecodeObjectForTokenAsValueTypeAsync<T>(tokenType).ConfigureAwait(false);
		return (moreData == true, decodedValue);
	}

	/// <summary>
	/// Returns the next meaningful token, skipping comments and fully consuming any discarded form
	/// so the caller never sees it.
	/// </summary>
	public async ValueTask<(bool MoreData, TokenType TokenType)> TryDecodeNextTokenAsync()
	{
		while (true)
		{
			if (await m_decoder.TryDecodeNextTokenAsync().ConfigureAwait(false) is (true, var tokenType))
			{
				switch (tokenType)
				{
					case TokenType.Comment:
						continue;
					case TokenType.Discard:
						// Decoding the discard consumes the next form and yields null when that
						// succeeds; any other result means the stream ended or depth was exceeded,
						// so false is returned.
						if ((await TryDecodeObjectForTokenAsReferenceTypeAsync<object>(tokenType).ConfigureAwait(false)).WasDecoded is null)
							continue;
						return (false, default);
					default:
						return (true, tokenType);
				}
			}

			break;
		}
		return (false, default);
	}

	/// <summary>
	/// Reads one collection element, or spots the collection's closing token; returns (false, true)
	/// at the terminator, (true, false, value) for an element and (false, false) when data ends or
	/// decoding fails.
	/// </summary>
	async ValueTask<(bool MoreData, bool Terminated, T Value)> TryDecodeObjectLookingForTerminatorSkippingDiscardsAndCommentsAsync<T>(TokenType terminator) where T : class
	{
		while (await m_decoder.TryDecodeNextTokenAsync().ConfigureAwait(false) is (true, var tokenType))
		{
			// The terminator is checked before decoding because closing tokens are not values; for
			// example in [1 2] the third token, ListEnd, ends the loop.
			if (tokenType == terminator)
				return (false, true, default!);
			// Comments and discards inside collections return null and the while loop reads on, so
			// [1 #_2 3] yields elements 1 and 3.
			var (wasDecoded, localValue) = await TryDecodeObjectForTokenAsReferenceTypeAsync<T>(tokenType).ConfigureAwait(false);
			if (wasDecoded.HasValue)
			{
				if (wasDecoded.Value)
					return (true, false, localValue!);
				return (false, false, default!);
			}
		}

		return (false, false, default!);
	}

	/// <summary>
	/// Central dispatch for the reference-type path: maps a token already read to a value, starting
	/// a nested read for collections, discards and tags.
	/// </summary>
	async ValueTask<(bool? WasDecoded, T? Value)> TryDecodeObjectForTokenAsReferenceTypeAsync<T>(TokenType tokenType)
		where T : class
	{
		switch (tokenType)
		{
			case TokenType.BigDecimal:
				// BigDecimal is not turned into a number; its raw value from the token decoder is
				// wrapped in a TaggedElement carrying the BigDecimal tag.
				return (true, (T)(object)new TaggedElement(TaggedElements.BigDecimal, m_decoder.GetAsReference()));
			case TokenType.BigInteger:
				// Scalar results are boxed and cast to T, so a T that does not match the token's
				// type throws InvalidCastException.
				return (true, (T)(object)m_decoder.GetBigInteger());
			case TokenType.Boolean:
				return (true, (T)(object)m_decoder.GetBoolean());
			case TokenType.Char:
				return (true, (T)(object)m_decoder.GetCharacter());
			// Null tells the callers to skip this token and keep reading.
			case TokenType.Comment:
				return (null, null);
			case TokenType.DictionaryBegin:
				{
					// At the depth limit the collection is not entered and false stops the whole
					// decode.
					if (!TryIncrementAndCheckElementDepth())
						return (false, null);
					var results = await TryDecodeDictionaryAsync<T>().ConfigureAwait(false);
					// Depth is lowered whether or not the nested read succeeded, so the counter
					// matches the current nesting again.
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.Discard:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, null);
					// The discarded form is read as a full object and dropped; it is counted as
					// one level so deeply nested discards still hit the limit.
					var results = await TryDecodeSingleObjectAsReferenceTypeAsync<Object>().ConfigureAwait(false);
					m_elementDepth--;
					// A successful discard returns null so the caller keeps going; if the form
					// could not be read, false stops decoding.
					return results.MoreData ? (null, null) : (false, null);
				}
			case TokenType.FloatingPoint:
				return (true, (T)(object)m_decoder.GetDouble());
			case TokenType.Integer:
				return (true, (T)(object)m_decoder.GetInt64());
			case TokenType.Keyword:
				return (true, (T)(object)m_decoder.GetKeyword());
			case TokenType.LinkedListBegin:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, null);
					var results = await TryDecodeLinkedListAsync<T>().ConfigureAwait(false);
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.ListBegin:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, null);
					var results = await TryDecodeListAsync<T>().ConfigureAwait(false);
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.Nil:
				// Nil yields a decoded null reference, which differs from the (false, null)
				// failure result.
				return (true, default);
			case TokenType.SetBegin:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, null);
					var results = await TryDecodeSetAsync<T>().ConfigureAwait(false);
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.String:
				return (true, (T)(object)m_decoder.GetString());
			case TokenType.Symbol:
				return (true, (T)(object)m_decoder.GetSymbol());
			// Every token type not listed above is handled as a tag: the tag's symbol is read and
			// the tagged value follows in the stream.
			default:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, null);

					var tag = m_decoder.GetSymbol();
					// A compiled decoder registered for this symbol takes precedence over the
					// built-in uuid, instant and TaggedElement handling.
					if (m_compiledTaggedElementReferenceTypeDecodersBySymbol.TryGet(tag, out Func<IEDNTaggedElementDecoder, ValueTask<(bool MoreData, object Value)>>? taggedElementDecoder))
					{
						// The compiled decoder reads the tagged value itself through
						// m_taggedElementDecoder and returns it as object, which is then cast to
						// T.
						var (len, val) = await taggedElementDecoder(m_taggedElementDecoder).ConfigureAwait(false);
						m_elementDepth--;
						return (len, (T)val);
					}
					var results = await ConvertToTaggedElementOrWellKnownValueAsReferenceTypeAsync<T>(tag).ConfigureAwait(false);
					m_elementDepth--;
					return results;
				}
		}
	}

	/// <summary>
	/// Value-type counterpart of the dispatch above; scalar tokens must match T exactly instead of
	/// being converted.
	/// </summary>
	async ValueTask<(bool? WasDecoded, T Value)> TryDecodeObjectForTokenAsValueTypeAsync<T>(TokenType tokenType)
		where T : struct
	{
		switch (tokenType)
		{
			case TokenType.BigDecimal:
				return (true, (T)(object)new TaggedElement(TaggedElements.BigDecimal, m_decoder.GetAsReference()));
			case TokenType.BigInteger:
				// ConvertValueWithoutBoxing only succeeds when T is the token's own type, so a
				// BigInteger token needs T to be BigInteger.
				return (true, ConvertValueWithoutBoxing<BigInteger, T>(m_decoder.GetBigInteger()));
			case TokenType.Boolean:
				return (true, ConvertValueWithoutBoxing<bool, T>(m_decoder.GetBoolean()));
			case TokenType.Char:
				return (true, ConvertValueWithoutBoxing<char, T>(m_decoder.GetCharacter()));
			case TokenType.Comment:
				// default here is (null, default(T)), the skip signal, the same as the Comment
				// case on the reference path.
				return default;
			case TokenType.DictionaryBegin:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, default);
					var results = await TryDecodeDictionaryAsync<T>().ConfigureAwait(false);
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.Discard:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, default);
					var results = await TryDecodeSingleObjectAsReferenceTypeAsync<Object>().ConfigureAwait(false);
					m_elementDepth--;
					return results.MoreData ? (null, default) : (false, default);
				}
			case TokenType.FloatingPoint:
				return (true, ConvertValueWithoutBoxing<double, T>(m_decoder.GetDouble()));
			case TokenType.Integer:
				// Integers always come back as long; decoding 42 with T = long returns 42, while T
				// = int throws InvalidCastException.
				return (true, ConvertValueWithoutBoxing<long, T>(m_decoder.GetInt64()));
			case TokenType.Keyword:
				return (true, (T)(object)m_decoder.GetKeyword());
			case TokenType.LinkedListBegin:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, default);
					var results = await TryDecodeLinkedListAsync<T>().ConfigureAwait(false);
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.ListBegin:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, default);
					var results = await TryDecodeListAsync<T>().ConfigureAwait(false);
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.Nil:
				{
					// A value type cannot hold nil, so the decode fails with an exception instead
					// of returning a result.
					throw new InvalidCastException($"Cannot convert nil to {typeof(T).FullName}");
				}
			case TokenType.SetBegin:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, default);
					var results = await TryDecodeSetAsync<T>().ConfigureAwait(false);
					m_elementDepth--;
					return (results.MoreData, results.Value);
				}
			case TokenType.String:
				// This unboxes through object, so it only succeeds when the boxed value's runtime
				// type is T.
				return (true, (T)(object)m_decoder.GetString());
			case TokenType.Symbol:
				return (true, (T)(object)m_decoder.GetSymbol());
			default:
				{
					if (!TryIncrementAndCheckElementDepth())
						return (false, default);

					var tag = m_decoder.GetSymbol();
					// Entries are stored as object and have to be checked against the delegate
					// type for this exact T.
					if (m_compiledTaggedElementValueTypeDecodersBySymbol.TryGet<object>(tag, out var compiledTaggedElementValueTypeDecoder))
					{
						// When the types differ, the message takes the registered result type by
						// reflection: the Func's second type argument is ValueTask<...>, its
						// argument is the (bool, T) tuple and that tuple's second argument is the
						// decoder's T.
						if (compiledTaggedElementValueTypeDecoder is not Func<IEDNTaggedElementDecoder, ValueTask<(bool MoreData, T Value)>> genericCompiledTaggedElementValueTypeDecoder)
							throw new InvalidCastException($"Cannot convert from {compiledTaggedElementValueTypeDecoder.GetType().GetGenericArguments()[1].GetGenericArguments()[0].GetGenericArguments()[1].FullName} to {typeof(T).FullName} in this context. Value types must match exactly.");

						var results = await genericCompiledTaggedElementValueTypeDecoder(m_taggedElementDecoder).ConfigureAwait(false);
						m_elementDepth--;
						return (results.MoreData, results.Value);
					}

					var wellKnownValueTypeResults = await ConvertToTaggedElementOrWellKnownValueAsValueTypeAsync<T>(tag).ConfigureAwait(false);
					m_elementDepth--;
					return wellKnownValueTypeResults;
				}
		}
	}

	/// <summary>
	/// Fallback for tags without a compiled decoder: reads the next whole form as the tagged value,
	/// then converts or wraps it.
	/// </summary>
	async ValueTask<(bool? WasDecoded, T? Value)> ConvertToTaggedElementOrWellKnownValueAsReferenceTypeAsync<T>(Symbol tag)
		where T : class
	{
		var (isValue, element, _) = await TryDecodeSingleObjectAsReferenceTypeAsync<Object>().ConfigureAwait(false);

		if (isValue)
		{
			// Only unqualified tags are checked against the built-in uuid and instant symbols;
			// tags with a namespace always become a TaggedElement.
			if (tag.Namespace is null)
			{
				if (TaggedElements.Uuid == tag)
					return ConvertToGuidAsReferenceType<T>(element!);
				else if (TaggedElements.Instant == tag)
					return ConvertToDateTimeAsReferenceType<T>(element!);
			}
			// Any other tag keeps its symbol and decoded value together in a TaggedElement, so
			// unknown tags still round-trip.
			return (true, (T)(object)new TaggedElement(tag, element!));
		}
		// The tagged value could not be read, so decoding stops.
		return (false, null);
	}

	(bool? WasDecoded, T? Value) ConvertToDateTimeAsReferenceType<T>(object value)
		where T : class
	{
		if (TryConvertElementToDateTime(value, out var result))
			return (true, (T)(object)result);
		return (false, null);
	}

	(bool? WasDecoded, T? Value) ConvertToGuidAsReferenceType<T>(object value)
		where T : class
	{
		if (TryConvertElementToGuid(value, out var result))
			return (true, (T)(object)result);
		return (false, null);
	}

	async ValueTask<(bool? WasDecoded, T Value)> ConvertToTaggedElementOrWellKnownValueAsValueTypeAsync<T>(Symbol tag)
		where T : struct
	{
		var (isValue, element, _) = await TryDecodeSingleObjectAsReferenceTypeAsync<Object>().ConfigureAwait(false);

		if (isValue)
		{
			if (tag.Namespace is null)
			{
				if (TaggedElements.Uuid == tag)
					return ConvertToGuidAsValueType<T>(element!);
				else if (TaggedElements.Instant == tag)
					return ConvertToDateTimeAsValueType<T>(element!);
			}
			return (true, (T)(object)new TaggedElement(tag, element!));
		}
		return (false, default);
	}

	static (bool? WasDecoded, T Value) ConvertToDateTimeAsValueType<T>(object value)
		where T : struct
	{
		if (TryConvertElementToDateTime(value, out var result))
			return (true, ConvertValueWithoutBoxing<DateTime, T>(result));
		return (false, default);
	}

	static (bool? WasDecoded, T Value) ConvertToGuidAsValueType<T>(object value)
		where T : struct
	{
		if (TryConvertElementToGuid(value, out var result))
			return (true, ConvertValueWithoutBoxing<Guid, T>(result));
		return (false, default);
	}


	/// <summary>
	/// Only a string element in the hyphenated "D" layout, 8-4-4-4-12 hex digits, is accepted; any
	/// other element type or format fails.
	/// </summary>
	static bool TryConvertElementToGuid(object element, out Guid result)
	{
		if (element is string stringElement)
		{
			if (Guid.TryParseExact(stringElement, "D", out result))
			{
				return true;
			}
		}
		result = default;
		return false;
	}

	static bool TryConvertElementToDateTime(object element, out DateTime result)
	{
		if (element is string stringElement)
		{

			// Parsing is exact: seven fractional second digits are required, and RoundtripKind
			// keeps the offset or Z suffix as the result's DateTimeKind.
			if (DateTime.TryParseExact(stringElement, "yyyy-MM-ddTHH:mm:ss.fffffffK", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
			{
				return true;
			}
		}
		result = default;
		return false;
	}

	/// <summary>
	/// Reinterprets the value as TExpected without boxing when the two types are identical;
	/// otherwise it throws instead of converting.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	static TExpected ConvertValueWithoutBoxing<TActual, TExpected>(TActual value)
	{
		if (typeof(TActual) == typeof(TExpected))
			return Unsafe.As<TActual, TExpected>(ref value);

		throw new InvalidCastException($"Cannot convert from {typeof(TActual).FullName} to {typeof(TExpected).FullName} with this method.");
	}

	/// <summary>
	/// Raises the depth only when the new level fits within the maximum; on failure the counter is
	/// left as it was, so callers must not decrement.
	/// </summary>
	bool TryIncrementAndCheckElementDepth()
	{
		int newElementDepth = m_elementDepth + 1;
		if (newElementDepth > m_maximumElementDepth)
			return false;

		m_elementDepth = newElementDepth;
		return true;
	}

	/// <summary>
	/// Reads alternating keys and values until DictionaryEnd, building a transient map that is made
	/// persistent once the map closes.
	/// </summary>
	async ValueTask<(bool MoreData, T Value)> TryDecodeDictionaryAsync<T>()
	{
		var collection = ImmutableDictionary.Empty.CreateTransientCollection();
		while (true)
		{
			var (keyMoreData, keyTerminated, key) = await TryDecodeObjectLookingForTerminatorSkippingDiscardsAndCommentsAsync<object>(TokenType.DictionaryEnd).ConfigureAwait(false);

			if (keyTerminated)
			{
				return (true, (T)collection.CreatePersistentCollection());
			}
			else if (keyMoreData)
			{
				// The value read also watches for DictionaryEnd, so a map with an odd number of
				// forms, such as {:a}, ends the decode with failure.
				var (valueMoreData, _, val) = await TryDecodeObjectLookingForTerminatorSkippingDiscardsAndCommentsAsync<object>(TokenType.DictionaryEnd).ConfigureAwait(false);
				if (valueMoreData is false)
				{
					break;
				}
				// Associate returns the collection to use next, so the result has to be reassigned
				// each time.
				collection = collection.Associate(key!, val!);
			}
			else
			{
				break;
			}
		}
		return (false, default!);
	}

	/// <summary>
	/// Builds a vector: elements are appended in order until ListEnd, then the transient list is
	/// made persistent.
	/// </summary>
	async ValueTask<(bool MoreData, T Value)> TryDecodeListAsync<T>()
	{
		var collection = ImmutableList.Empty.CreateTransientCollection();
		while (true)
		{
			var (hasData, terminated, value) = await TryDecodeObjectLookingForTerminatorSkippingDiscardsAndCommentsAsync<object>(TokenType.ListEnd).ConfigureAwait(false);

			if (terminated)
			{
				return (true, (T)collection.CreatePersistentCollection());
			}
			else if (hasData)
			{
				collection = collection.Add(value!);
				continue;
			}
			else
			{
				break;
			}
		}
		return (false, default!);
	}

	/// <summary>
	/// Same loop as the list reader, but elements go into a set and the SetEnd token closes it.
	/// </summary>
	async ValueTask<(bool MoreData, T Value)> TryDecodeSetAsync<T>()
	{
		var collection = ImmutableSet.Empty.CreateTransientCollection();
		while (true)
		{
			var (hasData, terminated, value) = await TryDecodeObjectLookingForTerminatorSkippingDiscardsAndCommentsAsync<object>(TokenType.SetEnd).ConfigureAwait(false);

			if (terminated)
			{
				return (true, (T)collection.CreatePersistentCollection());
			}
			else if (hasData)
			{
				collection = collection.Add(value!);
				continue;
			}
			else
			{
				break;
			}
		}
		return (false, default!);
	}

	/// <summary>
	/// Elements are gathered in order into a transient list first, because their count is unknown
	/// until LinkedListEnd.
	/// </summary>
	async ValueTask<(bool MoreData, T Value)> TryDecodeLinkedListAsync<T>()
	{
		var collection = ImmutableList.Empty.CreateTransientCollection();
		while (true)
		{
			var (hasData, terminated, value) = await TryDecodeObjectLookingForTerminatorSkippingDiscardsAndCommentsAsync<object>(TokenType.LinkedListEnd).ConfigureAwait(false);

			if (terminated)
			{
				// The persistent list is enumerated last-to-first and passed to
				// ImmutableLinkedList.CreateWithoutReverse to build the result.
				return (true, (T)ImmutableLinkedList.CreateWithoutReverse(collection.CreatePersistentCollection().GetReverseEnumerable()));
			}
			else if (hasData)
			{
				collection = collection.Add(value!);
				continue;
			}
			else
			{
				break;
			}
		}
		return (false, default!);
	}
	static IImmutableDictionary MergeUserProvidedAndWellKnownTaggedElementDecoders(IImmutableDictionary wellKnownTaggedElementDecoders, IImmutableDictionary userProvidedTaggedElementDecoders)
	{
		// Merging is skipped when there are no user decoders, so the well-known table is reused as
		// is.
		if (userProvidedTaggedElementDecoders.Count > 0)
			return wellKnownTaggedElementDecoders.Associate(userProvidedTaggedElementDecoders);
		return wellKnownTaggedElementDecoders;
	}

	/// <summary>
	/// Adapter given to compiled tagged element decoders: every call forwards to the outer decoder,
	/// so custom decoders share its token position and depth limit.
	/// </summary>
	sealed class EDNTaggedElementDecoder : IEDNTaggedElementDecoder
	{
		readonly EDNDecoder<TSource> m_decoder;

		public EDNTaggedElementDecoder(EDNDecoder<TSource> decoder)
		{
			m_decoder = decoder;
		}

		public object GetAsReference() => m_decoder.GetAsReference();
		public BigInteger GetBigInteger() => m_decoder.GetBigInteger();
		public bool GetBoolean() => m_decoder.GetBoolean();
		public byte GetByte() => m_decoder.GetByte();
		public char GetCharacter() => m_decoder.GetCharacter();
		public double GetDouble() => m_decoder.GetDouble();
		public short GetInt16() => m_decoder.GetInt16();
		public int GetInt32() => m_decoder.GetInt32();
		public long GetInt64() => m_decoder.GetInt64();
		public Keyword GetKeyword() => m_decoder.GetKeyword();
		public sbyte GetSByte() => m_decoder.GetSByte();
		public float GetSingle() => m_decoder.GetSingle();
		public string GetString() => m_decoder.GetString();
		public Symbol GetSymbol() => m_decoder.GetSymbol();
		public ushort GetUInt16() => m_decoder.GetUInt16();
		public uint GetUInt32() => m_decoder.GetUInt32();
		public ulong GetUInt64() => m_decoder.GetUInt64();

		/// <summary>
		/// Lets a custom decoder read a nested value from a token it has already read, using the
		/// outer decoder's full dispatch.
		/// </summary>
		public ValueTask<(bool MoreData, T Value)> TryDecodeObjectAsReferenceTypeForTokenAsync<T>(TokenType tokenType) where T : class
		{
			return m_decoder.TryDecodeObjectAsReferenceTypeForTokenAsync<T>(tokenType);
		}

		public ValueTask<(bool MoreData, T Value)> TryDecodeObjectAsValueTypeForTokenAsync<T>(TokenType tokenType) where T : struct
		{
			return m_decoder.TryDecodeObjectAsValueTypeForTokenAsync<T>(tokenType);
		}

		public ValueTask<(bool MoreData, TokenType TokenType)> TryDecodeNextTokenAsync()
		{
			return m_decoder.TryDecodeNextTokenAsync();
		}
	}
}
