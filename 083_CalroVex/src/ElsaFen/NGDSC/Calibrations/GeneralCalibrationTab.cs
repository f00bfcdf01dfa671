/*
 * Hosts the general calibration view, linking the tab to GeneralCalibrationViewSettings from
 * construction until Dispose; CreateDefaultViewSettings supplies a new instance of that type.
 */
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// General calibration view of the Discovery DSC.
	/// </summary>
	public class GeneralCalibrationTab : DocTabBase
	{
		private readonly GeneralCalibrationViewSettings viewSettings;

		public GeneralCalibrationTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.GeneralCalibrationTitle;
			viewSettings = settings as GeneralCalibrationViewSettings;
			viewSettings?.ConnectView(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only an explicit dispose disconnects, not finalization; the base class is
				// disposed either way.
				viewSettings?.DisconnectView();
			}
			base.Dispose(disposing);
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new GeneralCalibrationViewSettings();
		}
	}
}
