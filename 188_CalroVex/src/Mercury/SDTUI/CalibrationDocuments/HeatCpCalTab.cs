/*
 * Shows the SDT heat capacity calibration report. The constructor passes Show a view model titled
 * from resources, and CreateDefaultViewSettings pairs the HeatCapacity view type with its object
 * type.
 */
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.SDTUI.CalibrationDocuments
{
	/// <summary>
	/// Tab of the SDT heat capacity calibration document.
	/// </summary>
	public class HeatCpCalTab : SdtCalTabBase
	{
		public HeatCpCalTab(IAppDoc doc, IAppViewSettings settings)
			: base(doc, settings)
		{
			Show(new SdtCalViewModel(doc, Resources.HeatCapacity));
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new SdtCalSettings(AppViewType.HeatCapacity, StandardObjectType.CALIBRATION_HEAT_CAPACITY);
		}
	}
}
