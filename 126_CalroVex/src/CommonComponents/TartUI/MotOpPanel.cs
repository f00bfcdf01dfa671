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
  internal class MotOpPanel : TartOpStatPanel
  {
    // must clear b28, b29 , b30, b31 which which correspond 
    // to the top 4 bits of  UInt digit fields
    private const UInt32 ErrorBitMask = 0xF000000F;
    public MotOpPanel(IStatusBarLabel theLabelIn)
      : base(TocDef.dMotInitComplete, theLabelIn)
    {
    }

    internal override void Tick()
    {
      if (TartInstrument != null)
      {
        // Throws if the master list key is missing from the motor bucket.
        UInt32 flagsAsUInt = (UInt32)TartInstrument.MotorControl.Bucket[TartScalar.toGuid(TocDef.dMotModuleMasterList)].GetInt();

        bool power = TartInstrument.MotorControl.MotorPower;
        // this call sets the Opstatuspanel.OpId to operation() return
        base.Tick();

        //clear the error bit to make sure there is no error bit behind
        flagsAsUInt &= ~ErrorBitMask;

        // Power off is shown before any fault bits are looked at.
        if (!power)
        {
          TheLabel.Text = Resources.Mot_OFF;
          ImageID = StatPanelImage.Error;
        }
        else if (flagsAsUInt != 0)
        {
          TheLabel.Text = Resources.Mot + flagsAsUInt.ToString("X");
          ImageID = StatPanelImage.Error;
        }
        else
        {
          TheLabel.Text = Resources.Mot + OpIdToString;
          ImageID = (opId == BaseOp.OpId.None) ? StatPanelImage.Cross : StatPanelImage.Check;
        }
      } // end !TartInstrument null
    }
  }
}
