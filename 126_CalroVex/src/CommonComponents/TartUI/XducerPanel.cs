/*
 * Shows transducer range and mode decoded from the G3 transducer control's bit flags. The check
 * image appears whenever the flags are nonzero. A missing instrument leaves the error text, and a
 * non-G3 control shows Off.
 */
using System;
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class XducerPanel : AresG3StatPanelBase
  {
    [System.ComponentModel.Localizable(false)]
    private readonly string[] modeStr = new string[] { Resources.Spr, Resources.FRT };
    private readonly string[] rangeStrAres = new string[] { Resources.Low, Resources.Mid, Resources.High, Resources.Ares3 };
    private string autoStr = Resources.Auto;

    public XducerPanel(IStatusBarLabel theLabelIn)
      : base(theLabelIn, StatPanelImage.Invalid)
    {
    }

    internal override void Tick()
    {
      ITartInstrument ti = Instrument as ITartInstrument;
      int bitFlags = 0;
      string mgmtInfoStr = Resources.ErrorString;

      if (ti != null)
      {
        AresG3TransducerControl tc = ti.TransducerControl as AresG3TransducerControl;
        if (tc != null)
        {
          bitFlags = tc.BitFlags;

          // Range and mode are decoded only when both low bits are set; otherwise the error text
          // stays, while the flags still set the image.
          int typeLegacy = bitFlags & 0x03;
          if (typeLegacy == 0x03)
          {
            bool atAuto = tc.IsAutoRangeOn;
            // Bits 2-3 index the four range names and bit 5 picks the mode name. For example, 0x27
            // gives range index 1 and mode 1, with the auto text inserted when auto-ranging is on.
            int range = (bitFlags & 0x0C) >> 2;

            int mode = ((bitFlags & 0x20) == 0x20) ? 1 : 0;

            String rangeStr = rangeStrAres[range] + (atAuto ? autoStr : ""); // convert to a string
            mgmtInfoStr = rangeStr + modeStr[mode];   // create the combination string
          }
        }
        else
          mgmtInfoStr = Resources.Off;   // not transducer control
      }

      ImageID = bitFlags == 0 ? StatPanelImage.Cross : StatPanelImage.Check;
      TheLabel.Text = Resources.Xducer + mgmtInfoStr;
    }
  }
}
