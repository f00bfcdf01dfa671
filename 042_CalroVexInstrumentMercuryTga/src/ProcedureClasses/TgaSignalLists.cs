using System.Collections.Generic;
using CalroVex.InstrumentMercuryTypesTga;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses
{
    /// <summary>
    /// Signal id selections of the Mercury TGA, drawn from TgaSignalIds. The lists are public,
    /// static and mutable, so callers that add to one copy it first.
    /// </summary>
    public static class TgaSignalLists
    {
        /// <summary>
        /// Primary signals: time, temperatures, weights and the purge flows.
        /// </summary>
        public static List<int> FundamentalList = new List<int>
        {
            (int)TgaSignalIds.IdCommonTime,
            (int)TgaSignalIds.IdSampleDisplayTemperature_C,
            (int)TgaSignalIds.IdSetPointTemperature_C,
            (int)TgaSignalIds.IdSampleDisplayWeight_mg,
            (int)TgaSignalIds.IdWeightChangePercent,
            (int)TgaSignalIds.IdWeightPercentDerivative,
            (int)TgaSignalIds.IdSampleGasFlowRate_mLperMin,
            (int)TgaSignalIds.IdBasePurgeFlowRate_mLperMin,
        };

        /// <summary>
        /// Furnace, power, transducer and reference junction signals shown on the extended page.
        /// </summary>
        public static List<int> ExtendedList = new List<int>
        {
            (int)TgaSignalIds.IdPowerDelivered_W,
            (int)TgaSignalIds.IdFurnaceVoltage_V,
            (int)TgaSignalIds.IdFurnaceCurrent_A,
            (int)TgaSignalIds.IdFurnaceImpedance_Ohm,
            (int)TgaSignalIds.IdRefJuncTemperature_C,
            (int)TgaSignalIds.IdSampleTemperatureFiltered_C,
            (int)TgaSignalIds.IdRampRate_CperMin,
            (int)TgaSignalIds.IdMeterTemperature_C,
            (int)TgaSignalIds.IdWeightADC,
            (int)TgaSignalIds.IdCorrectedWeight,
            (int)TgaSignalIds.IdUnTaredWeight,
            (int)TgaSignalIds.IdTaredWeight_mg,
        };

        /// <summary>
        /// Modulated TGA signals; the basic and extended modulated selections are this one list.
        /// </summary>
        public static List<int> ModulatedTGASignals = new List<int>
        {
            (int)TgaSignalIds.IdMTGATemperatureAvg,
            (int)TgaSignalIds.IdMTGATemperatureModulatedAmplitude,
            (int)TgaSignalIds.IdMTGAWeightAvg,
            (int)TgaSignalIds.IdMTGAWeightModulatedAmplitude,
            (int)TgaSignalIds.IdMTGAWeightPercent,
            (int)TgaSignalIds.IdMTGAWeightActivationEnergyKJ,
        };

        /// <summary>
        /// Added by the DTA and Curie calibration procedures: the uncorrected temperature, weight,
        /// corrected delta T and DTA signal they analyse.
        /// </summary>
        public static List<int> CalibrationSignals = new List<int>
        {
            (int)TgaSignalIds.IdSampleTemperatureRawUnc_C,
            (int)TgaSignalIds.IdSampleDisplayWeight_mg,
            (int)TgaSignalIds.IdDeltaTCorrected,
            (int)TgaSignalIds.IdDta_C,
        };
    }
}
