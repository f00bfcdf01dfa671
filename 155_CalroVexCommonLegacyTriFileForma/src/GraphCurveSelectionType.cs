/*
 * Interns five selection keywords under one Namespace, with None first and Curve, Points,
 * ContiguousPoints and SinglePoint after it. Each name matches its field name, and the fields are
 * set in declaration order when the type is first initialized.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class GraphCurveSelectionType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.GraphCurveSelectionType";
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        public static readonly Keyword Curve = Keyword.Intern(Namespace, "Curve");
        public static readonly Keyword Points = Keyword.Intern(Namespace, "Points");
        public static readonly Keyword ContiguousPoints = Keyword.Intern(Namespace, "ContiguousPoints");
        public static readonly Keyword SinglePoint = Keyword.Intern(Namespace, "SinglePoint");
    }
}
