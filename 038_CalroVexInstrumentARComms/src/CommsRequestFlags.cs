namespace CalroVex.InstrumentARComms
{
	/// <summary>
	/// Flags for dtermining what things to take into account when sending messages
	/// </summary>
	[System.Flags]
	public enum CommsRequestFlags
	{
		/// <summary>
		/// Use to specify that a connection has already been made
		/// </summary>
		AlreadyHaveComms = 1, // 0x0000 0001

		/// <summary>
		/// Flag indicating that the instrument should be checked for an user abort after receiving data
		/// </summary>
		CheckUserAbort = 2,
		// 0x0000 0010

		/// <summary>
		/// Flag indicating that instrument errors should not be checked on command send
		/// </summary>
		IgnoreInstrumentErrors = 4,		// 0x0000 0100

		/// <summary>
		/// Flag to indicate that the instrument should be flagged as inuse
		/// </summary>
		ClearCommsInUse = 8,	// 0x0000 1000

		/// <summary>
		/// A simple convenience flag used to mark communications dealing with a connected instrument
		/// </summary>
		DuringConnection = AlreadyHaveComms | IgnoreInstrumentErrors,

		/// <summary>
		/// None of the flags
		/// </summary>
		None = 0,
	}
}
