namespace CalroVex.CommonComponents.Graph.Legend
{
	/// <summary>
	///  Specifies how legend items should be generated.
	/// </summary>
	public enum LegendEntryType
	{
		/// <summary>
		/// Show an entry for each curve.
		/// </summary>
		EveryCurve,
		
		/// <summary>
		/// Show an entry for each zone.
		/// </summary>
		OnePerZone,
		
		/// <summary>
		/// Show an entry for each results matrix.
		/// </summary>
		OnePerFile
	}
}
