/*
 * Lists thirteen number-display formats as static Keyword fields. Each is filled by Keyword.Intern
 * with this class's Namespace constant and a name identical to the field's.
 */
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat;

public static class DoubleFormat
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.DoubleFormat";

    public static readonly Keyword None = Keyword.Intern(Namespace, "None");
    public static readonly Keyword General = Keyword.Intern(Namespace, "General");
    public static readonly Keyword Decimal = Keyword.Intern(Namespace, "Decimal");
    public static readonly Keyword Scientific = Keyword.Intern(Namespace, "Scientific");
    public static readonly Keyword Time = Keyword.Intern(Namespace, "Time");
    public static readonly Keyword Custom = Keyword.Intern(Namespace, "Custom");
    public static readonly Keyword SignificantFigures = Keyword.Intern(Namespace, "SignificantFigures");
    public static readonly Keyword Angle = Keyword.Intern(Namespace, "Angle");
    /// <summary>
    /// DateTime here is a Keyword field, not System.DateTime. Inside this class the simple name
    /// DateTime refers to this field, so any code added here that needs the system type must
    /// qualify it.
    /// </summary>
    public static readonly Keyword DateTime = Keyword.Intern(Namespace, "DateTime");
    public static readonly Keyword Date = Keyword.Intern(Namespace, "Date");
    public static readonly Keyword MonthYear = Keyword.Intern(Namespace, "MonthYear");
    public static readonly Keyword Year = Keyword.Intern(Namespace, "Year");
    public static readonly Keyword TimeOnly = Keyword.Intern(Namespace, "TimeOnly");
}
