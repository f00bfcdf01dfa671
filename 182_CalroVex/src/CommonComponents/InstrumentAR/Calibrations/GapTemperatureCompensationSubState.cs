namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// GapTemperatureCompensation Calibration sub-states.
	/// </summary>
	public enum GapTemperatureCompensationSubState
	{
		/// <summary>
		/// Idle
		/// </summary>
		Idle,

		/// <summary>
		/// Waiting for user to zerogap.
		/// </summary>
		ZeroGap,

		/// <summary>
		/// Set the temperature.
		/// </summary>
		SetTemperature,

		/// <summary>
		/// Perform temperature ramp.
		/// </summary>
		PerformTemperatureRamp,
		ApplyPoints,
		EstablishZeroGap,
		ReadyToReadUITValues,
		Zero = ZeroGap,
		RunningCompensation = PerformTemperatureRamp,

	}
}
