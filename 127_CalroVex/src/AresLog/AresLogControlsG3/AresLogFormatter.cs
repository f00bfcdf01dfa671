/*
 * Converts Tart values between boxed typed objects and display text, guided by the TartCast the
 * caller passes in. FormatTartObj renders one value, or one element of an array, in decimal or,
 * when UseHex is set, in hex, and turns any failure into a short text instead of throwing.
 * FormatUtf8Obj decodes a zero-terminated UTF-8 byte array. TartObjFromString goes the other way,
 * parsing text into a boxed value of the requested type, or null when it cannot.
 */
using System;
using System.Globalization;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.AresLog.AresLogControlsG3
{
    // ----------------------------------------------------------------------
    /// <summary> Calculate strings to display </summary>
    public class AresLogFormatter
    {
        public AresLogFormatter() { }

        /// <summary> Use HEX instead of decimal when TartObj </summary>
        public bool UseHex { get; set; }

        /// <summary> UTF8 Arrays are used for Model, Manufacturer </summary>
        public bool Utf8Arrays { get; set; }

        /// <summary> "pretty" string rep of any Tart object type </summary>
        public string FormatTartObj(TartCast tc, object obj, int ind)
        {
            // Structures are not formatted, and this returns before obj is touched, so a null obj
            // is fine here.
            if (tc == TartCast.STRUCT)
                return "(struct)";

            try
            {
                // An array is reduced to its element at ind, which is formatted with the same tc;
                // the recursive call passes index 0, which matters only if that element is itself
                // an array. For example an int[] {5, 255} with ind 1 and UseHex gives "0xFF"; an
                // ind outside the array lands in the general catch below.
                if (obj is Array)
                {
                    Array array = obj as Array;
                    object s = array.GetValue(ind);
                    return FormatTartObj(tc, s, 0);
                }
                else
                    switch (tc)
                    {
                        case TartCast.INT8: //-- sbyte
                            sbyte ch = (sbyte)obj;
                            // The character shown beside the hex keeps only the low 7 bits, so a
                            // negative value still maps to ASCII: -63 prints as 0xC1 with 'A',
                            // since 0xC1 & 0x7F is 0x41.
                            char chr = (char)((sbyte)(ch & 0x7f));

                            return (UseHex)
                                ? String.Format("0x{0} '{1}'", ch.ToString("X"), chr.ToString())
                                : ch.ToString();
                        // Each unboxing cast needs obj boxed as exactly this type; a boxed int
                        // passed with INT16 throws InvalidCastException and shows as "CastEx".
                        case TartCast.INT16: //-- short
                            short sh = (short)obj;
                            return (UseHex)
                                ? String.Format("0x{0}", sh.ToString("X"))
                                : sh.ToString();
                        case TartCast.INT32: //-- int
                            int i = (int)obj;
                            return (UseHex)
                                ? String.Format("0x{0}", i.ToString("X"))
                                : i.ToString();
                        case TartCast.INT64: //-- long
                            long l = (long)obj;
                            return (UseHex)
                                ? String.Format("0x{0}", l.ToString("X"))
                                : l.ToString();

                        case TartCast.UINT8: //-- byte
                            byte ub = (byte)obj;
                            return (UseHex)
                                ? String.Format("0x{0}", ub.ToString("X"))
                                : ub.ToString();
                        case TartCast.UINT16: //-- ushort
                        case TartCast.UINT32: //-- uint
                            // UInt16 shares this case; a boxed ushort is unboxed as ushort and then
                            // widened to uint.
                            uint ui = (tc == TartCast.UINT16) ? (ushort)obj : (uint)obj;
                            return (UseHex)
                                ? String.Format("0x{0}", ui.ToString("X"))
                                : ui.ToString();
                        case TartCast.UINT64: //-- ulong
                            ulong l2 = (ulong)obj;
                            return (UseHex)
                                ? String.Format("0x{0}", l2.ToString("X"))
                                : l2.ToString();

                        case TartCast.NONE:
                            return "--undefined--";

                        // Strings, floats, doubles and any other type use the object's own
                        // ToString, so number formatting follows the current culture.
                        default: //string float double other?
                            return obj.ToString();
                    }
            }
            catch (InvalidCastException)
            {
                return "CastEx";
            }
            catch (Exception ex)
            {
                // Any other failure, such as a null obj in an integer case or an index outside the
                // array, returns its message as the text, so the method never throws.
                return ex.Message;
            }
        }
        /// <summary> Convert UTF8 arrays to string </summary>
        public string FormatUtf8Obj(TartCast tc, object obj)
        {
            if (obj is Array)
            {
                byte[] bytes = obj as byte[];

                // Text ends at the first zero byte, or at the array's end when there is none; the
                // bytes of "AB", then a zero, then "C" decode to "AB".
                int slength = Array.FindIndex(bytes, w => (w == 0));
                if (slength < 0)
                    slength = bytes.Length;
                string result = System.Text.Encoding.UTF8.GetString(bytes, 0, slength);

                // An empty array, or one that starts with a zero byte, shows as "--empty--".
                if (result == null || result.Length == 0)
                    return "--empty--";

                return result;
            }
            return "--undefined--";
        }
        /// <summary> Convert string to correct TartObj type </summary>
        public object TartObjFromString(TartCast tc, string s)
        {
            // Stays null when the text is empty or does not parse, and for types with no case
            // below, such as INT64 or UINT64.
            object result = null;
            // The hex prefix is matched case-sensitively, so "0X1F" is not treated as hex and its
            // decimal parse then fails.
            bool isHex = s.StartsWith("0x");
            if (s.Length > 0)
            {
                try
                {
                    switch (tc)
                    {
                        case TartCast.DOUBLE:
                            // Floating-point parsing uses the current culture, so the decimal
                            // separator depends on the machine's settings.
                            if (Double.TryParse(s, out double dbl))
                                result = dbl;
                            break;
                        case TartCast.FLOAT:
                            if (Single.TryParse(s, out float flt))
                                result = flt;
                            break;

                        case TartCast.INT32:
                            // Digits after "0x" parse as a raw bit pattern: "0x1F" gives 31 and
                            // "0xFFFFFFFF" gives -1. If the hex parse fails, the decimal parse
                            // still sees the "0x" and fails too, leaving null.
                            if (isHex && Int32.TryParse(s.Substring(2),
                                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int intHex))
                                result = intHex;
                            else if (Int32.TryParse(s, out int i))
                                result = i;
                            break;
                        case TartCast.UINT32:
                            if (isHex && UInt32.TryParse(s.Substring(2),
                                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint uintHex))
                                result = uintHex;
                            else if (UInt32.TryParse(s, out uint ui))
                                result = ui;
                            break;

                        case TartCast.INT16:
                            if (isHex && Int16.TryParse(s.Substring(2),
                                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out short shortHex))
                                result = shortHex;
                            else if (Int16.TryParse(s, out short sh))
                                result = sh;
                            break;
                        case TartCast.UINT16:
                            if (isHex && UInt16.TryParse(s.Substring(2),
                                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort ushortHex))
                                result = ushortHex;
                            else if (UInt16.TryParse(s, out ushort ush))
                                result = ush;
                            break;

                        // Strings pass through unchanged, but an empty string still returns null
                        // because of the length check above.
                        case TartCast.STRING:
                            result = s;
                            break;

                        case TartCast.UINT8:
                            if (isHex && Byte.TryParse(s.Substring(2),
                                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out byte ByteHex))
                                result = ByteHex;
                            else if (Byte.TryParse(s, out byte b))
                                result = b;
                            break;
                        // Only INT8 falls back to returning the input text when neither parse
                        // succeeds, so for this type the caller can get a string instead of null.
                        case TartCast.INT8:
                            if (isHex && SByte.TryParse(s.Substring(2),
                                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out sbyte SbyteHex))
                                result = SbyteHex;
                            else if (SByte.TryParse(s, out sbyte sb))
                                result = sb;
                            else
                                result = s;
                            break;
                    }
                }
                catch (ArgumentException)
                { }
            }
            return result;
        }
    }
}
