/*
 * Holds a single keyword value, ResultsMatrix, created at type initialization from the Namespace
 * constant and its literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisInputDataType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisInputDataType";
        [UsedImplicitly]
        public static readonly Keyword ResultsMatrix = Keyword.Intern(Namespace, "ResultsMatrix");
    }
}
