/*
 * Settings that tie this calibration view to its app view type and object type id.
 */
using CalroVex.CommonComponents.InstrumentAres;

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    public class OspForcePosCalViewSettings : CalDocTabSettings
    {
        public OspForcePosCalViewSettings()
            : base(Utils.AppViewType.OrthoForcePosCal, ObjectTypeIds.TartOspForcePosCalVw)
        { }
    }
}
