/*
 * Motor counterpart of the acquisition panel. Each Tick reads the motor fault scalar and power
 * flag and refreshes opId through the base Tick. It then shows OFF, the remaining fault bits in
 * hex, or the op id, with the error, error, or green/blue image.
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

    public class MotOpPanel : TartOpStatPanel
    {
        /// <summary>
        /// Clears bits 0–3 and 28–31 before testing. This is wider than AcqOpPanel's mask, which
        /// keeps bits 2–3.
        /// </summary>
        private const uint ErrorBitMask = 0xF000000F;

        public MotOpPanel(IStatusBarLabel theLabelIn)
            : base(TocDef.tocMotStatus, theLabelIn)
        {
        }

        public override void Tick()
        {
            if (TartInstrument != null)
            {
                var status =
                    (uint)TartInstrument.MotorControl.Bucket[TartScalar.toGuid(TocDef.tocMotFault)].GetInt();
                var p = TartInstrument.MotorControl.MotorPower;

                base.Tick();

                // Example: a raw value of 0x2000000F becomes 0, so a powered motor with only those
                // bits set shows its op id rather than a fault.
                status &= ~ErrorBitMask;
                if (!p)
                {
                    TheLabel.Text = "Mot: OFF";
                    this.ImageID = StatPanelImage.Error;
                }
                else if (status != 0)
                {
                    TheLabel.Text = "Mot:" + status.ToString("X");
                    this.ImageID = StatPanelImage.Error;
                }
                else
                {
                    TheLabel.Text = "Mot:" + this.opId;
                    ImageID = this.opId != BaseOp.OpId.noOp
                                  ? StatPanelImage.Green
                                  : StatPanelImage.Blue;
                }
            }
        }
    }
}
