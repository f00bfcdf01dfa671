/*
 * Contract for the temperature calibration view model: summary data, instrument, a flag for
 * whether a temperature calibration exists, all input analyses, and two selected subsets, one for
 * the temperature average and one for the KCell average.
 */
using System.Collections.Generic;

using CalroVex.InstrumentTriosTma.CalibrationSummaryTma;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.TMAUI.CalibrationDocuments.TemperatureCalCal
{
    public interface ITempCalViewModel
    {
        ITmaTempCalData TempCalSummary { get; set; }
        IMercuryInstrument InstrumentService { get; set; }

        bool ShowSummary { get; set; }

        List<TMATempCalAnalysis> AllInputFilesList { get; set; }
        List<TMATempCalAnalysis>
            SelectedInputFilesTempAverageList { get; set; }

        List<TMATempCalAnalysis>
            SelectedInputFilesKCellAverageList { get; set; }

        bool HasTempCal { get; set; }
    }
}
