using System.Text;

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

        private static bool NeedsReset(string text)
        {
            return !string.IsNullOrEmpty(text) && text.IndexOf('\\') >= 0 && !text.EndsWith(RichTextReset);
        }
    }
}
