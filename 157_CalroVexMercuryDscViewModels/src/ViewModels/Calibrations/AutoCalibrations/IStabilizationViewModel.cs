using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View model contract for the stabilization automatic calibration.
    /// </summary>
    public interface IStabilizationViewModel : IViewModel<ICalibrationService>
    {
    }
}
