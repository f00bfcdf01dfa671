/*
 * Declares the contract for the temperature auto-calibration view model, member for member the
 * same shape as the cell-constant interface. It has a shared IDscTest, data-grid add and remove
 * commands, calibration and verification check states, an isotherm flag, and global ramp and
 * isothermal segments, all settable.
 */
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryDSCTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonCalibrationService;
using System.Windows.Input;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <inheritdoc cref="IViewModel{T}" />
    /// <summary>
    /// This is the View Model interface for Temperature Autocalibration
    /// </summary>
    public interface ITempAutoCalViewModel:  IViewModel<ICalibrationService>, INotifyPropertyChanged
    {
        IDscTest CommonTest { get; set; }
        ICommand DataGridAddCommand { get; set; }
        ICommand DataGridRemoveCommand { get; set; }

        bool CalibrationRadioChecked { get; set; }
        bool VerificationRadioChecked { get; set; }
        bool VerifyAfterCalChecked { get; set; }
        bool CalIfVerifyFailsChecked { get; set; }

        bool IsothermChecked { get; set; }

        RampSegment GlobalRampSegment { get; set; }

        IsoThermalSegment GlobalIsoSegment { get; set; }
    }
}
