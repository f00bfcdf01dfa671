/*
 * Holds five standard-type keywords, each interned once when the class initializes, from its
 * Namespace string and the field's name text. The namespace's last segment differs from those of
 * the sibling classes, so these keywords never share a namespace with theirs.
 */
namespace CalroVex.Common.LegacyTriFileFormat;

public static class MercuryStandardType
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercuryStandardType";
    public static readonly Immutable2.Keyword MercuryTemperatureKCell = Immutable2.Keyword.Intern(Namespace, "MercuryTemperatureKCell");
    public static readonly Immutable2.Keyword MercuryHeatCp = Immutable2.Keyword.Intern(Namespace, "MercuryHeatCp");
    public static readonly Immutable2.Keyword RuboTemperature = Immutable2.Keyword.Intern(Namespace, "RuboTemperature");
    public static readonly Immutable2.Keyword MercuryCTE = Immutable2.Keyword.Intern(Namespace, "MercuryCTE");
    public static readonly Immutable2.Keyword MercuryHumidityVerification = Immutable2.Keyword.Intern(Namespace, "MercuryHumidityVerification");
}
