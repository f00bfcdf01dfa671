
/*
 * Names the DMA power amp offset calibration document. Unlike its neighbours it derives from
 * TartCalDocEx. Besides its type and strings, it supplies its own icons.
 */
namespace CalroVex.CommonComponents.TartUI.Calibration
{
    using System.Drawing;
    using CalroVex.AresLink.Toc09Def;
    using System.Windows.Forms;

    public class DMAPowerAmpOffsetCalDoc : TartCalDocEx
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAPowerAmpOffset; }
        }

        public override string Title
        {
            get { return TartUI.Properties.Resources.DMAPowerAmpOffsetCalDoc_ShortTitle; }
        }

        public override string Description
        {
            get { return TartUI.Properties.Resources.DMAPowerAmpOffsetCalDoc_Description; }
        }

        public override string Header
        {
            get { return TartUI.Properties.Resources.DMAPowerAmpOffsetCalDoc_Header; }
        }

        /// <summary>
        /// Static so CalSettingsFactory.Build can get the icon without an instance. Image16 returns
        /// this same small gears image, while Image32 uses the separate gears_large resource.
        /// </summary>
        public static System.Drawing.Image DocumentImage
        {
            get
            {
                return TartUI.Properties.Resources.gears;
            }

        }

        public override System.Drawing.Image Image32
        {
            get { return TartUI.Properties.Resources.gears_large;}
        }

        public override System.Drawing.Image Image16
        {
            get { return DocumentImage; }
        }
    }
}
