/*
 * Exposes a selection rectangle's bounds in floating-point coordinates.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface ISelectionRectangle
	{
		RectangleF Bounds { get; }
	}
}
