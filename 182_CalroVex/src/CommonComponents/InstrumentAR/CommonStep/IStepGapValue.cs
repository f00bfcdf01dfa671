namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Additional step or matrix interface that describes gap information.
	/// </summary>
	internal interface IStepGapValue
	{
		/// <summary>
		/// Gets the gap value.
		/// </summary>
		/// <value>The gap value.</value>
		GapValue GapValue { get; }
	}
}
