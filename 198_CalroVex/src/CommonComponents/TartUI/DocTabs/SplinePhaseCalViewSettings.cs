/*
 * View settings for the spline phase calibration tab, passing its view type and an object type id
 * to CalDocTabSettings.
 */
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    public class SplinePhaseCalViewSettings : CalDocTabSettings
    {
        public SplinePhaseCalViewSettings()
            : base(AppViewType.SplinePhaseCal, CalroVex.CommonComponents.InstrumentAres.ObjectTypeIds.CalScreenCoarseFt)
        { }
    }
}
