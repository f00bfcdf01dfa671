using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// Keyword set for font styles. Each value is interned under the Namespace string, so changing
    /// that string yields different keywords.
    /// </summary>
    public static class FontStyle
    {
        /// <summary>
        /// The doubled "CalroVex." prefix is part of the interned identity; keep it as written so
        /// existing keywords still match.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.FontStyle";
        public static readonly Keyword Regular = Keyword.Intern(Namespace, "Regular");
        public static readonly Keyword Bold = Keyword.Intern(Namespace, "Bold");
        public static readonly Keyword Italic = Keyword.Intern(Namespace, "Italic");
        public static readonly Keyword Underline = Keyword.Intern(Namespace, "Underline");
        public static readonly Keyword Strikeout = Keyword.Intern(Namespace, "Strikeout");
    }
}
