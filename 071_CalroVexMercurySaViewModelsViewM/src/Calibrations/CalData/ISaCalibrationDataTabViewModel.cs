using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.CalData
{
    /// <summary>
    /// Contract for the SA calibration data tab, implemented by SaCalibrationDataTabViewModel; it
    /// adds nothing to the common calibration data tab.
    /// </summary>
    public interface ISaCalibrationDataTabViewModel : IBaseCalibrationDataTabViewModel
    {
    }
}
