/*
 * Declares a menu item with tag, feature name, text and state flags; the control-host variant adds
 * cloning to a WinForms ToolStripControlHost, a context menu, a Clicked event and HandleClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace CalroVex.Utils
{
  public interface IMenuItemWrapper
  {
    //members
    object Tag { get; set; }
    string FeatureName { get; set; }
    string Text { get; set; }
    bool Enabled { get; set; }
    bool Visible { get; set; }
    bool Checked { get; set; }
  }

  public interface IMenuItemWrapperControlHost : IMenuItemWrapper
  {
    ToolStripControlHost Clone();
    ContextMenuStrip ContextMenu { get; set; }
    event EventHandler Clicked;
    bool HandleClick();
  }
}
