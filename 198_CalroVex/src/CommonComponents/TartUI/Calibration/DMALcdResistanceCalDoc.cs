
/*
 * Names the document for the DMATouchScreenCal type, while its title, description and header come
 * from the DMALcdResistance resources. CreateDoc in CalSettingsFactory maps that type to this
 * class.
 */
namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMALcdResistanceCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMATouchScreenCal; }
        }

        public override string Title
        {
            get { return Properties.Resources.DMALcdResistance_CalDoc_ShortTitle; }
        }

        public override string Description
        {
            get { return Properties.Resources.DMALcdResistance_Description; }
        }

        public override string Header
        {
            get { return Properties.Resources.DMALcdResistance_CalDoc_Header; }
        }
    }
}
