/*
 * Provides five keyword values, None plus four others, each created during static initialization
 * by Keyword.Intern from the shared Namespace string and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisZoneOutputType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisZoneOutputType";
        [UsedImplicitly]
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        [UsedImplicitly]
        public static readonly Keyword AnalysedVariablesOnly = Keyword.Intern(Namespace, "AnalysedVariablesOnly");
        [UsedImplicitly]
        public static readonly Keyword AllVariables = Keyword.Intern(Namespace, "AllVariables");
        /// <summary>
        /// The OriginalX names pass different strings from AnalysedVariablesOnly and AllVariables,
        /// so all four non-None values are separate keywords.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword AnalysedVariablesOnlyOriginalX = Keyword.Intern(Namespace, "AnalysedVariablesOnlyOriginalX");
        [UsedImplicitly]
        public static readonly Keyword AllVariablesOriginalX = Keyword.Intern(Namespace, "AllVariablesOriginalX");
    }
}
