/*
 * Names six stored image formats as Keyword values interned from the shared Namespace and strings
 * equal to the field names.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Stored image formats.
    /// </summary>
    public static class StoredImageFormat
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.StoredImageFormat";

        public static readonly Keyword Bmp = Keyword.Intern(Namespace, "Bmp");
        /// <summary>
        /// The interned text keeps the mixed-case spelling JPeg, so code that matches by name must
        /// use this exact spelling.
        /// </summary>
        public static readonly Keyword JPeg = Keyword.Intern(Namespace, "JPeg");
        public static readonly Keyword Png = Keyword.Intern(Namespace, "Png");
        public static readonly Keyword Gif = Keyword.Intern(Namespace, "Gif");
        public static readonly Keyword Tiff = Keyword.Intern(Namespace, "Tiff");
        public static readonly Keyword Wmf = Keyword.Intern(Namespace, "Wmf");
    }
}
