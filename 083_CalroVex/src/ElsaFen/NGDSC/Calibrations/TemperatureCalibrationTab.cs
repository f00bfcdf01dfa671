/*
 * Hosts the temperature calibration view, connected to DSCCalibrationViewSettings for its
 * lifetime; the default settings use the TempCalib view type.
 */
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Temperature calibration view of the Discovery DSC.
	/// </summary>
	public class TemperatureCalibrationTab : DocTabBase
	{
		private readonly DSCCalibrationViewSettings viewSettings;

		public TemperatureCalibrationTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.TemperatureCalibrationTitle;
			// A non-matching settings type leaves the tab unconnected.
			viewSettings = settings as DSCCalibrationViewSettings;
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
			// Passes 0 where the results tabs pass an ObjectTypeIds value.
			return new DSCCalibrationViewSettings(AppViewType.TempCalib, 0);
		}
	}
}
