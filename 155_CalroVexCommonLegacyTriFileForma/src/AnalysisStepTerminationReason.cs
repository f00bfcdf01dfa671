/*
 * Declares five keyword values, each made by passing this class's Namespace constant and a literal
 * name to Keyword.Intern during static initialization.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisStepTerminationReason
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisStepTerminationReason";
        /// <summary>
        /// These names are independent strings, so adding or renaming one here does not change the
        /// others.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword FinishedNormally = Keyword.Intern(Namespace, "FinishedNormally");
        [UsedImplicitly]
        public static readonly Keyword AcceptedByUser = Keyword.Intern(Namespace, "AcceptedByUser");
        [UsedImplicitly]
        public static readonly Keyword AbortedByUser = Keyword.Intern(Namespace, "AbortedByUser");
        [UsedImplicitly]
        public static readonly Keyword MaxIterationsExceeded = Keyword.Intern(Namespace, "MaxIterationsExceeded");
        [UsedImplicitly]
        public static readonly Keyword FatalError = Keyword.Intern(Namespace, "FatalError");
    }
}
