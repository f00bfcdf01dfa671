/*
 * Contract for an auto-calibration view model over ICalibrationService that also carries a
 * settable IApplicationService reference alongside its calibration model.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;


namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface ITzeroAutoCalViewModel : IViewModel<ICalibrationService>
    {
        IApplicationService ApplicationService { get; set; }
    }
}
