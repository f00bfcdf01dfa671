/*
 * Declares six keyword values, None plus five others, each created during static initialization by
 * Keyword.Intern from this class's Namespace constant and a literal name string.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisErrorType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisErrorType";
        /// <summary>
        /// None is a real keyword value interned like the rest, so code can compare against it
        /// instead of checking for null.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        [UsedImplicitly]
        public static readonly Keyword InsufficientPointsInCurveToRun = Keyword.Intern(Namespace, "InsufficientPointsInCurveToRun");
        [UsedImplicitly]
        public static readonly Keyword StepError = Keyword.Intern(Namespace, "StepError");
        /// <summary>
        /// This name extends InsufficientPointsInCurveToRun, yet the full strings differ, so
        /// Keyword.Intern receives two separate names.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword InsufficientPointsInCurveToRunLibraryModel = Keyword.Intern(Namespace, "InsufficientPointsInCurveToRunLibraryModel");
        [UsedImplicitly]
        public static readonly Keyword StepCalculationError = Keyword.Intern(Namespace, "StepCalculationError");
        [UsedImplicitly]
        public static readonly Keyword FailedToParseUserModel = Keyword.Intern(Namespace, "FailedToParseUserModel");
    }
}
