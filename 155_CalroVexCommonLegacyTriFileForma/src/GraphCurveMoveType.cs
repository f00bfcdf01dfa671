/*
 * Interns seven curve move keywords under one Namespace: None, then Curve and Point each paired
 * with XOnly, YOnly or XAndY, giving 1 + 2 × 3 = 7.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class GraphCurveMoveType
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.GraphCurveMoveType";
        /// <summary>
        /// None is a keyword of its own, interned like the rest, not a null value.
        /// </summary>
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        public static readonly Keyword CurveXOnly = Keyword.Intern(Namespace, "CurveXOnly");
        public static readonly Keyword CurveYOnly = Keyword.Intern(Namespace, "CurveYOnly");
        public static readonly Keyword CurveXAndY = Keyword.Intern(Namespace, "CurveXAndY");
        public static readonly Keyword PointXOnly = Keyword.Intern(Namespace, "PointXOnly");
        public static readonly Keyword PointYOnly = Keyword.Intern(Namespace, "PointYOnly");
        public static readonly Keyword PointXAndY = Keyword.Intern(Namespace, "PointXAndY");
    }
}
