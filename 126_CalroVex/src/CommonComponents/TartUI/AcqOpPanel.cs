using System;
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.ISLCode;
using BaseOp = CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class AcqOpPanel : TartOpStatPanel
  {
    // must clear b28, b29 , b30, b31 which which correspond 
    // to the top 4 bits of  UInt digit fields
    private const UInt32 ErrorBitMask = 0xF0000003;
    public AcqOpPanel(IStatusBarLabel theLabelIn)
      : base(TocDef.dAcqInitComplete, theLabelIn)
    {
    }

    internal override void Tick()
    {
      if (TartInstrument != null)
      {
        // The flags are read before base.Tick so both come from the same tick.
        UInt32 flagsAsUInt = (UInt32)TartScalar.GetScalar(TocDef.dAcqModuleMasterList, TartInstrument.TransducerControl.Bucket).GetInt();
        
        bool power = TartInstrument.TransducerControl.XducerPower;
        base.Tick();

        // make sure tml.ThisKey is there and do a GetValue()

        if (!TartInstrument.SuperTart.TartDic.HasKey(TocDef.dConnectedState))
          TartInstrument.SuperTart.TartDic.Add(TocDef.dConnectedState, true);

        BaseOp.OpId conOp = (BaseOp.OpId)TartInstrument.SuperTart.TartDic.GetTV(TocDef.dConnectedState).GetInt();

        //clear error bit to make sure there is no error bit behind
        flagsAsUInt &= ~ErrorBitMask;

        // Power off wins over fault flags, and faults win over the operation text.
        if (!power)
        {
          TheLabel.Text = Resources.Acq_OFF;
          ImageID = StatPanelImage.Error;
        }
        else if (flagsAsUInt != 0)
        {
          // Remaining flags are shown in hex, e.g. 0x30 shows as "30".
          TheLabel.Text = Resources.Acq + flagsAsUInt.ToString("X");
          ImageID = StatPanelImage.Error;
        }
        else
        {
          TheLabel.Text = Resources.Acq + OpIdToString;

          //if connected, append info to the same status bar label, if not already busy with operation
          if ((UInt32)conOp != 0)
            TheLabel.Text += "/" + conOp.ToString();

          ImageID = (opId == BaseOp.OpId.None) ? StatPanelImage.Cross : StatPanelImage.Check;
        }
      } // end !TartInstrument null
    }
  }
}
