/*
 * Shows the gap operation state. The base Tick loads the op id from tocRheoGapOp, and then the gap
 * status flags can override the text with ZERO or HOLD. The image is green when an op is running
 * or either flag is set, and blue otherwise.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using System;
    using AresLink;
    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;
    using ISLCode;
    using BaseOp = CalroVex.ISLCode.BaseOp;
    using ResultsHandler.InstrumentGeneral;
    using Utils;

    public class GapOpPanel : TartOpStatPanel
    {
        public GapOpPanel(IStatusBarLabel theLabelIn)
            : base(TocDef.tocRheoGapOp, theLabelIn)
        {
        }

        public override void Tick()
        {
            base.Tick();

            var flags =
                (UInt32)
                TartInstrument.StageControl.Bucket[TartScalar.toGuid(TocDef.tocRheoGapStatus)].GetInt();
            var zero = false;
            // Bit 1 (value 2) is tested before bit 3 (value 8), so when both are set the label
            // shows ZERO. The title resource supplies the text before the colon.
            if ((flags & 2u) != 0)
            {
                zero = true;
                TheLabel.Text = string.Format("{0}:{1}",
                                              Properties.Resources.GapPaneTitle, "ZERO");
            }
            else if ((flags & 8u) != 0)
            {
                zero = true;
                TheLabel.Text = string.Format("{0}:{1}",
                                              Properties.Resources.GapPaneTitle, "HOLD");
            }
            else
            {
                TheLabel.Text = string.Format("{0}:{1}",
                                              Properties.Resources.GapPaneTitle, this.opId);
            }

            // For example, flags of 8 with opId at noOp still give green, because the HOLD branch
            // set zero.
            ImageID = (this.opId != BaseOp.OpId.noOp || zero) ? StatPanelImage.Green : StatPanelImage.Blue;
        }
    }
}
