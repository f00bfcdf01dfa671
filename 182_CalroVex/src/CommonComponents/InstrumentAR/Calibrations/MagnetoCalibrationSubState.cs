namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// MagnetoRheology Cal-state.
	/// </summary>
	public enum MagnetoCalibrationSubState
	{
		/// <summary>
		/// Idle.
		/// </summary>
		Idle,

		/// <summary>
		/// Preload samples.
		/// </summary>
		Preload,

		/// <summary>
		/// Degaussing
		/// </summary>
		Degaussing = 10,

		/// <summary>
		/// Set current by entering flux density.
		/// </summary>
		SetCurrent,

		/// <summary>
		/// Prompt user and exit.
		/// </summary>
		PromptUser,

		/// <summary>
		/// Failed - Wait for user and go to Idle.
		/// </summary>
		Failed,
		MeasureFluxDensity = SetCurrent,
		DegaussingComplete = 14,
		Invalid = 15,
	}
}
