/*
 * Reports the air bearing as OK or in error from one bit of the DMA status bit map. It sets a gray
 * sphere or multi-x image and a matching resource string.
 */
using CalroVex.AresLink.Toc09Def;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    using ResultsHandler.InstrumentGeneral;
    using CalroVex.ISLCode;

    public class AirBearingPanel : StatBarDMA
    {
        public AirBearingPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        public override void Tick()
        {
            int statusBitMap = getTocDefInt(TocDef.tocCpStatusBitMap);
            // Only bit 8 (0x0100) matters here, so a bit map of 0x0106 is an error while 0x0006
            // reads OK.
            bool isSuccess = (statusBitMap & 0x0100) == 0;
            ImageID = isSuccess ? StatPanelImage.GraySphere : StatPanelImage.Multi_x;

            var displayString = isSuccess ? Properties.Resources.DMAStatbar_AirBearingOK :
                                     Properties.Resources.DMAStatbar_AirBearingError;            

            this.TheLabel.Text = displayString;
        }
        
    }
}
