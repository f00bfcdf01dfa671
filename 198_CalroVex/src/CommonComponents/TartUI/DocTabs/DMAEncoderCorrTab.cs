using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    /// <summary>
    /// Tab of the DMA encoder correction calibration of a results document.
    /// </summary>
    public class DMAEncoderCorrTab : DocTabBase
    {
        public DMAEncoderCorrTab(IAppDoc doc, IAppViewSettings settings)
            : base(doc, settings)
        {
            Title = "DMAEncoderCorrTab";
        }
    }
}
