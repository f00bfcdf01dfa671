/*
 * Works like PointCountPanel but for the zone count. A missing Tart instrument or a negative count
 * shows 0, the Invalid image becomes the instrument icon once, and the count fills a step-format
 * resource string.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using InstrumentAresG2;
    using Utils;

    public class ZoneCountPanel : AresG2StatPanelBase
    {
        /// <summary>
        /// Passing another initialImage skips the one-time icon replacement.
        /// </summary>
        public ZoneCountPanel(IStatusBarLabel theLabelIn, StatPanelImage initialImage = StatPanelImage.Invalid)
            : base(theLabelIn, initialImage)
        {
        }

        public override void Tick()
        {
            var instrument = this.Instrument as ITartInstrument;

            var curIdx = instrument != null ? instrument.ZoneCount : 0;
            if (curIdx < 0)
            {
                curIdx = 0;
            }

            if (ImageID == StatPanelImage.Invalid)
            {
                ImageID = StatPanelImage.Instrument;
            }

            TheLabel.Text = string.Format(Properties.Resources.ZoneCountPanel_Tick_Step___0_, curIdx);
        }
    }
}
