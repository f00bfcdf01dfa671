/*
 * Shows this station's id from SuperTart.UID. Id 1 gets the master image and any other id the
 * client image. Non-factory levels show "level:id". The factory level shows offline text when the
 * id is 0 or the instrument is offline, and otherwise master or formatted client text.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using ResultsHandler.InstrumentGeneral;
    using Utils;

    public class ClientIDPanel : TriosStatBarPanel
    {
        /// <summary>
        /// Fixed at construction. It decides between the plain level:id text and the
        /// offline/master/client wording.
        /// </summary>
        private readonly UserLevels userLevel;

        public ClientIDPanel(UserLevels level, IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
            this.userLevel = level;
        }

        public override void Tick()
        {
            if (TartInstrument != null && TartInstrument.SuperTart != null)
            {
                var cid = TartInstrument.SuperTart.UID;
                ImageID = (cid == 1) ? (StatPanelImage.Master) : (StatPanelImage.Client);
                if (this.userLevel != UserLevels.Factory)
                {
                    // The enum formats as its name, so a Service user with UID 3 sees "Service:3".
                    TheLabel.Text = string.Format("{0}:{1}", this.userLevel, cid);
                }
                else
                {
                    if (cid == 0 || !((IInstrument)TartInstrument).IsOnline)
                    {
                        TheLabel.Text = Properties.Resources.StatusOfflineText;
                    }
                    else
                    {
                        TheLabel.Text = cid == 1
                                            ? Properties.Resources.ClientIDPanel_Tick_Master
                                            : string.Format(Properties.Resources.ClientIDPanel_Tick_Client_0_, cid);
                    }
                }
            }
        }
    }
}
