namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
	/// <summary>
	/// Says which end of an axis scale a change applies to; Both changes the minimum and maximum
	/// together.
	/// </summary>
	public enum ScaleEnd
	{
		/// <summary>
		/// Denotes the lower end of a scale
		/// </summary>
		Low,
		
		/// <summary>
		/// Denotes the higher end of a scale
		/// </summary>
		High,
		
		/// <summary>
		/// Denotes a scale (x axis or y axis) at the time when you need to modify the minimum and maximum values of the scale.
		/// </summary>
		Both
	}
}
