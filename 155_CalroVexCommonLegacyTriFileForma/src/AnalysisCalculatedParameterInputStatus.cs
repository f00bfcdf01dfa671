/*
 * Lists three keyword values, Free, Guess and Locked, each built by Keyword.Intern from the
 * Namespace constant and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisCalculatedParameterInputStatus
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisCalculatedParameterInputStatus";
        /// <summary>
        /// Keyword.Intern receives the string argument, not the field name, so renaming a field
        /// leaves its keyword text unchanged.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword Free = Keyword.Intern(Namespace, "Free");
        [UsedImplicitly]
        public static readonly Keyword Guess = Keyword.Intern(Namespace, "Guess");
        [UsedImplicitly]
        public static readonly Keyword Locked = Keyword.Intern(Namespace, "Locked");
    }
}
