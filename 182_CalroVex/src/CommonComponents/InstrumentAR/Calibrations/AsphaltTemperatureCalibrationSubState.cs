namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Asphalt temperature calibration sub-states.
	/// </summary>
	public enum AsphaltTemperatureCalibrationSubState
	{
		/// <summary>
		/// Numbered sub-states of the asphalt temperature calibration; the stored values must not
		/// be renumbered.
		/// </summary>
		Idle = 0,

		WaitingForStartTemperature = 1,

		ZeroGap = 2,

		ReadingInitialValues = 3,

		PreRamp = 4,

		ConnectToVoltmeter = 5,

		Calibrating = 6,

		SettingTemperature = 7,

		PromptEnterValues = 8,

		PromptAcceptValues = 9,

		Prompt = 10,

		Completed = 11,
	}
}
