/*
 * Declares three keyword values, None, Accepted and Aborted, each interned during static
 * initialization from this class's Namespace constant and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisRunAction
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisRunAction";
        [UsedImplicitly]
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        [UsedImplicitly]
        public static readonly Keyword Accepted = Keyword.Intern(Namespace, "Accepted");
        [UsedImplicitly]
        public static readonly Keyword Aborted = Keyword.Intern(Namespace, "Aborted");
    }
}
