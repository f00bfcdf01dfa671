using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View model contract for the baseline conditioning automatic calibration.
    /// </summary>
    public interface IBaselineConditioningAutoCalViewModel : IViewModel<ICalibrationService>
    {
    }
}
