/*
 * Keeps one shared, static list of DSC signal identifiers that serve as the sources for DeltaT
 * filter calculations, built once when the class is first used and open to any caller.
 */
namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Internal
{
    using System.Collections.Generic;

    /// <summary>
    /// for DSC. Contains all the valid signals that can be used to calculate DeltaT filters.
    /// </summary>
    public static class DeltaTFilterSignalConstants
    {
        /// <summary>
        /// Built once, in the order written, holding 25 ids: 13 filtered signals followed by 12
        /// uncalibrated heat-flow signals. Because the list is public, static and neither readonly
        /// nor wrapped, any change made by a caller is seen everywhere it is used.
        /// </summary>
        public static List<DSCSignalIds> AvailableSignals = new List<DSCSignalIds>() 
        { 
            DSCSignalIds.IdHeatFlowT4PFilt, 
            DSCSignalIds.IdDeltaT0CFilt, 
            DSCSignalIds.IdDeltaT0CUncorrectedFilt, 
            DSCSignalIds.IdDeltaT0UncUVFilt, 
            DSCSignalIds.IdDeltaT0UVFilt, 
            DSCSignalIds.IdDeltaTCFilt, 
            DSCSignalIds.IdDeltaTCUncFilt, 
            DSCSignalIds.IdDeltaTUncUVFilt, 
            DSCSignalIds.IdDeltaTUVFilt, 
            DSCSignalIds.IdHeatFlowT1Filt, 
            DSCSignalIds.IdHeatFlowT4Filt, 
            DSCSignalIds.IdHeatFlowT5Filt, 
            DSCSignalIds.IdT0CFilt,
            DSCSignalIds.IdT1HeatFlowAUncal,
            DSCSignalIds.IdT1HeatFlowBUncal,
            DSCSignalIds.IdT1HeatFlowCUncal,
            DSCSignalIds.IdT4HeatFlowAUncal,
            DSCSignalIds.IdT4HeatFlowBUncal,
            DSCSignalIds.IdT4HeatFlowCUncal,
            DSCSignalIds.IdT4PHeatFlowAUncal,
            DSCSignalIds.IdT4PHeatFlowBUncal,
            DSCSignalIds.IdT4PHeatFlowCUncal,
            DSCSignalIds.IdT4PxHeatFlowAUncal,
            DSCSignalIds.IdT4PxHeatFlowBUncal,
            DSCSignalIds.IdT4PxHeatFlowCUncal
        };
    }
}
