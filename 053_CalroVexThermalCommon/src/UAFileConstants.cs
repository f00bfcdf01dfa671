namespace CalroVex.ThermalCommon
{
	using CalroVex;

	/// <summary>
	/// UA File Constants
	/// </summary>
	public static class UAFileConstants
	{
		/// <summary>
		/// Thermal Data Off Marker
		/// </summary>
		public const float ThermalDataOff = -1F;

		/// <summary>
		/// Thermal End Of Zone Marker
		/// </summary>
		public const float ThermalEndOfZoneMarker = -2F;

		/// <summary>
		/// Thermal End Of Cycle Marker
		/// </summary>
		public const float ThermalEndOfCycleMarker = -60F;

		/// <summary>
		/// Thermal Method Log Marker
		/// </summary>
		public const float ThermalMethodLogMarker = -100F;

		/// <summary>
		/// Thermal Max Marker
		/// </summary>
		public const float ThermalMaxMarker = -1000f;

		/// <summary>
		/// Max Time In Minutes
		/// </summary>
		public const float MaxTimeInMinutes = 100000f;

		/// <summary>
		/// Min Time In Minutes
		/// </summary>
		public const float MinTimeInMinutes = 0.000001f;

		/// <summary>
		/// Max Temperature
		/// </summary>
		public const float MaxTemperature = 4000f;

		/// <summary>
		/// Min Temperature
		/// </summary>
		public const float MinTemperature = -300f;

		/// <summary>
		/// Max Value: 1.0E+20
		/// </summary>
		public const float MaxValue = 1.0E+20F;
	}
}
