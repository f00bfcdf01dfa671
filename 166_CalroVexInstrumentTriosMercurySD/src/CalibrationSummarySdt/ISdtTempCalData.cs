/*
 * Adds to the SDT calibration data a per-standard map of K-cell analyses and a method returning
 * the list with averaging applied.
 */
using System.Collections.Generic;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    public interface ISdtTempCalData : ISdtCalData
    {
        Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis { get; set; }
        List<TempCalKCellAnalysis> FillResponseWithAverageApplied();
    }
}
