/*
 * Names the ways a curve or one of its points may be moved: along X, Y or both, or not at all.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
	public enum GraphCurveMoveType
	{
		None,
		CurveXOnly,
		CurveYOnly,
		CurveXAndY,
		PointXOnly,
		PointYOnly,
		PointXAndY
	}
}
