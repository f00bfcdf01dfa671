using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments.Temperature_KCell
{
	/// <summary>
	/// Tab of the SDT temperature and cell constant calibration document.
	/// </summary>
	public class SdtTempKcellCalTab : SdtCalTabBase
	{
		public SdtTempKcellCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Show(new SdtTempKcellCalViewModel(doc));
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new SdtCalSettings(AppViewType.TemperatureKCell, StandardObjectType.CALIBRATION_TEMPERATURE_KCELL);
		}
	}
}
