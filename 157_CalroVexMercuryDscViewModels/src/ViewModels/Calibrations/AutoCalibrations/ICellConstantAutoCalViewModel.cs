/*
 * Declares the contract for the cell-constant auto-calibration view model, a notifying view model
 * over ICalibrationService. It holds one shared IDscTest, commands to add and remove data-grid
 * rows, check states for calibrate, verify and their combinations, and a global ramp and
 * isothermal segment.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// This is the View Model interface for cell constant Auto-calibration
    /// </summary>
    public interface ICellConstantAutoCalViewModel : IViewModel<ICalibrationService>, INotifyPropertyChanged
    {
        IDscTest CommonTest { get; set; }
        ICommand DataGridAddCommand { get; set; }
        ICommand DataGridRemoveCommand { get; set; }

        /// <summary>
        /// The radio pair is two separate bools, and nothing in this contract forces exactly one of
        /// them to be true.
        /// </summary>
        bool CalibrationRadioChecked { get; set; }
        bool VerificationRadioChecked { get; set; }
        bool VerifyAfterCalChecked { get; set; }
        bool CalIfVerifyFailsChecked { get; set; }

        bool IsothermChecked { get; set; }

        RampSegment GlobalRampSegment { get; set; }

        IsoThermalSegment GlobalIsoSegment { get; set; }
    }
}
