/*
 * Contract for the view model of a combined temperature and cell-constant calibration view. It
 * exposes the summaries of both calibrations, the instrument, flags for which calibrations are
 * present and whether a summary is shown, and all input analyses plus the subsets chosen for each
 * average.
 */
using System.Collections.Generic;
using CalroVex.Mercury.General.CalibrationSummary;
using Immutable2;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary;
using System.Windows;

namespace CalroVex.Mercury.MultiDSCUI.CalibrationDocuments.Temperature_KCell
{
    public interface IMultiTempKcellCalViewModel
    {
        IMultiTempCalData TempCalSummary { get; set; }
        IMultiKcellCalData KCellCalSummary { get; set; }
        IMercuryInstrument InstrumentService { get; set; }
        bool ShowSummary { get; set; }
        List<MultiTempCalKCellAnalysis> AllInputFilesList { get; set; }
        List<MultiTempCalKCellAnalysis> SelectedInputFilesTempAverageList { get; set; }
        List<MultiTempCalKCellAnalysis> SelectedInputFilesKCellAverageList { get; set; }
        bool HasKCell { get; set; }
        bool HasTempCal { get; set; }
    }
}
