/*
 * Shows how many zones were crossed, read from the tart dictionary on each Tick, with 0 shown when
 * the key is absent.
 */
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class ZoneCountPanel : AresG3StatPanelBase
  {
    public ZoneCountPanel(IStatusBarLabel theLabelIn, StatPanelImage initialImage = StatPanelImage.Invalid)
      : base(theLabelIn, initialImage)
    {
    }
    internal override void Tick()
    {
      ITartInstrument ti = Instrument as ITartInstrument;
      ITartDictionary dd = ti.SuperTart.TartDic;

      int zCount = dd.HasKey(TocDef.dZoneCrossed) ? dd[TocDef.dZoneCrossed].GetInt() : 0;

      // Only an Invalid image becomes the instrument image, so one passed to the constructor is
      // kept.
      if (ImageID == StatPanelImage.Invalid)
        ImageID = StatPanelImage.Instrument;

      TheLabel.Text = string.Format(Resources.ZoneCountPanel_Tick_Step___0_, zCount);
    }
  }
}
