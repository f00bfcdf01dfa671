/*
 * Immutable record of settings for four groups (pulsatile, bend, extension and rotation), plus
 * tool and tube sizes, a frequency and a cycle count. Each group has the same five values in the
 * same order: a start flag, two float levels, a phase and a stop level. The constructor assigns
 * each argument to the property of the same name, with no checks or conversions.
 */
namespace CalroVex.CommonComponents.ElectroForceData.Data;

public class TimedMacsData
{
    /// <summary>
    /// All 25 arguments are positional, and 20 of them follow the repeated five-per-group pattern.
    /// Swapping two floats within a group or across groups still compiles, so callers must match
    /// this order exactly.
    /// </summary>
    public TimedMacsData(bool pulsatileStart, float pulsatileLevel1, float pulsatileLevel2, float pulsatilePhase, float pulsatileStopLevel, bool bendStart, float bendLevel1,
        float bendLevel2, float bendPhase, float bendStopLevel, bool extensionStart, float extensionLevel1, float extensionLevel2, float extensionPhase, float extensionStopLevel,
        bool rotationStart, float rotationLevel1, float rotationLevel2, float rotationPhase, float rotationStopLevel, float toolRadius, float tubeOD, float tubeLength, float frequency,
        int cycles)
    {
        PulsatileStart = pulsatileStart;
        PulsatileLevel1 = pulsatileLevel1;
        PulsatileLevel2 = pulsatileLevel2;
        PulsatilePhase = pulsatilePhase;
        PulsatileStopLevel = pulsatileStopLevel;
        BendStart = bendStart;
        BendLevel1 = bendLevel1;
        BendLevel2 = bendLevel2;
        BendPhase = bendPhase;
        BendStopLevel = bendStopLevel;
        ExtensionStart = extensionStart;
        ExtensionLevel1 = extensionLevel1;
        ExtensionLevel2 = extensionLevel2;
        ExtensionPhase = extensionPhase;
        ExtensionStopLevel = extensionStopLevel;
        RotationStart = rotationStart;
        RotationLevel1 = rotationLevel1;
        RotationLevel2 = rotationLevel2;
        RotationPhase = rotationPhase;
        RotationStopLevel = rotationStopLevel;
        ToolRadius = toolRadius;
        TubeOD = tubeOD;
        TubeLength = tubeLength;
        Frequency = frequency;
        Cycles = cycles;
    }

    public bool PulsatileStart { get; }

    public float PulsatileLevel1 { get; }

    public float PulsatileLevel2 { get; }

    public float PulsatilePhase { get; }

    public float PulsatileStopLevel { get; }

    public bool BendStart { get; }

    public float BendLevel1 { get; }

    public float BendLevel2 { get; }

    public float BendPhase { get; }

    public float BendStopLevel { get; }

    public bool ExtensionStart { get; }

    public float ExtensionLevel1 { get; }

    public float ExtensionLevel2 { get; }

    public float ExtensionPhase { get; }

    public float ExtensionStopLevel { get; }

    public bool RotationStart { get; }

    public float RotationLevel1 { get; }

    public float RotationLevel2 { get; }

    public float RotationPhase { get; }

    public float RotationStopLevel { get; }

    /// <summary>
    /// Tool radius, tube dimensions, frequency and cycles are single values that belong to none of
    /// the four groups.
    /// </summary>
    public float ToolRadius { get; }

    public float TubeOD { get; }

    public float TubeLength { get; }

    public float Frequency { get; }

    public int Cycles { get; }
}
