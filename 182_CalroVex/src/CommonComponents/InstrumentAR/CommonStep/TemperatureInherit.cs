namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Where the temperature of a step is taken from.
	/// </summary>
	public enum TemperatureInherit
	{
		/// <summary>
		/// Where the step temperature comes from.
		/// </summary>
		EnterValue = 0,

		UseLastSetValue = 1,

		UseCurrentValue = 2,
	}
}
