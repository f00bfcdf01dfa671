/*
 * Interns four image fill keywords, Once, OnceCenter, Tile and Stretch, from the shared Namespace
 * and a name equal to each field. They are static readonly values set at type initialization.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class ImageFillStyle
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.ImageFillStyle";
        public static readonly Keyword Once = Keyword.Intern(Namespace, "Once");
        public static readonly Keyword OnceCenter = Keyword.Intern(Namespace, "OnceCenter");
        public static readonly Keyword Tile = Keyword.Intern(Namespace, "Tile");
        public static readonly Keyword Stretch = Keyword.Intern(Namespace, "Stretch");
    }
}
