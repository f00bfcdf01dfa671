/*
 * Turns a stream of character chunks into EDN tokens, one per call to TryDecodeNextTokenAsync, and
 * keeps only the most recent token's value for the typed getters. Characters come from the source
 * enumerator through TryDecodeNextCharAsync, with a one-character lookahead that every sub-decoder
 * shares through peek and consume. Per-token scratch text is built in one reused chunked buffer. A
 * stack of opened collections lets each closer be matched to its opener. A getter is only valid
 * for the token type just returned; it reads a reference field, a BigInteger field or an 8-byte
 * raw slot, depending on that type.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace Immutable2.Encoding.EDN
{
	/// <summary>
	/// Call AssignSource before decoding. The instance holds mutable per-token state, so it decodes
	/// one source at a time.
	/// </summary>
	public sealed class EDNTokenDecoder<TSource> : IEDNTokenDecoder<TSource> where TSource : IAsyncEnumerator<ReadOnlyMemory<char>>
	{
		public EDNTokenDecoder(IImmutableDictionary options)
		{
			// The buffer is created once and reset by each token decoder that uses it, so scratch
			// text never carries over between tokens.
			m_tokenBuffer = CreateCharBuffer(options);
			m_beginCollectionTokenTypeStack = new Stack<TokenType>();
		}

		public void AssignSource(TSource source)
		{
			// Resetting before attaching the new source clears any lookahead character, partial
			// chunk and open-collection stack left by the previous source.
			ResetState();
			m_enumerator = source;
		}

		public void ClearForReuse()
		{
			ResetState();
			m_enumerator = default;
		}

		/// <summary>
		/// Counts characters taken from the source since the last reset. A peeked character is
		/// counted once, when it is first read, not again when it is consumed.
		/// </summary>
		public long GetCurrentEnumeratorOffset()
		{
			return m_inputOffset;
		}

		/// <summary>
		/// Value-type tokens are read back from the raw slot and boxed. BigDecimal returns its
		/// numeric text without the trailing 'M'. Nil returns null.
		/// </summary>
		public object? GetAsReference()
		{
			switch (m_lastTokenType)
			{
				case TokenType.BigDecimal:
					return m_lastReferenceTokenValue;
				case TokenType.BigInteger:
					return m_lastBigIntegerTokenValue;
				case TokenType.Boolean:
					return LoadTokenValue<bool>();
				case TokenType.Char:
					return LoadTokenValue<char>();
				case TokenType.FloatingPoint:
					return LoadTokenValue<double>();
				case TokenType.Integer:
					return LoadTokenValue<long>();
				case TokenType.Nil:
				case TokenType.String:
				case TokenType.Symbol:
				case TokenType.Keyword:
				case TokenType.TaggedElementTag:
					return m_lastReferenceTokenValue;
				default:
					throw CreateInvalidOperationForLastTokenTypeException();
			}
		}

		public BigInteger GetBigInteger()
		{
			if (m_lastTokenType != TokenType.BigInteger)
				throw CreateInvalidOperationForLastTokenTypeException();
			return m_lastBigIntegerTokenValue;
		}

		public bool GetBoolean()
		{
			if (m_lastTokenType != TokenType.Boolean)
				throw CreateInvalidOperationForLastTokenTypeException();
			return LoadTokenValue<bool>();
		}

		public byte GetByte()
		{
			if (m_lastTokenType != TokenType.Integer)
				throw CreateInvalidOperationForLastTokenTypeException();
			// The checked cast throws OverflowException when the long does not fit, e.g. 300 or -1
			// for a byte.
			return checked((byte) LoadTokenValue<long>());
		}

		public char GetCharacter()
		{
			if (m_lastTokenType != TokenType.Char)
				throw CreateInvalidOperationForLastTokenTypeException();
			return LoadTokenValue<char>();
		}

		public double GetDouble()
		{
			if (m_lastTokenType != TokenType.FloatingPoint)
				throw CreateInvalidOperationForLastTokenTypeException();
			return LoadTokenValue<double>();
		}

		public short GetInt16()
		{
			if (m_lastTokenType != TokenType.Integer)
				throw CreateInvalidOperationForLastTokenTypeException();
			return checked((short) LoadTokenValue<long>());
		}

		public int GetInt32()
		{
			if (m_lastTokenType != TokenType.Integer)
				throw CreateInvalidOperationForLastTokenTypeException();
			return checked((int) LoadTokenValue<long>());
		}

		public long GetInt64()
		{
			if (m_lastTokenType != TokenType.Integer)
				throw CreateInvalidOperationForLastTokenTypeException();
			return LoadTokenValue<long>();
		}

		public Keyword GetKeyword()
		{
			if (m_lastTokenType != TokenType.Keyword)
				throw CreateInvalidOperationForLastTokenTypeException();
			return (Keyword) m_lastReferenceTokenValue!;
		}

		public sbyte GetSByte()
		{
			if (m_lastTokenType != TokenType.Integer)
				throw CreateInvalidOperationForLastTokenTypeException();
			return checked((sbyte) LoadTokenValue<long>());
		}

		public float GetSingle()
		{
			if (m_lastTokenType != TokenType.FloatingPoint)
				throw CreateInvalidOperationForLastTokenTypeException();
			
			double value = LoadTokenValue<double>();
			if (double.IsNaN(value))
				return float.NaN;
			if (double.IsPositiveInfinity(value))
				return float.PositiveInfinity;
			if (double.IsNegativeInfinity(value))
				return float.NegativeInfinity;

			// NaN and the infinities come from ##NaN, ##Inf and ##-Inf, where the reference slot
			// holds a Symbol rather than text. They return above, so only literal numbers reach
			// this parse of the original text. That gives float rounding of the literal instead of
			// a second rounding through double.
			return float.Parse((string) m_lastReferenceTokenValue!, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
		}

		public string GetString()
		{
			if (m_lastTokenType != TokenType.String)
				throw CreateInvalidOperationForLastTokenTypeException();
			return (string) m_lastReferenceTokenValue!;
		}

		public Symbol GetSymbol()
		{
			// Tags after '#' are stored as Symbol too, so this getter serves both token types.
			if (m_lastTokenType != TokenType.Symbol && m_lastTokenType != TokenType.TaggedElementTag)
				throw CreateInvalidOperationForLastTokenTypeException();
			return (Symbol) m_lastReferenceTokenValue!;
		}

		public ushort GetUInt16()
		{
			if (m_lastTokenType != TokenType.Integer)
				throw CreateInvalidOperationForLastTokenTypeException();
			return checked((ushort) LoadTokenValue<long>());
		}

		public uint GetUInt32()
		{
			if (m_lastTokenType != TokenType.Integer)
				throw CreateInvalidOperationForLastTokenTypeException();
			return checked((uint) LoadTokenValue<long>());
		}

		public ulong GetUInt64()
		{
			// Needs an 'N'-suffixed literal such as 18446744073709551615N, because plain integers
			// are parsed as long. The checked cast throws for negatives or values above
			// ulong.MaxValue.
			if (m_lastTokenType != TokenType.BigInteger)
				throw CreateInvalidOperationForLastTokenTypeException();
			return checked((ulong) m_lastBigIntegerTokenValue);
		}

		public async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeNextTokenAsync()
		{
			for (;;)
			{
				// A null or false success both mean end of input here. Commas and whitespace were
				// consumed, and the first significant character stays peeked for the sub-decoder.
				var (characterSuccess, character) = await TryPeekNextCharSkippingWhitespaceAsync().ConfigureAwait(false);
				if (!characterSuccess.GetValueOrDefault())
					return (false, m_lastTokenType = TokenType.None);

				switch (character)
				{
					// Openers consume their character and push their type, so the matching closer
					// can be checked later.
					case '{':
						ConsumePeekedChar();
						m_beginCollectionTokenTypeStack.Push(TokenType.DictionaryBegin);
						return (true, m_lastTokenType = TokenType.DictionaryBegin);
					case '[':
						ConsumePeekedChar();
						m_beginCollectionTokenTypeStack.Push(TokenType.ListBegin);
						return (true, m_lastTokenType = TokenType.ListBegin);
					case '(':
						ConsumePeekedChar();
						m_beginCollectionTokenTypeStack.Push(TokenType.LinkedListBegin);
						return (true, m_lastTokenType = TokenType.LinkedListBegin);
					// '}' closes either a map or a '#{' set, so the popped opener decides which
					// end token is returned.
					case '}':
						ConsumePeekedChar();
						if (m_beginCollectionTokenTypeStack.Count > 0)
						{
							// The opener is popped even when it does not match. For example, '['
							// followed by '}' returns false and leaves the stack without that '['.
							var tokenType = m_beginCollectionTokenTypeStack.Pop();
							if (tokenType == TokenType.DictionaryBegin)
								return (true, m_lastTokenType = TokenType.DictionaryEnd);
							if (tokenType == TokenType.SetBegin)
								return (true, m_lastTokenType = TokenType.SetEnd);
						}
						return (false, m_lastTokenType = TokenType.None);
					case ']':
						ConsumePeekedChar();
						if (m_beginCollectionTokenTypeStack.Count > 0 && m_beginCollectionTokenTypeStack.Pop() == TokenType.ListBegin)
							return (true, m_lastTokenType = TokenType.ListEnd);
						return (false, m_lastTokenType = TokenType.None);
					case ')':
						ConsumePeekedChar();
						if (m_beginCollectionTokenTypeStack.Count > 0 && m_beginCollectionTokenTypeStack.Pop() == TokenType.LinkedListBegin)
							return (true, m_lastTokenType = TokenType.LinkedListEnd);
						return (false, m_lastTokenType = TokenType.None);
					case '#':
						return await TryDecodeDispatch().ConfigureAwait(false);
					case '\\':
						return await TryDecodeCharacterAsync().ConfigureAwait(false);
					case '"':
						return await TryDecodeStringAsync().ConfigureAwait(false);
					case ';':
						// A comment is returned as its own token, so callers that want only data
						// must call again.
						return await TryDecodeCommentAsync().ConfigureAwait(false);
					case ':':
						return await TryDecodeKeywordAsync().ConfigureAwait(false);
					case '+':
					case '-':
					case '.':
						// A sign or dot may begin a number ("-5", ".5") or a symbol ("-", "->",
						// ".foo"), so the next character decides.
						return await TryDecodeSymbolOrNumberAsync().ConfigureAwait(false);
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						return await TryDecodeNumberAsync(null).ConfigureAwait(false);
					default:
						return await TryDecodeSymbolOrBooleanOrNilAsync().ConfigureAwait(false);
				}
			}
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeKeywordAsync()
		{
			// Drops the ':' so the symbol-part decoder starts at the keyword's first name
			// character. "::x" fails because ':' is not a valid first character.
			ConsumePeekedChar();
			var (keywordSuccess, ns, name) = await TryDecodeSymbolPartsAsync(null).ConfigureAwait(false);
			if (keywordSuccess.GetValueOrDefault())
			{
				m_lastReferenceTokenValue = Keyword.GetInternedOrCreate(ns, name);
				return (true, m_lastTokenType = TokenType.Keyword);
			}

			return (false, m_lastTokenType = TokenType.None);
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeSymbolOrBooleanOrNilAsync()
		{
			var (symbolSuccess, symbolNs, symbolName) = await TryDecodeSymbolPartsAsync(null).ConfigureAwait(false);
			if (symbolSuccess.GetValueOrDefault())
			{
				// Only unqualified names become literals. "a/true" stays a Symbol with namespace
				// "a".
				if (symbolNs == null)
				{
					if (string.Equals(symbolName, "true", StringComparison.Ordinal))
					{
						StoreTokenValue(true);
						return (true, m_lastTokenType = TokenType.Boolean);
					}
					
					if (string.Equals(symbolName, "false", StringComparison.Ordinal))
					{
						StoreTokenValue(false);
						return (true, m_lastTokenType = TokenType.Boolean);
					}
					
					if (string.Equals(symbolName, "nil", StringComparison.Ordinal))
					{
						m_lastReferenceTokenValue = null;
						return (true, m_lastTokenType = TokenType.Nil);
					}
				}

				m_lastReferenceTokenValue = Symbol.GetInternedOrCreate(symbolNs, symbolName);
				return (true, m_lastTokenType = TokenType.Symbol);
			}

			return (false, m_lastTokenType = TokenType.None);
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeNumberAsync(char? firstCharacter)
		{
			char character;
			// With no first character passed, the digit left peeked by the whitespace skip is
			// returned here and consumed.
			if (firstCharacter == null)
			{
				var (success, characterValue) = await TryDecodeNextCharAsync().ConfigureAwait(false);
				character = characterValue;
			}
			else
				character = (char) firstCharacter;

			// Resetting here keeps text from earlier tokens out of the number. The first character
			// goes in before the scan, so contents always holds at least one character.
			var charBuffer = m_tokenBuffer;
			charBuffer.Reset();
			charBuffer.AddElement(character);

			var contents = await TryDecodeCharsUntilElementDelimiterOrEndOfEnumeratorAsync().ConfigureAwait(false);
			var cultureInfo = CultureInfo.InvariantCulture;

			// For example, "12N" gives index 2, so the text "12" is parsed as a BigInteger.
			var tokenLastCharacterIndex = contents.Length - 1;
			var tokenLastCharacter = contents[tokenLastCharacterIndex];
			switch (tokenLastCharacter)
			{
				case 'M':
				{
					var bigDecimalText = contents.Substring(0, tokenLastCharacterIndex);
					// Checked by shape, not parsed, so a value beyond double range, e.g. "1e400M", stays valid.
					if (!System.Text.RegularExpressions.Regex.IsMatch(bigDecimalText, @"^[+-]?[0-9]+(\.[0-9]*)?([eE][+-]?[0-9]+)?$"))
						return (false, m_lastTokenType = TokenType.None);
					m_lastReferenceTokenValue = bigDecimalText;
					return (true, m_lastTokenType = TokenType.BigDecimal);
				}
				case 'N':
					if (TryDecodeBigInteger(contents, cultureInfo, tokenLastCharacterIndex, out var bigIntegerValue))
					{
						m_lastBigIntegerTokenValue = bigIntegerValue;
						return (true, m_lastTokenType = TokenType.BigInteger);
					}

					return (false, m_lastTokenType = TokenType.None);
				default:
				{
					// A '.', 'e' or 'E' anywhere selects double parsing. For example, "-1.5e3"
					// becomes -1500.0 and "42" becomes the long 42.
					if (contents.IndexOf(".", StringComparison.Ordinal) >= 0 || contents.IndexOf("E", StringComparison.OrdinalIgnoreCase) >= 0)
					{
						// An overflowing literal such as "1e400" is refused here rather than
						// becoming infinity. Infinities come only from ##Inf and ##-Inf.
						if (double.TryParse(contents,
							NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
							cultureInfo,
							out var doubleValue) &&
							!double.IsInfinity(doubleValue) &&
							!double.IsNegativeInfinity(doubleValue))
						{
							// The text is kept next to the double so GetSingle can parse the
							// literal directly.
							m_lastReferenceTokenValue = contents;
							StoreTokenValue(doubleValue);
							return (true, m_lastTokenType = TokenType.FloatingPoint);
						}

						return (false, m_lastTokenType = TokenType.None);
					}
					else
					{
						// Integers beyond long range, such as 9223372036854775808, fail here. They
						// must carry the 'N' suffix to decode.
						if (long.TryParse(contents, NumberStyles.AllowLeadingSign, cultureInfo, out var longValue))
						{
							StoreTokenValue(longValue);
							return (true, m_lastTokenType = TokenType.Integer);
						}

						return (false, m_lastTokenType = TokenType.None);
					}
				}
			}
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeSymbolOrNumberAsync()
		{
			// The sign is taken as the first character, and the character after it is only peeked,
			// so a following digit is still there for the number scan.
			var (firstPartSuccess, firstSign) = await TryDecodeNextCharAsync().ConfigureAwait(false);
			var (nextCharSuccess, nextCharacter) = await TryPeekNextCharAsync().ConfigureAwait(false);
			if (!nextCharSuccess.GetValueOrDefault())
			{
				// At end of input the lone sign or dot becomes a symbol of that one character.
				m_lastReferenceTokenValue = new Symbol(firstSign.ToString());
				return (true, m_lastTokenType = TokenType.Symbol);
			}

			if (char.IsDigit(nextCharacter))
				return await TryDecodeNumberAsync(firstSign).ConfigureAwait(false);

			// The sign is handed over as the symbol's first character, because it has already been
			// read from the stream.
			var (symbolSuccess, symbolNs, symbolName) = await TryDecodeSymbolPartsAsync(firstSign).ConfigureAwait(false);
			if (symbolSuccess.GetValueOrDefault())
			{
				m_lastReferenceTokenValue = Symbol.GetInternedOrCreate(symbolNs, symbolName);
				return (true, m_lastTokenType = TokenType.Symbol);
			}

			return (false, m_lastTokenType = TokenType.None);
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeCommentAsync()
		{
			// Everything through the next newline, or to end of input, is discarded. The newline
			// itself is consumed.
			ConsumePeekedChar();
			for (;;)
			{
				var (peekSuccess, character) = await TryDecodeNextCharAsync().ConfigureAwait(false);
				if (!peekSuccess.GetValueOrDefault())
					return (true, m_lastTokenType = TokenType.Comment);

				if (character == '\n')
					return (true, m_lastTokenType = TokenType.Comment);
			}
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeStringAsync()
		{
			ConsumePeekedChar();
			var charBuffer = m_tokenBuffer;
			charBuffer.Reset();
			var escapeNextCharacter = false;
			for (;;)
			{
				var (peekSuccess, character) = await TryDecodeNextCharAsync().ConfigureAwait(false);
				// End of input before the closing quote fails the token. An unterminated string is
				// never returned.
				if (!peekSuccess.GetValueOrDefault())
					return (false, m_lastTokenType = TokenType.None);

				// Only the escapes \\, \n, \r, \t and \" are accepted. Any other character after a
				// backslash fails the string.
				if (escapeNextCharacter)
				{
					switch (character)
					{
						case '\\':
							charBuffer.AddElement(character);
							break;
						case 'n':
							charBuffer.AddElement('\n');
							break;
						case 'r':
							charBuffer.AddElement('\r');
							break;
						case 't':
							charBuffer.AddElement('\t');
							break;
						case '"':
							charBuffer.AddElement('"');
							break;
						default:
							return (false, m_lastTokenType = TokenType.None);
					}
					escapeNextCharacter = false;
					continue;
				}

				// An unescaped quote ends the string. The quote is consumed and not added to the
				// text.
				if (character == '"')
				{
					m_lastReferenceTokenValue = CreateStringFromCharBuffer(charBuffer);
					return (true, m_lastTokenType = TokenType.String);
				}

				if (character == '\\')
				{
					escapeNextCharacter = true;
					continue;
				}
				
				charBuffer.AddElement(character);
			}
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeCharacterAsync()
		{
			// The first character after the backslash is taken without any terminator check, so
			// "\(" and "\ " decode to '(' and ' '.
			ConsumePeekedChar();
			m_tokenBuffer.Reset();
			var (firstCharSuccess, firstChar) = await TryDecodeNextCharAsync().ConfigureAwait(false);
			if (!firstCharSuccess.GetValueOrDefault())
				return (false, m_lastTokenType = TokenType.None);
			m_tokenBuffer.AddElement(firstChar);
			var contents = await TryDecodeCharsUntilElementDelimiterOrEndOfEnumeratorAsync().ConfigureAwait(false);
			var contentsLength = contents.Length;
			if (contentsLength == 1)
			{
				StoreTokenValue(contents[0]);
				return (true, m_lastTokenType = TokenType.Char);
			}

			if (contentsLength == 3 && contents.Equals("tab", StringComparison.Ordinal))
			{
				StoreTokenValue('\t');
				return (true, m_lastTokenType = TokenType.Char);
			}

			if (contentsLength == 5)
			{
				if (contents.Equals("space", StringComparison.Ordinal))
				{
					StoreTokenValue(' ');
					return (true, m_lastTokenType = TokenType.Char);
				}
				
				// Length 5 starting with 'u' means four hex digits. For example, "u0041" parses to
				// 0x41, the letter 'A'.
				if (contents[0] == 'u' && TryDecodeCharacterCode(contents, out var unicodeCharacter))
				{
					StoreTokenValue((char) unicodeCharacter);
					return (true, m_lastTokenType = TokenType.Char);
				}
			}

			if (contentsLength == 6 && contents.Equals("return", StringComparison.Ordinal))
			{
				StoreTokenValue('\r');
				return (true, m_lastTokenType = TokenType.Char);
			}

			if (contentsLength == 7 && contents.Equals("newline", StringComparison.Ordinal))
			{
				StoreTokenValue('\n');
				return (true, m_lastTokenType = TokenType.Char);
			}

			return (false, m_lastTokenType = TokenType.None);
		}

		private async ValueTask<(bool TokenDecoded, TokenType TokenType)> TryDecodeDispatch()
		{
			// Only the '#' is consumed. The next character is peeked so the tag branch can read it
			// as the tag's first character.
			ConsumePeekedChar();
			var (success, character) = await TryPeekNextCharAsync().ConfigureAwait(false);
			if (!success.GetValueOrDefault())
				return (false, m_lastTokenType = TokenType.None);

			switch (character)
			{
				case '{':
					ConsumePeekedChar();
					m_beginCollectionTokenTypeStack.Push(TokenType.SetBegin);
					return (true, m_lastTokenType = TokenType.SetBegin);
				case '_':
					ConsumePeekedChar();
					// Only the marker is returned. Skipping the element that follows is left to
					// the caller.
					return (true, m_lastTokenType = TokenType.Discard);
				case '#': // Symbolic value
					ConsumePeekedChar();
					// Reads the name after "##". "-Inf" is accepted because '-' is followed by a
					// non-digit. Other names or namespaced symbols fail.
					var symbolicValueSuccess = await TryDecodeSymbolAsync().ConfigureAwait(false);
					if (symbolicValueSuccess.GetValueOrDefault())
					{
						var symbolicValueSymbol = (Symbol) m_lastReferenceTokenValue!;
						if (symbolicValueSymbol.Namespace == null)
						{
							if (symbolicValueSymbol.Name == "NaN")
							{
								StoreTokenValue(double.NaN);
								return (true, m_lastTokenType = TokenType.FloatingPoint);
							}

							if (symbolicValueSymbol.Name == "Inf")
							{
								StoreTokenValue(double.PositiveInfinity);
								return (true, m_lastTokenType = TokenType.FloatingPoint);
							}

							if (symbolicValueSymbol.Name == "-Inf")
							{
								StoreTokenValue(double.NegativeInfinity);
								return (true, m_lastTokenType = TokenType.FloatingPoint);
							}
						}
					}

					return (false, m_lastTokenType = TokenType.None);
				
				default:
					// Any other character starts a tag symbol, such as "inst" in "#inst". It is
					// stored in the reference slot for GetSymbol.
					var tagSuccess = await TryDecodeSymbolAsync().ConfigureAwait(false);
					if (tagSuccess.GetValueOrDefault())
						return (true, m_lastTokenType = TokenType.TaggedElementTag);
					return (false, m_lastTokenType = TokenType.None);
			}
		}

		private async ValueTask<(bool? Success, char Character)> TryPeekNextCharSkippingWhitespaceAsync()
		{
			for (;;)
			{
				var (peekSuccess, character) = await TryPeekNextCharAsync().ConfigureAwait(false);
				// Passes the null end-of-input state through unchanged, so the caller can tell it
				// from a failed token.
				if (!peekSuccess.GetValueOrDefault())
					return (peekSuccess, '\0');
				
				// Commas count as whitespace, so "[1, 2]" yields the same tokens as "[1 2]".
				if (character == ',' || char.IsWhiteSpace(character))
					ConsumePeekedChar();
				else
					return (true, character);
			}
		}

		private async ValueTask<bool?> TryDecodeSymbolAsync()
		{
			var (success, ns, symbol) = await TryDecodeSymbolPartsAsync(null).ConfigureAwait(false);
			if (success.GetValueOrDefault())
			{
				m_lastReferenceTokenValue = Symbol.GetInternedOrCreate(ns, symbol);
				return true;
			}

			// A failure keeps its false or null, so callers can tell invalid text from end of
			// input.
			return success;
		}

		/// <summary>
		/// Success is three-state: true gives a character, null means the source is exhausted, and
		/// false is never produced here.
		/// </summary>
		private async ValueTask<(bool? Success, char Character)> TryDecodeNextCharAsync()
		{
			char character;

			// A peeked character is handed out first and cleared, which is what makes
			// peek-then-read return the same character twice.
			if (m_peekedCharacter != null)
			{
				character = (char) m_peekedCharacter;
				ConsumePeekedChar();
				return (true, character);
			}

			// Keep a local copy to allow enumerator in registers
			var lastReadChunk = m_lastReadChunk;
			var sourceEnumerator = m_enumerator;

			// Skip empty chunks
			while (lastReadChunk.Length == 0)
			{
				if (await sourceEnumerator.MoveNextAsync().ConfigureAwait(false))
				{
					lastReadChunk = sourceEnumerator.Current;
				}
				else
				{
					return (null, '\0');
				}
			}

			// Have data, decode the character
			m_inputOffset++;
			character = lastReadChunk.Span[0];

			// Put the rest off back off
			m_lastReadChunk = lastReadChunk.Slice(1);
			m_enumerator = sourceEnumerator;

			return (true, character);
		}

		/// <summary>
		/// Reads a character and stores it as the lookahead, so the next read or peek returns it
		/// again. ConsumePeekedChar drops it once it has been accepted.
		/// </summary>
		private async ValueTask<(bool? Success, char Character)> TryPeekNextCharAsync()
		{
			var (success, character) = await TryDecodeNextCharAsync().ConfigureAwait(false);
			if (success.GetValueOrDefault())
			{
				m_peekedCharacter = character;
				return (true, character);
			}

			return (success, character);
		}

		private void ConsumePeekedChar()
		{
			m_peekedCharacter = null;
		}

		/// <summary>
		/// Uses the same copy as the static overload below, but always reads the shared token
		/// buffer.
		/// </summary>
		private string CreateStringFromCharBuffer()
		{
			var charBuffer = m_tokenBuffer;
			var bufferLength = charBuffer.Length;
			// The string is newly allocated with exactly the buffer's length, so copying each
			// chunk at a running offset fills it completely.
			var result = new string('\0', bufferLength);
			var resultOffset = 0;
			foreach (var buffer in charBuffer)
			{
				CopyBufferToString(result, resultOffset, buffer);
				resultOffset += buffer.Length;
			}
			return result;
		}

		private static unsafe void CopyBufferToString(string destination, int offset, ReadOnlyMemory<char> buffer)
		{
			// Buffer.MemoryCopy counts bytes, and a char is two bytes, hence the doubling.
			var copyByteLength = buffer.Length * 2;
			ref var bufferFirstSpanReference = ref MemoryMarshal.GetReference(buffer.Span);
			fixed (char* destinationPtr = destination)
			fixed (char* sourcePtr = &bufferFirstSpanReference)
			{
				Buffer.MemoryCopy(sourcePtr, destinationPtr + offset, copyByteLength, copyByteLength);
			}
		}

		/// <summary>
		/// Splits at the first '/': "a/b" gives namespace "a" and name "b", "b" gives a null
		/// namespace, and a second '/' fails.
		/// </summary>
		private async ValueTask<(bool? Success, string? Namespace, string? Name)> TryDecodeSymbolPartsAsync(char? firstCharacter)
		{
			var (part1Success, part1, part1HasSlash) = await TryDecodeSymbolPartAsync(firstCharacter).ConfigureAwait(false);
			if (!part1Success.GetValueOrDefault())
				return (part1Success, null, null);

			if (part1HasSlash)
			{
				// End of input right after the slash, as in "a/" at the end of the stream, gives
				// no name and fails.
				var (part2Success, part2, part2HasSlash) = await TryDecodeSymbolPartAsync(null).ConfigureAwait(false);
				if (part2Success.GetValueOrDefault())
				{
					if (part2HasSlash)
						return (false, null, null);
					return (true, part1, part2);
				}

				return (false, null, null);
			}

			return (true, null, part1);
		}

		private async ValueTask<(bool? Success, string? Result, bool HasSlash)> TryDecodeSymbolPartAsync(char? firstCharacter)
		{
			char firstCharacterValue;

			if (firstCharacter != null)
				firstCharacterValue = (char) firstCharacter;
			else
			{
				var (firstCharSuccess, firstCharValue) = await TryDecodeNextCharAsync().ConfigureAwait(false);
				if(!firstCharSuccess.GetValueOrDefault())
					return (firstCharSuccess, null, false);

				firstCharacterValue = firstCharValue;
			}

			// The first character may be '/' so that a lone "/" can be a symbol.
			// IsCharacterValidSecondCharForSymbolPart then forbids anything after it.
			if (!IsCharacterValidFirstCharForSymbol(firstCharacterValue))
				return (false, null, false);

			var (secondCharSuccess, secondCharacter) = await TryPeekNextCharAsync().ConfigureAwait(false);
			// A one-character part ends at a delimiter or at end of input. The delimiter stays
			// peeked for the next token.
			if (!secondCharSuccess.GetValueOrDefault() || IsCharacterElementTerminator(secondCharacter))
				return (true, new string(firstCharacterValue, 1), false);
			ConsumePeekedChar();

			if (!IsCharacterValidSecondCharForSymbolPart(firstCharacterValue, secondCharacter))
				return (false, null, false);

			var charBuffer = m_tokenBuffer;
			charBuffer.Reset();
			charBuffer.AddElement(firstCharacterValue);
			// For "a/b", the '/' arrives here as the second character. The first loop pass returns
			// "a" with the slash flag set, and the caller reads "b" as part two.
			var item = (secondCharSuccess: (bool?) true, secondChar: secondCharacter);
			for (;;)
			{
				var character = item.secondChar;

				if (!item.secondCharSuccess.GetValueOrDefault() || IsCharacterElementTerminator(character))
					return (true, CreateStringFromCharBuffer(), false);
				ConsumePeekedChar();

				if (character == '/')
					return (true, CreateStringFromCharBuffer(), true);

				// ':' and '#' are allowed after the first character, so "a:b" and "a#" are single
				// symbols.
				if(!IsCharacterValidForSymbol(character))
					return (false, null, false);
				charBuffer.AddElement(character);

				item = await TryPeekNextCharAsync().ConfigureAwait(false);
			}
		}

		private static bool IsCharacterValidFirstCharForSymbol(char character)
		{
			return char.IsLetter(character) ||
				   character == '.' ||
				   character == '*' ||
				   character == '+' ||
				   character == '!' ||
				   character == '-' ||
				   character == '_' ||
				   character == '?' ||
				   character == '$' ||
				   character == '%' ||
				   character == '&' ||
				   character == '=' ||
				   character == '<' ||
				   character == '>' ||
				   character == '/';
		}

		private static bool IsCharacterValidForSymbol(char character)
		{
			return char.IsLetterOrDigit(character) ||
				   character == '.' ||
				   character == '*' ||
				   character == '+' ||
				   character == '!' ||
				   character == '-' ||
				   character == '_' ||
				   character == '?' ||
				   character == '$' ||
				   character == '%' ||
				   character == '&' ||
				   character == '=' ||
				   character == '<' ||
				   character == '>' ||
				   character == ':' ||
				   character == '#';
		}

		private static bool IsCharacterElementTerminator(char character)
		{
			return char.IsWhiteSpace(character) ||
				   character == ',' ||
				   character == ';' ||
				   character == '{' ||
				   character == '}' ||
				   character == '[' ||
				   character == ']' ||
				   character == '(' ||
				   character == ')';
		}

		private static bool IsCharacterValidSecondCharForSymbolPart(char firstCharacter, char secondCharacter)
		{
			if (firstCharacter == '/')
				return false;

			if (secondCharacter == '/')
				return true;

			// A leading '.', '+' or '-' followed by a digit would read as a number, so that
			// pairing is refused inside a symbol part. ":-1" therefore fails.
			if (firstCharacter == '.' ||
				firstCharacter == '+' ||
				firstCharacter == '-')
				return !char.IsDigit(secondCharacter) && IsCharacterValidForSymbol(secondCharacter);

			return IsCharacterValidForSymbol(secondCharacter);
		}

		/// <summary>
		/// Appends to whatever the caller already placed in the buffer. The delimiter stays peeked,
		/// so a closing bracket after a number still reaches the main loop.
		/// </summary>
		private async ValueTask<string> TryDecodeCharsUntilElementDelimiterOrEndOfEnumeratorAsync()
		{
			var charBuffer = m_tokenBuffer;
			for (;;)
			{
				var (success, character) = await TryPeekNextCharAsync().ConfigureAwait(false);
				if (!success.GetValueOrDefault() || IsCharacterElementTerminator(character))
					break;

				charBuffer.AddElement(character);
				ConsumePeekedChar();
			}
			return CreateStringFromCharBuffer(charBuffer);
		}

		private static string CreateStringFromCharBuffer(ChunkedElementBuffer<char> charBuffer)
		{
			var bufferLength = charBuffer.Length;
			var result = new string('\0', bufferLength);
			var resultOffset = 0;
			foreach (var buffer in charBuffer)
			{
				CopyBufferToString(result, resultOffset, buffer);
				resultOffset += buffer.Length;
			}
			return result;
		}

		private static bool TryDecodeCharacterCode(string token, out ushort characterCode)
		{
			// Skips the leading 'u' and parses the rest as hex into a ushort, which always fits in
			// a char.
			return ushort.TryParse(token.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out characterCode);
		}

		/// <summary>
		/// Writes an unmanaged value into the low bytes of the 8-byte slot. bool, char, long and
		/// double all fit, and LoadTokenValue must be called with the same type.
		/// </summary>
		private unsafe void StoreTokenValue<T>(T value) where T : unmanaged
		{
			fixed (ulong* valuePtr = &m_lastValueTypeTokenValue)
				*(T*) valuePtr = value;
		}


		private unsafe T LoadTokenValue<T>() where T : unmanaged
		{
			fixed (ulong* valuePtr = &m_lastValueTypeTokenValue)
				return *(T*) valuePtr;
		}
		
		private static bool TryDecodeBigInteger(string token, CultureInfo cultureInfo, int tokenLastCharacterIndex, out BigInteger bigIntegerResult)
		{
			// Drops the 'N' suffix. Only a leading sign is allowed, so "1.5N" fails.
			return BigInteger.TryParse(token.Substring(0, tokenLastCharacterIndex), NumberStyles.AllowLeadingSign, cultureInfo, out bigIntegerResult);
		}

		private InvalidOperationException CreateInvalidOperationForLastTokenTypeException()
		{
			return new InvalidOperationException($"The last token type was {m_lastTokenType} which does not support this operation.");
		}

		private void ResetState()
		{
			m_beginCollectionTokenTypeStack.Clear();
			m_peekedCharacter = null;
			m_lastTokenType = TokenType.None;
			m_lastReferenceTokenValue = null;
			m_lastBigIntegerTokenValue = 0;
			m_lastValueTypeTokenValue = 0;
			m_inputOffset = 0;
			m_lastReadChunk = default;
		}

		private static ChunkedElementBuffer<char> CreateCharBuffer(IImmutableDictionary options)
		{
			// The chunk size comes from the options, default 1024, and is raised to at least 1 so
			// zero or negative settings still work.
			return new ChunkedElementBuffer<char>(Math.Max(1, EDNFields.CharBufferChunkSize.Get((ILookupValue) options, DefaultCharBufferChunkSize)));
		}

		/// <summary>
		/// Stored back after each read, because TSource may be a struct whose position would
		/// otherwise be lost in a copy.
		/// </summary>
		TSource m_enumerator;

		readonly ChunkedElementBuffer<char> m_tokenBuffer;
		/// <summary>
		/// Holds the opener type of each unclosed collection, innermost on top.
		/// </summary>
		readonly Stack<TokenType> m_beginCollectionTokenTypeStack;

		/// <summary>
		/// The single lookahead character shared by all decoders. It is null when none is pending.
		/// </summary>
		char? m_peekedCharacter;
		TokenType m_lastTokenType;
		/// <summary>
		/// Holds the String, Symbol, Keyword, null for Nil, BigDecimal text, or the source text of
		/// a literal double.
		/// </summary>
		object? m_lastReferenceTokenValue;
		BigInteger m_lastBigIntegerTokenValue;
		/// <summary>
		/// Raw 8-byte storage reinterpreted by StoreTokenValue and LoadTokenValue for bool, char,
		/// long and double tokens.
		/// </summary>
		ulong m_lastValueTypeTokenValue;
		long m_inputOffset;
		/// <summary>
		/// The unread rest of the current source chunk. Each read slices one character off its
		/// front.
		/// </summary>
		ReadOnlyMemory<char> m_lastReadChunk;
		
		const int DefaultCharBufferChunkSize = 1024;
	}
}
