/*
 * Defines test-mode keywords, interned from this class's Namespace and each field's name text when
 * the type is first used. Modulated and None here are different keywords from
 * MercuryProcedureType.Modulated and MercurySourceTwoGasType.None, because the namespace argument
 * differs.
 */
namespace CalroVex.Common.LegacyTriFileFormat;

public static class MercuryTestMode
{
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercuryTestMode";
    public static readonly Immutable2.Keyword Standard = Immutable2.Keyword.Intern(Namespace, "Standard");
    public static readonly Immutable2.Keyword Modulated = Immutable2.Keyword.Intern(Namespace, "Modulated");
    public static readonly Immutable2.Keyword Calibration = Immutable2.Keyword.Intern(Namespace, "Calibration");
    /// <summary>
    /// T1Calibration is a separate keyword from Calibration, not a variant of it.
    /// </summary>
    public static readonly Immutable2.Keyword T1Calibration = Immutable2.Keyword.Intern(Namespace, "T1Calibration");
    public static readonly Immutable2.Keyword Verification = Immutable2.Keyword.Intern(Namespace, "Verification");
    public static readonly Immutable2.Keyword Mfg = Immutable2.Keyword.Intern(Namespace, "Mfg");
    public static readonly Immutable2.Keyword HiRes = Immutable2.Keyword.Intern(Namespace, "HiRes");
    public static readonly Immutable2.Keyword None = Immutable2.Keyword.Intern(Namespace, "None");
    public static readonly Immutable2.Keyword DualSample = Immutable2.Keyword.Intern(Namespace, "DualSample");
}
