/*
 * Calibration tab view model that adds nothing to its ViewModel<ICalibrationService> base and only
 * implements IServiceTabViewModel.
 */
using CalroVex.MercuryCommonTestService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.MercuryCommonContainer;

namespace CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels
{
    internal class ServiceTabViewModel : ViewModel<ICalibrationService>, IServiceTabViewModel
    {

    }
}
