namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// UV irradiance calibration sub-states.
	/// </summary>
	public enum UvIrradianceCalibrationSubState
	{
		/// <summary>
		/// Sub-states run in numeric order.
		/// </summary>
		Idle = 0,

		ShowWarning = 1,

		RadiometerReading = 2,

		Completed = 3,
		Calibrate = RadiometerReading,
	}
}
