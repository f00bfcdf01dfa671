#region Using directives


using CalroVex.Utils;
using CalroVex.ObjectKey;
using CalroVex.Results.DataPropTypes;
using CalroVex.Common.LightListView;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.TartUI.DocTabs;

#endregion

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    /// <summary>
    /// Settings for the A/D gain view, registered under their own view type and object type id.
    /// </summary>
    public class ADGainCalViewSettings : CalDocTabSettings
    {
        public ADGainCalViewSettings()
            : base(AppViewType.ADGain, ObjectTypeIds.ADGainCalViewSettings)
        {

        }
    }
}
