/*
 * Numbered sub-states of the asphalt temperature calibration; values 0 to 26 run without gaps.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Asphalt temperature calibration sub-states.
	/// </summary>
	public enum AsphaltTemperatureCalibrationSubState
	{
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
		/// <summary>
		/// Shares value 11 with Completed, so a switch cannot list both as separate cases.
		/// </summary>
		Complete = Completed,
		Calibration = 12,
		CalibrationCheckComplete = 13,
		CollectingData = 14,
		CollectingValues = 15,
		EquilibrateTemperature = 16,
		InstrumentCheck = 17,
		MeasuringValues = 18,
		PromptAccept = 19,
		PromptLowTemperature = 20,
		PromptValue = 21,
		RangeConfiguration = 22,
		SystemConfiguration = 23,
		TemperatureReading = 24,
		Waiting = 25,
		Yes_NoConfirmation = 26,
		/// <summary>
		/// NoState equals Idle (0), which is also the default value of an unassigned field of this
		/// enum.
		/// </summary>
		NoState = Idle,
	}
}
