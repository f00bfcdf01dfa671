/*
 * Contract for the TMA auto-calibration tab over an ICalibrationService model. DefaultCommand and
 * SelectFilePath both set Model.FileDirectory, one from AppService.DefaultSavePath and the other
 * from a chosen folder.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface ITmaAutoCalibrationTabViewModel : IViewModel<ICalibrationService>
    {
        MercuryInstrumentTypes InstrumentType { get; }
        ICommand DefaultCommand { get; }
        ICommand SelectFilePath { get; }
        /// <summary>
        /// In TmaAutoCalibrationTabViewModel, ViewLoaded navigates the five sub-tab regions on
        /// first load only. If the instrument is disconnected at that moment, later loads do not
        /// retry.
        /// </summary>
        ICommand ViewLoaded { get; }
        IMercuryInstrument InstrumentService { get; }
        INotificationService NotificationService { get; }
        ITestService TestService { get; }
        IApplicationService AppService { get; }
    }
}
