/*
 * Extends the TGA calibration data with a settable map from each default standard to its K-cell
 * analyses, and a method returning such a list.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Mercury.General.CalibrationSummary;
using System.Collections.Generic;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga {
	public interface ITgaCurieCalData : ITgaCalData { 
		Dictionary<DefaultStandardsEnum, List<TempCalKCellAnalysis>> TemperatureKCellInputAnalysis { get; set; }
		List<TempCalKCellAnalysis> FillResponseWithAverageApplied();
	}
}
