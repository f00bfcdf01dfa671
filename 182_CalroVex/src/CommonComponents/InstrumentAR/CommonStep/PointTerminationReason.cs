namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	Reason step was terminated
	/// </summary>
	public enum PointTerminationReason
	{
		/// <summary>
		/// Not terminated
		/// </summary>
		Not,

		/// <summary>
		///	Equilibrium was reached.
		/// </summary>
		Equilibrium,

		/// <summary>
		///	Time expired.
		/// </summary>
		TimeExpired,

		/// <summary>
		/// Point terminated by user.
		/// </summary>
		UserAccepted,

		/// <summary>
		///	Point was abandoned by user.
		/// </summary>
		UserAbandoned,

		/// <summary>
		///	Bounds were Exceeded.
		/// </summary>
		BoundExceeded,

		/// <summary>
		///	Velocity for experiment is set too low for AutoSreess
		/// </summary>
		AngularVelocityTooLow,

		/// <summary>
		/// The normal
		/// </summary>
		Normal,
		NoData = 8,
	}
}
