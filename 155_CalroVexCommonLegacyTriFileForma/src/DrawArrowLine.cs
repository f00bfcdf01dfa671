/*
 * Defines three arrow-line drawing choices, No, Yes and ArrowheadOnly, as Keyword fields made by
 * Keyword.Intern under this class's Namespace string.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class DrawArrowLine
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.DrawArrowLine";

    public static readonly Keyword No = Keyword.Intern(Namespace, "No");
    public static readonly Keyword Yes = Keyword.Intern(Namespace, "Yes");
    public static readonly Keyword ArrowheadOnly = Keyword.Intern(Namespace, "ArrowheadOnly");
}
