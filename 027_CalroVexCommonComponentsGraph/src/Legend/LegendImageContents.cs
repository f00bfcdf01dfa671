namespace CalroVex.CommonComponents.Graph.Legend
{
	/// <summary>
	/// Specifies which components should be included when generating legend items.
	/// </summary>
	[System.FlagsAttribute]
	public enum LegendImageContents
	{
		None       = 0,

		/// <summary>
		/// Indicates that the contents should include the line.
		/// </summary>
		Line       = 1,

		/// <summary>
		/// Indicates that the contents should include the line style.
		/// </summary>
		LineStyle  = 2,

		/// <summary>
		/// Indicates that the contents should include the symbol.
		/// </summary>
		Symbol     = 4,

		/// <summary>
		/// Indicates that the contents should include the extra symbol.
		/// </summary>
		ExtraSymbol = 8,

		/// <summary>
		/// Indicates that the contents should include units.
		/// </summary>
		Units = 16,

		/// <summary>
		/// Indicates that the contents should include all of the curve symbols except the units.
		/// </summary>
		AllExcludingUnits = Line + LineStyle + Symbol + ExtraSymbol, // 15

		/// <summary>
		/// Indicates that the contents should include the line, the line style, the symbol, the extra symbol, and the units.
		/// </summary>
		All        = Line + LineStyle + Symbol + ExtraSymbol + Units// 31
	}
}
