/*
 * Holds two keyword values, XOnly and XAndY, both made by Keyword.Intern from the Namespace
 * constant and a literal name.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisShiftType
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisShiftType";
        [UsedImplicitly]
        public static readonly Keyword XOnly = Keyword.Intern(Namespace, "XOnly");
        [UsedImplicitly]
        public static readonly Keyword XAndY = Keyword.Intern(Namespace, "XAndY");
    }
}
