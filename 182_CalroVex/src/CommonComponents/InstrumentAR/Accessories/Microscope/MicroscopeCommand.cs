namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Commands sent to the microscope.
	/// </summary>
	public enum MicroscopeCommand
	{
		/// <summary>
		/// No command.
		/// </summary>
		None = 0,

		/// <summary>
		/// Set the illumination.
		/// </summary>
		SetIllumination = 1,

		/// <summary>
		/// Set the focus.
		/// </summary>
		SetFocus = 2,

		/// <summary>
		/// Set the counter rotation.
		/// </summary>
		SetCounterRotation = 3,
		Illumination = SetIllumination,
		Focus = SetFocus,
	}
}
