/*
 * Contract for the CTE calibration view model: summary data, instrument, all input analyses and
 * the subset selected for averaging, the chosen analysis model with a map from each model to
 * localized text, and two read-only values.
 */
using System.Collections.Generic;
using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.TMAUI.CalibrationDocuments.CTECal
{
	public interface ICTECalViewModel
	{
		ITmaCTECalData CTECalSummary { get; set; }
		IMercuryInstrument InstrumentService { get; set; }
		
		bool ShowSummary { get; set; }

		List<CTECalAnalysis> AllInputFilesList { get; set; }
		List<CTECalAnalysis>
			SelectedInputFilesCTEAverageList { get; set; }
		
		bool HasCTECal { get; set; }
		Dictionary<CTEAnalysisModelSelection, string> AnalysisTypesToLocalizedDictionary { get; set; }
		CTEAnalysisModelSelection SelectedAnalysis { get; set; }
		string SelectededStandardName { get; }
		bool IsMTMA { get; }
	}
}
