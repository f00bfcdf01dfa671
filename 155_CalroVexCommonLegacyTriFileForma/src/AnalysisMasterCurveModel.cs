/*
 * Defines two keyword values, Arrhenius and WLF, both interned under this class's Namespace string
 * during static initialization.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisMasterCurveModel
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisMasterCurveModel";
        [UsedImplicitly]
        public static readonly Keyword Arrhenius = Keyword.Intern(Namespace, "Arrhenius");
        [UsedImplicitly]
        public static readonly Keyword WLF = Keyword.Intern(Namespace, "WLF");
    }
}
