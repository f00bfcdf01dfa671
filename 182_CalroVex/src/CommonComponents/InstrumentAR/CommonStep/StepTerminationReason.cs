namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	Why was the terminated (base class).
	/// </summary>
	public enum StepTerminationReason
	{
		/// <summary>
		/// Result not set
		/// </summary>
		Unknown,

		/// <summary>
		/// Not terminated.
		/// </summary>
		Not = Unknown,

		/// <summary>
		/// Completed normally.
		/// </summary>
		Normal,

		/// <summary>
		/// Terminated by omaximum time.
		/// </summary>
		MaxTime,

		/// <summary>
		/// Equlibrium reached.
		/// </summary>
		Equilibrium,

		/// <summary>
		/// Terminated by bound exceeded.
		/// </summary>
		BoundExceeded,

		/// <summary>
		/// Terminated by user.
		/// </summary>
		UserAborted,

		/// <summary>
		/// Terminated bevause of communication error.
		/// </summary>
		CommsError,

		/// <summary>
		/// Terminated because logic engine made the step invalid.
		/// </summary>
		InvalidStep,

		/// <summary>
		/// Terminated because of a general error happened processing.
		/// </summary>
		GeneralError,
		CommunicationsError = 9,
		ProgramAborted = 10,
	}
}
