using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Heat capacity calibration results view of the Discovery DSC; saved heat capacity
	/// calibration results open in it.
	/// </summary>
	public class HeatCapCalTab : DocTabBase
	{
		private readonly DSCCalibrationViewSettings viewSettings;

		public HeatCapCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.CalibrationResultsTabName;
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
			return new DSCCalibrationViewSettings(AppViewType.DSCHeatCapCalib, (short)ObjectTypeIds.HeatCapCalViewSettings);
		}
	}
}
