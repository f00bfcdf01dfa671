/*
 * Extends the shared calibration data tab contract with two paired selections, each a chosen
 * summary plus the list it is picked from: one pair for Curie data and one for DTA calibrations.
 */
using System.Collections.Generic;
using RequestCenter;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.CalData
{
    public interface ITgaCalibrationDataTabViewModel : IBaseCalibrationDataTabViewModel
    {
        ICalibrationSummaryBase SelectedCurieCalData { get; set; }
        List<ICalibrationSummaryBase> AvailableCurieCalData { get; set; }
        ICalibrationSummaryBase SelectedDtaCalibration { get; set; }
        List<ICalibrationSummaryBase> AvailableDtaCalibration { get; set; }
    }
}
