/*
 * Specifies the semi-automatic weight calibration view model: start and stop commands, separate
 * commands to calibrate the low and high points, and a validatable weight input for each point.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.VelroLio;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryCommonCalibrationService;
using RequestCenter;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    public interface ISemiWeightCalViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand StartCommand { get; }

        ICommand StopCommand { get; }

        ICommand CalibrateLowCommand { get; }

        ICommand CalibrateHighCommand { get; } 

        /// <summary>
        /// Typed as IValidatableProperty rather than plain numbers; these pair with
        /// CalibrateLowCommand and CalibrateHighCommand respectively.
        /// </summary>
        IValidatableProperty SemiLowWeight { get; set; }

        IValidatableProperty SemiHighWeight { get; set; }
    }
}
