/*
 * Defines three keyword values, PointRegions, EqualXRegions and EqualCurvePathRegions, each
 * created during static initialization from this class's Namespace string and its name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisReductionTechnique
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisReductionTechnique";
        [UsedImplicitly]
        public static readonly Keyword PointRegions = Keyword.Intern(Namespace, "PointRegions");
        [UsedImplicitly]
        public static readonly Keyword EqualXRegions = Keyword.Intern(Namespace, "EqualXRegions");
        [UsedImplicitly]
        public static readonly Keyword EqualCurvePathRegions = Keyword.Intern(Namespace, "EqualCurvePathRegions");
    }
}
