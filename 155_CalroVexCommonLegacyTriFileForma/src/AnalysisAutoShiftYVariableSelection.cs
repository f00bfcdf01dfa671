/*
 * Holds two keyword values, SelectedOnly and All, both created during static initialization by
 * passing the Namespace constant and a literal name to Keyword.Intern.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisAutoShiftYVariableSelection
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisAutoShiftYVariableSelection";
        [UsedImplicitly]
        public static readonly Keyword SelectedOnly = Keyword.Intern(Namespace, "SelectedOnly");
        [UsedImplicitly]
        public static readonly Keyword All = Keyword.Intern(Namespace, "All");
    }
}
