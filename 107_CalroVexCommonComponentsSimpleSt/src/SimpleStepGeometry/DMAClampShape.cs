namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	/// <summary>
	/// Enum values synchonized with sample_shape_enum & geometry_type_enum
	/// </summary>
	public enum DMAClampShape
	{
		/// <summary>
		/// The values give the bit positions in DMAShapeBits and the digit in the "ShapeN"
		/// resource keys. ShapePanel also assumes they have no gaps.
		/// </summary>
		Rectangular,
		Cylindrical,
		Tubular,
		ThinRectangle,
		ThinDisk,
		Ring,
		Generic,
		Fiber,
		KSKT,
		CrossSection,
		Rectangular75x8,
		Strip,
		Annular,
		FilmRound,
		FilmSquare,
		DualCantileverTubular,
		FilmRing,
		Block,
		DualCantilever,
		GenericLinear,
		Custom,
		FilmMounting,
		Q800,
	};

	public enum FilmClampScrewType
	{
		Single,
		Double,
		DualPlungerFilmClamp,
		SinglePlungerFilmClamp,
	};

	public enum MotorDirectionOverride
	{
		Down = 0,
		Up,
		Default,
		AutoOpposite = 3,
		Auto = 4,
		NormalEffect = 5,
		Positive = 6,
	}

	public enum Preload
	{
		/// <summary>
		/// Unknown is 0, the default for an unset Preload.
		/// </summary>
		Unknown = 0,
		Up,
		Down,
		Compression = 3,
		Extension = 4,
		Off = 5,
		PreloadStretch = 6,
		Pull = 7,
		Push = 8,
		Tension = 9,
		DownPull = 10,
		FromBottom = 11,
		None = 12,
		PreloadCompressed = 13,
	}

	/// <summary>
	/// Sample shape flags, one bit per DMAClampShape value.
	/// </summary>
	[System.Flags]
	public enum DMAShapeBits
	{
		/// <summary>
		/// Each flag must equal 1 &lt;&lt; (DMAClampShape value). For example, KSKT = 8 gives
		/// 0x0100.
		/// </summary>
		Rectangular	 = 0x0001
		, Cylindrical = 0x0002,
		Tubular		  = 0x0004,
		ThinRectangle = 0x0008,
		ThinDisk      = 0x0010,
		Ring          = 0x0020,
		Generic       = 0x0040,
		Fiber         = 0x0080,
		KSKT          = 0x0100,
		CrossSection = 0x200,
		Rectangular75x8 = 0x400,
		Strip = 0x800,
		Annular = 0x1000,
		FilmRound = 0x2000,
		FilmSquare = 0x4000,
		DualCantileverTubular = 0x8000,
		FilmRing = 0x10000,
		Block = 0x20000,
		DualCantilever = 0x40000,
		GenericLinear = 0x80000,
		Custom = 0x100000,
		FilmMounting = 0x200000,
		Q800 = 0x400000,
	}
}
