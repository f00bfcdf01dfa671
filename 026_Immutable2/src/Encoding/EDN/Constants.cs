/*
 * Shared EDN settings: a UTF-8 encoding that writes no byte-order mark, and an RFC 3339 timestamp
 * pattern with seven fractional digits.
 */
using System.Text;

namespace Immutable2.Encoding.EDN {
	public sealed class Constants {
		public static readonly UTF8Encoding UTF8Encoding = new UTF8Encoding(false);

		public const string Rfc3339DateTimeFormatString = "yyyy-MM-ddTHH:mm:ss.fffffffK";
	}
}
