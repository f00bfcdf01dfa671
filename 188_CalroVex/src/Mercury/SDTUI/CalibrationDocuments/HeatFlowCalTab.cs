/*
 * Shows the SDT heat flow calibration report. The constructor builds the view model for Show, and
 * CreateDefaultViewSettings pairs the HeatFlow view type with its object type id.
 */
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments
{
	/// <summary>
	/// Tab of the SDT heat flow calibration document.
	/// </summary>
	public class HeatFlowCalTab : SdtCalTabBase
	{
		public HeatFlowCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Show(new SdtCalViewModel(doc, Resources.HeatFlowCalibration));
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new SdtCalSettings(AppViewType.HeatFlow, StandardObjectType.CALIBRATION_HEAT_FLOW);
		}
	}
}
