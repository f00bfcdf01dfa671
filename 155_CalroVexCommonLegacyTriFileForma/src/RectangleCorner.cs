/*
 * Defines four corner values as Keyword fields, each interned from the shared Namespace string and
 * a name spelled exactly like its field.
 */
namespace CalroVex.Common.LegacyTriFileFormat
{
    using Immutable2;

    /// <summary>
    /// Corner of rectangular sample cross section
    /// </summary>
    public static class RectangleCorner
    {
        /// <summary>
        /// Being const, this text is copied into compiled callers, so changing it requires those
        /// callers to be rebuilt.
        /// </summary>
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.RectangleCorner";

        public static readonly Keyword TopLeft = Keyword.Intern(Namespace, "TopLeft");
        public static readonly Keyword TopRight = Keyword.Intern(Namespace, "TopRight");
        public static readonly Keyword BottomLeft = Keyword.Intern(Namespace, "BottomLeft");
        public static readonly Keyword BottomRight = Keyword.Intern(Namespace, "BottomRight");
    }
}
