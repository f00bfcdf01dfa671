namespace CalroVex.InstrumentMercuryTypesSa.Segments
{
    /// <summary>
    /// Ids of the SA segments, the same ids SAInstrumentItemSegmentFactory maps back to segments.
    /// </summary>
    public enum Catalog : uint
    {
        IN_SAHumidity = 196696,
        IN_SAIncrementHumidity = 196697,
        IN_SAStepHumidity = 196698,
        IN_SARampHumidity = 196699,
        IN_SADrySample = 196702,
        IN_SARampBalanceFlow = 196708,
        IN_SAStepHumidityAbort = 196738,
        IN_BLENDEDGASSTEP = 196741,
    }
}
