/*
 * Contract for the disposable SDT auto-calibration tab view model over the calibration service.
 */
using System;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface ISdtAutoCalibrationTabViewModel : IViewModel<ICalibrationService>, IDisposable
    {
        /// <summary>
        /// Every command and service here is get-only, so views bind to the instances an
        /// implementation supplies and cannot swap them.
        /// </summary>
        ICommand DefaultCommand { get; }

        ICommand SelectFilePath { get; }

        ICommand ViewLoaded { get; }

        /// <summary>
        /// Instrument, notification, test and application services are exposed for bindings and
        /// callers that need them alongside the calibration service.
        /// </summary>
        IMercuryInstrument InstrumentService { get; }

        INotificationService NotificationService { get; }

        ITestService TestService { get; }

        IApplicationService AppService { get; }

    }
}
