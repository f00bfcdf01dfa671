/*
 * Hosts the service calibration view. The tab connects to ServiceCalibrationViewSettings when
 * built and disconnects on dispose, and CreateDefaultViewSettings returns a fresh settings object.
 */
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Service calibration view of the Discovery DSC.
	/// </summary>
	public class ServiceCalibrationTab : DocTabBase
	{
		private readonly ServiceCalibrationViewSettings viewSettings;

		public ServiceCalibrationTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.ServiceCalibrationTitle;
			// If settings is not a ServiceCalibrationViewSettings, the field is null and the tab
			// runs without connected settings.
			viewSettings = settings as ServiceCalibrationViewSettings;
			viewSettings?.ConnectView(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				viewSettings?.DisconnectView();
			}
			base.Dispose(disposing);
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new ServiceCalibrationViewSettings();
		}
	}
}
