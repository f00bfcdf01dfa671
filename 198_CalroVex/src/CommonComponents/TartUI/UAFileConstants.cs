/*
 * Float constants in one static class: a set of negative marker values, followed by upper and
 * lower limits for time in minutes, for temperature and for general magnitudes.
 */
namespace CalroVex.CommonComponents.TartUI
{
	public static class UAFileConstants {
		public const float ThermalDataOff = -1f;
		public const float ThermalEndOfZoneMarker = -2f;
		public const float ThermalEndOfCycleMarker = -60f;
		public const float ThermalMethodLogMarker = -100f;
		public const float ThermalMaxMarker = -1000f;
		public const float MaxTimeInMinutes = 100000f;
		public const float MinTimeInMinutes = 1e-06f;
		public const float MaxTemperature = 4000f;
		public const float MinTemperature = -300f;
		public const float MaxValue = 1e+20f;
	}
}
