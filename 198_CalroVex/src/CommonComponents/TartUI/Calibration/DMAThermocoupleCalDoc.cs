/*
 * Supplies a fixed title, description, header and environmental icons for the DMA thermocouple
 * calibration entry, with no dependence on instrument state.
 */
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAThermocoupleCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType => AresCalDocType.DMAThermocoupleCal;

        public override string Title => Resources.DMA_TCCalDocTitle;

        public override string Description => Resources.DMA_TCCalDocDescription;

        public override string Header => Resources.DMA_TCCalDocHeader;

        /// <summary>
        /// Static small image that is reused as Image16; Image32 returns the large variant.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.environmental_small; }
        }
        public override Image Image32 => Resources.environmental_large;

        public override Image Image16 => DocumentImage;
    }
}
