/*
 * Finds, hides, disables, renames and replaces entries in WinForms context menus, at any depth of
 * submenu, by the integer id stored in each item's Tag. A string Tag marks a command item, which
 * is skipped by id matching. The public methods take the whole menu, and the disable and rename
 * ones suspend redraw around the walk. Private overloads then recurse through each
 * ToolStripDropDownItem's DropDownItems.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Common.ReportViews.Classes.Extenders;

namespace Trios.DocTabs
{
  internal static class ContextMenuHelper
  {
    /// <summary>
    /// Carries one rename or hide request for RenameMenuItems, keyed by the item's integer Tag.
    /// </summary>
    public class MenuReplaceSettings
    {
      /// <summary>
      /// Rename form: a null text or image leaves that part of the item unchanged, and the item is
      /// never hidden.
      /// </summary>
      public MenuReplaceSettings(int menuId, string text, System.Drawing.Image image = null)
      {
        MenuId = menuId;
        Text = text;
        Image = image;
        DoHide = false;
      }

      /// <summary>
      /// Hide form: nothing is renamed; with doHide false the request changes nothing.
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
      public System.Drawing.Image Image { get; set; }
      public bool DoHide { get; set; }
    }

    public static void AddSeparator(ContextMenuStrip contextMenuStrip)
    {
      contextMenuStrip.Items.Add(new ToolStripSeparator());
    }

    public static void AddMenuItem(ContextMenuStrip contextMenuStrip, string menuName, System.Drawing.Image image, EventHandler onClick)
    {
      contextMenuStrip.Items.Add(menuName, image, onClick);
    }

    /// <summary>
    /// The recursive overload's found flag is dropped, so an id that matches nothing leaves the
    /// menu unchanged without any signal.
    /// </summary>
    public static void ReplaceMenuItem(ContextMenuStrip contextMenuStrip, int menuItemToReplace, string menuName, System.Drawing.Image image, string command, EventHandler onClick)
    {
      ReplaceMenuItem(contextMenuStrip.Items, menuItemToReplace, menuName, image, command, onClick);
    }

    /// <summary>
    /// The finally block resumes redraw even if the walk throws.
    /// </summary>
    public static void DisableMenuItems(ContextMenuStrip contextMenuStrip, List<int> idsToDisable)
    {
      try
      {
        contextMenuStrip.SuspendRedraw();
        DisableMenuItems(contextMenuStrip.Items, idsToDisable);
      }
      finally
      {
        contextMenuStrip.ResumeRedraw();
      }
    }

    public static void RenameMenuItems(ContextMenuStrip contextMenuStrip, List<MenuReplaceSettings> idsToRename)
    {
      try
      {
        contextMenuStrip.SuspendRedraw();
        RenameMenuItems(contextMenuStrip.Items, idsToRename);
      }
      finally
      {
        contextMenuStrip.ResumeRedraw();
      }
    }

    /// <summary>
    /// Sets Enabled on every id-tagged item, not only the listed ones. Items whose ids are not
    /// listed are re-enabled, so an empty list enables them all.
    /// </summary>
    private static void DisableMenuItems(ToolStripItemCollection menuItems, List<int> idsToDisable)
    {
      foreach (object menuObject in menuItems)
      {
        ToolStripItem menuItem = menuObject as ToolStripItem;
        if (menuItem != null)
        {
          // Any non-null Tag that is not a string is unboxed as an int id.
          if (menuItem.Tag != null && !(menuItem.Tag is string))
          {
            int menuItemSettings = (int)menuItem.Tag;
            menuItem.Enabled = !idsToDisable.Contains(menuItemSettings);
          }

          ToolStripDropDownItem dropDownItem = menuItem as ToolStripDropDownItem;
          if (dropDownItem != null)
          {
            DisableMenuItems(dropDownItem.DropDownItems, idsToDisable);
          }
        }
      }
    }

    /// <summary>
    /// Depth-first search that stops at the first match. It returns true once a replacement is
    /// made, at this level or in any submenu.
    /// </summary>
    private static bool ReplaceMenuItem(ToolStripItemCollection menuItems, int menuItemToReplace, string menuName, System.Drawing.Image image, string command, EventHandler onClick)
    {
      bool found = false;
      // Counts every enumerated object, so it stays equal to the item's position for Insert.
      int index = 0;
      foreach (object menuObject in menuItems)
      {
        ToolStripItem menuItem = menuObject as ToolStripItem;
        if (menuItem != null)
        {
          if (menuItem.Tag is int)
          {
            int menuItemTag = (int)menuItem.Tag;
            if (menuItemTag == menuItemToReplace)
            {
              // With no new image, the new item keeps the image of the item it replaces.
              ToolStripMenuItem newToolStripMenuItem = new ToolStripMenuItem(menuName, image ?? menuItem.Image, onClick);

              // Without a command the Tag stays null, so later id-based disable or rename calls
              // never reach the new item.
              if (!string.IsNullOrEmpty(command))
              {
                newToolStripMenuItem.Tag = command;
              }

              // The new item takes the old one's position and the old one is only hidden. The old
              // id therefore still exists and can be matched again by later calls.
              menuItems.Insert(index, newToolStripMenuItem);
              menuItem.Visible = false;
              found = true;
              break;
            }
          }

          ToolStripDropDownItem dropDownItem = menuItem as ToolStripDropDownItem;
          if (dropDownItem != null)
          {
            // A miss in the submenu lets the scan continue with the next sibling.
            found = ReplaceMenuItem(dropDownItem.DropDownItems, menuItemToReplace, menuName, image, command, onClick);
            if (found)
              break;
          }
        }

        index++;
      }

      return found;
    }

    /// <summary>
    /// Each id-tagged item is compared against every setting in turn. If several settings share an
    /// id, they are applied in list order and the later ones win.
    /// </summary>
    private static void RenameMenuItems(ToolStripItemCollection menuItems, List<MenuReplaceSettings> idsToRename)
    {
      foreach (object menuObject in menuItems)
      {
        ToolStripItem menuItem = menuObject as ToolStripItem;
        if (menuItem != null)
        {
          if (menuItem.Tag != null && !(menuItem.Tag is string))
          {
            int menuItemTag = (int)menuItem.Tag;
            foreach (MenuReplaceSettings rs in idsToRename)
            {
              if (menuItemTag == rs.MenuId)
              {
                // Hiding never makes an item visible again, and text or image given alongside a
                // hide are ignored.
                if (rs.DoHide)
                {
                  menuItem.Visible = false;
                }
                else
                {
                  if (rs.Text != null)
                    menuItem.Text = rs.Text;

                  if (rs.Image != null)
                    menuItem.Image = rs.Image;
                }
              }
            }
          }

          ToolStripDropDownItem dropDownItem = menuItem as ToolStripDropDownItem;
          if (dropDownItem != null)
          {
            RenameMenuItems(dropDownItem.DropDownItems, idsToRename);
          }
        }
      }
    }
  }
}
