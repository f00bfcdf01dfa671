namespace CalroVex.CommonComponents.Graph.Curves
{
	/// <summary>
	/// Summary description for IGraphCurveFind.
	/// </summary>
	public interface IGraphCurveFind
	{
		/// <summary>
		/// Returns the X value of the point found and sets pointIndex to its index.
		/// </summary>
		double FindFirstVisiblePointAfter(double value, out int pointIndex);

		/// <summary>
		/// This is the mirror of FindFirstVisiblePointAfter, searching backwards from value.
		/// </summary>
		double FindLastVisiblePointBefore(double value, out int pointIndex);
	}
}
