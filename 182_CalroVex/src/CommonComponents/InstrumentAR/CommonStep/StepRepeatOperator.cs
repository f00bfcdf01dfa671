namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Operator applied when a step is repeated.
	/// </summary>
	public enum StepRepeatOperator
	{
		/// <summary>
		/// How the value changes at each repeat: not at all, by adding, or by multiplying.
		/// </summary>
		None = 0,

		Add = 1,

		Multiply = 2,
	}
}
