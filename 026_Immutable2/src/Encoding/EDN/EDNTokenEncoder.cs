using System;
using System.Collections.Generic;
using System.Globalization;
using System.Numerics;

namespace Immutable2.Encoding.EDN;

/// <summary>
/// An <see cref="IEDNTokenEncoder"/> that generalizes the logic that encodes EDN tokens
/// so that <see cref="IEDNSerializer"/> instances can be agnostic of the details of encoding.
/// </summary>
public sealed class EDNTokenEncoder : IEDNTokenEncoder
{
    /// <summary>
    /// The minimum number of characters the buffer holds in addition to the space needed for
    /// delimiters and indentation.
    /// </summary>
    public const int MinimumBufferLength = 64;

    /// <summary>
    /// The maximum number of characters that might be necessary to encode the longest possible single, escaped,
    /// character.
    /// </summary>
    private const int MaxEncodedStringCharacterLength = 6;

    /// <summary>
    /// The maximum number of bytes that might be necessary to encode a character.
    /// </summary>
    private const int MaxEncodedCharacterLengthInBytes = 4;

    /// <summary>
    /// The buffer that encoded characters are written into.
    /// </summary>
    private readonly char[] m_buffer;

    /// <summary>
    /// The current depth to write indentational whitespace for.
    /// </summary>
    private int m_indentationDepth;

    /// <summary>
    /// The string that the provided indentation depth should be multiplied by to produce an indentational
    /// whitespace string, or <see cref="string.Empty"/> if indentation should not be used.
    /// </summary>
    private readonly string m_singleIndentation;

    /// <summary>
    /// The string that should separate identically indented key value pairs, e.g. a comma (",") character.
    /// </summary>
    private readonly string m_keyValuePairDelimiter;

    /// <summary>
    /// The string that should separate identically indented elements.
    /// </summary>
    private readonly string m_collectionElementDelimiter;

    /// <summary>
    /// The string that is written after the beginning of a collection and before its end.
    /// </summary>
    private readonly string m_collectionDelimiter;

    /// <summary>
    /// Data stored for each collection such that once the first element is written, we then consistently
    /// write the appropriate delimiter(s) between each element of the collection, with a delimiter between each key value pair.
    /// </summary>
    private readonly Stack<(byte CollectionType, byte IndentationDepthMod, bool FirstElementWritten, bool IsFirstTokenInElement)> m_collectionElementDataStack;

    /// <summary>
    /// Creates a new <see cref="EDNTokenEncoder"/>.
    /// </summary>
    /// <param name="options">
    /// The options that determine the formatting of the output file.
    /// </param>
    public EDNTokenEncoder(
        IImmutableDictionary options)
    {
        // Turning indentation off also drops the key value pair delimiter and the collection
        // delimiter, and separates elements with a single space, so the unindented output stays on
        // one line.
        if (EDNFields.UseIndentation.Get(options, true))
        {
            m_singleIndentation = EDNFields.Indentation.Get(options, "  ");
            m_keyValuePairDelimiter = EDNFields.KeyValuePairDelimiter.Get(options, ",");
            // Element and collection delimiters default to a carriage return and line feed, so
            // each element starts a new line when indentation is on.
            m_collectionElementDelimiter = EDNFields.CollectionElementDelimiter.Get(options, "\r\n");
            m_collectionDelimiter = EDNFields.CollectionDelimiter.Get(options, "\r\n");
        }
        else
        {
            m_singleIndentation = string.Empty;
            m_keyValuePairDelimiter = string.Empty;
            m_collectionElementDelimiter = " ";
            m_collectionDelimiter = string.Empty;
        }
        var maxElementDepth = EDNFields.MaximumElementDepth.Get(options, 50);
        // Between two elements the encoder writes either a key value pair delimiter plus an
        // element delimiter, or a collection delimiter alone, so only the larger of the two sums
        // needs reserving.
        var minimumBufferSizeForElementDelimiters =
            Math.Max(m_keyValuePairDelimiter.Length + m_collectionElementDelimiter.Length, m_collectionDelimiter.Length);
        // Reserves room for the deepest indentation, e.g. two spaces at 50 levels is 100
        // characters, and at least one character when indentation is empty.
        var minimumBufferSizeForIndentation = Math.Max(1, m_singleIndentation.Length * maxElementDepth);
        var minimumBufferSize = minimumBufferSizeForElementDelimiters + minimumBufferSizeForIndentation;
        // A configured buffer length below 64 plus the delimiter and indentation room is raised to
        // that minimum, so the prefix written before a token always leaves room for the token
        // itself.
        var bufferSize = Math.Max(MinimumBufferLength + minimumBufferSize, EDNFields.BufferLength.Get(options, 1024));
        m_buffer = new char[bufferSize];
        m_indentationStringsByDepth = ImmutableDictionary.Empty;
        
        m_collectionElementDataStack = new Stack<(byte, byte, bool, bool)>();
        // The root entry lets the first top level value take the same delimiter path as any other
        // element, with no check for an empty stack.
        PushRootCollectionElementDataOntoStack();
    }

    /// <summary>
    /// The strings that can be used as prefixed indentation for the current depth, for each depth
    /// that might be required.
    /// </summary>
    /// <remarks>
    /// This enables less frequent creation of strings.
    /// </remarks>
    private IImmutableDictionary m_indentationStringsByDepth;

    /// <summary>
    /// Enables reuse of encoder between encoding different objects.
    /// </summary>
    public void ClearForReuse()
    {
        m_indentationDepth = 0;
        // Clearing and re-pushing the root entry drops entries left by an unfinished encode; the
        // cached indentation strings are kept because they depend only on the depth.
        m_collectionElementDataStack.Clear();
        PushRootCollectionElementDataOntoStack();
    }

    /// <summary>
    /// Gets an IEnumerable of ReadOnlyMemory chars that when consumed encodes the provided
    /// integer to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    public IEnumerable<ReadOnlyMemory<char>> EncodeBigInteger(
        BigInteger value)
    {
        // Every chunk below points into the shared buffer, so the caller has to consume each chunk
        // before the enumeration moves on.
        var localBuffer = m_buffer;

        // The delimiter prefix is yielded first because the following chunks rewrite the buffer
        // from index 0.
        yield return localBuffer.AsMemory(0, EncodeCollectionDelimitersIfNecessary(localBuffer));

        foreach (var memory in EncodeRawVariableLengthString(
            value.ToString(CultureInfo.InvariantCulture).AsMemory()))
        {
            yield return memory;
        }

        // The "N" suffix marks the number as arbitrary precision in EDN.
        yield return "N".AsMemory();
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// boolean to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeBoolean(
        bool value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        if (value)
        {
            "true".AsSpan().CopyTo(buffer);
            return localBuffer.AsMemory(0, previousCharactersWritten + 4);
        }
        else
        {
            "false".AsSpan().CopyTo(buffer);
            return localBuffer.AsMemory(0, previousCharactersWritten + 5);
        }
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// character to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeCharacter(
        char value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);

        if (value == '\n') 
        {
            "\\newline".AsSpan().CopyTo(buffer);
            return localBuffer.AsMemory(0, previousCharactersWritten + 8);
        }
        else if (value == '\r') 
        {
            "\\return".AsSpan().CopyTo(buffer);
            return localBuffer.AsMemory(0, previousCharactersWritten + 7);
        }
        else if (value == ' ') 
        {
            "\\space".AsSpan().CopyTo(buffer);
            return localBuffer.AsMemory(0, previousCharactersWritten + 6);
        }
        else if (value == '\t') 
        {
            "\\tab".AsSpan().CopyTo(buffer);
            return localBuffer.AsMemory(0, previousCharactersWritten + 4);
        }
        else 
        {
            buffer[0] = '\\';
            
            if (value > 128)
            {
                buffer[1] = 'u';
                int codePoint = value;
                codePoint.ToString("X4", CultureInfo.InvariantCulture).AsSpan().CopyTo(buffer.Slice(2));

                return localBuffer.AsMemory(0, previousCharactersWritten + 6);
            }
            else
            {
                // The remaining characters are written literally after the backslash, e.g. 'a'
                // becomes \a.
                buffer[1] = value;
                return localBuffer.AsMemory(0, previousCharactersWritten + 2);
            }
        }
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// byte to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeByte(
        byte value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        var stringToWrite = value.ToString(CultureInfo.InvariantCulture);
        var charactersWritten = stringToWrite.Length;
        stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

        return localBuffer.AsMemory(0, charactersWritten + previousCharactersWritten);
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// sbyte to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeSByte(
        sbyte value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        var stringToWrite = value.ToString(CultureInfo.InvariantCulture);
        var charactersWritten = stringToWrite.Length;
        stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

        return localBuffer.AsMemory(0, charactersWritten + previousCharactersWritten);
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// short to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeInt16(
        short value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        var stringToWrite = value.ToString(CultureInfo.InvariantCulture);
        var charactersWritten = stringToWrite.Length;
        stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

        return localBuffer.AsMemory(0, charactersWritten + previousCharactersWritten);
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// ushort to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeUInt16(
        ushort value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        var stringToWrite = value.ToString(CultureInfo.InvariantCulture);
        var charactersWritten = stringToWrite.Length;
        stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

        return localBuffer.AsMemory(0, charactersWritten + previousCharactersWritten);
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// int to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeInt32(
        int value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        var stringToWrite = value.ToString(CultureInfo.InvariantCulture);
        var charactersWritten = stringToWrite.Length;
        stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

        return localBuffer.AsMemory(0, charactersWritten + previousCharactersWritten);
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// uint to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeUInt32(
        uint value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        var stringToWrite = value.ToString(CultureInfo.InvariantCulture);
        var charactersWritten = stringToWrite.Length;
        stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

        return localBuffer.AsMemory(0, charactersWritten + previousCharactersWritten);
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// long to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeInt64(
        long value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        var stringToWrite = value.ToString(CultureInfo.InvariantCulture);
        var charactersWritten = stringToWrite.Length;
        stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

        return localBuffer.AsMemory(0, charactersWritten + previousCharactersWritten);
    }

    /// <summary>
    /// Gets an IEnumerable of ReadOnlyMemory chars that when consumed encodes the provided
    /// ulong to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// The value is encoded as a <see cref="BigInteger"/>.
    /// </remarks>
    public IEnumerable<ReadOnlyMemory<char>> EncodeUInt64(
        ulong value)
    {
        // Unsigned 64 bit values can exceed long.MaxValue, so they go through the BigInteger path
        // and carry the "N" suffix.
        return EncodeBigInteger(value);
    }

    /// <summary>
    /// Gets an IEnumerable of ReadOnlyMemory chars that when consumed encodes the provided
    /// string to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    public IEnumerable<ReadOnlyMemory<char>> EncodeString(
        string value)
    {
        // A null string throws here, because the code calls AsMemory on the value directly.
        return EncodeString(value.AsMemory());
    }

    /// <summary>
    /// Gets an IEnumerable of ReadOnlyMemory chars that when consumed encodes the provided
    /// string to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    public IEnumerable<ReadOnlyMemory<char>> EncodeString(
        ReadOnlyMemory<char> value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        // The opening quote shares a chunk with the delimiters, and the escaped body then
        // overwrites the buffer from index 0.
        EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "\"");
        yield return localBuffer.AsMemory(0, previousCharactersWritten + 1);

        foreach (var memory in EncodeRawVariableLengthString(value))
        {
            yield return memory;
        }

        yield return "\"".AsMemory();
    }

    /// <summary>
    /// Gets a ReadOnlyMemory that contains the quoted and escaped value, when the value
    /// fits into the buffer as a single <see cref="ReadOnlyMemory{T}"/>.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory that is the encoded form of the provided string.
    /// </returns>
    /// <exception cref="ArgumentException"/>
    public ReadOnlyMemory<char> EncodeBufferableString(
        ReadOnlySpan<char> value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);

        var charBuffer = localBuffer.AsSpan(previousCharactersWritten);
        var originalValueLength = value.Length;
        // The check uses the unescaped length; escapes that overflow are caught after copying,
        // from the count of source characters processed.
        var charBufferSpace = charBuffer.Length - (2 + originalValueLength);

        if (charBufferSpace <= 0)
        {
            throw new ArgumentException("The provided value's length plus two delimiting characters is more than the buffer can hold.");
        }
        
        charBuffer[0] = '"';
        (var charactersWritten, var processedSourceCharactersCount) = CopyAndEscapeCharactersIfNecessary(
            value, originalValueLength, charBuffer.Slice(1), charBuffer.Length - 1);

        // When fewer source characters were consumed than given, escaping ran out of buffer space
        // before the end, and the string was cut short.
        if (originalValueLength != processedSourceCharactersCount)
        {
            throw new ArgumentException("The provided value's length after escaping special characters plus two delimiting characters is more than the buffer can hold.");
        }
        // The closing quote goes after the escaped body; the two characters the copy loop holds
        // back leave room for it.
        charBuffer[charactersWritten + 1] = '"';

        return localBuffer.AsMemory(0, previousCharactersWritten + 2 + charactersWritten);
    }

    /// <summary>
    /// Gets an IEnumerable of ReadOnlyMemory chars that when consumed encodes the provided
    /// Symbol to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    public IEnumerable<ReadOnlyMemory<char>> EncodeSymbol(
        Symbol value)
    {
        var localBuffer = m_buffer;
        // Symbols and keywords are written as their ToString text and go through the string
        // escaper, so a backslash or quote in the name is escaped.
        yield return localBuffer.AsMemory(0, EncodeCollectionDelimitersIfNecessary(localBuffer));

        foreach (var memory in EncodeRawVariableLengthString(
            value.ToString().AsMemory()))
        {
            yield return memory;
        }
    }

    /// <summary>
    /// Gets an IEnumerable of ReadOnlyMemory chars that when consumed encodes the provided
    /// Keyword to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    public IEnumerable<ReadOnlyMemory<char>> EncodeKeyword(
        Keyword value)
    {
        var localBuffer = m_buffer;
        yield return localBuffer.AsMemory(0, EncodeCollectionDelimitersIfNecessary(localBuffer));

        foreach (var memory in EncodeRawVariableLengthString(
            value.ToString().AsMemory()))
        {
            yield return memory;
        }
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// double to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeDouble(
        double value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);

        // EDN has no numeric literal for NaN or the infinities, so these use the ## symbolic
        // values.
        if (double.IsNaN(value))
        {
            var written = EncodeRawString(buffer, "##NaN");
            return localBuffer.AsMemory(0, previousCharactersWritten + written);
        }
        else if (double.IsPositiveInfinity(value))
        {
            var written = EncodeRawString(buffer, "##Inf");
            return localBuffer.AsMemory(0, previousCharactersWritten + written);
        }
        else if (double.IsNegativeInfinity(value))
        {
            var written = EncodeRawString(buffer, "##-Inf");
            return localBuffer.AsMemory(0, previousCharactersWritten + written);
        }
        else
        {
            // G17 round-trips every double; it can print an integral value such as 1 without a
            // point, so the check below adds one.
            var stringToWrite = value.ToString("G17", CultureInfo.InvariantCulture);
            var charactersWritten = stringToWrite.Length;
            stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

            return localBuffer.AsMemory(
                0,
                EnsureValueWillParseAsFloatingPoint(buffer, charactersWritten) + previousCharactersWritten);
        }
    }

    /// <summary>
    /// Gets a ReadOnlyMemory chars that when consumed encodes the provided
    /// float to EDN.
    /// </summary>
    /// <param name="value">
    /// The value that should be encoded.
    /// </param>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeSingle(
        float value)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var buffer = localBuffer.AsSpan(previousCharactersWritten);
        
        // The float is widened to double for these checks, which keeps NaN and the infinities.
        if (double.IsNaN(value))
        {
            var written = EncodeRawString(buffer, "##NaN");
            return localBuffer.AsMemory(0, previousCharactersWritten + written);
        }
        else if (double.IsPositiveInfinity(value))
        {
            var written = EncodeRawString(buffer, "##Inf");
            return localBuffer.AsMemory(0, previousCharactersWritten + written);
        }
        else if (double.IsNegativeInfinity(value))
        {
            var written = EncodeRawString(buffer, "##-Inf");
            return localBuffer.AsMemory(0, previousCharactersWritten + written);
        }
        else
        {
            // G9 round-trips every float value.
            var stringToWrite = value.ToString("G9", CultureInfo.InvariantCulture);
            var charactersWritten = stringToWrite.Length;
            stringToWrite.CopyTo(0, localBuffer, previousCharactersWritten, charactersWritten);

            return localBuffer.AsMemory(
                0,
                EnsureValueWillParseAsFloatingPoint(buffer, charactersWritten) + previousCharactersWritten);
        }
    }

    /// <summary>
    /// Encodes a null value and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeNull()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "nil");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the tag of a tagged element, which in EDN looks like a symbol.
    /// </summary>
    /// <param name="tag">
    /// The tag of the EDN tagged element.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    public IEnumerable<ReadOnlyMemory<char>> EncodeTaggedElementTag(Symbol tag)
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "#");

        yield return localBuffer.AsMemory(0, written + previousCharactersWritten);
        foreach (var memory in EncodeRawVariableLengthString(tag.ToString().AsMemory()))
        {
            yield return memory;
        }
        // The pushed entry is already marked as having a first element and a first token, so the
        // next value writes a single space after the tag and the entry is removed without being
        // pushed back.
        m_collectionElementDataStack.Push(((byte)2, (byte)1, true, true));
    }

    /// <summary>
    /// Encodes the beginning of a dictionary and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeDictionaryBegin()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        m_indentationDepth++;
        // Dictionaries use collection type 2, so after every second token, a key then its value,
        // the key value pair delimiter is written as well.
        m_collectionElementDataStack.Push((2, 0, false, false));
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "{");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the end of a dictionary and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeDictionaryEnd()
    {
        var localBuffer = m_buffer;
        // The end of a collection removes that collection's entry from the stack and reduces the
        // depth, so every Begin needs exactly one matching End.
        var previousCharactersWritten = EncodeEndOfCollectionIndentationsIfNecessary(localBuffer);
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "}");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the beginning of a list and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeListBegin()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        m_indentationDepth++;
        m_collectionElementDataStack.Push((1, 0, false, false));
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "[");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the end of a list and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeListEnd()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeEndOfCollectionIndentationsIfNecessary(localBuffer);
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "]");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the beginning of a linked list and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeLinkedListBegin()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        m_indentationDepth++;
        // Linked lists and sets share list type 1 with vectors, so they have the same delimiter
        // rules.
        m_collectionElementDataStack.Push((1, 0, false, false));
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "(");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the end of a linked list and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeLinkedListEnd()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeEndOfCollectionIndentationsIfNecessary(localBuffer);
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), ")");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the beginning of a set and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeSetBegin()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        m_indentationDepth++;
        m_collectionElementDataStack.Push((1, 0, false, false));
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "#{");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes the end of a set and returns a memory that makes up the encoded form.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    /// <remarks>
    /// Since this method returns a single <see cref="ReadOnlyMemory{T}"/>, there is no need
    /// to evaluate and return an IEnumerable.
    /// </remarks>
    public ReadOnlyMemory<char> EncodeSetEnd()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeEndOfCollectionIndentationsIfNecessary(localBuffer);
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "}");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Encodes a comment in EDN.
    /// </summary>
    /// <param name="comment">
    /// The text of the comment.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory chars that make up the encoded form of the provided value.
    /// </returns>
    public IEnumerable<ReadOnlyMemory<char>> EncodeComment(string comment)
    {
        // Comments skip the delimiter logic and the stack entirely, and always end with a carriage
        // return and line feed whatever the options say.
        yield return ";".AsMemory();
        foreach (var memory in EncodeRawVariableLengthString(comment.AsMemory()))
        {
            yield return memory;
        }
        yield return "\r\n".AsMemory();
    }

    /// <summary>
    /// Encodes a discard indicator in EDN which can be used to "comment out"
    /// the next element.
    /// </summary>
    /// <returns>
    /// A ReadOnlyMemory char that is the encoded form of the provided value.
    /// </returns>
    public ReadOnlyMemory<char> EncodeDiscard()
    {
        var localBuffer = m_buffer;
        var previousCharactersWritten = EncodeCollectionDelimitersIfNecessary(localBuffer);
        // As with a tag, this entry puts a space before the discarded element and is then removed,
        // so #_ applies only to the next value.
        m_collectionElementDataStack.Push((2, 1, true, true));
        var written = EncodeRawString(localBuffer.AsSpan(previousCharactersWritten), "#_");

        return localBuffer.AsMemory(0, written + previousCharactersWritten);
    }

    /// <summary>
    /// Ensures that the provided buffer is not encoding a value that might, incorrectly denote that it
    /// is intended to be read as an integer.
    /// </summary>
    private static int EnsureValueWillParseAsFloatingPoint(
        Span<char> charBuffer,
        int charsWritten)
    {
        if (CheckIfBufferWillParseAsFloatingPoint(charBuffer, charsWritten)) return charsWritten;

        // No '.' or 'E' was found, so ".0" is added, e.g. 3 becomes 3.0 so it is not read back as
        // an integer.
        charBuffer[charsWritten] = '.';
        charBuffer[charsWritten + 1] = '0';

        return charsWritten + 2;
    }

    /// <summary>
    /// Checks whether the provided buffer is encoding a floating point value instead of looking
    /// like an int.
    /// </summary>
    /// <returns>
    /// True if the provided buffer contains a '.' or 'E' character.
    /// </returns>
    private static bool CheckIfBufferWillParseAsFloatingPoint(
        Span<char> charBuffer,
        int length)
    {
        for (var i = 0; i < length; i++)
        {
            var currentChar = charBuffer[i];
            // Only an uppercase E is checked, which matches the exponent .NET prints for these
            // formats, e.g. 1E+20.
            if (currentChar == '.' || currentChar == 'E')
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Encodes the provided string and writes it to the provided buffer.
    /// </summary>
    /// <returns>
    /// The number of characters written to the provided buffer.
    /// </returns>
    private static int EncodeRawString(Span<char> buffer, string valueToWrite)
    {
        valueToWrite.AsSpan().CopyTo(buffer);
        return valueToWrite.Length;
    }

    /// <summary>
    /// Escapes the provided string character, if necessary.
    /// </summary>
    private static int EscapeStringCharacterIfNecessary(
        char character,
        Span<char> buffer)
    {
        switch (character)
        {
            case '\r':
                buffer[0] = '\\';
                buffer[1] = 'r';
                return 2;
            case '\t':
                buffer[0] = '\\';
                buffer[1] = 't';
                return 2;
            case '\n':
                buffer[0] = '\\';
                buffer[1] = 'n';
                return 2;
            case '\\':
                buffer[0] = '\\';
                buffer[1] = '\\';
                return 2;
            case '"':
                buffer[0] = '\\';
                buffer[1] = '"';
                return 2;
            default:
                buffer[0] = character;
                return 1;
        }
    }

    /// <summary>
    /// Creates a string that is a whitespace repetition of _indentation_ x _elementDepth_.
    /// </summary>
    private static unsafe string CreateWhitespaceString(string indentation, int elementDepth)
    {
        var indentationLength = indentation.Length;
        var stringToCopyByteSize = indentationLength * 2;
        // The result is indentation length times depth, e.g. two spaces at depth 3 gives 6
        // characters.
        var indentationString = new string('\0', indentationLength * (int)elementDepth);

        fixed (char* targetPointer = indentationString)
        {
            fixed (char* sourcePointer = indentation)
            {
                var i = 0;
                var targetIndex = 0;

                while (i < elementDepth)
                {
                    // MemoryCopy counts bytes, which is why the size is doubled: a char takes two
                    // bytes.
                    Buffer.MemoryCopy(sourcePointer, targetPointer + targetIndex, stringToCopyByteSize, stringToCopyByteSize);
                    i++;
                    targetIndex += indentationLength;
                }
            }
        }

        return indentationString;
    }

    /// <summary>
    /// Encodes an indentation and returns the number of characters written into the provided character buffer.
    /// </summary>
    /// <param name="buffer">
    /// The output buffer to write characters into.
    /// </param>
    /// <returns>
    /// The number of characters written into the provided character buffer.
    /// </returns>
    private int EncodeIndentationString(Span<char> buffer)
    {
        var singleIndentation = m_singleIndentation;
        if (singleIndentation.Length == 0) return 0;

        // Each depth's string is built once and cached in an immutable map that is replaced, not
        // mutated.
        if (!m_indentationStringsByDepth.TryGet((int)m_indentationDepth, out string? indentationString))
        {
            indentationString = CreateWhitespaceString(singleIndentation, m_indentationDepth);
            m_indentationStringsByDepth = m_indentationStringsByDepth.Associate(m_indentationDepth, indentationString);
        }
        return EncodeRawString(buffer, indentationString);
    }

    /// <summary>
    /// Writes the delimiter that should appear between each element in the current collection.
    /// </summary>
    private int EncodeCollectionElementDelimiter(Span<char> buffer)
    {
        return EncodeRawString(buffer, m_collectionElementDelimiter);
    }

    /// <summary>
    /// Writes the delimiter that should appear after the beginning and before the end of a collection.
    /// </summary>
    private int EncodeCollectionDelimiter(Span<char> buffer)
    {
        return EncodeRawString(buffer, m_collectionDelimiter);
    }

    /// <summary>
    /// Writes the delimiter that should appear between each key value pair of a dictionary.
    /// </summary>
    private int EncodeKeyValuePairDelimiter(Span<char> buffer)
    {
        return EncodeRawString(buffer, m_keyValuePairDelimiter);
    }

    /// <summary>
    /// Checks if the previously encoded element, if any, indicates that
    /// a delimiter should be written; if so writes the delimiter(s)
    /// into the buffer and returns the number of characters written.
    /// </summary>
    private int EncodeCollectionDelimitersIfNecessary(Span<char> buffer)
    {
        // This method is both fairly simple in theory, but also pretty hot, so some opportunities
        // have been taken to minimize the number of conditional branches used.
        var charactersWritten = 0;
        (var collectionType, var indentationDepthMod, var firstElementWritten, var isFirstTokenOfElement) 
            = m_collectionElementDataStack.Pop();

        // A previous element has been completed, so the delimiters between elements are written.
        if (firstElementWritten && collectionType == indentationDepthMod)
        {
            if (collectionType == 2)
            {
                charactersWritten = EncodeKeyValuePairDelimiter(buffer);
            }
            charactersWritten += EncodeCollectionElementDelimiter(buffer.Slice(charactersWritten));
            indentationDepthMod = 0;
        }
        else if (!firstElementWritten && indentationDepthMod == 0)
        {
            charactersWritten = EncodeCollectionDelimiter(buffer);
        }

        // At the start of an element the indentation is written; between a key and its value a space
        if (indentationDepthMod == 0)
        {
            charactersWritten += EncodeIndentationString(buffer.Slice(charactersWritten));
        }
        else if (indentationDepthMod == 1)
        {
            charactersWritten += EncodeRawString(buffer.Slice(charactersWritten), " ");
        }

        // Tag and discard entries are only popped; every other entry is pushed back with its
        // counter raised, so the stack keeps one entry per open collection.
        if (!isFirstTokenOfElement)
        {
            m_collectionElementDataStack.Push((
                collectionType,
                (byte)(indentationDepthMod + 1),
                true,
                false));
        }
        return charactersWritten;
    }

    /// <summary>
    /// Checks if the previously encoded collection element, if any, indicates that a new line
    /// should be written before the end of the collection and writes the new line if necessary and returns the number of
    /// characters written.
    /// </summary>
    private int EncodeEndOfCollectionIndentationsIfNecessary(Span<char> buffer)
    {
        // This method is both fairly simple in theory, but also pretty hot, so some opportunities
        // have been taken to minimize the number of conditional branches used.
        var firstElementWritten = m_collectionElementDataStack.Pop().FirstElementWritten;
        
        if (firstElementWritten) // The next element is the delimiter; we just need to write the indentation depth down.
        {
            // Before the closing bracket the collection delimiter is written, then the indentation
            // of the enclosing depth, so the closing bracket lines up with the line that opened
            // it.
            var charactersWritten = EncodeCollectionDelimiter(buffer);
            m_indentationDepth--;
            return charactersWritten + EncodeIndentationString(buffer.Slice(charactersWritten));
        }
        else // There are no elements that were encoded, so no newline, just the indentation depth down.
        {
            m_indentationDepth--;
            return 0;
        }
    }

    /// <summary>
    /// Gets an IEnumerable of ReadOnlyMemory that together make up the tokens that encode the
    /// provided variable length string into EDN, escaping characters where necessary.
    /// </summary>
    /// <param name="value">
    /// The string that should be encoded.
    /// </param>
    /// <returns>
    /// An IEnumerable of ReadOnlyMemory that together make up the tokens that encode the
    /// provided variable length string into EDN.
    /// </returns>
    private IEnumerable<ReadOnlyMemory<char>> EncodeRawVariableLengthString(ReadOnlyMemory<char> value)
    {
        var buffer = m_buffer;
        var bufferSize = buffer.Length;
        int valueLength;

        // Each pass fills the buffer from index 0, so the caller has to consume each chunk before
        // asking for the next; an empty value yields nothing.
        while ((valueLength = value.Length) > 0)
        {
            (var charactersWritten, var processedCharactersCount) = CopyAndEscapeCharactersIfNecessary(value.Span, valueLength, buffer.AsSpan(), bufferSize);
            value = value.Slice(processedCharactersCount);
            yield return buffer.AsMemory(0, charactersWritten);
        }
    }

    /// <summary>
    /// Copies a provided value to an output buffer one character at a time, escaping characters where
    /// needed.
    /// </summary>
    /// <returns>
    /// The number of characters written and how many of the provided values characters were read
    /// to create the returned one.
    /// </returns>
    private static (int, int) CopyAndEscapeCharactersIfNecessary(
        ReadOnlySpan<char> value,
        int valueLength,
        Span<char> buffer,
        int bufferLength)
    {
        var i = 0;
        var charactersWritten = 0;
        // Two positions are held back so that a two character escape started on the last allowed
        // slot still fits.
        bufferLength -= 2;
        while ((i < valueLength) && charactersWritten < bufferLength)
        {
            charactersWritten += EscapeStringCharacterIfNecessary(value[i], buffer.Slice(charactersWritten));
            i++;
        }
        return (charactersWritten, i);
    }

    /// <summary>
    /// Ensures the data necessary to write a root list is on the stack to be consumed.
    /// </summary>
    private void PushRootCollectionElementDataOntoStack()
    {
        // The root is a list entry that already has a first element, so at the top level, values
        // after the first are separated by the element delimiter.
        m_collectionElementDataStack.Push((1, 0, true, false));
    }
}
