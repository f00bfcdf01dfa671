namespace CalroVex.ISLCode
{
    /// <summary>
    /// Ramp types of an ISL step, compared with a step's or zone's int RampType. The values are
    /// our own numbering (no file of the tree fixes them).
    /// </summary>
    public enum RampType
    {
        Time = 1,
        TimeSweep,
        ARSTimeSweep,
        TimeRampCyclicChirp,
        ChirpRotT,
        UserDefinedRamp
    }
}
