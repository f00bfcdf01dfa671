using CalroVex.InstrumentMercuryTypesDsc;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses
{
    /// <summary>
    /// The DSC signal sets the instrument is asked to send, by page and cell type. Callers copy
    /// these shared arrays before changing a list.
    /// </summary>
    public static class SignalLists
    {
        /// <summary>
        /// Primary signals of single-sample cells, whatever the heat-flow type.
        /// </summary>
        public static readonly int[] FundamentalListCommon =
        {
            (int)DSCSignalIds.ExperimentTimeSeconds, (int)DSCSignalIds.Temperature, (int)DSCSignalIds.HeatFlow, (int)DSCSignalIds.SampleTC,
            (int)DSCSignalIds.T0C, (int)DSCSignalIds.DeltaTC, (int)DSCSignalIds.DeltaT0C
        };

        /// <summary>
        /// Primary signals a T4P cell adds to the common list.
        /// </summary>
        public static readonly int[] T4PFundamental =
        {
            (int)DSCSignalIds.HeatFlowT4P, (int)DSCSignalIds.SamplePanTc, (int)DSCSignalIds.ReferencePanTC
        };

        /// <summary>
        /// Primary signals of multi-sample cells.
        /// </summary>
        public static readonly int[] FundamentalMultiListCommon =
        {
            (int)DSCSignalIds.ExperimentTimeSeconds, (int)DSCSignalIds.Temperature, (int)DSCSignalIds.HeatFlow, (int)DSCSignalIds.SampleTC, (int)DSCSignalIds.T0C
        };

        /// <summary>
        /// Extended process signals of single-sample cells, whatever the heat-flow type.
        /// </summary>
        public static readonly int[] ExtendedSignalsCommon =
        {
            (int)DSCSignalIds.Pressure, (int)DSCSignalIds.BasePurgeFlow, (int)DSCSignalIds.CellPurgeFlow,
            (int)DSCSignalIds.FlangeC, (int)DSCSignalIds.HeaterC, (int)DSCSignalIds.PowerDeliveredW,
            (int)DSCSignalIds.TempRateCelsiusPerMinute
        };

        /// <summary>
        /// Extended process signals of multi-sample cells.
        /// </summary>
        public static readonly int[] MsExtendedSignalsCommon =
        {
            (int)DSCSignalIds.Pressure, (int)DSCSignalIds.CellPurgeFlow, (int)DSCSignalIds.FlangeC,
            (int)DSCSignalIds.HeaterC, (int)DSCSignalIds.TempRateCelsiusPerMinute
        };

        /// <summary>
        /// Extended signals of the T1 heat-flow type.
        /// </summary>
        public static readonly int[] ExtendedT1Signals =
        {
            (int)DSCSignalIds.HeatFlowT1, (int)DSCSignalIds.HeatFlowT1Unc, (int)DSCSignalIds.T1DeltaTC,
            (int)DSCSignalIds.IdT1HeatFlowAUncal, (int)DSCSignalIds.IdT1HeatFlowBUncal, (int)DSCSignalIds.IdT1HeatFlowCUncal
        };

        /// <summary>
        /// Extended signals of the T4 heat-flow type.
        /// </summary>
        public static readonly int[] ExtendedT4Signals =
        {
            (int)DSCSignalIds.HeatFlowT4, (int)DSCSignalIds.HeatFlowT4Unc, (int)DSCSignalIds.SampleHeatFlow,
            (int)DSCSignalIds.ReferenceHeatFlow, (int)DSCSignalIds.IdT4HeatFlowAUncal, (int)DSCSignalIds.IdT4HeatFlowBUncal,
            (int)DSCSignalIds.IdT4HeatFlowCUncal
        };

        /// <summary>
        /// Extended signals of the T4P heat-flow type.
        /// </summary>
        public static readonly int[] ExtendedT4PSignals =
        {
            (int)DSCSignalIds.HeatFlowT4P, (int)DSCSignalIds.HeatFlowT4PUnc, (int)DSCSignalIds.SamplePanTc,
            (int)DSCSignalIds.ReferencePanTC, (int)DSCSignalIds.T4P_Term1, (int)DSCSignalIds.T4P_Term2,
            (int)DSCSignalIds.T4P_Term3, (int)DSCSignalIds.T4P_Term4, (int)DSCSignalIds.IdT4PHeatFlowAUncal,
            (int)DSCSignalIds.IdT4PHeatFlowBUncal, (int)DSCSignalIds.IdT4PHeatFlowCUncal
        };

        /// <summary>
        /// Modulated (MDSC) primary signals of single-sample cells.
        /// </summary>
        public static readonly int[] ModulatedBasicSignals =
        {
            (int)DSCSignalIds.ModulatedTotalHeatFlowFinal, (int)DSCSignalIds.ModulatedReversingHeatFlowFinal,
            (int)DSCSignalIds.ModulatedHeatFlowNonReversingFinal, (int)DSCSignalIds.ModulatedReversingHeatCapacityFinal
        };

        /// <summary>
        /// Modulated (MDSC) primary signals of multi-sample cells.
        /// </summary>
        public static readonly int[] MsModulatedBasicSignals =
        {
            (int)DSCSignalIds.ModulatedTotalHeatFlowFinal, (int)DSCSignalIds.ModulatedReversingHeatFlowFinal,
            (int)DSCSignalIds.ModulatedHeatFlowNonReversingFinal
        };

        /// <summary>
        /// Modulated (MDSC) extended signals of single-sample cells.
        /// </summary>
        public static readonly int[] ModulatedExtendedSignals =
        {
            (int)DSCSignalIds.ModulatedHeatFlowAmplitude, (int)DSCSignalIds.ModulatedHeatFlowPhase,
            (int)DSCSignalIds.ModulatedTemperatureAmplitude, (int)DSCSignalIds.ModulatedTemperaturePhase,
            (int)DSCSignalIds.ModulatedHeatCapacity, (int)DSCSignalIds.ModulatedUnderlyingHeatingRate
        };

        /// <summary>
        /// Modulated (MDSC) extended signals that multi-sample cells add.
        /// </summary>
        public static readonly int[] MsModulatedExtendedSignals =
        {
            (int)DSCSignalIds.ModulatedSampleHeatFlowAmplitude, (int)DSCSignalIds.ModulatedReferenceHeatFlowAmplitude,
            (int)DSCSignalIds.ModulatedSamplePanTemperatureAmplitude, (int)DSCSignalIds.ModulatedReferencePanTemperatureAmplitude
        };

        /// <summary>
        /// Raw converter signals for manufacturing calibrations of single-sample cells.
        /// </summary>
        public static readonly int[] ManufacturingSignals =
        {
            (int)DSCSignalIds.T0ADC, (int)DSCSignalIds.T0mV, (int)DSCSignalIds.DeltaTADC, (int)DSCSignalIds.DeltaTmV,
            (int)DSCSignalIds.DeltaT0ADC, (int)DSCSignalIds.DeltaT0mV, (int)DSCSignalIds.FlangeADC, (int)DSCSignalIds.HeaterADC,
            (int)DSCSignalIds.PressureADC, (int)DSCSignalIds.ReferenceJunctionTemperatureADC
        };

        /// <summary>
        /// Raw converter signals for manufacturing calibrations of multi-sample cells.
        /// </summary>
        public static readonly int[] MsManufacturingSignals =
        {
            (int)DSCSignalIds.T0ADC, (int)DSCSignalIds.T0mV, (int)DSCSignalIds.DeltaTADC, (int)DSCSignalIds.DeltaTmV,
            (int)DSCSignalIds.FlangeADC, (int)DSCSignalIds.HeaterADC
        };
    }
}
