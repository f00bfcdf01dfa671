/*
 * Names what may be selected on a curve: nothing, the whole curve, any points, a contiguous run,
 * or a single point.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
	public enum GraphCurveSelectionType
	{
		None,
		Curve,
		Points,
		ContiguousPoints,
		SinglePoint
	}
}
