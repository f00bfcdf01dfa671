namespace CalroVex.InstrumentMercuryTypesDsc
{
    /// <summary>
    /// DSC signal identifiers, as sent to and reported by the instrument. Only the signals this
    /// code names are listed; the numbers follow declaration order from None = 0.
    /// </summary>
    public enum DSCSignalIds
    {
        None = 0,
        IdHeatFlowT4PFilt,
        IdDeltaT0CFilt,
        IdDeltaT0CUncorrectedFilt,
        IdDeltaT0UncUVFilt,
        IdDeltaT0UVFilt,
        IdDeltaTCFilt,
        IdDeltaTCUncFilt,
        IdDeltaTUncUVFilt,
        IdDeltaTUVFilt,
        IdHeatFlowT1Filt,
        IdHeatFlowT4Filt,
        IdHeatFlowT5Filt,
        IdT0CFilt,
        IdT1HeatFlowAUncal,
        IdT1HeatFlowBUncal,
        IdT1HeatFlowCUncal,
        IdT4HeatFlowAUncal,
        IdT4HeatFlowBUncal,
        IdT4HeatFlowCUncal,
        IdT4PHeatFlowAUncal,
        IdT4PHeatFlowBUncal,
        IdT4PHeatFlowCUncal,
        IdT4PxHeatFlowAUncal,
        IdT4PxHeatFlowBUncal,
        IdT4PxHeatFlowCUncal,
    }
}
