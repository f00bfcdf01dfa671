namespace CalroVex.InstrumentMercuryTypesTma.Segments
{
    /// <summary>
    /// Ids of TMA procedure elements (segments). The ids of segments that stand in this part take
    /// the same values as there (TMASegmentIds.cs, TmaRHAbort); the others are of our own choosing,
    /// numbered on from the last segment id.
    /// </summary>
    public enum TmaElementTypes : uint
    {
        IdStressRamp = 196679,
        IdTmaStepHumidity = 196698,
        IdTmaRampHumidity = 196699,
        IdTmaHumidityAbort = 196666,
        IdTmaRampRH = 196740,
        IdTmaStepRH = 196741,
        IdTmaGasSwitch = 196742,
        IdTmaIsoRH = 196743,
        IdTmaHumidityPID = 196744,
        IdTmaResetRH = 196745,
        IdTmaOscHumidityRelative = 196746,
        IdTmaModOscHumidityRelative = 196747,
        IdTmaHumidityPumpOff = 196748,
        IdTmaHumidityPurge = 196749,
    }
}
