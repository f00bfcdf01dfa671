namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Where a termination value is taken from.
	/// </summary>
	public enum TerminationValue
	{
		/// <summary>
		/// Where the termination value comes from.
		/// </summary>
		FromMatrix = 0,

		FromInstrument = 1,

		FromStep = 2,
		Calculated = FromStep,
	}
}
