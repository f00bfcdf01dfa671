namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	/// <summary>
	///	How the sample factor of a solid sample is calculated.
	/// </summary>
	public enum SoldSampleFactorCalculationType
	{
		/// <summary>
		/// Stored as a number, so the values must stay as they are.
		/// </summary>
		Approximation1 = 0,

		Approximation2 = 1,

		Exact = 2,
	}
}
