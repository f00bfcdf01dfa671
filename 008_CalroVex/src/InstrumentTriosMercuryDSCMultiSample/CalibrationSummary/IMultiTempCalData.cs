/*
 * Extends IDscCalData for multi-sample temperature calibration with a list of
 * MultiTempCalKCellAnalysis inputs and a FillResponseWithAverageApplied method that takes a
 * MercuryHeatFlowType.
 */
using System.Collections.Generic;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary
{
    public interface IMultiTempCalData : IDscCalData
    {
        List<MultiTempCalKCellAnalysis> TemperatureKCellInputAnalysis { get; set; }
        List<MultiTempCalKCellAnalysis> FillResponseWithAverageApplied(MercuryHeatFlowType heatFlow);
    }
}
