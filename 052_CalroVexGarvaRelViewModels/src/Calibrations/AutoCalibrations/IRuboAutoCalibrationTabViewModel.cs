/*
 * Declares what a calibration tab view model offers its view: an IViewModel over
 * ICalibrationService with change notification, read-only commands, and the instrument type plus
 * the instrument, notification, test and application services it uses.
 */
using System.ComponentModel;
using System.Windows.Input;

using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.AutoCalibrations
{
	public interface IRuboAutoCalibrationTabViewModel : IViewModel<ICalibrationService>, INotifyPropertyChanged
	{
		/// <summary>
		/// Getter only, so a bound view can read the instrument type but cannot set it.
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
