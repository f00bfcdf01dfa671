/*
 * Holds three keyword values, CentralDifference, CubicSpline and LeastSquaresWindow, each created
 * by Keyword.Intern from the Namespace constant and its name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisDerivativeTechnique
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisDerivativeTechnique";
        [UsedImplicitly]
        public static readonly Keyword CentralDifference = Keyword.Intern(Namespace, "CentralDifference");
        [UsedImplicitly]
        public static readonly Keyword CubicSpline = Keyword.Intern(Namespace, "CubicSpline");
        /// <summary>
        /// AnalysisSmoothingType also has a LeastSquaresWindow, but its Namespace argument differs,
        /// so the two Intern calls receive different pairs.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword LeastSquaresWindow = Keyword.Intern(Namespace, "LeastSquaresWindow");
    }
}
