/*
 * Base for status bar items that wrap a ribbon widget together with the status bar it belongs to.
 * Subclasses set StatBar1 and BaseUIItem in their constructors; until both are set, Add and Remove
 * do nothing. Add puts the widget on the main or the extended strip and remembers which one, and
 * Remove uses that remembered position.
 */
using System;
using System.Collections.Generic;
using CalroVex.Utils;
using System.Windows.Forms;
using Divelements.SandRibbon;

namespace Trios.StatusBar
{
  public class StatusBarItemBase : IStatusBarItem
  {
    protected Divelements.SandRibbon.StatusBar StatBar1;

    public WidgetBase BaseUIItem = null;

    protected StatusBarItemBase()
    {
    }

    public ContextMenu ContextMenu
    {
      get
      {
        // The context menu is kept in the widget's Tag; any other Tag content reads as null.
        return BaseUIItem.Tag as ContextMenu;
      }
      set
      {
        BaseUIItem.Tag = value;
      }
    }

    public Boolean Visible
    {
      get
      {
        // Unlike Enabled, Visible tolerates a missing widget and reads false.
        return (BaseUIItem != null && BaseUIItem.Visible);
      }
      set
      {
        if (BaseUIItem != null)
        {
          BaseUIItem.Visible = value;
        }
      }
    }

    public Boolean Enabled
    {
      get
      {
        return BaseUIItem.Enabled;
      }
      set
      {
        BaseUIItem.Enabled = value;
      }
    }

    StatusBarPosition BarPosition { get; set; }

    public void Add(StatusBarPosition position)
    {
      if (StatBar1 != null && BaseUIItem != null)
      {
        // The position is stored before the strip checks, so Remove looks in the same strip even
        // if the add did not happen.
        BarPosition = position;

        if (position == StatusBarPosition.Main && StatBar1.MainStrip != null)
        {
          // The main strip is guarded against holding the widget twice.
          if (!StatBar1.MainStrip.Items.Contains(BaseUIItem))
          {
            StatBar1.MainStrip.Items.Add(BaseUIItem);
          }
        }
        else if (position == StatusBarPosition.Extended && StatBar1.ExtendedStrip != null)
        {
          StatBar1.ExtendedStrip.Items.Add(BaseUIItem);              
        }
      }
    }
    /// <summary>
    /// Takes the widget off whichever strip the last Add named.
    /// </summary>
    public void Remove()
    {
      if (StatBar1 != null && BaseUIItem != null)
      {
        if (BarPosition == StatusBarPosition.Main && StatBar1.MainStrip != null)
        {
          if (StatBar1.MainStrip.Items.Contains(BaseUIItem))
          {
            StatBar1.MainStrip.Items.Remove(BaseUIItem);
          }
        }
        else if (BarPosition == StatusBarPosition.Extended && StatBar1.ExtendedStrip != null)
        {
          StatBar1.ExtendedStrip.Items.Remove(BaseUIItem);
        }
      }
    }		
  }
}
