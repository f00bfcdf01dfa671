/*
 * Internal menu hooks for graph objects. Each one takes the current selection with a menu item or
 * a command name and returns a bool. They cover command handling, support and preview checks, menu
 * item changes and picked colors.
 */
using CalroVex.Utils;
using System.Drawing;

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
