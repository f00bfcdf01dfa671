/*
 * Defines four curve-border styles, None, Line, Sunken and Raised, as Keyword fields; each passes
 * this class's Namespace and its own name to Keyword.Intern.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class CurvesBorderStyle
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.CurvesBorderStyle";

    public static readonly Keyword None = Keyword.Intern(Namespace, "None");
    public static readonly Keyword Line = Keyword.Intern(Namespace, "Line");
    public static readonly Keyword Sunken = Keyword.Intern(Namespace, "Sunken");
    public static readonly Keyword Raised = Keyword.Intern(Namespace, "Raised");
}
