/*
 * Holds three keyword values, MinMax, TargetAndPercentTolerance and TargetAndValueTolerance, each
 * made by Keyword.Intern from the Namespace constant and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisPassFailType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisPassFailType";
        [UsedImplicitly]
        public static readonly Keyword MinMax = Keyword.Intern(Namespace, "MinMax");
        [UsedImplicitly]
        public static readonly Keyword TargetAndPercentTolerance = Keyword.Intern(Namespace, "TargetAndPercentTolerance");
        [UsedImplicitly]
        public static readonly Keyword TargetAndValueTolerance = Keyword.Intern(Namespace, "TargetAndValueTolerance");
    }
}
