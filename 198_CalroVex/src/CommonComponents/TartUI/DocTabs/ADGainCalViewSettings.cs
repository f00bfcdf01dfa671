/*
 * View settings for the A/D gain calibration tab, pairing the ADGainCal view type with the ADGain
 * object type id.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class ADGainCalViewSettings : CalDocTabSettings
    {
        public ADGainCalViewSettings()
            : base( AppViewType.ADGainCal, ObjectTypeIds.ADGain )
        {
        }
    }
}
