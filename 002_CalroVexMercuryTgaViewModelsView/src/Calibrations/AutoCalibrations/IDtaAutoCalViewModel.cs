using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Contract for the DTA auto-calibration page, implemented by DtaAutoCalViewModel.
    /// </summary>
    public interface IDtaAutoCalViewModel : IViewModel<ICalibrationService>
    {
    }
}
