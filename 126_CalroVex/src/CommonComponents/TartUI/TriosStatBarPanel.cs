/*
 * Base for panels that use the tart instrument; TartInstrument is null whenever the current
 * instrument does not implement ITartInstrument.
 */
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class TriosStatBarPanel : AresG3StatPanelBase
  {
    internal TriosStatBarPanel(IStatusBarLabel theLabelIn)
      : base(theLabelIn, StatPanelImage.Invalid)
    {
    }

    internal ITartInstrument TartInstrument
    {
      get { return Instrument as ITartInstrument; }
    }
  }
}
