/*
 * Two keywords, On and Off, each interned once from this class's Namespace and the field's name
 * text.
 */
namespace CalroVex.Common.LegacyTriFileFormat;

public static class OnOff
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.OnOff";
    public static readonly Immutable2.Keyword On = Immutable2.Keyword.Intern(Namespace, "On");
    public static readonly Immutable2.Keyword Off = Immutable2.Keyword.Intern(Namespace, "Off");
}
