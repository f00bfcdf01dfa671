/*
 * Defines the contract for a view model that holds a temperature calibration summary and a K-cell
 * calibration summary, a selected summary, the instrument, lists of analysis input files, and
 * flags for which calibrations are present.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Sdt.MercurySdtViewModels.ViewModels;
using CalroVex.Thermal.Mercury.Sdt.Container.MercurySdtContainer.CalibrationSummarySdt;

namespace CalroVex.Thermal.Mercury.Sdt.Container.MercurySdtContainerUI.CalibrationDocuments.Temperature_KCell
{
    public interface ISdtTempKcellCalViewModel
    {
        ISdtTempCalData TempCalSummary { get; set; }
        ISdtKCellCalData KCellCalSummary { get; set; }

        ISdtCalData SelectedSummary { get; set; }

        IMercuryInstrument InstrumentService { get; set; }

        bool ShowSummary { get; set; }

        List<TempCalKCellAnalysis> AllInputFilesList { get; set; }
        List<TempCalKCellAnalysis> SelectedInputFilesTempAverageList { get; set; }
        /// <summary>
        /// Unlike the two List properties, this ObservableCollection raises change notifications
        /// when items are added or removed.
        /// </summary>
        ObservableCollection<TempCalKCellAnalysisItemViewModel> SelectedInputFilesKCellAverageList { get; set; }

        /// <summary>
        /// The interface sets no rule between these four flags; each can be set on its own.
        /// </summary>
        bool HasKCell { get; set; }
        bool HasTempCal { get; set; }
        bool IsTempCalOnly { get; set; }
        bool IsKcellOnly { get; set; }
    }
}
