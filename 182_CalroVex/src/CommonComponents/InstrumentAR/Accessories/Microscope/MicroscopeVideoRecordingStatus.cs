namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// MicroscopeVideoRecordingStatus
	/// </summary>
	public enum MicroscopeVideoRecordingStatus
	{
		/// <summary>
		/// Video is not recording.
		/// </summary>
		Idle,

		/// <summary>
		/// Recording, but motor movement is required so waiting for motor movement to complete.
		/// </summary>
		WaitingForMotorCommand,

		/// <summary>
		/// Recording ready but waiting for frame buffer to fill before continuing with capture.
		/// </summary>
		WaitingToStart,

		/// <summary>
		/// Actual recording.
		/// </summary>
		Recording,

		/// <summary>
		/// Waiting for microscope to start another stack (for 3d stack recording).
		/// </summary>
		WaitingNextStack,
		WaitingForStartTime = WaitingToStart,
		NotSet = Idle,


	}
}
