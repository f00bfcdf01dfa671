/*
 * Supplies the settings for the force-position calibration tab, passing its view type and
 * document-tab object type id to the shared calibration tab settings.
 */
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG2;
using ObjectTypeIds = CalroVex.CommonComponents.InstrumentAres.ObjectTypeIds;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class OspForcePosCalViewSettings : CalDocTabSettings   
    {
        public OspForcePosCalViewSettings()
            : base ( Utils.AppViewType.ForcePositionCalDisplay,ObjectTypeIds.OspForcePosCalDocTab )
        {}
    }
}
