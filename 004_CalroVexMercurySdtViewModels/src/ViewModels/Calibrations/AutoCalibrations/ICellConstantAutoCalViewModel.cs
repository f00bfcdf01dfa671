/*
 * Contract for a disposable cell constant auto-calibration view model over the calibration
 * service, binding one SDT test, grid row commands, option flags and global segments.
 */
using System;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercurySDTTestService;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface ICellConstantAutoCalViewModel : IViewModel<ICalibrationService>, IDisposable
    {
        ISdtTest CommonTest { get; set; }
        ICommand DataGridAddCommand { get; set; }

        ICommand DataGridRemoveCommand { get; set; }

        /// <summary>
        /// These flags are independent settable booleans; nothing in the contract ties the
        /// calibration and verification values to each other.
        /// </summary>
        bool CalibrationRadioChecked { get; set; }
        bool VerificationRadioChecked { get; set; }
        bool VerifyAfterCalChecked { get; set; }
        bool CalIfVerifyFailsChecked { get; set; }
        bool IsothermChecked { get; set; }
        /// <summary>
        /// Both global segments are settable as whole objects, so callers can replace them rather
        /// than only edit them.
        /// </summary>
        RampSegment GlobalRampSegment { get; set; }
        IsoThermalSegment GlobalIsoSegment { get; set; }
    }
}
