using System;
using CalroVex.Utils;
using CalroVex.ISLCode;
using BaseOp = CalroVex.ISLCode.BaseOp;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class GapOpPanel : TartOpStatPanel
  {
    internal GapOpPanel(IStatusBarLabel theLabelIn)
      : base(TocDef.dGapInitComplete, theLabelIn)
    {
    }

    // Tick() is run from StatusBarTartHandler
    internal override void Tick()
    {
      // Must run first, since opId feeds both the label and the image below.
      base.Tick();  // gets the opId from the TartDic
      // check to see if the user has "zeroed out" the gap, if so, do not force 'IDLE' is 3s bit is set
      uint stageControlStatus = (uint)TartInstrument.StageControl.Bucket[TartScalar.toGuid(TocDef.dStageControlStatus)].GetInt();
      bool gapZeroed = false;
      // Bit 0x2 (zero) is checked before bit 0x8 (hold), so zero wins when both are set.
      if ((stageControlStatus & 0x0002) > 0)
      {
        gapZeroed = true;
        TheLabel.Text = String.Format("{0}:{1}", Properties.Resources.GapPaneTitle, Properties.Resources.ZERO);
      }
      else if ((stageControlStatus & 0x8) > 0)
      {
        gapZeroed = true;
        TheLabel.Text = String.Format("{0}:{1}", Properties.Resources.GapPaneTitle, Properties.Resources.HOLD);
      }
      else
        TheLabel.Text = String.Format("{0}:{1}", Properties.Resources.GapPaneTitle, OpIdToString);

      
      // Zero or hold counts as active, so the check image is shown even when no operation runs.
      ImageID = ((opId != BaseOp.OpId.None) || (gapZeroed)) ? StatPanelImage.Check : StatPanelImage.Cross;
    }
  }
}
