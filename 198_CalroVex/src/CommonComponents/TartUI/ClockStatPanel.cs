/*
 * Shows the local time of day in the current culture's long time pattern. The image is switched
 * from Invalid to the clock icon on the first tick only.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using System;
    using Utils;

    public class ClockStatPanel : AresG2StatPanelBase
    {
        public ClockStatPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn, StatPanelImage.Invalid)
        {
        }

        public override void Tick()
        {
            if (ImageID == StatPanelImage.Invalid)
            {
                ImageID = StatPanelImage.Clock;
            }

            TheLabel.Text = DateTime.Now.ToString("T");
        }
    }
}
