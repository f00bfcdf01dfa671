namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
	/// <summary>
	/// Enum for the GasType
	/// </summary>
	public enum GasTypeEnum
	{
		/// <summary>
		/// Nitrogen is 0, so it is the default value of this type.
		/// </summary>
		Nitrogen = 0,
		Helium,
		Oxygen,
		Air,
		Argon
	}
}
