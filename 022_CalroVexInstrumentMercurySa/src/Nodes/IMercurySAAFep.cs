/*
 * Front-end node contract that extends the shared FEP contract with single-point temperature
 * calibration, weight tare, user weight range and weight-calibration state. The calibration
 * sequence itself sits in the WeightCal object. Its status handlers cast the instrument's FEP to
 * this interface and write CurrentCalibrationState.
 */
using System;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.AutoSampler;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercurySa;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    public interface IMercurySAAFep: IMercuryFEP
    {
        bool RefreshSinglePointTempCal();
        bool SetSinglePointTempCal();
        bool StartWeightTare();
        bool SetUserWightRange();
       
        WeightCalibrationModes CalibrationType { get; }
        WeightCalibrationPoint CalibrationPoint  { get; }
        WeightCalibrationPoint CalibrationWeightRange { get; }
        WeightCalibrationStates CalibrationState { get; }
        CalibrationProcessEnum CalibrationProcess { get; }
        string WeightCalStatusText { get;set; }
        
        double InitialWeight { get; set; }
        bool UserWeightRangeDisable { get; set; }
        bool LowWeightEnable { get; set; }
        bool HighWeightEnable { get; set; }

        float BalanceTemperature { get; set; }
        float MeasureTemp { get; set; }
        float ReferenceTemp { get; set; }

        DateTime SinglePointCalTimeApplied { get; set; }
        WeightCalImplementation WeightCal { get; }
        PreWeighImplementation PreWeigh { get; }
        /// <summary>
        /// This is the only settable calibration state here; CalibrationState and the other
        /// calibration members above are read-only.
        /// </summary>
        WeightCalibrationStates CurrentCalibrationState { get; set; }
    }
}
