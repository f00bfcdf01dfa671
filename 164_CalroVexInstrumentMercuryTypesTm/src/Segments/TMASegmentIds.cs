namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
    /// <summary>
    /// Ids of TMA segments, the same ids TMAInstrumentItemSegmentFactory maps back to segments.
    /// </summary>
    public enum SegmentMercuryEnum : uint
    {
        TmaFixedPower = 196664,
        TmaCloseFurnace = 196672,
        TmaForce = 196674,
        TmaDisplaceRecover = 196681,
        TmarampHumidity = 196699,
        TmaAirCoolEnable = 196624,
        TmaGsamDefaults = 196673,
    }

    /// <summary>
    /// Ids of the TMA ramp segments, as mapped in TMAInstrumentItemSegmentFactory.
    /// </summary>
    public enum ExperimentRampSignalTypes : uint
    {
        TmaRampStress = 196679,
        TmaRHStepHumidityAbort = 196739,
    }

    /// <summary>
    /// Ids of the TMA step segments, as mapped in TMAInstrumentItemSegmentFactory.
    /// </summary>
    public enum ExperimentStepSignalTypes : uint
    {
        TmaSetStress = 196678,
        TmaSetStrain = 196682,
        TmaSetHumidity = 196696,
        TmaStepHumidity = 196698,
    }
}
