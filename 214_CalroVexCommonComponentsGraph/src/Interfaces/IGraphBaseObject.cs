/*
 * Shared shape of placeable graph objects: centre and bounds, docking on each side, limits within
 * the plot area, visibility, display position, group membership and an id. It also defines enums
 * for suspending redraws and for the kind of selection change.
 */
using System;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public enum GraphSuspendRedraw
	{
		No,
		Yes
	}

	public enum GraphSelectionChangeType
	{
		ObjectChanged,
		SelectedPointsChanged,
		ObjectRemoved
	}

	public interface IGraphBaseObject : IGraphObject
	{
		PointF Center { get; set; }

		bool IsDocked { get; }
		bool IsDockedBottom { get; }
		bool IsDockedLeft { get; }
		bool IsDockedRight { get; }
		bool IsDockedTop { get; }

		LimitWithinFlags LimitWithinPlotArea { get; set; }
		RectangleF Location { get; set; }
		bool Visible { get; set; }

		XDisplayPosition XPosition { get; set; }
		YDisplayPosition YPosition { get; set; }

		IGroupGraphObject Group { get; set; }

        Guid Id { get; set; }

        bool ShowPropertiesIfHidden { get; }
	}
}
