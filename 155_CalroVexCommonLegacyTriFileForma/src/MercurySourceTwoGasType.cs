/*
 * Defines gas-name keywords, each interned once at type initialization from the class's Namespace
 * and the field's own name text. Besides the gas names, it holds None, OutsidePurge, Unknown and
 * UnSet as ordinary keywords of the same set.
 */
namespace CalroVex.Common.LegacyTriFileFormat;

public static class MercurySourceTwoGasType
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercurySourceTwoGasType";

    public static readonly Immutable2.Keyword Nitrogen = Immutable2.Keyword.Intern(Namespace, "Nitrogen");
    public static readonly Immutable2.Keyword Helium = Immutable2.Keyword.Intern(Namespace, "Helium");
    public static readonly Immutable2.Keyword Argon = Immutable2.Keyword.Intern(Namespace, "Argon");
    public static readonly Immutable2.Keyword Air = Immutable2.Keyword.Intern(Namespace, "Air");
    public static readonly Immutable2.Keyword Oxygen = Immutable2.Keyword.Intern(Namespace, "Oxygen");
    /// <summary>
    /// None, Unknown and UnSet are three distinct keywords, so code comparing against one of them
    /// will not match the others.
    /// </summary>
    public static readonly Immutable2.Keyword None = Immutable2.Keyword.Intern(Namespace, "None");

    public static readonly Immutable2.Keyword OutsidePurge = Immutable2.Keyword.Intern(Namespace, "OutsidePurge");
    public static readonly Immutable2.Keyword Unknown = Immutable2.Keyword.Intern(Namespace, "Unknown");

    public static readonly Immutable2.Keyword CarbonDioxide = Immutable2.Keyword.Intern(Namespace, "CarbonDioxide");
    public static readonly Immutable2.Keyword FormingGas = Immutable2.Keyword.Intern(Namespace, "FormingGas");
    public static readonly Immutable2.Keyword CarbonMonoxide = Immutable2.Keyword.Intern(Namespace, "CarbonMonoxide");
    public static readonly Immutable2.Keyword UnSet = Immutable2.Keyword.Intern(Namespace, "UnSet");
}
