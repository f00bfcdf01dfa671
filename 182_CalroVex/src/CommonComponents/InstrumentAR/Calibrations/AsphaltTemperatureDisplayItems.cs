namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Additional display items of the asphalt temperature calibration.
	/// </summary>
	[System.Flags]
	public enum AsphaltTemperatureDisplayItems
	{
		/// <summary>
		/// Values start at CalibrationDisplayItems.AdditionalItemStart so they do not collide with
		/// the common display items.
		/// </summary>
		PreRamp = 256,

		TemperatureSystem = 512,

		PromptResistance = 1024,

		PromptTemperature = 2048,

		PromptAcceptValue = 4096,
	}
}
