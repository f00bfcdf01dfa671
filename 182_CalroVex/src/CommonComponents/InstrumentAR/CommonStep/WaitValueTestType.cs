namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Comparison used when waiting for a value.
	/// </summary>
	public enum WaitValueTestType
	{
		/// <summary>
		/// Comparison used against the target value.
		/// </summary>
		Equal = 0,

		LessThan = 1,

		LessThanOrEqual = 2,

		GreaterThan = 3,

		GreaterThanOrEqual = 4,
	}
}
