/*
 * Defines a fixed set of procedure-type keywords. Each one is created once, when the class is
 * initialized, by passing the shared Namespace string and a name to Immutable2.Keyword.Intern.
 * Other code reads these static fields instead of building the keywords itself, so each field is
 * the single place its name text is spelled out. The class has no methods and no other state, so
 * no call order is needed. The first read of any keyword field runs all the initializers, in
 * textual order.
 */
namespace CalroVex.Common.LegacyTriFileFormat;

/// <summary>
/// Static class, so it cannot be instantiated; it only holds the keyword fields below.
/// </summary>
public static class MercuryProcedureType
{
    /// <summary>
    /// Every Intern call in this class passes this string as its first argument, so editing it
    /// changes the namespace of all keywords at once. As a const it is copied into compiled callers
    /// at build time, so assemblies that read it directly keep the old text until they are rebuilt.
    /// Its last segment matches the class name, which keeps these keywords apart from same-named
    /// ones in sibling classes, such as MercuryTestMode.Modulated versus Modulated here.
    /// </summary>
    public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.MercuryProcedureType";

    /// <summary>
    /// The second argument of each Intern call is the exact text of the field's own name. Renaming
    /// a field leaves the keyword unchanged unless the string is edited too, and editing the string
    /// changes the keyword even if the field keeps its name.
    /// </summary>
    public static readonly Immutable2.Keyword NotATemplate = Immutable2.Keyword.Intern(Namespace, "NotATemplate");
    /// <summary>
    /// The names from here through StandardVerifyHeatFlow share the Standard prefix, but the prefix
    /// is only part of the text; nothing in this class groups or ranks them.
    /// </summary>
    public static readonly Immutable2.Keyword StandardCustom = Immutable2.Keyword.Intern(Namespace, "StandardCustom");
    public static readonly Immutable2.Keyword StandardCellConditioning = Immutable2.Keyword.Intern(Namespace, "StandardCellConditioning");
    public static readonly Immutable2.Keyword StandardCyclic = Immutable2.Keyword.Intern(Namespace, "StandardCyclic");
    public static readonly Immutable2.Keyword StandardHeatCoolHeat = Immutable2.Keyword.Intern(Namespace, "StandardHeatCoolHeat");
    public static readonly Immutable2.Keyword StandardIsothermal = Immutable2.Keyword.Intern(Namespace, "StandardIsothermal");
    public static readonly Immutable2.Keyword StandardRamp = Immutable2.Keyword.Intern(Namespace, "StandardRamp");
    public static readonly Immutable2.Keyword StandardVerifyTemperature = Immutable2.Keyword.Intern(Namespace, "StandardVerifyTemperature");
    public static readonly Immutable2.Keyword StandardVerifyCellConstant = Immutable2.Keyword.Intern(Namespace, "StandardVerifyCellConstant");
    public static readonly Immutable2.Keyword StandardVerifyHeatFlow = Immutable2.Keyword.Intern(Namespace, "StandardVerifyHeatFlow");
    /// <summary>
    /// Calibration-prefixed names are not listed together: more appear later at
    /// CalibrationWeightCalibration, CalibrationCurie, CalibrationCTE and others. Code that wants
    /// all of them cannot rely on a contiguous run of fields.
    /// </summary>
    public static readonly Immutable2.Keyword CalibrationTzero = Immutable2.Keyword.Intern(Namespace, "CalibrationTzero");
    public static readonly Immutable2.Keyword CalibrationT1 = Immutable2.Keyword.Intern(Namespace, "CalibrationT1");
    public static readonly Immutable2.Keyword CalibrationTemperature = Immutable2.Keyword.Intern(Namespace, "CalibrationTemperature");
    public static readonly Immutable2.Keyword CalibrationCellConstant = Immutable2.Keyword.Intern(Namespace, "CalibrationCellConstant");
    public static readonly Immutable2.Keyword CalibrationStdHeatCapacity = Immutable2.Keyword.Intern(Namespace, "CalibrationStdHeatCapacity");
    public static readonly Immutable2.Keyword CalibrationRevHeatCapacity = Immutable2.Keyword.Intern(Namespace, "CalibrationRevHeatCapacity");
    /// <summary>
    /// Modulated-prefixed names also recur later, for example ModulatedHiRes and ModulatedStandard,
    /// and a bare Modulated keyword is declared separately further down.
    /// </summary>
    public static readonly Immutable2.Keyword ModulatedCustom = Immutable2.Keyword.Intern(Namespace, "ModulatedCustom");
    public static readonly Immutable2.Keyword ModulatedConventional = Immutable2.Keyword.Intern(Namespace, "ModulatedConventional");
    public static readonly Immutable2.Keyword ModulatedHeatOnly = Immutable2.Keyword.Intern(Namespace, "ModulatedHeatOnly");
    public static readonly Immutable2.Keyword ModulatedQuasiIsothermal = Immutable2.Keyword.Intern(Namespace, "ModulatedQuasiIsothermal");
    /// <summary>
    /// Field position carries no value: no index or ordinal is attached, so inserting a new field
    /// between existing ones does not shift any other keyword.
    /// </summary>
    public static readonly Immutable2.Keyword MfgBaselineCycle = Immutable2.Keyword.Intern(Namespace, "MfgBaselineCycle");
    public static readonly Immutable2.Keyword CalibrationWeightCalibration = Immutable2.Keyword.Intern(Namespace, "CalibrationWeightCalibration");
    public static readonly Immutable2.Keyword CalibrationHeatFlow = Immutable2.Keyword.Intern(Namespace, "CalibrationHeatFlow");
    public static readonly Immutable2.Keyword CalibrationDeltaTBaseline = Immutable2.Keyword.Intern(Namespace, "CalibrationDeltaTBaseline");
    public static readonly Immutable2.Keyword ModulatedHiRes = Immutable2.Keyword.Intern(Namespace, "ModulatedHiRes");
    public static readonly Immutable2.Keyword ModulatedTGConventional = Immutable2.Keyword.Intern(Namespace, "ModulatedTGConventional");
    public static readonly Immutable2.Keyword ModulatedTGQuasiIsothermal = Immutable2.Keyword.Intern(Namespace, "ModulatedTGQuasiIsothermal");
    public static readonly Immutable2.Keyword HiResConstantReactionRate = Immutable2.Keyword.Intern(Namespace, "HiResConstantReactionRate");
    public static readonly Immutable2.Keyword HiResDynamic = Immutable2.Keyword.Intern(Namespace, "HiResDynamic");
    /// <summary>
    /// StandardCyclic2 and StandardRamp2 are distinct keywords from StandardCyclic and
    /// StandardRamp, because their name text differs by the trailing digit.
    /// </summary>
    public static readonly Immutable2.Keyword StandardCyclic2 = Immutable2.Keyword.Intern(Namespace, "StandardCyclic2");
    public static readonly Immutable2.Keyword StandardRamp2 = Immutable2.Keyword.Intern(Namespace, "StandardRamp2");
    public static readonly Immutable2.Keyword MfgStabilization = Immutable2.Keyword.Intern(Namespace, "MfgStabilization");
    public static readonly Immutable2.Keyword StandardHeatHold = Immutable2.Keyword.Intern(Namespace, "StandardHeatHold");
    public static readonly Immutable2.Keyword StandardStepwiseIsothermal = Immutable2.Keyword.Intern(Namespace, "StandardStepwiseIsothermal");
    public static readonly Immutable2.Keyword ModulatedStandard = Immutable2.Keyword.Intern(Namespace, "ModulatedStandard");
    public static readonly Immutable2.Keyword StandardTGRamp = Immutable2.Keyword.Intern(Namespace, "StandardTGRamp");
    public static readonly Immutable2.Keyword StandardDTAVerify = Immutable2.Keyword.Intern(Namespace, "StandardDTAVerify");
    public static readonly Immutable2.Keyword StandardVerifyCurie = Immutable2.Keyword.Intern(Namespace, "StandardVerifyCurie");
    public static readonly Immutable2.Keyword CalibrationCurie = Immutable2.Keyword.Intern(Namespace, "CalibrationCurie");
    public static readonly Immutable2.Keyword CalibrationMagnet = Immutable2.Keyword.Intern(Namespace, "CalibrationMagnet");
    /// <summary>
    /// Empty is a keyword whose name is the text Empty, not an empty string, so it is a real member
    /// of the set like the others.
    /// </summary>
    public static readonly Immutable2.Keyword Empty = Immutable2.Keyword.Intern(Namespace, "Empty");
    public static readonly Immutable2.Keyword BulbCheck = Immutable2.Keyword.Intern(Namespace, "BulbCheck");
    public static readonly Immutable2.Keyword CalibrationTgaDta = Immutable2.Keyword.Intern(Namespace, "CalibrationTgaDta");
    public static readonly Immutable2.Keyword SdtModulatedHiRes = Immutable2.Keyword.Intern(Namespace, "SdtModulatedHiRes");
    /// <summary>
    /// Buoyancy and BuoyancyBlank, declared further down, are separate keywords; neither is built
    /// from the other.
    /// </summary>
    public static readonly Immutable2.Keyword Buoyancy = Immutable2.Keyword.Intern(Namespace, "Buoyancy");
    /// <summary>
    /// TempRamp here and TemperatureRamp near the end are different name strings and therefore
    /// different keywords, so a lookup must use the exact field it wants.
    /// </summary>
    public static readonly Immutable2.Keyword TempRamp = Immutable2.Keyword.Intern(Namespace, "TempRamp");
    public static readonly Immutable2.Keyword ForceRamp = Immutable2.Keyword.Intern(Namespace, "ForceRamp");
    public static readonly Immutable2.Keyword StrainRamp = Immutable2.Keyword.Intern(Namespace, "StrainRamp");
    public static readonly Immutable2.Keyword StressRamp = Immutable2.Keyword.Intern(Namespace, "StressRamp");
    public static readonly Immutable2.Keyword IsoStrainTempRamp = Immutable2.Keyword.Intern(Namespace, "IsoStrainTempRamp");
    public static readonly Immutable2.Keyword StressCreep = Immutable2.Keyword.Intern(Namespace, "StressCreep");
    public static readonly Immutable2.Keyword ForceCreep = Immutable2.Keyword.Intern(Namespace, "ForceCreep");
    public static readonly Immutable2.Keyword StressRelaxation = Immutable2.Keyword.Intern(Namespace, "StressRelaxation");
    /// <summary>
    /// Modulated, Dynamic and Creep also begin other names in this class, but as keywords they
    /// stand alone. A match on them has to be exact, not by prefix.
    /// </summary>
    public static readonly Immutable2.Keyword Modulated = Immutable2.Keyword.Intern(Namespace, "Modulated");
    public static readonly Immutable2.Keyword Dynamic = Immutable2.Keyword.Intern(Namespace, "Dynamic");
    public static readonly Immutable2.Keyword Creep = Immutable2.Keyword.Intern(Namespace, "Creep");
    public static readonly Immutable2.Keyword MfgMotorCycle = Immutable2.Keyword.Intern(Namespace, "MfgMotorCycle");
    /// <summary>
    /// ProbeMotion, ProbeShuttleMotion, FurnaceMotion and AllMotion are four independent keywords;
    /// AllMotion is not built from the other three.
    /// </summary>
    public static readonly Immutable2.Keyword ProbeMotion = Immutable2.Keyword.Intern(Namespace, "ProbeMotion");
    public static readonly Immutable2.Keyword ProbeShuttleMotion = Immutable2.Keyword.Intern(Namespace, "ProbeShuttleMotion");
    public static readonly Immutable2.Keyword FurnaceMotion = Immutable2.Keyword.Intern(Namespace, "FurnaceMotion");
    public static readonly Immutable2.Keyword AllMotion = Immutable2.Keyword.Intern(Namespace, "AllMotion");
    public static readonly Immutable2.Keyword StaticDrift = Immutable2.Keyword.Intern(Namespace, "StaticDrift");
    public static readonly Immutable2.Keyword CalibrationCTE = Immutable2.Keyword.Intern(Namespace, "CalibrationCTE");
    public static readonly Immutable2.Keyword DynamicTempRamp = Immutable2.Keyword.Intern(Namespace, "DynamicTempRamp");
    public static readonly Immutable2.Keyword ModulatedTempRamp = Immutable2.Keyword.Intern(Namespace, "ModulatedTempRamp");
    public static readonly Immutable2.Keyword CalibrationMTMACTE = Immutable2.Keyword.Intern(Namespace, "CalibrationMTMACTE");
    public static readonly Immutable2.Keyword BuoyancyBlank = Immutable2.Keyword.Intern(Namespace, "BuoyancyBlank");
    public static readonly Immutable2.Keyword HumidityRamp = Immutable2.Keyword.Intern(Namespace, "HumidityRamp");
    public static readonly Immutable2.Keyword SorptionIsothermTmaRH = Immutable2.Keyword.Intern(Namespace, "SorptionIsothermTmaRH");
    /// <summary>
    /// Isohume, IsohumeStep and IsohumeRamp are three separate keywords.
    /// </summary>
    public static readonly Immutable2.Keyword Isohume = Immutable2.Keyword.Intern(Namespace, "Isohume");
    public static readonly Immutable2.Keyword AdsorptionDesorptionTmaRH = Immutable2.Keyword.Intern(Namespace, "AdsorptionDesorptionTmaRH");
    public static readonly Immutable2.Keyword SaltDeliquescence = Immutable2.Keyword.Intern(Namespace, "SaltDeliquescence");
    public static readonly Immutable2.Keyword SorptionIsothermSA = Immutable2.Keyword.Intern(Namespace, "SorptionIsothermSA");
    public static readonly Immutable2.Keyword AdsorptionDesorptionSA = Immutable2.Keyword.Intern(Namespace, "AdsorptionDesorptionSA");
    public static readonly Immutable2.Keyword HumidityVerificationSA = Immutable2.Keyword.Intern(Namespace, "HumidityVerificationSA");
    public static readonly Immutable2.Keyword IsohumeStep = Immutable2.Keyword.Intern(Namespace, "IsohumeStep");
    public static readonly Immutable2.Keyword IsohumeRamp = Immutable2.Keyword.Intern(Namespace, "IsohumeRamp");
    public static readonly Immutable2.Keyword TempStep = Immutable2.Keyword.Intern(Namespace, "TempStep");
    public static readonly Immutable2.Keyword DynamicStep = Immutable2.Keyword.Intern(Namespace, "DynamicStep");
    public static readonly Immutable2.Keyword IsoStrainStep = Immutable2.Keyword.Intern(Namespace, "IsoStrainStep");
    public static readonly Immutable2.Keyword DynamicIso = Immutable2.Keyword.Intern(Namespace, "DynamicIso");
    public static readonly Immutable2.Keyword IsoStrainIso = Immutable2.Keyword.Intern(Namespace, "IsoStrainIso");
    public static readonly Immutable2.Keyword SorptionIsothermGas4 = Immutable2.Keyword.Intern(Namespace, "SorptionIsothermGas4");
    public static readonly Immutable2.Keyword CalibrationIsothermalKCell = Immutable2.Keyword.Intern(Namespace, "CalibrationIsothermalKCell");
    public static readonly Immutable2.Keyword TemperatureRamp = Immutable2.Keyword.Intern(Namespace, "TemperatureRamp");
    public static readonly Immutable2.Keyword IsothermalToRamp = Immutable2.Keyword.Intern(Namespace, "IsothermalToRamp");
    public static readonly Immutable2.Keyword IsothermalCoinCell = Immutable2.Keyword.Intern(Namespace, "IsothermalCoinCell");
    /// <summary>
    /// Last is interned like every other field and records no count or bound of the set. Nothing
    /// here checks that new fields come before it.
    /// </summary>
    public static readonly Immutable2.Keyword Last = Immutable2.Keyword.Intern(Namespace, "Last");
}
