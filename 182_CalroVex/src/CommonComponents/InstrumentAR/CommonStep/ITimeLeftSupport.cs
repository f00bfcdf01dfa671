namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Extended interface for CommonStep::Running::StepTrailItem need by AR
	/// </summary>
	internal interface ITimeLeftSupport
	{
		/// <summary>
		/// Gets or sets the time left. -1 for infinity.
		/// </summary>
		/// <value>The time left.</value>
		int StatusTimeLeft { get; set; }

		/// <summary>
		/// Gets or sets the time taken.
		/// </summary>
		/// <value>The time taken.</value>
		int StatusTimeTaken { get; set; }
	}
}
