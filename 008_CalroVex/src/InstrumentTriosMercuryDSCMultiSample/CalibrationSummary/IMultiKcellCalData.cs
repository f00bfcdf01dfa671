/*
 * Extends IDscCalData for multi-sample KCell calibration with a list of MultiTempCalKCellAnalysis
 * inputs, the selected MercuryTemperatureKCellStandard, a KcellAppliedChecked flag, and a
 * parameterless FillResponseWithAverageApplied.
 */
using System.Collections.Generic;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary
{
    public interface IMultiKcellCalData : IDscCalData
    {

        List<MultiTempCalKCellAnalysis> KCellInputAnalysis { get; set; }
        /// <summary>
        /// Takes no arguments, unlike the IMultiTempCalData method of the same name, which takes a
        /// MercuryHeatFlowType.
        /// </summary>
        List<MultiTempCalKCellAnalysis> FillResponseWithAverageApplied();
        MercuryTemperatureKCellStandard SelectedStandard { get; set; }
        bool KcellAppliedChecked { get; set; }

    }
}
