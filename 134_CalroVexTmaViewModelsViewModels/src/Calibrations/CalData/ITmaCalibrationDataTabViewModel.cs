/*
 * Extends the base calibration data tab with three selection pairs, for temperature, CTE and
 * MTMACTE calibrations. Each pair is a chosen ICalibrationSummaryBase plus the list it is picked
 * from.
 */
using System.Collections.Generic;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.CalData
{
    public interface ITmaCalibrationDataTabViewModel : IBaseCalibrationDataTabViewModel
    {
        #region Include Partial-Class files from Resources
        /// <summary>
        /// Each list is a settable List, so a binding can swap it whole.
        /// </summary>
        ICalibrationSummaryBase SelectedTempCalData { get; set; }
        List<ICalibrationSummaryBase> AvailableTempCalData { get; set; }

        ICalibrationSummaryBase SelectedCTECalData { get; set; }
        List<ICalibrationSummaryBase> AvailableCTECalData { get; set; }

        ICalibrationSummaryBase SelectedMTMACTECalData { get; set; }
        List<ICalibrationSummaryBase> AvailableMTMACTECalData { get; set; }

        #endregion
    }
}
