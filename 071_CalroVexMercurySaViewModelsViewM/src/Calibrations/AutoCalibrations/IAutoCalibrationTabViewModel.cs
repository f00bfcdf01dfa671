/*
 * Describes the auto-calibration tab view model over ICalibrationService, exposing instrument,
 * notification, test and application services and commands for defaults, file path choice and view
 * loading.
 */
using System.Windows.Input;


using CalroVex.Common.PublicInterfaces.PrismUtility;


using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IAutoCalibrationTabViewModel : IViewModel<ICalibrationService>
    {
        MercuryInstrumentTypes InstrumentType { get; }

        ICommand DefaultCommand { get; }
        ICommand SelectFilePath { get; }

        /// <summary>
        /// The new modifier hides any ViewLoaded inherited through IViewModel, so callers using
        /// this interface get this command.
        /// </summary>
        new ICommand ViewLoaded { get; }

        IMercuryInstrument InstrumentService { get; }

        INotificationService NotificationService { get; }

        ITestService TestService { get; }

        IApplicationService AppService { get; }
    }
}
