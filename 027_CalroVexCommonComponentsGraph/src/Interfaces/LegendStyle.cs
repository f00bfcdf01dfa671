namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	///  Defines how legend items should be populated across columns and rows.
	/// </summary>
	public enum LegendStyle
	{
		/// <summary>
		/// Display legend items down and then across.
		/// </summary>
		Column,

		/// <summary>
		/// Display legend items across and then down.
		/// </summary>
		Row
	}
}
