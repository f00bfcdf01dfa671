/*
 * Shows the temperature state by decoding a module status word from the tart dictionary on each
 * Tick. Each key it reads is added first if missing, so GetTV has an entry. Tick never changes the
 * image, which is set to the thermometer in the constructor.
 */
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class TempStatPanel : TartOpStatPanel
  {
    private readonly UserLevels userLevel;

    internal TempStatPanel(UserLevels level, IStatusBarLabel theLabelIn)
      : base(TocDef.dMasterModules, theLabelIn)
    {
      ImageID = StatPanelImage.thermometer;
      userLevel = level;
    }

    internal override void Tick()
    {
      if (TartInstrument != null)
      {
        if (!TartInstrument.SuperTart.TartDic.HasKey(TocDef.dActiveHeater))
          TartInstrument.SuperTart.TartDic.Add(TocDef.dActiveHeater, true);
        float nomTemperatureF = TartInstrument.SuperTart.TartDic.GetTV(TocDef.dActiveHeater).GetFloat();
        
        if (!TartInstrument.SuperTart.TartDic.HasKey(this.TD))
          TartInstrument.SuperTart.TartDic.Add(this.TD, true);

        if (TartInstrument.SuperTart.TartDic.HasKey(this.TD))
        {
          int mmVal = TartInstrument.SuperTart.TartDic.GetTV(this.TD).GetInt();
          // Bits are tested in priority order: 0x0100 beats all, the 0x2000 fill case needs 0x0010
          // clear, then 0x0004 comes before 0x0008. For example, 0x000C shows TempLow, and 0x2010
          // skips the fill case and shows OnTemp.
          string ret;
          // if the heatr is off, show that
          if (((mmVal) & 0x0100) == 0x0100)
            ret = Resources.TempOff;
          // if its operational, but filling nitrogen 
          else if (((mmVal) & 0x2000) == 0x2000 &&
                   ((mmVal) & 0x0010) != 0x0010)
            ret = Resources.LN2Fill;
          // if its any other error or failure 
          else if (((mmVal) & 0x0004) == 0x0004)
            ret = Resources.TempLow;
          else if (((mmVal) & 0x0008) == 0x0008)
            ret = Resources.TempHi;
          // if no errors or failures, print string
          else
            ret = Resources.OnTemp;


          TheLabel.Text = ret;
        }
      }
    }
  }
}
