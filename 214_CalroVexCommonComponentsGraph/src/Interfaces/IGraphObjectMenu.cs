/*
 * Internal menu handler for graph objects. Each method takes the current selection and returns a
 * bool. It covers handling commands, checking support and preview, tweaking menu items, colour
 * picks and selected-item changes.
 */
using System.Drawing;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	internal interface IGraphObjectMenu
	{
		bool HandleCommand(MenuItemWrapper mi, IGraphSelectionCollection selection);
		bool IsCommandSupported(string command, IGraphSelectionCollection selection);
		bool IsCommandPreviewable(string command, IGraphSelectionCollection selection);
		bool TweakMenuItem(MenuItemWrapper mi, IGraphSelectionCollection selection);
		bool ColorPicked(MenuItemWrapper mi, Color color, IGraphSelectionCollection selection);
		bool SelectedItemChanged(MenuItemWrapper mi, IGraphSelectionCollection selection); 
	}
}
