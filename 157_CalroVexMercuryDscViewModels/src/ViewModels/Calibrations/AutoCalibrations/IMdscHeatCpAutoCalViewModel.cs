using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// View model contract for the MDSC heat capacity automatic calibration.
    /// </summary>
    public interface IMdscHeatCpAutoCalViewModel : IViewModel<ICalibrationService>
    {
    }
}
