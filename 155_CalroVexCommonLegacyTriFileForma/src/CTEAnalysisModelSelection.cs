/*
 * Holds three CTE analysis-model choices as Keyword values, each made by Keyword.Intern from the
 * class's Namespace constant and a name spelled like its field.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class CTEAnalysisModelSelection
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.CTEAnalysisModelSelection";

    public static readonly Keyword AlphaAtX = Keyword.Intern(Namespace, "AlphaAtX");
    public static readonly Keyword AlphaX1ToX2 = Keyword.Intern(Namespace, "AlphaX1ToX2");
    public static readonly Keyword AlphaFitX1ToX2 = Keyword.Intern(Namespace, "AlphaFitX1ToX2");
}
