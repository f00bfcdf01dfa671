namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Comparison used for a bound check.
	/// </summary>
	public enum StepTerminationBoundsCheckType
	{
		/// <summary>
		/// Direction of the bound test.
		/// </summary>
		GreaterThan = 0,

		LessThan = 1,
	}
}
