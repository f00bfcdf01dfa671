namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	How the save rate is given.
	/// </summary>
	public enum CommonSamplingRateType
	{
		/// <summary>
		///	In samples per second.
		/// </summary>
		SamplesPerSecond = 0,

		/// <summary>
		///	In seconds per sample.
		/// </summary>
		SecondsPerSample,

		/// <summary>
		///	As a number of sample points.
		/// </summary>
		SamplePoints,
	}
}
