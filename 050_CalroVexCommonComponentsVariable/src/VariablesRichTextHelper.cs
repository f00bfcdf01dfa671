using System.Drawing;
using System.Globalization;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Rich-text helpers for variable names and units. Names and units may carry rich-text codes
    /// (a font change such as \f1, a raised or lowered run such as \u 2\r); text put after them
    /// must start again in font 0 at the normal character position.
    /// </summary>
    public static class VariablesRichTextHelper
    {
        /// <summary>
        /// The rich-text reset: back to font 0 and the normal character position.
        /// </summary>
        private const string RichTextReset = @"\f0\r";

        /// <summary>
        /// Returns the text with the reset appended when it holds rich-text codes and does not
        /// already end with the reset; plain text is returned unchanged.
        /// </summary>
        public static string FixFontAndCharacterPosition(string text)
        {
            if (NeedsReset(text))
            {
                return text + RichTextReset;
            }
            return text;
        }

        /// <summary>
        /// Appends the reset to the builder when the text just appended to it needs one.
        /// </summary>
        public static void FixFontAndCharacterPosition(string text, StringBuilder builder)
        {
            if (NeedsReset(text))
            {
                builder.Append(RichTextReset);
            }
        }

        /// <summary>
        /// Converts variable text to rich text for the given font. The variable-text codes are
        /// \u (raise the following run), \d (lower it), \r (back to the normal position and
        /// size) and \fN (font N: 0 the given font, 1 the symbol font, 2 the TRIOS symbol font),
        /// each optionally followed by one delimiting space. The font numbers are mapped to the
        /// font table of VariablesFontHelper.GetVariableFontTable; other text is kept as it is.
        /// </summary>
        public static string ExpandVariableTextToRichText(string text, Font font)
        {
            return ExpandVariableTextToRichText(text, new FontSettings(font));
        }

        /// <summary>
        /// Converts variable text to rich text for the given font settings (see the Font overload).
        /// </summary>
        public static string ExpandVariableTextToRichText(string text, FontSettings font)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('\\') < 0)
            {
                return text ?? string.Empty;
            }

            int[] fontIndices = null;
            StringBuilder richText = new StringBuilder(text.Length * 2);
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c != '\\' || i + 1 >= text.Length || !char.IsLetter(text[i + 1]))
                {
                    richText.Append(c);
                    i++;
                    continue;
                }

                // Read the code word, its optional number and one delimiting space.
                int start = i + 1;
                int end = start;
                while (end < text.Length && char.IsLetter(text[end]))
                {
                    end++;
                }
                string word = text.Substring(start, end - start);
                int numberStart = end;
                while (end < text.Length && char.IsDigit(text[end]))
                {
                    end++;
                }
                string number = text.Substring(numberStart, end - numberStart);
                if (end < text.Length && text[end] == ' ')
                {
                    end++;
                }

                if (word == "u" && number.Length == 0)
                {
                    richText.Append(@"\up");
                    richText.Append((2 * RichTextHandler.GetSuperscriptRise(font.Size)).ToString(CultureInfo.InvariantCulture));
                    richText.Append(RichTextHandler.GetFontSizeString(RichTextHandler.GetSuperscriptFontSize(font.Size)));
                    richText.Append(' ');
                }
                else if (word == "d" && number.Length == 0)
                {
                    richText.Append(@"\dn");
                    richText.Append((2 * RichTextHandler.GetSubscriptRise(font.Size)).ToString(CultureInfo.InvariantCulture));
                    richText.Append(RichTextHandler.GetFontSizeString(RichTextHandler.GetSubscriptFontSize(font.Size)));
                    richText.Append(' ');
                }
                else if (word == "r" && number.Length == 0)
                {
                    RichTextHandler.RevertSubOrSuperScript(font, richText);
                }
                else if (word == "f" && number.Length > 0)
                {
                    int fontNumber = int.Parse(number, CultureInfo.InvariantCulture);
                    int fontIndex = 0;
                    if (fontNumber == 1 || fontNumber == 2)
                    {
                        // A symbol font that is not installed falls back to the given font.
                        fontIndices = fontIndices ?? VariablesFontHelper.GetVariableFontIndices();
                        fontIndex = fontIndices[fontNumber];
                    }
                    RichTextHandler.AppendFontSelect(fontIndex, richText);
                    richText.Append(' ');
                }
                else
                {
                    // Not a variable-text code: keep it as written.
                    richText.Append(text, i, end - i);
                }
                i = end;
            }
            return richText.ToString();
        }

        private static bool NeedsReset(string text)
        {
            return !string.IsNullOrEmpty(text) && text.IndexOf('\\') >= 0 && !text.EndsWith(RichTextReset);
        }
    }
}
