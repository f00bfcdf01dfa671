/*
 * Supplies the fixed title, description and gear icons for the DMA calibration summary entry, with
 * a header from instrumentNameSerial, and makes its run state unchangeable through this property.
 */
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using System.Drawing.Imaging;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMACalSummaryDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType => AresCalDocType.DMACalSummary;

        public override string Title => Resources.DMACalSummaryDoc_ShortTitle;

        public override string Description => Resources.DMACalSummaryDoc_Description;

        public override string Header => instrumentNameSerial("");

        /// <summary>
        /// Static, so the image can be had without an instance; Image32 returns it.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.document_gear; }
        }
        public override Image Image32 => DocumentImage;

        public override Image Image16 => Resources.document_gear;

        public override CalDocRunState DocState
        {
            get { return base.DocState; }
            // Assignments are discarded, so reading DocState gives whatever base.DocState holds.
            set
            {
            }
        }
    }
}
