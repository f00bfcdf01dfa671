/*
 * Holds two keyword values, Standard and Log, each created during static initialization from the
 * Namespace constant and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisStandardErrorType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisStandardErrorType";
        [UsedImplicitly]
        public static readonly Keyword Standard = Keyword.Intern(Namespace, "Standard");
        [UsedImplicitly]
        public static readonly Keyword Log = Keyword.Intern(Namespace, "Log");
    }
}
