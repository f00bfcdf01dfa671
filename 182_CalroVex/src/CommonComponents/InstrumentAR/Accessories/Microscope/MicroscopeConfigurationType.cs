namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Parts the microscope configuration is made of.
	/// </summary>
	[System.Flags]
	public enum MicroscopeConfigurationType
	{
		/// <summary>
		/// Nothing.
		/// </summary>
		None = 0,

		/// <summary>
		/// Illumination.
		/// </summary>
		Illumination = 1,

		/// <summary>
		/// Piezo position.
		/// </summary>
		PiezoPosition = 2,

		/// <summary>
		/// Counter rotation.
		/// </summary>
		CounterRotation = 4,

		/// <summary>
		/// Camera connected.
		/// </summary>
		CameraConnected = 8,

		Camera = CameraConnected,

		NotPresent = 32,

		Standard = 64,

		Focus = PiezoPosition,

		HasCameraConfiguration = 256,

		NotSet = 512,
	}
}
