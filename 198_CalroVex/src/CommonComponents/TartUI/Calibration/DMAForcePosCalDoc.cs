
/*
 * Names the DMA force position calibration document. It reports DMAForcePosCal as its type and
 * serves its short title, description and header from resources; Build in CalSettingsFactory uses
 * the full title resource instead.
 */
namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAForcePosCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAForcePosCal; }
        }

        public override string Title
        {
            get { return TartUI.Properties.Resources.DMAForcePosCalDoc_ShortTitle; }
        }

        public override string Description
        {
            get { return TartUI.Properties.Resources.DMAForcePosCalDoc_Description; }
        }

        public override string Header
        {
            get { return TartUI.Properties.Resources.DMAForcePosCalDoc_Header; }
        }
    }
}
