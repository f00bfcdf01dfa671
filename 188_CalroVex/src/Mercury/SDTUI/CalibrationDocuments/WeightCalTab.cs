using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments
{
	/// <summary>
	/// Tab of the SDT weight calibration document.
	/// </summary>
	public class WeightCalTab : SdtCalTabBase
	{
		public WeightCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Show(new SdtCalViewModel(doc, Resources.WeightCalibration));
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new SdtCalSettings(AppViewType.WeightCalibrationLowForce, StandardObjectType.CALIBRATION_LOW_FORCE_WEIGHT);
		}
	}
}
