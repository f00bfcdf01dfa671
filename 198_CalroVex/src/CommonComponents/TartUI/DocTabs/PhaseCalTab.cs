using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    /// <summary>
    /// Tab of the ARES phase calibration of a results document.
    /// </summary>
    public class PhaseCalTab : DocTabBase
    {
        public PhaseCalTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = "PhaseCalTab";
        }
    }
}
