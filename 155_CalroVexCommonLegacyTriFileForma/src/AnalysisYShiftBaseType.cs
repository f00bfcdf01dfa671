/*
 * Defines three keyword values, None, Temperature and TemperatureDensity, each produced by
 * Keyword.Intern from this class's Namespace constant and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisYShiftBaseType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisYShiftBaseType";
        [UsedImplicitly]
        public static readonly Keyword None = Keyword.Intern(Namespace, "None");
        [UsedImplicitly]
        public static readonly Keyword Temperature = Keyword.Intern(Namespace, "Temperature");
        [UsedImplicitly]
        public static readonly Keyword TemperatureDensity = Keyword.Intern(Namespace, "TemperatureDensity");
    }
}
