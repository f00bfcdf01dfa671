namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Items displayed during a calibration.
	/// </summary>
	[System.Flags]
	public enum CalibrationDisplayItems
	{
		/// <summary>
		/// Bit flags, so they can be combined; each value is a separate bit.
		/// </summary>
		None = 0,

		BeforeCalibrationInformation = 1,

		Settings = 2,

		ZeroGap = 4,

		ProgressBar = 8,

		Graph = 16,

		InformationText = 32,

		Status = 64,

		/// <summary>
		/// The values above 128 are left free for calibration specific items.
		/// </summary>
		Results = 128,

		/// <summary>
		/// First value available to calibration specific display items.
		/// </summary>
		AdditionalItemStart = 256,
		BeforeInformation = BeforeCalibrationInformation,
		Values = Results,
		ZeroGapSettings = 1024,
		Measurement = ProgressBar,
		PreviousValues = BeforeCalibrationInformation,
		ProgressIndicator = ProgressBar,
		Instructions = InformationText,
		StatusText2 = 8192,
		RepeatText = 16384,
		ContinueText = 32768,
	}
}
