/*
 * Provides three keyword values, No, Prompt and Yes, each produced by Keyword.Intern from the
 * shared Namespace constant and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisRemoveZoneOnEndSessionType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisRemoveZoneOnEndSessionType";
        [UsedImplicitly]
        public static readonly Keyword No = Keyword.Intern(Namespace, "No");
        [UsedImplicitly]
        public static readonly Keyword Prompt = Keyword.Intern(Namespace, "Prompt");
        [UsedImplicitly]
        public static readonly Keyword Yes = Keyword.Intern(Namespace, "Yes");
    }
}
