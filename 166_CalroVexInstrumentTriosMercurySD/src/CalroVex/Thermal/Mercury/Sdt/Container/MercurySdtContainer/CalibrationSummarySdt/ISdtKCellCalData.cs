/*
 * Extends the SDT calibration data with K-cell analyses keyed by standard, a method returning them
 * with averaging applied, the selected and available K-cell standards, and a settable applied
 * flag.
 */
using System;
using System.Collections.Generic;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.Sdt.Container.MercurySdtContainer.CalibrationSummarySdt
{
    public interface ISdtKCellCalData : InstrumentTriosMercurySDT.CalibrationSummarySdt.ISdtCalData
    {
        Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> KCellInputAnalysis { get; set; }
        List<TempCalKCellAnalysis> FillResponseWithAverageApplied();
        MercuryTemperatureKCellStandard SelectedStandard { get; set; }
        List<MercuryTemperatureKCellStandard> Standards { get; set; }
        Boolean KcellAppliedChecked { get; set; }
    }
}
