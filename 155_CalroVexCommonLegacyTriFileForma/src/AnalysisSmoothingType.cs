/*
 * Defines three keyword values, Polynomial, FFT and LeastSquaresWindow, each produced by
 * Keyword.Intern from this class's Namespace string and a name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisSmoothingType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisSmoothingType";
        [UsedImplicitly]
        public static readonly Keyword Polynomial = Keyword.Intern(Namespace, "Polynomial");
        [UsedImplicitly]
        public static readonly Keyword FFT = Keyword.Intern(Namespace, "FFT");
        /// <summary>
        /// This LeastSquaresWindow is interned with this class's Namespace, unlike
        /// AnalysisDerivativeTechnique's.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword LeastSquaresWindow = Keyword.Intern(Namespace, "LeastSquaresWindow");
    }
}
