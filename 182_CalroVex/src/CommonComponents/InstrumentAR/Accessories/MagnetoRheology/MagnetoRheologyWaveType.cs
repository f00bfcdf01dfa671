namespace CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology
{
	/// <summary>
	///	List of magneto-rheology commands.
	/// </summary>
	public enum MagnetoRheologyWaveType
	{
		/// <summary>
		///	Request present status.
		/// </summary>
		RequestStatus = -1,

		/// <summary>
		///	Send polynomial components.
		/// </summary>
		SendPolynomial = -2,

		/// <summary>
		///	Apply current.
		/// </summary>
		ApplyCurrent = -3,

		/// <summary>
		///	Command to write linearization file.
		/// </summary>
		RequestCurrentLinearization = -4,

		/// <summary>
		///	Request default linearization data. Stored in resource.
		/// </summary>
		RequestDefaultLinearization = -5,

		/// <summary>
		///	Sine wave
		/// </summary>
		Sine = 0,

		/// <summary>
		///	Half sine wave
		/// </summary>
		HalfSine = 1,

		/// <summary>
		///	Triangle wave
		/// </summary>
		Triangle = 2,

		/// <summary>
		///	Half Triangle wave
		/// </summary>
		HalfTriangle = 3,

		/// <summary>
		///	Ramp
		/// </summary>
		Ramp = 4,

		/// <summary>
		///	Square
		/// </summary>
		Square = 5,

		/// <summary>
		///	Pulse
		/// </summary>
		Pulse = 6,
	}
}
