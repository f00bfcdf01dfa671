/*
 * Interns four graph text position keywords, Left, LeftFullWidth, Center and Right, under one
 * Namespace string. Each field is set once, when the class is first initialized.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class GraphTextPosition
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.GraphTextPosition";
        public static readonly Keyword Left = Keyword.Intern(Namespace, "Left");
        public static readonly Keyword LeftFullWidth = Keyword.Intern(Namespace, "LeftFullWidth");
        public static readonly Keyword Center = Keyword.Intern(Namespace, "Center");
        public static readonly Keyword Right = Keyword.Intern(Namespace, "Right");
    }
}
