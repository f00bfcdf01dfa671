/*
 * Two display switches: hide invalid points, and break curves at hidden points.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphSettings
	{
		bool HideInvalidPoints { get; set; }

		bool BreakCurveAtHiddenPoints { get; set; }
	}
}
