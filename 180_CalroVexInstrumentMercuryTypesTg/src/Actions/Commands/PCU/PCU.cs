namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU {

	#region PCU

	///=<summary>
	/// This defines types of commands for different motors
	///</summary>
	public enum TGAMotorCommands : int {
		/// <summary>
		/// No values are assigned, so each command's number is its position, from Open as zero to
		/// PanToFront as nine. Inserting or reordering members shifts every later number that is
		/// sent. CloseFurnace is named this way because Close is already defined for DSC.
		/// </summary>
		Open,
		CloseFurnace, // The Close command is already defined in DSC
		NudgeOpen,
		NudgeClose,
		StopMotion,
		Reset,
		Load,
		Unload,
		Punch,
		PanToFront
	}

	///=<summary>
	/// This defines motors
	///</summary>
	public enum TGAMotorIds : int {
		/// <summary>
		/// AllMotors is zero, so a default value addresses every motor at once. The remaining
		/// motors are numbered one to four in declaration order.
		/// </summary>
		AllMotors = 0,
		FurnaceUpMotor,
		RotateMotor,
		ExtendMotor,
		PunchMotor
	}

	///=<summary>
	/// This enumeration defines how much to nudge when the nudge command is send to PCU
	///</summary>
	public enum NudgeResolutions : int {
		/// <summary>
		/// Numbered zero to two by position, with Coars as the default zero value; keep the
		/// spelling, since the member name is part of the type.
		/// </summary>
		Coars,
		Medium,
		Fine
	}

	///=<summary>
	/// This enumeration defines different TGA furnace types
	///</summary>
	public enum TgaFurnaceTypes : int {
		/// <summary>
		/// Zero is Unknown, so a furnace type that has not been read yet, or a default value, is
		/// never taken for a real furnace.
		/// </summary>
		Unknown = 0
		, STDFurnace = 1
		, EGAFurnace = 2
		, IRFurnace = 3
		, FurnaceSCH1 = IRFurnace, // the fast (500 C/min) furnace
		Curie = 4,
		RC_FURN = 5,
		SDT_FURN = 6,
		TGAXL_1500 = 7,
		TGA_120 = 8,
		TGA_XL = 9,
		TgaFurnaceFlexCalOption = 10,
		Zirconium = 11,
	}
	#endregion //PCU
}
