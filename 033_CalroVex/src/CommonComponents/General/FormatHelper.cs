/*
 * Builds hexadecimal and decimal text for bytes and integers. The multi-byte ToHex overloads split
 * a value into bytes from the most significant down, format each byte with an empty prefix through
 * NibbleToHex, and add one "0x". The list overload adds a count header and shortens long lists
 * around "...". DualValues joins the decimal form with the hex form.
 */
using System;
using System.Globalization;
using Immutable2;

namespace CalroVex.CommonComponents.General
{
    public sealed class FormatHelper
    {
        /// <summary>
        /// Used only for the count header, so its digit grouping is always en-US.
        /// </summary>
        private static readonly CultureInfo cultureInfo = CultureInfo.GetCultureInfo("en-US");

        public static string ToHex(IImmutableList<byte> bytes, int maxValuesToDisplay = 100)
        {
            // A null or empty list and a zero limit all give the same empty text.
            if (bytes == null || bytes.Count == 0 || maxValuesToDisplay == 0)
            {
                return "Count: 0, Bytes: [ ]";
            }

            // A negative limit means no limit.
            int maximumValuesToDisplay = (maxValuesToDisplay < 0) ? int.MaxValue : maxValuesToDisplay;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(((FormattableString)$"Count: {bytes.Count:#,###}, Bytes: [ ").ToString(cultureInfo));

            if (bytes.Count > maximumValuesToDisplay)
            {
                // at this point we don't really want to show all the bytes - our requirements
                // say that we want to show only the first maximum/2 and last maximum/2 bytes
                int wontShow = bytes.Count - maximumValuesToDisplay;
                // The head gets the larger half when the limit is odd. With 10 bytes and a limit
                // of 5: wontShow is 5 and lastMaximum is 3, so indices 0 to 2 are shown, then
                // "...", then indices 8 and 9.
                int lastMaximum = maximumValuesToDisplay / 2 + (maximumValuesToDisplay & 1);
                int index = 0;
                for (; index < lastMaximum; index++)
                {
                    string str = $"{((index > 0) ? ", " : "")}{ToHex(bytes[index])}";
                    sb.Append(str);
                }
                sb.Append(", ...");
                // Skips the hidden middle. After the first loop, index equals lastMaximum, and
                // adding wontShow lands it on the first byte of the tail.
                index += wontShow;
                for (; index < bytes.Count; index++)
                {
                    string str = $", {ToHex(bytes[index])}";
                    sb.Append(str);
                }
            }
            else
            {
                for (int index = 0; index < bytes.Count; index++)
                {
                    string str = $"{((index > 0) ? ", " : "")}{ToHex(bytes[index])}";
                    sb.Append(str);
                }
            }
            sb.Append(" ]");
            return sb.ToString();
        }

        public static string ToHex(long value)
        {
            // Every byte is padded to two digits, so the result always has 16 hex digits. For
            // example, 258 gives "0x0000000000000102".
            return string.Format("0x{0}{1}{2}{3}{4}{5}{6}{7}", ToHex((byte)((value >> 56) & 0xFF), ""), ToHex((byte)((value >> 48) & 0xFF), ""), ToHex((byte)((value >> 40) & 0xFF), ""), ToHex((byte)((value >> 32) & 0xFF), ""), ToHex((byte)((value >> 24) & 0xFF), ""), ToHex((byte)((value >> 16) & 0xFF), ""), ToHex((byte)((value >> 8) & 0xFF), ""), ToHex((byte)(value & 0xFF), ""));
        }

        public static string ToHex(int value)
        {
            return string.Format("0x{0}{1}{2}{3}", ToHex((byte)((value >> 24) & 0xFF), ""), ToHex((byte)((value >> 16) & 0xFF), ""), ToHex((byte)((value >> 8) & 0xFF), ""), ToHex((byte)(value & 0xFF), ""));
        }

        public static string ToHex(short value)
        {
            // value >> 8 works on the int-promoted short and keeps the sign, but & 0xFF keeps only
            // the low byte, so -1 gives "0xFFFF".
            return string.Format("0x{0}{1}", ToHex((byte)((value >> 8) & 0xFF), ""), ToHex((byte)(value & 0xFF), ""));
        }

        public static string ToHex(byte value)
        {
            return ToHex(value, "0x");
        }

        public static string ToHex(byte value, string prefix)
        {
            // Always two digits, high nibble first. For example, 10 gives prefix + "0A".
            return string.Format("{0}{1}{2}", prefix, NibbleToHex((value >> 4) & 0xF), NibbleToHex(value & 0xF));
        }

        public static string NibbleToHex(int nibble)
        {
            // Only the low four bits are used, so any int maps to exactly one hex digit. Values 0
            // to 9 fall to the default branch as decimal digits.
            switch (nibble & 0xF)
            {
                case 0xF: return "F";
                case 0xE: return "E";
                case 0xD: return "D";
                case 0xC: return "C";
                case 0xB: return "B";
                case 0xA: return "A";
                default: return string.Format("{0}", nibble & 0xF);
            }
        }

        /// <summary>
        /// For example, 10 gives "10 (0x0A)". The other overloads follow the same pattern at their
        /// own width.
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
