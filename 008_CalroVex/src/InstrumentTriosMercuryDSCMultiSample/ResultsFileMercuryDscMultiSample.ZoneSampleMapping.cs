/*
 * Overrides a method of the Mercury DSC results file base class so that a multi-sample instrument
 * gets a table telling which of three sample positions each zone variable belongs to. The keys are
 * variable ids taken from two constant classes: MultiSampleVariableConstants for heat flow,
 * temperature, delta T, heat capacity, pan rate and calibration factor variables, and
 * MercuryMDSCVariableConstants for the modulated variables. Each id maps to 0, 1 or 2, following
 * the A, B or C letter in its constant name. The method keeps no state, and every call builds and
 * returns a new dictionary.
 */
#region Using directives
using System.Collections.Generic;

using CalroVex.ThermalCommon;
#endregion Using directives

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    /// <summary>
    /// The class derives from the mercury DSC results file and provides 
    /// the DSC multi-sample Mercury specific mapping of zone variables to sample indexes.  
    /// </summary>
    public partial class ResultsFileMercuryDscMultiSample : 
        InstrumentTriosMercuryDSC.ResultsFileMercuryDSC
    {
        #region Public Overrides Methods
        /// <summary>
        /// Create the mercury DSC multi sample specific zone id to sample mappings.
        /// </summary>
        /// <returns>The dictionary holding the sample index for each multi sample zone id.</returns>
        public override IReadOnlyDictionary<System.Guid, int> CreateZoneVariableIdToSampleIndexMappingForMultiSampleInstrument()
        {
            // The collection initializer calls Add once for each pair, in the order written. A
            // Guid that appears twice throws ArgumentException when the method runs, not at
            // compile time. So every key must be distinct, and that includes two differently named
            // constants that happen to hold the same value. A variable added here needs three
            // entries, with its A id mapped to 0, its B id to 1 and its C id to 2. For example,
            // IdT4PHeatFlowBUncal maps to 1, NormalizedT4PHeatFlowCUncal maps to 2 and
            // IdMsModulatedTemperatureA maps to 0. The blank lines and grouping only help reading,
            // since order does not change any lookup. An id left out of this table has no entry,
            // so a lookup on it finds no sample index.
            var zoneVarIdToSampleIndex = new Dictionary<System.Guid, int>
            {
                { MultiSampleVariableConstants.IdHeatFlowA, 0 },
                { MultiSampleVariableConstants.IdHeatFlowB, 1 },
                { MultiSampleVariableConstants.IdHeatFlowC, 2 },
                { MultiSampleVariableConstants.NormalizedHeatFlowA, 0 },
                { MultiSampleVariableConstants.NormalizedHeatFlowB, 1 },
                { MultiSampleVariableConstants.NormalizedHeatFlowC, 2 },

                { MultiSampleVariableConstants.IdT1HeatFlowA, 0 },
                { MultiSampleVariableConstants.IdT1HeatFlowB, 1 },
                { MultiSampleVariableConstants.IdT1HeatFlowC, 2 },
                { MultiSampleVariableConstants.IdT1HeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdT1HeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdT1HeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.IdT1HeatFlowAUncalUnfilt, 0 },
                { MultiSampleVariableConstants.IdT1HeatFlowBUncalUnfilt, 1 },
                { MultiSampleVariableConstants.IdT1HeatFlowCUncalUnfilt, 2 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT1HeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT1HeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT1HeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.NormalizedT1HeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.NormalizedT1HeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.NormalizedT1HeatFlowCUncal, 2 },

                { MultiSampleVariableConstants.IdT4HeatFlowA, 0 },
                { MultiSampleVariableConstants.IdT4HeatFlowB, 1 },
                { MultiSampleVariableConstants.IdT4HeatFlowC, 2 },
                { MultiSampleVariableConstants.IdT4HeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdT4HeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdT4HeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.IdT4HeatFlowAUncalUnfilt, 0 },
                { MultiSampleVariableConstants.IdT4HeatFlowBUncalUnfilt, 1 },
                { MultiSampleVariableConstants.IdT4HeatFlowCUncalUnfilt, 2 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4HeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4HeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4HeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.NormalizedT4HeatFlowA, 0 },
                { MultiSampleVariableConstants.NormalizedT4HeatFlowB, 1 },
                { MultiSampleVariableConstants.NormalizedT4HeatFlowC, 2 },
                { MultiSampleVariableConstants.NormalizedT4HeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.NormalizedT4HeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.NormalizedT4HeatFlowCUncal, 2 },

                { MultiSampleVariableConstants.IdT4PHeatFlowA, 0 },
                { MultiSampleVariableConstants.IdT4PHeatFlowB, 1 },
                { MultiSampleVariableConstants.IdT4PHeatFlowC, 2 },
                { MultiSampleVariableConstants.IdT4PHeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdT4PHeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdT4PHeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.IdT4PHeatFlowAUncUnfilt, 0 },
                { MultiSampleVariableConstants.IdT4PHeatFlowBUncUnfilt, 1 },
                { MultiSampleVariableConstants.IdT4PHeatFlowCUncUnfilt, 2 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4PHeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4PHeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4PHeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.NormalizedT4PHeatFlowA, 0 },
                { MultiSampleVariableConstants.NormalizedT4PHeatFlowB, 1 },
                { MultiSampleVariableConstants.NormalizedT4PHeatFlowC, 2 },
                { MultiSampleVariableConstants.NormalizedT4PHeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.NormalizedT4PHeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.NormalizedT4PHeatFlowCUncal, 2 },

                { MultiSampleVariableConstants.IdT4PxHeatFlowA, 0 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowB, 1 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowC, 2 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowAUncUnfilt, 0 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowBUncUnfilt, 1 },
                { MultiSampleVariableConstants.IdT4PxHeatFlowCUncUnfilt, 2 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4PxHeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4PxHeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.IdDeltaTFilterConstT4PxHeatFlowCUncal, 2 },
                { MultiSampleVariableConstants.NormalizedT4PXHeatFlowA, 0 },
                { MultiSampleVariableConstants.NormalizedT4PXHeatFlowB, 1 },
                { MultiSampleVariableConstants.NormalizedT4PXHeatFlowC, 2 },
                { MultiSampleVariableConstants.NormalizedT4PXHeatFlowAUncal, 0 },
                { MultiSampleVariableConstants.NormalizedT4PXHeatFlowBUncal, 1 },
                { MultiSampleVariableConstants.NormalizedT4PXHeatFlowCUncal, 2 },

                { MultiSampleVariableConstants.IdDirectHeatCapacityA, 0 },
                { MultiSampleVariableConstants.IdDirectHeatCapacityB, 1 },
                { MultiSampleVariableConstants.IdDirectHeatCapacityC, 2 },
                { MultiSampleVariableConstants.NormalizedDirectHeatCapacityA, 0 },
                { MultiSampleVariableConstants.NormalizedDirectHeatCapacityB, 1 },
                { MultiSampleVariableConstants.NormalizedDirectHeatCapacityC, 2 },

                { MultiSampleVariableConstants.IdSampleHeatFlowA, 0 },
                { MultiSampleVariableConstants.IdSampleHeatFlowB, 1 },
                { MultiSampleVariableConstants.IdSampleHeatFlowC, 2 },

                { MultiSampleVariableConstants.IdInterpanHeatExchangeA, 0 },
                { MultiSampleVariableConstants.IdInterpanHeatExchangeB, 1 },
                { MultiSampleVariableConstants.IdInterpanHeatExchangeC, 2 },

                { MultiSampleVariableConstants.IdPanARateRatio, 0 },
                { MultiSampleVariableConstants.IdPanBRateRatio, 1 },
                { MultiSampleVariableConstants.IdPanCRateRatio, 2 },

                { MultiSampleVariableConstants.IdSamplePanATCRate, 0 },
                { MultiSampleVariableConstants.IdSamplePanBTCRate, 1 },
                { MultiSampleVariableConstants.IdSamplePanCTCRate, 2 },

                { MultiSampleVariableConstants.IdSamplePanATC, 0 },
                { MultiSampleVariableConstants.IdSamplePanBTC, 1 },
                { MultiSampleVariableConstants.IdSamplePanCTC, 2 },
                { MultiSampleVariableConstants.IdSamplePanATCUncal, 0 },
                { MultiSampleVariableConstants.IdSamplePanBTCUncal, 1 },
                { MultiSampleVariableConstants.IdSamplePancTCUncal, 2 },

                { MultiSampleVariableConstants.IdSamplePanATCRateAverage, 0 },
                { MultiSampleVariableConstants.IdSamplePanBTCRateAverage, 1 },
                { MultiSampleVariableConstants.IdSamplePanCTCRateAverage, 2 },

                { MultiSampleVariableConstants.IdT1DeltaTAC, 0 },
                { MultiSampleVariableConstants.IdT1DeltaTBC, 1 },
                { MultiSampleVariableConstants.IdT1DeltaTCC, 2 },
                { MultiSampleVariableConstants.IdT1DeltaTACUncal, 0 },
                { MultiSampleVariableConstants.IdT1DeltaTBCUncal, 1 },
                { MultiSampleVariableConstants.IdT1DeltaTCCUncal, 2 },
                { MultiSampleVariableConstants.IdT1DeltaTAuVUnc, 0 },
                { MultiSampleVariableConstants.IdT1DeltaTBuVUnc, 1 },
                { MultiSampleVariableConstants.IdT1DeltaTCuVUnc, 2 },
                { MultiSampleVariableConstants.IdT1DeltaTAuVUncal, 0 },
                { MultiSampleVariableConstants.IdT1DeltaTBuVUncal, 1 },
                { MultiSampleVariableConstants.IdT1DeltaTCuVUncal, 2 },
                { MultiSampleVariableConstants.IdT1DeltaTAuVUnfilt, 0 },
                { MultiSampleVariableConstants.IdT1DeltaTBuVUnfilt, 1 },
                { MultiSampleVariableConstants.IdT1DeltaTCuVUnfilt, 2 },

                { MultiSampleVariableConstants.IdDeltaTAC, 0 },
                { MultiSampleVariableConstants.IdDeltaTBC, 1 },
                { MultiSampleVariableConstants.IdDeltaTCC, 2 },
                { MultiSampleVariableConstants.IdDeltaTACUncal, 0 },
                { MultiSampleVariableConstants.IdDeltaTBCUncal, 1 },
                { MultiSampleVariableConstants.IdDeltaTCCUncal, 2 },
                { MultiSampleVariableConstants.IdDeltaTAuVUnc, 0 },
                { MultiSampleVariableConstants.IdDeltaTBuVUnc, 1 },
                { MultiSampleVariableConstants.IdDeltaTCuVUnc, 2 },
                { MultiSampleVariableConstants.IdDeltaTAuVUncal, 0 },
                { MultiSampleVariableConstants.IdDeltaTBuVUncal, 1 },
                { MultiSampleVariableConstants.IdDeltaTCuVUncal, 2 },
                { MultiSampleVariableConstants.IdDeltaTAuVUncUnfilt, 0 },
                { MultiSampleVariableConstants.IdDeltaTBuVUncUnfilt, 1 },
                { MultiSampleVariableConstants.IdDeltaTCuVUncUnfilt, 2 },
                { MultiSampleVariableConstants.IdDeltaTAuVUnfilt, 0 },
                { MultiSampleVariableConstants.IdDeltaTBuVUnfilt, 1 },
                { MultiSampleVariableConstants.IdDeltaTCuVUnfilt, 2 },

                { MultiSampleVariableConstants.IdDeltaT0AC, 0 },
                { MultiSampleVariableConstants.IdDeltaT0BC, 1 },
                { MultiSampleVariableConstants.IdDeltaT0CC, 2 },
                { MultiSampleVariableConstants.IdDeltaT0AuV, 0 },
                { MultiSampleVariableConstants.IdDeltaT0BuV, 1 },
                { MultiSampleVariableConstants.IdDeltaT0CuV, 2 },
                { MultiSampleVariableConstants.IdDeltaT0AuVUnc, 0 },
                { MultiSampleVariableConstants.IdDeltaT0BuVUnc, 1 },
                { MultiSampleVariableConstants.IdDeltaT0CuVUnc, 2 },
                { MultiSampleVariableConstants.IdDeltaT0AuVUncUnfilt, 0 },
                { MultiSampleVariableConstants.IdDeltaT0BuVUncUnfilt, 1 },
                { MultiSampleVariableConstants.IdDeltaT0CuVUncUnfilt, 2 },
                { MultiSampleVariableConstants.IdDeltaT0AuVUnfilt, 0 },
                { MultiSampleVariableConstants.IdDeltaT0BuVUnfilt, 1 },
                { MultiSampleVariableConstants.IdDeltaT0CuVUnfilt, 2 },

                { MultiSampleVariableConstants.IdTemperatureA, 0 },
                { MultiSampleVariableConstants.IdTemperatureB, 1 },
                { MultiSampleVariableConstants.IdTemperatureC, 2 },
                { MultiSampleVariableConstants.IdTemperatureAUncalibrated, 0 },
                { MultiSampleVariableConstants.IdTemperatureBUncalibrated, 1 },
                { MultiSampleVariableConstants.IdTemperatureCUncalibrated, 2 },

                { MultiSampleVariableConstants.HeatCapacityCalFactorA, 0 },
                { MultiSampleVariableConstants.HeatCapacityCalFactorB, 1 },
                { MultiSampleVariableConstants.HeatCapacityCalFactorC, 2 },
                { MultiSampleVariableConstants.IdDirectHeatCapacityAUncal, 0 },
                { MultiSampleVariableConstants.IdDirectHeatCapacityBUncal, 1 },
                { MultiSampleVariableConstants.IdDirectHeatCapacityCUncal, 2 },
                { MultiSampleVariableConstants.NormalizedDirectHeatCapacityAUncal, 0 },
                { MultiSampleVariableConstants.NormalizedDirectHeatCapacityBUncal, 1 },
                { MultiSampleVariableConstants.NormalizedDirectHeatCapacityCUncal, 2 },

                { MultiSampleVariableConstants.UncalibratedHeatFlowA, 0 },
                { MultiSampleVariableConstants.UncalibratedHeatFlowB, 1 },
                { MultiSampleVariableConstants.UncalibratedHeatFlowC, 2 },
                { MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowA, 0 },
                { MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowB, 1 },
                { MultiSampleVariableConstants.NormalizedUncalibratedHeatFlowC, 2 },

                { MultiSampleVariableConstants.NormalizedHeatCapStdA, 0 },
                { MultiSampleVariableConstants.NormalizedHeatCapStdB, 1 },
                { MultiSampleVariableConstants.NormalizedHeatCapStdC, 2 },

                { MercuryMDSCVariableConstants.IdMsModulatedAverageHeatFlowFiltA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedAverageHeatFlowFiltB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedAverageHeatFlowFiltC, 2 },

                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingFinalA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingFinalB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityNonReversingFinalC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityReversingA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityReversingB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityReversingC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityReversingUncA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityReversingUncB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatCapacityReversingUncC, 2 },

                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowAmplitudeFiltA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowAmplitudeFiltB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowAmplitudeFiltC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowFiltA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowFiltB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowFiltC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedHeatFlowNonReversingFinalC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatCapacityFinalC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedReversingHeatFlowFinalC, 2 },

                { MercuryMDSCVariableConstants.IdMsModulatedSampleApparentHeatCapacityA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleApparentHeatCapacityB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleApparentHeatCapacityC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleHeatFlowAmplitudeFiltA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleHeatFlowAmplitudeFiltB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleHeatFlowAmplitudeFiltC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleHeatFlowFiltA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleHeatFlowFiltB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedSampleHeatFlowFiltC, 2 },

                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityNonReversingA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityNonReversingB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityNonReversingC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityReversingUncA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityReversingUncB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatCapacityReversingUncC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatFlowNonReversingA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatFlowNonReversingB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0HeatFlowNonReversingC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0ReversingHeatCapacityA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0ReversingHeatCapacityB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0ReversingHeatCapacityC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0ReversingHeatFlowA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0ReversingHeatFlowB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0ReversingHeatFlowC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0TotalHeatFlowA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0TotalHeatFlowB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedT0TotalHeatFlowC, 2 },

                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureAmplitudeFiltA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureAmplitudeFiltB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureAmplitudeFiltC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureFiltA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureFiltB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedTemperatureFiltC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowC, 2 },
                { MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedTotalHeatFlowFinalC, 2 },

                { MercuryMDSCVariableConstants.IdMsModulatedUnderlyingSampleRateA, 0 },
                { MercuryMDSCVariableConstants.IdMsModulatedUnderlyingSampleRateB, 1 },
                { MercuryMDSCVariableConstants.IdMsModulatedUnderlyingSampleRateC, 2 },

                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalA,
                    0
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalB,
                    1
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatCapacityNonReversingFinalC,
                    2
                },

                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalA,
                    0
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalB,
                    1
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedHeatFlowNonReversingFinalC,
                    2
                },

                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalA,
                    0
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalB,
                    1
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatCapacityFinalC,
                    2
                },

                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalA,
                    0
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalB,
                    1
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedReversingHeatFlowFinalC,
                    2
                },

                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalA,
                    0
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalB,
                    1
                },
                {
                    MercuryMDSCVariableConstants.NormalizedIdMsModulatedTotalHeatFlowFinalC,
                    2
                },

                {
                    MercuryMDSCVariableConstants.NormalizedRevHeatCapacityAUncal,
                    0
                },
                {
                    MercuryMDSCVariableConstants.NormalizedRevHeatCapacityBUncal,
                    1
                },
                {
                    MercuryMDSCVariableConstants.NormalizedRevHeatCapacityCUncal,
                    2
                },

                {
                    MercuryMDSCVariableConstants.RevHeatCapacityUncFinalA,
                    0
                },
                {
                    MercuryMDSCVariableConstants.RevHeatCapacityUncFinalB,
                    1
                },
                {
                    MercuryMDSCVariableConstants.RevHeatCapacityUncFinalC,
                    2
                },
            };

            // Returns the new dictionary typed as IReadOnlyDictionary, so callers see only read
            // and lookup members. Because each call builds a separate instance, a change made to
            // one returned table is not seen by any other.
            return zoneVarIdToSampleIndex;
        }
        #endregion Public Overrides Methods
    }
}
