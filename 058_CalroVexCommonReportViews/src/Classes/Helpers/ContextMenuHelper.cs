#region Using

using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.ReportViews.Enums;
using CalroVex.Common.ReportViews.Classes.Extenders;
using System;
using System.Drawing;

#endregion

namespace CalroVex.Common.ReportViews.Classes.Helpers
{
    // ReSharper disable once UnusedMember.Global
    internal class ContextMenuHelper : IContextMenuHelper
    {
        #region IContextMenuHelper Members

        /// <summary>
        /// Replace menu item in contextMenu strip.
        /// </summary>
        /// <param name="contextMenuStrip">The context menu strip being updated.</param>
        /// <param name="menuItemToReplace">Identifies the menu item to replace.</param>
        /// <param name="menuName">The replacement menu's new name.</param>
        /// <param name="image">The replacement menu's new image.</param>
        /// <param name="command">The replacement menu's associated label.</param>
        /// <param name="onClick">The replacement menu's on click event.</param>
        public void ReplaceMenuItem(ContextMenuStrip contextMenuStrip, int menuItemToReplace, string menuName, Image image, string command, EventHandler onClick)
        {
            // Replace the desired menu item.
            ReplaceMenuItem(contextMenuStrip.Items, menuItemToReplace, menuName, image, command, onClick);
        }

        /// <summary>
        /// Disable selected menu items in contextMenu strip.
        /// </summary>
        /// <param name="contextMenuStrip">The context menu strip being updated.</param>
        /// <param name="idsToDisable">Identifies the menu items to disable.</param>
        public void DisableMenuItems(ContextMenuStrip contextMenuStrip, List<int> idsToDisable)
        {
            // The finally block resumes redraw even when a nested update throws, so the strip is
            // never left suspended.
            try
            {
                // Suspend the visible staff.
                contextMenuStrip.SuspendRedraw();

                // Disable the desired menu items.
                DisableMenuItems(contextMenuStrip.Items, idsToDisable);
            }
            finally
            {
                // Resume the visible staff.
                contextMenuStrip.ResumeRedraw();
            }
        }

        /// <summary>
        /// Rename selected menu items in contextMenu strip.
        /// </summary>
        /// <param name="contextMenuStrip">The context menu strip being updated.</param>
        /// <param name="idsToRename">Identifies the menu items to be renamed and their new values.</param>
        public void RenameMenuItems(ContextMenuStrip contextMenuStrip, List<MenuReplaceSettings> idsToRename)
        {
            // The finally block resumes redraw even when a nested update throws, so the strip is
            // never left suspended.
            try
            {
                // Suspend the visible staff.
                contextMenuStrip.SuspendRedraw();

                // Rename the desired menu items.
                RenameMenuItems(contextMenuStrip.Items, idsToRename);
            }
            finally
            {
                // Resume the visible staff.
                contextMenuStrip.ResumeRedraw();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks the whole menu tree recursively. Every item with an ID tag is set from the list,
        /// so an item disabled by an earlier call is enabled again when its ID is not in this list.
        /// </summary>
        private void DisableMenuItems(ToolStripItemCollection menuItems, List<int> idsToDisable)
        {
            // For each menu item...
            foreach (object tsi in menuItems)
            {
                // Only continue if the menu item is valid...
                if (!(tsi is ToolStripItem mi))
                {
                    continue;
                }

                // Get the menu ID from the old menu item tag and disable the new menu if needed, 
                // Compare the menu tag that was stored in the data is a string.
                if (mi.Tag != null && !(mi.Tag is string))
                {
                    // Any tag that is neither null nor a string is taken as a menu ID, and the
                    // cast expects it to be an int.
                    int menuId = (int) mi.Tag;
                    mi.Enabled = !idsToDisable.Contains(menuId);
                }

                // If the menu item is a drop down...
                if (mi is ToolStripDropDownItem ddmi)
                {
                    // Disable the sub menu items.
                    DisableMenuItems(ddmi.DropDownItems, idsToDisable);
                }
            }
        }

        /// <summary>
        /// Replace menu item in menu items.
        /// </summary>
        /// <param name="menuItems">The old menu items.</param>
        /// <param name="menuItemToReplace">Identifies the menu item to replace.</param>
        /// <param name="menuName">The replacement menu's new name.</param>
        /// <param name="image">The replacement menu's new image.</param>
        /// <param name="command">The replacement menu's associated label.</param>
        /// <param name="onClick">The replacement menu's on click event.</param>
        private bool ReplaceMenuItem(ToolStripItemCollection menuItems, int menuItemToReplace, string menuName, Image image, string command, EventHandler onClick)
        {
            // Nothing replaced yet.
            bool replaced = false;

            // For each menu item...
            int index = 0;
            // index follows the position of the current item in this collection so the new item
            // can be inserted at the same place.
            foreach (object tsi in menuItems)
            {
                // Only continue if the menu item is valid...
                if (!(tsi is ToolStripItem mi))
                {
                    // Next menu item.
                    index++;
                    continue;
                }

                // If matches the menu id to be replace...
                // The menu tag that was stored in the data is an integer.
                if (mi.Tag is int tag2 && tag2 == menuItemToReplace)
                {
                    // Create a new menu item and insert it after the old menu item.
                    // If there is no image passed in use the old menu image.
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(menuName, image ?? mi.Image, onClick);
                    // A command string becomes the new item's tag. String tags are skipped when
                    // disabling and renaming, so the replacement is never matched by a menu ID.
                    if (!string.IsNullOrEmpty(command))
                    {
                        menuItem.Tag = command;
                    }
                    // The new item is inserted before the old one, which is hidden rather than
                    // removed and keeps its ID tag.
                    menuItems.Insert(index, menuItem);

                    // Hide the old menu item.
                    mi.Visible = false;

                    // Indicate that the the replacement was successful.
                    replaced = true;
                    // Only the first match, in depth-first order, is replaced; the loop ends right
                    // after the insert.
                    break;
                }

                // Only continue if the menu item has drop downs.
                if (mi is ToolStripDropDownItem ddmi)
                {
                    // Replace the item in the sub menu item and determine if the replacement was successful.
                    replaced = ReplaceMenuItem(ddmi.DropDownItems, menuItemToReplace, menuName, image, command, onClick);

                    // If a replacement was successful, break out of the loop.
                    if (replaced)
                    {
                        // A replacement found in a submenu ends the search at every level above
                        // it.
                        break;
                    }
                }

                // Next menu item.
                index++;
            }

            // Return indicating if the replacement was successful.
            return replaced;
        }

        /// <summary>
        /// Rename selected menu items in menu items.
        /// </summary>
        /// <param name="menuItems">The old menu items.</param>
        /// <param name="idsToRename">Identifies the menu items to rename and their new values.</param>
        private void RenameMenuItems(ToolStripItemCollection menuItems, List<MenuReplaceSettings> idsToRename)
        {
            // For each menu item...
            foreach (object mio in menuItems)
            {
                // Only continue if the menu item is valid...
                if (!(mio is ToolStripItem mi))
                {
                    continue;
                }

                // Get the menu ID from the old menu item tag.
                if (mi.Tag != null && !(mi.Tag is string))
                {
                    // Any tag that is neither null nor a string is taken as a menu ID, and the
                    // cast expects it to be an int.
                    int menuId = (int) mi.Tag;

                    // Loop over idsToReplace list.
                    foreach (MenuReplaceSettings replaceSettings in idsToRename)
                    {
                        // If menuId id is in the idsToDisable we want to replace this menu.
                        if (menuId == replaceSettings.MenuId)
                        {
                            // Hiding takes precedence over new text and image. When several
                            // settings share an ID, each is applied in list order, so the last
                            // text or image given wins.
                            if (replaceSettings.DoHide)
                            {
                                // Hide the old menu item.
                                mi.Visible = false;
                            }
                            else
                            {
                                // Replace the image/text if not null.
                                if (replaceSettings.Text != null)
                                {
                                    // A null text or image leaves the current value unchanged.
                                    mi.Text = replaceSettings.Text;
                                }
                                if (replaceSettings.Image != null)
                                {
                                    mi.Image = replaceSettings.Image;
                                }
                            }
                        }
                    }
                }

                // If the menu item is a drop down...
                if (mi is ToolStripDropDownItem ddmi)
                {
                    // Rename the sub menu items.
                    RenameMenuItems(ddmi.DropDownItems, idsToRename);
                }
            }
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// Settings for one menu ID: either hide the item, or replace its text, its image, or both.
        /// </summary>
        public class MenuReplaceSettings
        {
            public MenuReplaceSettings(int menuId, string text, Image image = null)
            {
                MenuId = menuId;
                Text = text;
                Image = image;
                DoHide = false;
            }

            /// <summary>
            /// With doHide false this leaves the item unchanged, since text and image are null.
            /// </summary>
            public MenuReplaceSettings(int menuId, bool doHide)
            {
                MenuId = menuId;
                Text = null;
                Image = null;
                DoHide = doHide;
            }

            public int MenuId { get; set; }

            public string Text { get; set; }

            public Image Image { get; set; }

            public bool DoHide { get; set; }
        }
        #endregion
    }
}
