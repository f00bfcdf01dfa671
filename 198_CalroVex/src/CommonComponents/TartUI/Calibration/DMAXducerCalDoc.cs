
/*
 * Names the DMA transducer calibration document. It reports DMAXducerCal as its type and serves
 * its short title, description and header from resources.
 */
namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAXducerCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAXducerCal; }
        }

        public override string Title
        {
            get { return TartUI.Properties.Resources.DMAXducerCalDoc_ShortTitle; }
        }

        public override string Description
        {
            get { return TartUI.Properties.Resources.DMAXducerCalDoc_Description; }
        }

        public override string Header
        {
            get { return TartUI.Properties.Resources.DMAXducerCalDoc_Header; }
        }

        /// <summary>
        /// Image32 returns this image (TorqueNormal), while Image16 returns the separate weight
        /// resource. Build in CalSettingsFactory uses RSAXducerCalDoc's image for this type
        /// instead.
        /// </summary>
        public static System.Drawing.Image DocumentImage
        {
            get
            {
                return TartUI.Properties.Resources.TorqueNormal;
            }
        }

        public override System.Drawing.Image Image32
        {
            get { return DocumentImage; }
        }

        public override System.Drawing.Image Image16
        {
            get { return TartUI.Properties.Resources.weight; }
        }
    }
}
