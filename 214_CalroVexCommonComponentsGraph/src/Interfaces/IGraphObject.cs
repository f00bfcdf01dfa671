/*
 * Base contract for anything on the graph. It covers capability flags (copy, delete, dock, edit,
 * group, move, select, size, inline edit), selection and creation state, the drawing part and
 * object type, the menu name and redraws.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphObject
	{
		bool CanCopy { get; }
		bool CanDelete { get; }
		bool CanDock { get; }
		bool CanEdit { get; }
		bool CanGroup { get; }
		bool CanMove { get; set; }
		bool CanSelect { get; set; }
		bool CanMultiSelect { get; }
		bool CanSize { get; }
		bool CanInlineEdit { get; }
		bool IsInlineEditing { get; }
		bool HasProperties { get; }
		bool IsSelected { get; set; }
		bool IsBeingCreated { get; }

		DrawingPart ObjectDrawingPart { get; }
		GraphObjectType ObjectType { get; }
		string MenuName { get; }
		PointF InlineEditStartPosition { get; }

		string ToString();

		/// <summary>
		/// Each Redraw overload adds one argument: first a forced update, then a
		/// bitmap-regeneration request.
		/// </summary>
		void Redraw();
		void Redraw(ForceUpdate forceUpdate);
		void Redraw(ForceUpdate forceUpdate, RequireRegenerateBitmap regenerateBitmap);

		bool SameGraphObject(IGraphObject graphObject);
		void OnContextMenuChanged();

		bool IsForegroundObject { get; }
	}
}
