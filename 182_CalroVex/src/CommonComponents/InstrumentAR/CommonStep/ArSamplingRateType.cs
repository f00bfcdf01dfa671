namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	How the save rate is given.
	/// </summary>
	public enum ArSamplingRateType
	{
		/// <summary>
		///	In seconds per sample.
		/// </summary>
		SecondsPerSample = 0,

		/// <summary>
		///	As a number of sample points.
		/// </summary>
		SamplePoints = 1,
	}
}
