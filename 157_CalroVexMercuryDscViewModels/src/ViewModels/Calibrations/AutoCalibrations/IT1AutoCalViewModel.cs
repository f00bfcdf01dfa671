using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <inheritdoc cref="IViewModel{T}" />
    /// <summary>
    /// This is the View Model interface for T1 Autocalibration
    /// </summary>
    public interface IT1AutoCalViewModel: IViewModel<ICalibrationService>, INotifyPropertyChanged
    {
        /// <summary>
        /// When set, a verification run follows the T1 calibration.
        /// </summary>
        bool VerifyCheckBox { get; set; }
    }
}
