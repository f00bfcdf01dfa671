/*
 * Hosts t-zero calibration results under the shared results title; its default settings are
 * DSCCalibrationViewSettings marked with the DSCTZeroCalib view type and the t-zero object type
 * id.
 */
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// T-zero calibration results view of the Discovery DSC; saved t-zero calibration
	/// results open in it.
	/// </summary>
	public class TZeroCalTab : DocTabBase
	{
		private readonly DSCCalibrationViewSettings viewSettings;

		public TZeroCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.CalibrationResultsTabName;
			viewSettings = settings as DSCCalibrationViewSettings;
			// The view stays connected until Dispose(true); a settings object of another type is
			// ignored.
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
			return new DSCCalibrationViewSettings(AppViewType.DSCTZeroCalib, (short)ObjectTypeIds.TZeroCalibrationViewSettings);
		}
	}
}
