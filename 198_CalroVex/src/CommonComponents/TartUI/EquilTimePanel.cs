/*
 * While the DMA instrument is in the Run state, shows the tocDMAEquTIme value through a resource
 * format. In any other state the label is blank. No image is shown in either case.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using ResultsHandler.InstrumentGeneral;
    using CalroVex.AresLink.Toc09Def;
    using CalroVex.ISLCode;
    using CalroVex.Utils;

    public class EquilTimePanel : StatBarDMA
    {
        public EquilTimePanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        public override void Tick()
        {
            ImageID = StatPanelImage.NoImage;
            if (Dma.RunState == RunState.Run)
            {
                CalroVex.AresLink.TartDBWrapper.TartValue v =
                    Dma.SuperTart.TartDic[TocDef.tocDMAEquTIme] as CalroVex.AresLink.TartDBWrapper.TartValue;

                // The cast truncates toward zero, so 12.9 is shown as 12.
                int temp = (int)v.GetFloat();
                TheLabel.Text = string.Format(Properties.Resources.DMAStatBar_EquilTime, temp);
            }
            else
            {
                TheLabel.Text = string.Empty;
            }
        }
    }
}
