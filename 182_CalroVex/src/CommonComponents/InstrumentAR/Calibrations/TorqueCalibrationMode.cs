namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Whether the torque is calibrated or checked.
	/// </summary>
	public enum TorqueCalibrationMode
	{
		/// <summary>
		/// Calibrate changes the stored values; Check only compares against them.
		/// </summary>
		Calibrate = 0,

		Check = 1,
		NewCalibration = Calibrate,
	}
}
