/*
 * Hosts the experiment calibration view. The constructor titles the tab and connects it to its
 * settings, Dispose disconnects them before base disposal, and CreateDefaultViewSettings makes the
 * settings type the constructor expects.
 */
using CalroVex.ThermalGeneral.Calibrations;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Experiment calibration view of the Discovery DSC.
	/// </summary>
	public class ExperimentCalibrationTab : DocTabBase
	{
		private readonly ExperimentCalibrationViewSettings viewSettings;

		public ExperimentCalibrationTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.CalibrationTabName;
			// Any other settings type becomes null here, which skips both the connect and the
			// disconnect.
			viewSettings = settings as ExperimentCalibrationViewSettings;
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
			return new ExperimentCalibrationViewSettings();
		}
	}
}
