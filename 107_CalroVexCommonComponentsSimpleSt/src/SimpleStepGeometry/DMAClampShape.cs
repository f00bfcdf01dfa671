namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	/// <summary>
	/// Enum values synchonized with sample_shape_enum & geometry_type_enum
	/// </summary>
	public enum DMAClampShape
	{
		/// <summary>
		/// Values 0 to 8 give the bit positions in DMAShapeBits and the digit in the "ShapeN"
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
		KSKT
	};

	public enum FilmClampScrewType
	{
		Single,
		Double
	};

	public enum MotorDirectionOverride
	{
		Down = 0,
		Up,
		Default
	}

	public enum Preload
	{
		/// <summary>
		/// Unknown is 0, the default for an unset Preload.
		/// </summary>
		Unknown = 0,
		Up,
		Down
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
		KSKT          = 0x0100
	}
}
