/*
 * Defines three keyword values, Fixed, Percent and X, each produced by Keyword.Intern from the
 * shared Namespace string and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisDerivativeAndSmoothingWindowType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisDerivativeAndSmoothingWindowType";
        [UsedImplicitly]
        public static readonly Keyword Fixed = Keyword.Intern(Namespace, "Fixed");
        [UsedImplicitly]
        public static readonly Keyword Percent = Keyword.Intern(Namespace, "Percent");
        /// <summary>
        /// This X is interned with this class's Namespace, so its arguments differ from those used
        /// for AnalysisAxis.X.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword X = Keyword.Intern(Namespace, "X");
    }
}
