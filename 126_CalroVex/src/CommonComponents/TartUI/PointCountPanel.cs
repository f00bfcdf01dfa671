/*
 * Sums two completion counters from the tart dictionary on each Tick and shows the total in a
 * status label; a counter whose key is absent counts as 0.
 */
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class PointCountPanel : AresG3StatPanelBase
  {
    internal PointCountPanel(IStatusBarLabel theLabelIn, StatPanelImage initialImage = StatPanelImage.Invalid)
      : base(theLabelIn, initialImage)
    {
    }
    internal override void Tick()
    {
      ITartInstrument ti = Instrument as ITartInstrument;
      ITartDictionary dd = ti.SuperTart.TartDic;

      // total number of oscillation points completed  + transient points completed
      int pCount = (dd.HasKey(TocDef.dPointsCompleted) ? dd[TocDef.dPointsCompleted].GetInt() : 0) +
                    (dd.HasKey(TocDef.dTransientPointsCompleted) ? dd[TocDef.dTransientPointsCompleted].GetInt() : 0);



      // Only an Invalid image is replaced, so an image passed to the constructor stays in place.
      if (ImageID == StatPanelImage.Invalid)
        ImageID = StatPanelImage.Instrument;

      // N0 adds group separators and no decimals, so 12345 points appear as 12,345 under a culture
      // that groups with commas.
      TheLabel.Text = string.Format(Resources.PointCountPanel_pts, pCount.ToString("N0"));
    
    }
  }
}
