/*
 * Interns six graph line style keywords under one Namespace string. Five name dash and dot
 * patterns, and None is listed last, unlike GraphCurveMoveType and GraphCurveSelectionType, where
 * None comes first.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class GraphLineStyle
    {
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.GraphLineStyle";
        public static readonly Keyword Solid = Keyword.Intern(Namespace, "Solid");
        public static readonly Keyword Dash = Keyword.Intern(Namespace, "Dash");
        public static readonly Keyword Dot = Keyword.Intern(Namespace, "Dot");
        public static readonly Keyword DashDot = Keyword.Intern(Namespace, "DashDot");
        public static readonly Keyword DashDotDot = Keyword.Intern(Namespace, "DashDotDot");
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
    }
}
