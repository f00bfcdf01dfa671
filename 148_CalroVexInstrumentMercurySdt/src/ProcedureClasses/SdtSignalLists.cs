using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypesSdt;

namespace CalroVex.InstrumentMercurySdt.ProcedureClasses
{
    /// <summary>
    /// Signal id lists the SDT procedure templates and the cortex node ask for. The lists are
    /// public, static and mutable, so a change made through one is seen by every user. Which
    /// signal stands in which list is of our own choosing, from the signal names; the calibration
    /// lists hold the ids of the SDT's signal-to-variable table whose variables their analyses read.
    /// </summary>
    public static class SdtSignalLists
    {
        public static List<int> FundamentalList = new List<int>
        {
            (int)SdtSignalIds.TIME_SIGNAL, (int)SdtSignalIds.TemperatureFractionalDegreesCelsius,
            (int)SdtSignalIds.Weight, (int)SdtSignalIds.CalibratedHeatFlowMw
        };

        public static List<int> FundamentalSingleSampleList = new List<int>
        {
            (int)SdtSignalIds.WeightUg, (int)SdtSignalIds.UncalibratedHeatFlowMw
        };

        public static List<int> FundamentalDualSampleList = new List<int>
        {
            (int)SdtSignalIds.TIME_SIGNAL, (int)SdtSignalIds.TemperatureFractionalDegreesCelsius,
            (int)SdtSignalIds.Weight, (int)SdtSignalIds.CalibratedHeatFlowMwA, (int)SdtSignalIds.CalibratedHeatFlowMwB
        };

        public static List<int> FundamentalExtended = new List<int>
        {
            (int)SdtSignalIds.TemperatureLatestControlDegreesCelsius, (int)SdtSignalIds.AssyPurgeFlowRate,
            (int)SdtSignalIds.GasDeliveryPressure
        };

        public static List<int> ExtendedSingleSampleList = new List<int>
        {
            (int)SdtSignalIds.WeightUg, (int)SdtSignalIds.UncalibratedHeatFlowMw,
            (int)SdtSignalIds.AmpTemperatureFractionalDegreesCelsius
        };

        public static List<int> ModulatedDSCList = new List<int>
        {
            (int)SdtSignalIds.ModulatedHeatFlowRateMilliWatts
        };

        public static List<int> ModulatedDSCExtendedList = new List<int>
        {
            (int)SdtSignalIds.ModulatedHeatFlowRateMilliWatts, (int)SdtSignalIds.AmpTemperatureFractionalDegreesCelsius
        };

        public static List<int> SingleModeModulatedTGAList = new List<int>
        {
            (int)SdtSignalIds.ModulatedWeight
        };

        public static List<int> DualModeModulatedTGAList = new List<int>
        {
            (int)SdtSignalIds.ModulatedWeight
        };

        public static List<int> ExtendedSingleSampleMTGAList = new List<int>
        {
            (int)SdtSignalIds.ModulatedWeight, (int)SdtSignalIds.WeightUg
        };

        // Sample temperature raw (°C), heat flow delta T (µV), uncalibrated heat flow average (mW).
        public static List<int> CalibrationSignals = new List<int>
        {
            25, 173, 88
        };

        // Sample temperature raw (°C), baseline delta T without exotherm (µV), sample temperature,
        // dual sample and reference weights and delta Ts, uncalibrated.
        public static List<int> HeatFlowCalibration = new List<int>
        {
            25, 182, 26, 167, 168, 169, 170
        };

        // Reference temperature raw (°C), delta T exotherm uncalibrated (µV).
        public static List<int> BaselineCalibration = new List<int>
        {
            15, 10
        };

        // Sample and reference weight raw (mV), reference temperature raw (°C), delta T exotherm
        // uncalibrated (µV).
        public static List<int> WeightCalibration = new List<int>
        {
            33, 39, 15, 10
        };

        public static List<int> Manufacturing = new List<int>
        {
            (int)SdtSignalIds.TIME_SIGNAL, (int)SdtSignalIds.TemperatureFractionalDegreesCelsius,
            (int)SdtSignalIds.TemperatureLatestControlDegreesCelsius, (int)SdtSignalIds.Weight,
            (int)SdtSignalIds.WeightUg, (int)SdtSignalIds.UncalibratedHeatFlowMw,
            (int)SdtSignalIds.UncalibratedHeatFlowMwA, (int)SdtSignalIds.UncalibratedHeatFlowMwB,
            (int)SdtSignalIds.AmpTemperatureFractionalDegreesCelsius, (int)SdtSignalIds.AssyPurgeFlowRate,
            (int)SdtSignalIds.GasDeliveryPressure
        };
    }
}
