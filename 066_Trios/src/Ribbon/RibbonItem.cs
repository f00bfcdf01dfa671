/*
 * Adapts a ribbon widget to IRibbonItem, passing Text, UseForeColor and ForeColor straight through
 * to it. No property checks for a null widget, so the constructor must receive one.
 */
using System.Drawing;
using Divelements.SandRibbon;
using CalroVex.Utils;
using CalroVex.RibbonSupport;

namespace Trios.Ribbon
{
  public class RibbonItem : IRibbonItem
  {
    protected WidgetBase BaseUIItem = null;

    public RibbonItem(WidgetBase baseUIItem)
    {
      BaseUIItem = baseUIItem;
    }

    #region IRibbonItem Members

    public string Text
    {
      get
      {
        return BaseUIItem.Text;
      }
      set
      {
        BaseUIItem.Text = value;
      }
    }

    public bool UseForeColor
    {
      get
      {
        return BaseUIItem.UseForeColor;
      }
      set
      {
        BaseUIItem.UseForeColor = value;
      }
    }

    public Color ForeColor
    {
      get
      {
        return BaseUIItem.ForeColor;
      }
      set
      {
        BaseUIItem.ForeColor = value;
      }
    }

    #endregion
  }
}
