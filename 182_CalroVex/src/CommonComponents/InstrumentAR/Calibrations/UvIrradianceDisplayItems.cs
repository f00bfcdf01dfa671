namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Additional display items of the UV irradiance calibration.
	/// </summary>
	[System.Flags]
	public enum UvIrradianceDisplayItems
	{
		/// <summary>
		/// Values start at 256 so they do not collide with CalibrationDisplayItems.
		/// </summary>
		Warning = 256,

		RadiometerReading = 512,
	}
}
