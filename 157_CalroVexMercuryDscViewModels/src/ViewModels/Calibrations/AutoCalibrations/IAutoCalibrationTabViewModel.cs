/*
 * Declares the contract for the auto-calibration tab's view model, a view model over
 * ICalibrationService. It exposes the Tzero label text, three commands, and the instrument,
 * notification, test and application services.
 */
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.Windows.Input;

namespace CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IAutoCalibrationTabViewModel : IViewModel<ICalibrationService>
    {
        string TzeroLabel { get; }
        ICommand DefaultCommand { get; }
        ICommand SelectFilePath { get; }
        ICommand ViewLoaded { get; }
        IMercuryInstrument InstrumentService { get; }
        INotificationService NotificationService { get; }

        ITestService TestService { get; }

        IApplicationService AppService { get; }
    }
}
