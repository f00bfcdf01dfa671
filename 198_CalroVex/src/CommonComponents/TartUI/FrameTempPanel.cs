/*
 * Reports frame temperature OK or in error from two bits of the DMA status bit map. It uses the
 * same image and resource-text pattern as the air bearing panel.
 */
using CalroVex.AresLink.Toc09Def;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    using ResultsHandler.InstrumentGeneral;
    using CalroVex.ISLCode;

    public class FrameTempPanel : StatBarDMA
    {
        public FrameTempPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        public override void Tick()
        {
            int statusBitMap = getTocDefInt(TocDef.tocCpStatusBitMap);
            // Either bit 1 or bit 2 (mask 0x0006) counts as an error. For example, 0x0104 is an
            // error here because bit 2 is set.
            bool isSuccess = (statusBitMap & 0x0006) == 0;
            ImageID = isSuccess ? StatPanelImage.GraySphere : StatPanelImage.Multi_x;

            var displayString = isSuccess ? Properties.Resources.DMAStatbar_FrameTempOk :
                                     Properties.Resources.DMAStatbar_FrameTempError;           

            this.TheLabel.Text = displayString;
        }
        
    }
}
