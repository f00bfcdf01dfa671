/*
 * Declares what a temperature and KCell calibration view model exposes: the two calibration
 * summaries, the instrument, the HasKCell, HasTempCal and ShowSummary flags, and lists of input
 * analyses.
 */
using System.Collections.Generic;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.Temperature_KCell
{
    public interface ITempKcellCalViewModel
    {
        ITempCalData TempCalSummary { get; set; }
        IKcellCalData KCellCalSummary { get; set; }
        IMercuryInstrument InstrumentService { get; set; }
        bool ShowSummary { get; set; }
        /// <summary>
        /// There are three separate lists of TempCalKCellAnalysis: all inputs, and the selections
        /// for temperature and KCell averaging.
        /// </summary>
        List<TempCalKCellAnalysis> AllInputFilesList { get; set; }
        List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList { get; set; }
        List<TempCalKCellAnalysis> SelectedInputFilesKCellAverageList { get; set; }
        bool HasKCell { get; set; }
        bool HasTempCal { get; set; }
    }
}
