/*
 * Defines two keyword values, AnalysisCalculatedParameter and AnalysisParameter, each made by
 * Keyword.Intern from the shared Namespace constant and a literal name; UsedImplicitly keeps the
 * analyzer from flagging them as unused.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalsisPassFailResultParameterType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalsisPassFailResultParameterType";
        [UsedImplicitly]
        public static readonly Keyword AnalysisCalculatedParameter = Keyword.Intern(Namespace, "AnalysisCalculatedParameter");
        [UsedImplicitly]
        public static readonly Keyword AnalysisParameter = Keyword.Intern(Namespace, "AnalysisParameter");
    }
}
