/*
 * Contract for editing a context menu strip in place: disable items by id, rename them from
 * replacement settings, or replace one item with a new clickable entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Common.ReportViews.Classes.Helpers
{
    interface IContextMenuHelper
    {
        void DisableMenuItems(ContextMenuStrip contextMenuStrip, List<int> idsToDisable);
        void RenameMenuItems(ContextMenuStrip contextMenuStrip, List<ContextMenuHelper.MenuReplaceSettings> idsToRename);
        void ReplaceMenuItem(ContextMenuStrip contextMenuStrip, int menuItemToReplace, string menuName, Image image, string command, EventHandler onClick);
    }
}
