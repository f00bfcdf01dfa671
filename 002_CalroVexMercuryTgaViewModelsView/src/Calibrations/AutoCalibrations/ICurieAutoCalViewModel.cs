/*
 * Describes the view model behind an automatic Curie calibration screen: a test object, commands
 * to add and remove data grid rows, and flags and numbers for the mode and temperature options.
 * Every member has a setter, so even the commands can be replaced after construction.
 */
using System;
using System.Windows.Input;
using RequestCenter;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface ICurieAutoCalViewModel : IViewModel<ICalibrationService>
    {
        ITest CommonTest { get; set; }
        ICommand DataGridAddCommand { get; set; }
        ICommand DataGridRemoveCommand { get; set; }
        Boolean CalibrationRadioChecked { get; set; }
        Boolean VerificationRadioChecked { get; set; }
        Boolean VerifyAfterCalChecked { get; set; }
        Boolean CalIfVerifyFailsChecked { get; set; }
        Boolean IsothermChecked { get; set; }
        Single RampRate { get; set; }
        Single IsothermValue { get; set; }

    }
}
