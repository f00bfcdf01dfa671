/*
 * Turns drawing on or off for one part, a list of parts or all parts, and reports whether a given
 * part is enabled.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphObjectsEnabled
	{
		void Set(DrawingPart whatToDraw, bool enabled);
		void Set(List<DrawingPart> whatToDraw, bool enabled);
		void EnableAll();
		void DisableAll();
		bool Enabled(DrawingPart drawingPart);
	}
}
