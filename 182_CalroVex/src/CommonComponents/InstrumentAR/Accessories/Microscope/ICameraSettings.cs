namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Settings of the camera attached to the microscope.
	/// </summary>
	public interface ICameraSettings
	{
		/// <summary>
		/// Gets the name of the camera.
		/// </summary>
		string CameraName { get; }

		/// <summary>
		/// Gets the exposure time.
		/// </summary>
		double ExposureTime { get; }

		/// <summary>
		/// Gets the frame rate.
		/// </summary>
		double FrameRate { get; }

		/// <summary>
		/// Gets the objective calibration value.
		/// </summary>
		double ObjectiveCalibrationValue { get; }
	}
}
