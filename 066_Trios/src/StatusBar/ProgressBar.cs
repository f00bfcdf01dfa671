/*
 * A status bar progress item whose PercentComplete is a fraction from 0 to 1, stored on the widget
 * as an integer from 0 to 100.
 */
using System;
using CalroVex.Utils;
using System.Windows.Forms;
using Divelements.SandRibbon;

namespace Trios.StatusBar
{
  public class ProgressBar : StatusBarItemBase, IStatusBarProgress
  {
    Divelements.SandRibbon.ProgressBar TheProgressBar
    {
      get
      {
        return BaseUIItem as Divelements.SandRibbon.ProgressBar;
      }
    }

    public double PercentComplete
    {
      get
      {
        // A widget value of 45 reads back as 0.45.
        return ((double)TheProgressBar.Value) / 100;

      }
      set
      {
        // The value is truncated and clamped: 0.456 gives 45, 1.5 gives 100 and -0.2 gives 0.
        TheProgressBar.Value = Math.Max(0, Math.Min(100, (Int32)(value * 100)));
      }
    }

    private ProgressBar()
    {
    }

    public ProgressBar(Divelements.SandRibbon.StatusBar statBar)
    {
      StatBar1 = statBar;
      BaseUIItem = new Divelements.SandRibbon.ProgressBar();
      TheProgressBar.Maximum = 100;
      TheProgressBar.Minimum = 0;
      TheProgressBar.Value = 0;
    }
  }
}
