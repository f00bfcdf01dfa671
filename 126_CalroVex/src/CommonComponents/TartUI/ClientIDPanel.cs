/*
 * Shows the connection UID in a status label. Non-ttAdmin4 levels show a level:uid tag, while
 * ttAdmin4 shows offline, master or client text; a UID of 1 gets the check image.
 */
using System;
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.TartUI.Properties;


namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class ClientIDPanel : TriosStatBarPanel
  {
    private readonly UserLevels userLevel;

    internal ClientIDPanel(UserLevels level, IStatusBarLabel theLabelIn)
      : base(theLabelIn)
    {
      userLevel = level;
    }

    internal override void Tick()
    {
      if (TartInstrument != null && TartInstrument.SuperTart != null)
      {
        int uid = TartInstrument.SuperTart.UID;
        ImageID = uid == 1 ? StatPanelImage.Check : StatPanelImage.Cross;

        if (userLevel != UserLevels.ttAdmin4)
          TheLabel.Text = String.Format("{0}:{1}", userLevel.ToString(), uid);
        else
        {
          // A UID of 0 and an instrument that is not online both read as offline, before the
          // master/client split.
          if (uid == 0 || !TartInstrument.IsOnline)
            TheLabel.Text = Resources.StatusOfflineText;
          else
            TheLabel.Text = uid == 1 ? Resources.ClientIDPanel_Tick_Master : String.Format(Resources.ClientIDPanel_Tick_Client_0_, uid);
        }
      }
    }
  }
}
