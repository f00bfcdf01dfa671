/*
 * Shows the acquisition state in a status bar label. Each Tick reads the fault scalar and the
 * transducer power flag, lets TartOpStatPanel.Tick refresh opId, then picks the label and image.
 * Power off is checked first, then any fault bits left after masking, and otherwise the current op
 * id is shown.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using AresLink;
    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;
    using ISLCode;
    using BaseOp = CalroVex.ISLCode.BaseOp;
    using ResultsHandler.InstrumentGeneral;
    using Utils;

    public class AcqOpPanel : TartOpStatPanel
    {
        /// <summary>
        /// Bits cleared from the fault word before it is tested: bits 0–1 and 28–31. Only the
        /// remaining bits can produce a fault display.
        /// </summary>
        private const uint ErrorBitMask = 0xF0000003;

        public AcqOpPanel(IStatusBarLabel theLabelIn)
            : base(TocDef.tocAcqStatus, theLabelIn)
        {
        }

        public override void Tick()
        {
            if (TartInstrument != null)
            {
                var status =
                    (uint)
                    TartScalar.GetScalar(TocDef.tocAcqFault, TartInstrument.TransducerControl.Bucket).GetInt();
                var p = TartInstrument.TransducerControl.XducerPower;

                base.Tick();

                // Example: a raw fault of 0x10000005 becomes 0x4 here, so a powered transducer
                // shows "Acq:4" with the error image.
                status &= ~ErrorBitMask;
                if (!p)
                {
                    TheLabel.Text = "Acq: OFF";
                    this.ImageID = StatPanelImage.Error;
                }
                else if (status != 0)
                {
                    TheLabel.Text = "Acq:" + status.ToString("X");
                    this.ImageID = StatPanelImage.Error;
                }
                else
                {
                    TheLabel.Text = "Acq:" + opId;
                    ImageID = opId == BaseOp.OpId.noOp ? StatPanelImage.Blue : StatPanelImage.Green;
                }
            }
        }
    }
}
