
/*
 * Names the bearing ramp calibration document. It reports DMABearingRampCal as its type, serves
 * its short title, description and header from resources, and leaves everything else to
 * TartCalBaseDoc.
 */
namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMABearingRampCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMABearingRampCal; }
        }

        public override string Title
        {
            get { return Properties.Resources.DMABearingRampCalDoc_ShortTitle; }
        }

        public override string Description
        {
            get { return Properties.Resources.DMABearingRampCalDoc_Description; }
        }

        public override string Header
        {
            get { return Properties.Resources.DMABearingRampCalDoc_Header; }
        }
    }
}
