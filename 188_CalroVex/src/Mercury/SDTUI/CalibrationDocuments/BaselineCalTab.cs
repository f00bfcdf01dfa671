/*
 * Shows the SDT baseline calibration report. The constructor hands Show a view model titled with
 * the Baseline resource, and CreateDefaultViewSettings supplies this tab's view type and object
 * type id.
 */
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments
{
	/// <summary>
	/// Tab of the SDT baseline calibration document.
	/// </summary>
	public class BaselineCalTab : SdtCalTabBase
	{
		public BaselineCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Show(new SdtCalViewModel(doc, Resources.Baseline));
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new SdtCalSettings(AppViewType.WeightCalibrationHighForce, StandardObjectType.CALIBRATION_HIGH_FORCE_BASELINE);
		}
	}
}
