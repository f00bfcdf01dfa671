/*
 * Provides five keyword values, X and Y1 through Y4, each passed to Keyword.Intern with this
 * class's Namespace, so all share the same namespace text.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisAxis
    {
        /// <summary>
        /// Namespace is a const, so the static readonly fields below can use it during type
        /// initialization whatever order they are declared in.
        /// </summary>
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisAxis";
        [UsedImplicitly]
        public static readonly Keyword X = Keyword.Intern(Namespace, "X");
        [UsedImplicitly]
        public static readonly Keyword Y1 = Keyword.Intern(Namespace, "Y1");
        [UsedImplicitly]
        public static readonly Keyword Y2 = Keyword.Intern(Namespace, "Y2");
        [UsedImplicitly]
        public static readonly Keyword Y3 = Keyword.Intern(Namespace, "Y3");
        [UsedImplicitly]
        public static readonly Keyword Y4 = Keyword.Intern(Namespace, "Y4");
    }
}
