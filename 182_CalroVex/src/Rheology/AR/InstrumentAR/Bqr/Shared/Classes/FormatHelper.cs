/*
 * Helpers that render bytes, byte lists and integers as uppercase hex text for messages. Each
 * multi-byte value is split into bytes from the most significant end, and each byte into two
 * nibbles mapped to one character each, so the width is fixed by type. The list form can shorten
 * long input to a head and tail around an ellipsis, and DualValues pairs a decimal value with its
 * hex form.
 */
using Immutable2;
using System;
using System.Text;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public static class FormatHelper
    {
        /// <summary>
        /// A fixed culture makes the grouped count read the same on every machine, e.g. 1234 as
        /// 1,234.
        /// </summary>
        private static readonly System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-US");

        public static string ToHex(this IImmutableList<byte> bytes, int maxValuesToDisplay = 100)
        {
            // A null list, an empty list and a limit of zero all return the same empty text.
            if (bytes == null || bytes.Count == 0 || maxValuesToDisplay == 0)
            {
                return "Count: 0, Bytes: [ ]";
            }

            // A negative limit means no limit, so the full list is shown.
            maxValuesToDisplay = maxValuesToDisplay < 0 ? int.MaxValue : maxValuesToDisplay;

            var builder = new StringBuilder();
            builder.Append(((FormattableString)$"Count: {bytes.Count:#,###}, Bytes: [ ").ToString(cultureInfo));
            if (bytes.Count > maxValuesToDisplay)
            {
                var remainingBytes = bytes.Count - maxValuesToDisplay;

                // The head gets the larger half: with a limit of 5 and 10 bytes, indices 0 to 2
                // come first; with a limit of 4, indices 0 and 1.
                var iterations = (maxValuesToDisplay / 2) + (maxValuesToDisplay & 1);

                //Use the first iterations to display hex values up to the middle.
                var i = 0;
                for (; i < iterations; i++)
                {
                    var hexConverted = string.Format("{0}{1}", ((i > 0) ? ", " : ""), ToHex(bytes[i]));
                    builder.Append(hexConverted);
                }

                //Notify with ellipsis. No extra comma needed.
                builder.Append(", ...");

                // Skips the hidden middle so the tail fills the rest of the limit: with 10 bytes
                // and a limit of 5, i jumps from 3 to 8, printing indices 8 and 9.
                i += remainingBytes;
                for (; i < bytes.Count; i++)
                {
                    var hexConverted = string.Format(", {0}", ToHex(bytes[i]));
                    builder.Append(hexConverted);
                }
            }
            else
            {
                for (var i = 0; i < bytes.Count; i++)
                {
                    var hexConverted = string.Format("{0}{1}", ((i > 0) ? ", " : ""), ToHex(bytes[i]));
                    builder.Append(hexConverted);
                }
            }

            builder.Append(" ]");

            return builder.ToString();
        }

        /// <summary>
        /// Prints all eight bytes after one leading 0x, giving 18 characters; the &amp; 0xFF mask
        /// drops sign-extended bits, so -1 gives sixteen F digits.
        /// </summary>
        public static string ToHex(this long value)
        {
            return string.Format("0x{0}{1}{2}{3}{4}{5}{6}{7}",
                                ToHex((byte)((value >> 56) & 0xFF), ""),
                                ToHex((byte)((value >> 48) & 0xFF), ""),
                                ToHex((byte)((value >> 40) & 0xFF), ""),
                                ToHex((byte)((value >> 32) & 0xFF), ""),
                                ToHex((byte)((value >> 24) & 0xFF), ""),
                                ToHex((byte)((value >> 16) & 0xFF), ""),
                                ToHex((byte)((value >> 8) & 0xFF), ""),
                                ToHex((byte)((value) & 0xFF), ""));
        }

        public static string ToHex(this int value)
        {
            return string.Format("0x{0}{1}{2}{3}",
                                ToHex((byte)((value >> 24) & 0xFF), ""),
                                ToHex((byte)((value >> 16) & 0xFF), ""),
                                ToHex((byte)((value >> 8) & 0xFF), ""),
                                ToHex((byte)((value) & 0xFF), ""));
        }

        public static string ToHex(this short value)
        {
            return string.Format("0x{0}{1}", ToHex((byte)((value >> 8) & 0xFF), ""), ToHex((byte)((value) & 0xFF), ""));
        }

        public static string ToHex(this byte value)
        {
            return ToHex(value, "0x");
        }

        /// <summary>
        /// Always two digits, high nibble first: 10 with an empty prefix gives 0A.
        /// </summary>
        public static string ToHex(this byte value, string prefix)
        {
            return string.Format("{0}{1}{2}", prefix, NibbleToHex((value >> 4) & 0x0F), NibbleToHex(value & 0x0F));
        }

        /// <summary>
        /// Only the low four bits count, so 0x1B gives B; values 0 to 9 print as their single
        /// decimal digit.
        /// </summary>
        public static string NibbleToHex(int nibble)
        {
            switch (nibble & 0x0F)
            {
                case 0xF: return "F";
                case 0xE: return "E";
                case 0xD: return "D";
                case 0xC: return "C";
                case 0xB: return "B";
                case 0xA: return "A";
                default: return $"{(nibble & 0x0F)}";
            }
        }

        /// <summary>
        /// Decimal value followed by its hex form, e.g. 255 gives 255 (0xFF).
        /// </summary>
        public static string DualValues(byte value)
        {
            return string.Format("{0} ({1})", value, ToHex(value));
        }

        public static string DualValues(short value)
        {
            return string.Format("{0} ({1})", value, ToHex(value));
        }

        public static string DualValues(int value)
        {
            return string.Format("{0} ({1})", value, ToHex(value));
        }

        public static string DualValues(long value)
        {
            return string.Format("{0} ({1})", value, ToHex(value));
        }
    }
}
