/*
 * Settings for the A/D gain view: a calibration tab settings object fixed to the ADGain view type
 * and its own serialization type id.
 */
#region Using directives


using CalroVex.Utils;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;

#endregion

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public class ADGainCalViewSettings : CalDocTabSettings
    {
        public ADGainCalViewSettings()
            : base(AppViewType.ADGain, ObjectTypeIds.ADGainCalViewSettings)
        {

        }
    }
}
