namespace CalroVex.InstrumentMercuryTypesTma
{
    /// <summary>
    /// TMA real-time signal ids, by name. Values are of our own choosing (numbered in order);
    /// None (0) is no signal.
    /// </summary>
    public enum TmaSignalIds
    {
        None = 0,
        TMA_PV_TEMPERATURE,
        TMA_PV_FORCE,
        TMA_PV_STRESS,
        TMA_PV_STRAIN,
        TMA_PV_DIMENSION,
        TMA_RI_PLATFORM,
    }
}
