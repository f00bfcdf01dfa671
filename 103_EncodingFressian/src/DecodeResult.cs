/*
 * Enumerates, in one byte, every outcome a decode call can report, from success through stream,
 * footer, cache, character encoding, depth and count failures.
 */
using System.Text;

namespace Fressian
{
	public enum DecodeResult : byte
	{
		/// <summary>
		/// Zero is success, so a default DecodeResult reads as Succeeded.
		/// </summary>
		Succeeded = 0,
		EndOfDataFound = 1,
		WrongTokenType = 2,
		IncorrectFooterMagicValue = 3,
		IncorrectFooterLength = 4,
		IncorrectFooterChecksum = 5,
		ExceededMaximumBufferLength = 6,
		InvalidCharacterEncoding = 7,
		InvalidObjectCacheIndex = 8,
		InvalidStructTypeCacheIndex = 9,

		// for IFressianDecoder<>
		ExceededMaximumElementDepth = 10,
		InvalidDictionaryElementCount = 11,
		UnexpectedEndOfDataFound = 12,

		CustomElementDecoderSpecificError = 13,

		// for FressianDecoder<> element limits, tagged elements and the CLR round trip
		ExceededMaximumElementCount = 14,
		InvalidData = 15,
		TypeNotFound = 16,
		UnexpectedType = 17,
	}
}
