/*
 * Defines unit-multiplier keywords, interned from the Namespace constant and each field's name
 * text. The keywords carry only names: no numeric factor such as a power of ten is stored here, so
 * code that needs the factor cannot get it from these fields.
 */
namespace  CalroVex.Common.LegacyTriFileFormat;

public static class MultiplierType 
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MultiplierType";
    /// <summary>
    /// None is a keyword of its own, not a null value.
    /// </summary>
    public static readonly Immutable2.Keyword None = Immutable2.Keyword.Intern(Namespace, "None");
    public static readonly Immutable2.Keyword Centi = Immutable2.Keyword.Intern(Namespace, "Centi");
    public static readonly Immutable2.Keyword Milli = Immutable2.Keyword.Intern(Namespace, "Milli");
    public static readonly Immutable2.Keyword Micro = Immutable2.Keyword.Intern(Namespace, "Micro");
    public static readonly Immutable2.Keyword Nano = Immutable2.Keyword.Intern(Namespace, "Nano");
    public static readonly Immutable2.Keyword Pico = Immutable2.Keyword.Intern(Namespace, "Pico");
    public static readonly Immutable2.Keyword Kilo = Immutable2.Keyword.Intern(Namespace, "Kilo");
    public static readonly Immutable2.Keyword Mega = Immutable2.Keyword.Intern(Namespace, "Mega");
    public static readonly Immutable2.Keyword Giga = Immutable2.Keyword.Intern(Namespace, "Giga");
}
