/*
 * Shows the GCA chiller accessory's state in one status bar pane, as fill, enabled or disabled,
 * taken from the DMA control's flags, and clears the text when another chiller device is fitted.
 */
using CalroVex.CommonComponents.InstrumentAresG2;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    public class GCAPanel : StatBarDMA
    {
        #region Constructor
        public GCAPanel(IStatusBarLabel theLabelIn)
            : base (theLabelIn)
        {
        }
        #endregion

        /// <summary>
        /// The fill flag wins over the temperature flag, and no icon is shown in any case.
        /// </summary>
        public override void Tick()
        {
            ImageID = StatPanelImage.NoImage;
            if (DmaControl.ChillerDevice == DMAChillerAccessory.GCA)
            {
                if(DmaControl.IsGCAFill)
                    TheLabel.Text = Properties.Resources.DMAPanelMain_GCAFill;
                else if(DmaControl.IsTempOn)
                    TheLabel.Text = Properties.Resources.DMAPanelMain_GCAEnable;
                else
                    TheLabel.Text = Properties.Resources.DMAPanelMain_GCADisable;
            }
            else
                TheLabel.Text = "";
        }
    }
}
