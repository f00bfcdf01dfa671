/*
 * Declares the contract a calibration tab's view model offers its view: three bindable commands
 * plus read-only access to the instrument, notification, test and application services it works
 * with. It builds on IViewModel with ICalibrationService as the type argument.
 */
using System.Windows.Input;
using RequestCenter;
using CalroVex.Common.VelroLio;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IAutoCalibrationTabViewModel : IViewModel<ICalibrationService>
    {
        /// <summary>
        /// Get-only, so a bound view can read the instrument type but cannot change it through this
        /// interface.
        /// </summary>
        MercuryInstrumentTypes InstrumentType { get; }

        ICommand DefaultCommand { get; }

        ICommand SelectFilePath { get; }

        ICommand ViewLoaded { get; }

        IMercuryInstrument InstrumentService { get; }

        INotificationService NotificationService { get; }

        ITestService TestService { get; }
        IApplicationService AppService { get; }
    }
}
