/*
 * Provides two keyword values, Manual and MatchCurve, both created by Keyword.Intern from this
 * class's Namespace string and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisStepColor
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisStepColor";
        [UsedImplicitly]
        public static readonly Keyword Manual = Keyword.Intern(Namespace, "Manual");
        [UsedImplicitly]
        public static readonly Keyword MatchCurve = Keyword.Intern(Namespace, "MatchCurve");
    }
}
