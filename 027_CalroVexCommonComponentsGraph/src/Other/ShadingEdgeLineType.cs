namespace CalroVex.CommonComponents.Graph.Other
{
	/// <summary>
	///  Indicates the type of edge line a shading region is (vertical or horizontal).
	/// </summary>
	public enum ShadingEdgeLineType
	{
		/// <summary>
		/// Not a valid edge type.
		/// </summary>
		None,
		
		/// <summary>
		/// A horizontal edge line type.
		/// </summary>
		Horizontal,
		
		/// <summary>
		/// A vertical edge line type.
		/// </summary>
		Vertical
	}
}
