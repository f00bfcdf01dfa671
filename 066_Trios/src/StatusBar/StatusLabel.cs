/*
 * A status bar label item. Setting ForeColor for the first time also makes the label bold, while
 * TextColor changes only the colour. The status bar is stored and a new label widget created in
 * the public constructor.
 */
using CalroVex.Utils;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandRibbon;

namespace Trios.StatusBar
{
  public class StatusLabel: StatusBarItemBase, IStatusBarLabel
  {
    /// <summary>
    /// Set on the first ForeColor assignment; once non-null, later assignments change only the
    /// colour and do not apply bold again.
    /// </summary>
    Font _previousFont;
    Divelements.SandRibbon.Label TheLabel
    {
      get
      {
        return BaseUIItem as Divelements.SandRibbon.Label;
      }
    }

    public Image Image
    {
      get
      {
        return TheLabel.Image;             
      }
      set
      {
        TheLabel.Image = value;
      }
    }

    public Color ForeColor
    {
      get
      {
        return TheLabel.ForeColor;

      }
      set
      {
        if (_previousFont == null)
        {
          _previousFont = TheLabel.Font;
          // The bold font is built from the current font, keeping its family and size.
          TheLabel.Font = new Font(TheLabel.Font, FontStyle.Bold);
        }
        TheLabel.UseForeColor = true;
        TheLabel.ForeColor = value;
      }
    }

    public Color TextColor
    {
      get
      {
        return TheLabel.ForeColor;
      }
      set
      {
        TheLabel.UseForeColor = true;
        TheLabel.ForeColor = value;
      }
    }

    public string Text 
    {
      get
      {
        return TheLabel.Text;
      }
      set
      {
        TheLabel.Text = value;  
      }
    }

    private StatusLabel()
    {
    }

    public StatusLabel(Divelements.SandRibbon.StatusBar statBar)
    {
      StatBar1 = statBar;
      BaseUIItem = new Divelements.SandRibbon.Label();
    }
  }
}
