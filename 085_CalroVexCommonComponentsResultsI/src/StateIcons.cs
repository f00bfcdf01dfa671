/*
 * Supplies the four state images from embedded resources; the two subclasses replace only the
 * inactive image and keep the other three.
 */
#region

using System.Drawing;

#endregion

namespace CalroVex.CommonComponents.ResultsIcon
{
    public class DefaultStateIcons : IStateIcons
    {
        /// <summary>
        /// Only this property is virtual, so subclasses can change the inactive image but not the
        /// other three.
        /// </summary>
        public virtual Image Inactive => Properties.Resources.dots16;
        public Image Active => Properties.Resources.active16;
        public Image Running => Properties.Resources.running16;
        public Image ActiveAndRunning => Properties.Resources.activeAndRunning16;
    }
    
    public class OverlayStateIcons : DefaultStateIcons
    {
        public override Image Inactive => Properties.Resources.OverlayDoc16x16;
    }    
    
    public class AnalysisStateIcons : DefaultStateIcons
    {
        public override Image Inactive => Properties.Resources.AnalysisAppearance16;
    }
}
