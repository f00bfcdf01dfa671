/*
 * Contract for objects holding monotonic auto-analysis options together with the analysable view
 * they act on, both settable. Also declares enums for fallback modulus kinds, tips, and standard
 * modes, where Unknown is -1 and each named mode has a fixed number from 0 to 6.
 */
namespace CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1
{
    public interface IMonotonicAutoOptionsHandler
    {
        MonotonicAutoStandardOptions Options { get; set; }
        CalroVex.CommonComponents.Analysis.IAnalyseableView View { get; set; }
    }

    public enum MonotonicAutoFallbackModulusType
    {
        None,
        LinearStrain,
        LinearStress,
        ChordStrain,
        ChordStress,
        SecantStrain,
        SecantStress,
        TangentStrain,
        TangentStress,
        // Members the main program's callers use.
        ChordInDataRange = ChordStrain,
        /// <summary>
        /// Each alias reuses a base member's value, for example ChordInFitRange is LinearStrain (1)
        /// and SecantInFitRange is TangentStrain (7), so comparisons and casts cannot tell an alias
        /// from its base.
        /// </summary>
        ChordInFitRange = LinearStrain,
        ChordInStressRange = ChordStress,
        SecantAtStress = SecantStress,
        SecantInDataRange = SecantStrain,
        SecantInFitRange = TangentStrain,
        SecantInStressRange = LinearStress,
        SecantInStressRangeThroughZero = TangentStress,
    }

    public enum MonotonicAutoTip
    {
        TooFewPoints,
        TooFewPointsBeforeMaxStress,
        TooFewPointsBetweenStartupRingingAndMaxStress,
        NoisyData,
        ASTME3076FailedWithNoModulusFallback
    }

    public enum MonotonicStandardMode
    {
        Unknown = -1,
        ASTMD638 = 0,
        ASTME8 = 1,
        ISO527 = 2,
        ISO37 = 3,
        ASTMD790 = 4,
        Custom1 = 5,
        Custom2 = 6
    };
}
