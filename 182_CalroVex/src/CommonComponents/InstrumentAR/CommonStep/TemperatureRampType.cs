namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// How a temperature ramp is given.
	/// </summary>
	public enum TemperatureRampType
	{
		/// <summary>
		/// Selects whether the ramp is given by its rate or by its duration.
		/// </summary>
		RampRate = 0,

		Duration = 1,
	}
}
