/*
 * Shows the active accessory option in a status bar label. Each Tick reads an option number from
 * the general scalars and maps it to a display name.
 */
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class ActiveOptPanel : AresG3StatPanelBase
  {
    private readonly string[] optList = new string[] { 
                                                        Resources.GapCloseCmdGotoGap, 
                                                        Resources.I_O,
                                                        Resources.Dielectric,
                                                        Resources.ER,
                                                        Resources.UV };
    public ActiveOptPanel(IStatusBarLabel theLabelIn)
      : base(theLabelIn, StatPanelImage.Invalid)
    {
    }
    internal override void Tick()
    {
      ITartInstrument ti = Instrument as ITartInstrument;

      // With no tart instrument the number falls back to 0, which shows the first name with the
      // cross image.
      int optNum = ti == null ? 0 : ti.GeneralScalars.Bucket[TartScalarIds.ActiveOptionID].GetInt();

      ImageID = optNum == 0 ? StatPanelImage.Cross : StatPanelImage.Check;

      // Numbers past the end of the list show entry 0; for example, with five names a value of 7
      // still shows the first name.
      int i = optNum < optList.Length ? optNum : 0;
      TheLabel.Text = Resources.ActiveOptPanel_Tick_Accy__ + optList[i];
    }
  }
}
