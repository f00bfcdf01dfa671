/*
 * Enums for LS1 monotonic models: modulus kinds, non-offset yield kinds, toe compensation kinds
 * and reporting levels, the last three with explicit numbers.
 */
namespace CalroVex.Common.Analysis.Models.LS1
{
    public enum MonotonicModulusType
    {
        Linear,
        Chord,
        Secant,
        Tangent
    }

    /// <summary>
    /// FirstExtensionUnderLoad below shares value 2 with ExtensionUnderLoad, so the two cannot be
    /// told apart at runtime.
    /// </summary>
    public enum MonotonicNonOffsetYieldType
    {
        None = 0,
        FirstMaximum = 1,
        ExtensionUnderLoad = 2,
        Discontinuous = 3,
        // Members the main program's callers use.
        FirstExtensionUnderLoad = ExtensionUnderLoad,
    }

    public enum MonotonicToeCompensationType
    {
        None = 0,
        LinearInitialClimb = 1,
        InflectionPoint = 2,
        // Members the main program's callers use.
        LinearInitialInterpolation = LinearInitialClimb,
    }

    public enum ASTME3076ReportingLevel
    {
        OverallPassFailOnly = 0,
        OverallPassFailAndFailSections = 1,
        Full = 2
    }
}
