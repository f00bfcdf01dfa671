/*
 * Shows the local time in the long time pattern, and switches the image to the clock only while it
 * is still Invalid.
 */
using System;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class ClockStatPanel : AresG3StatPanelBase
  {
    internal ClockStatPanel(IStatusBarLabel theLabelIn)
      : base(theLabelIn, StatPanelImage.Invalid)
    {
    }

    internal override void Tick()
    {
      if (ImageID == StatPanelImage.Invalid)
        ImageID = StatPanelImage.Clock;

      TheLabel.Text = DateTime.Now.ToString("T");
    }
  }
}
