/*
 * Provides fixed resource strings and images for the DMA shaft mass calibration entry; none of
 * them depend on instrument state.
 */
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAShaftMassCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType => AresCalDocType.DMAShaftMassCal;

        public override string Title => Resources.DMAShaftMassCalDoc_ShortTitle;

        public override string Description => Resources.DMAShaftMassCalDoc_Description;

        public override string Header => Resources.DMAShaftMassCalDoc_Header;

        /// <summary>
        /// Static image that is reused as Image16; Image32 uses the large gears resource instead.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.gears; }
        }
        public override Image Image32 => Resources.gears_large;

        public override Image Image16 => DocumentImage;
    }
}
