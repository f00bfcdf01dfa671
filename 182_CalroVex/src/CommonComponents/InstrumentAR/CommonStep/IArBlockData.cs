namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	Data for SinCurveFit.
	/// </summary>
	public interface IArBlockData
	{
		/// <summary>
		///	Number of the x values in the block.
		/// </summary>
		int StandardValuesCount { get; }

		/// <summary>
		///	Total number of values in the block.
		/// </summary>
		int Count { get; }

		/// <summary>
		///	Get a value from a specfic offset.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <returns>The value.</returns>
		double GetValue(int index);
	}
}
