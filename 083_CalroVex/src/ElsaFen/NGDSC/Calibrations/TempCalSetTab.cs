/*
 * Hosts saved temperature calibration set-up results under the same results title as the t-zero
 * tab; its default settings carry the DSCTZeroCalSetup view type and the TempCalSetViewSettings
 * id.
 */
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.ElsaFen.NGDSC.Calibrations
{
	/// <summary>
	/// Temperature calibration set-up view of the Discovery DSC; saved temperature
	/// calibration results open in it.
	/// </summary>
	public class TempCalSetTab : DocTabBase
	{
		private readonly DSCCalibrationViewSettings viewSettings;

		public TempCalSetTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Title = Resources.CalibrationResultsTabName;
			viewSettings = settings as DSCCalibrationViewSettings;
			// The tab connects only when settings is a DSCCalibrationViewSettings, and it stays
			// connected for its lifetime; Dispose(true) disconnects before base disposal.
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
			return new DSCCalibrationViewSettings(AppViewType.DSCTZeroCalSetup, (short)ObjectTypeIds.TempCalSetViewSettings);
		}
	}
}
